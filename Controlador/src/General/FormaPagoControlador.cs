/*
 * Maintains payment methods, which form a tree through id_forma_pago_padre. persistir saves its
 * argument, adding it only when its id is 0, and reports failure through mensaje. Both listings
 * leave out rows marked borrado.
 */
using Modelo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Controlador.General
{
    public class FormaPagoControlador
    {
        public gen_forma_pago genFormaPago;
        public string mensaje { get; set; }
        INIT dbContext = new INIT();

        public FormaPagoControlador()
        {
            genFormaPago = new gen_forma_pago();
        }

        public bool persistir(gen_forma_pago genFormaPago)
        {
            bool exito = true;
            try
            {
                if (null != genFormaPago)
                {
                    if (genFormaPago.id_forma_pago.Equals(0))
                    {
                        dbContext.gen_forma_pago.Add(genFormaPago);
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

        public List<gen_forma_pago> listarPorIdPadre(int? idPadre)
        {
            // A null idPadre returns the top-level methods; any other value returns only the
            // direct children of that parent.
            return dbContext.gen_forma_pago.Where(a => !a.borrado && (idPadre == null ? a.id_forma_pago_padre == null : a.id_forma_pago_padre.Value == idPadre)).ToList();
        }

        public List<gen_forma_pago> listarTodo()
        {
            return dbContext.gen_forma_pago.Where(a => !a.borrado).ToList();
        }
    }
}
