/*
 * Saves and reads the establishments of a company. persistir works on the genEstablecimiento field
 * and adds it when its id is 0. obtenerPorId loads into that same field, so a loaded row can be
 * edited and saved through this instance's context. Failures leave the message in mensaje and
 * return false.
 */
using Modelo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Controlador.General
{
    public class EstablecimientoControlador
    {
        public gen_establecimiento genEstablecimiento;
        public string mensaje { get; set; }
        INIT dbContext = new INIT();

        public EstablecimientoControlador()
        {
            genEstablecimiento = new gen_establecimiento();
        }

        public bool persistir()
        {
            bool exito = true;
            try
            {
                if (null != genEstablecimiento)
                {
                    if (genEstablecimiento.id_establecimiento.Equals(0))
                    {
                        dbContext.gen_establecimiento.Add(genEstablecimiento);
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

        public gen_establecimiento obtenerPorId(int id)
        {
            genEstablecimiento = dbContext.gen_establecimiento.Where(a => !a.borrado && a.id_establecimiento.Equals(id)).FirstOrDefault();
            return genEstablecimiento;
        }

        public List<gen_establecimiento> listarPorIdEmpresa(int idEmpresa)
        {
            // Returns the company's non-deleted establishments, or an empty list when it has none.
            return dbContext.gen_establecimiento.Where(a => !a.borrado && a.id_empresa.Equals(idEmpresa)).ToList();
        }
    }
}
