/*
 * Reads and saves company rows using one context per instance. The constructor leaves genEmpresa
 * unset, so persistir only writes pending changes until obtenerPorId or the caller assigns that
 * field. A row with id 0 is added as new. Every query skips rows marked borrado.
 */
using Modelo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Controlador.General
{
    public class EmpresaControlador
    {
        public gen_empresa genEmpresa;
        public string mensaje { get; set; }
        INIT dbContext = new INIT();

        public EmpresaControlador()
        {
        }

        public bool persistir()
        {
            bool exito = true;
            try
            {
                if (null != genEmpresa)
                {
                    if (genEmpresa.id_empresa.Equals(0))
                    {
                        dbContext.gen_empresa.Add(genEmpresa);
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

        public gen_empresa obtenerPorId(int id)
        {
            genEmpresa = dbContext.gen_empresa.Where(a => !a.borrado && a.id_empresa.Equals(id)).FirstOrDefault();
            return genEmpresa;
        }

        public gen_empresa obtenerPrimerRegistro()
        {
            // Returns a non-deleted company with its geographic division loaded. The query has no
            // ordering, so the database picks the row when there are several.
            return dbContext.gen_empresa.Include("gen_division_geografica").Where(a => !a.borrado).FirstOrDefault();
        }

        public List<gen_empresa> listarPorFiltro(string filtro)
        {
            // An empty filtro returns all non-deleted companies; otherwise the text is searched in
            // the identification number, the trade name and the legal name.
            return dbContext.gen_empresa.Where(a => !a.borrado && (string.IsNullOrEmpty(filtro) ? true : a.numero_identificacion.Contains(filtro) || a.nombre_comercial.Contains(filtro) || a.razon_social.Contains(filtro))).ToList();
        }

        public List<gen_empresa> listarTodo()
        {
            return dbContext.gen_empresa.Where(a => !a.borrado).ToList();
        }
    }
}
