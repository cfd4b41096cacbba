/*
 * Reads and saves emission points, each of which belongs to an establishment. persistir saves the
 * genPuntoEmision field and adds it when its id is 0. The lookups load into that field so the
 * result can be edited and saved again through the same context. Every query skips rows marked
 * borrado.
 */
using Modelo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Controlador.General
{
    public class PuntoEmisionControlador
    {
        public gen_punto_emision genPuntoEmision;
        public string mensaje { get; set; }
        INIT dbContext = new INIT();

        public PuntoEmisionControlador()
        {
            genPuntoEmision = new gen_punto_emision();
        }

        public bool persistir()
        {
            bool exito = true;
            try
            {
                if (null != genPuntoEmision)
                {
                    if (genPuntoEmision.id_punto_emision.Equals(0))
                    {
                        dbContext.gen_punto_emision.Add(genPuntoEmision);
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

        public gen_punto_emision obtenerPorId(int id)
        {
            genPuntoEmision = dbContext.gen_punto_emision.Where(a => !a.borrado && a.id_punto_emision.Equals(id)).FirstOrDefault();
            return genPuntoEmision;
        }

        public List<gen_punto_emision> listarPorIdEstablecimientoPorFiltro(int idEstablecimiento, string filtro)
        {
            // An empty filtro keeps all points of the establishment; otherwise nemonico,
            // codigo_sri or nombre must contain it.
            return dbContext.gen_punto_emision.Where(a => !a.borrado && a.id_establecimiento.Equals(idEstablecimiento) && (string.IsNullOrEmpty(filtro) ? true : a.nemonico.Contains(filtro) || a.codigo_sri.Contains(filtro) || a.nombre.Contains(filtro))).ToList();
        }

        public gen_punto_emision obtenerPorIdEmpresa(int idEmpresa)
        {
            // Reaches the company through the establishment and returns a single matching point,
            // not a list; which point comes back is unspecified when the company has several.
            genPuntoEmision = dbContext.gen_punto_emision.Where(a => !a.borrado && a.gen_establecimiento.id_empresa.Equals(idEmpresa)).FirstOrDefault();
            return genPuntoEmision;
        }
    }
}
