/*
 * Stores and looks up client e-mail rows per company, using one context per controller instance.
 * Single-row saves take the row from the genClienteEmail field, and obtenerPorId loads into that
 * same field. A load followed by edits and a call to persistir therefore saves the changes through
 * the context that tracks the row. Failures set mensaje and return false.
 */
using Modelo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Controlador.General
{
    public class ClienteCorreoControlador
    {
        public gen_cliente_email genClienteEmail;
        public string mensaje { get; set; }
        INIT dbContext = new INIT();

        public ClienteCorreoControlador()
        {
            genClienteEmail = new gen_cliente_email();
        }

        /// <summary>
        /// Saves the instance held in genClienteEmail, so callers set that field first. An id of
        /// zero adds it as a new row.
        /// </summary>
        public bool persistir()
        {
            // A nonzero id is not attached here, so the save only carries edits to a row this
            // context already tracks; a null field still runs SaveChanges.
            bool exito = true;
            try
            {
                if (null != genClienteEmail)
                {
                    if (genClienteEmail.id_cliente_email.Equals(0))
                    {
                        dbContext.gen_cliente_email.Add(genClienteEmail);
                    }
                }
                dbContext.SaveChanges();
            }
            catch (Exception e)
            {
                mensaje = e.Message;
                exito = false;
            }

            return exito;
        }

        /// <summary>
        /// Adds every row in the list whatever its id and saves them in a single SaveChanges call,
        /// so one failing row makes the whole call return false with the message in mensaje.
        /// </summary>
        public bool persistirMasivamente(List<gen_cliente_email> listaGenClienteEmail)
        {
            bool exito = true;
            try
            {
                dbContext.gen_cliente_email.AddRange(listaGenClienteEmail);
                dbContext.SaveChanges();
            }
            catch (Exception e)
            {
                mensaje = e.Message;
                exito = false;
            }
            return exito;
        }

        public gen_cliente_email obtenerPorId(int id)
        {
            genClienteEmail = dbContext.gen_cliente_email.Where(a => !a.borrado && a.id_cliente_email.Equals(id)).FirstOrDefault();
            return genClienteEmail;
        }

        public List<gen_cliente_email> listarPorIdEmpresa(int idEmpresa)
        {
            // Rows marked borrado are left out; an unknown company gives an empty list.
            return dbContext.gen_cliente_email.Where(a => !a.borrado && a.id_empresa.Equals(idEmpresa)).ToList();
        }
    }
}
