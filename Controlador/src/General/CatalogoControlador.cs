/*
 * Reads and saves rows of the general catalogue table through a database context that each
 * controller instance creates for itself. A row can point to a parent row, and the group queries
 * match on that parent's nemonico, so a group is the set of rows under one parent code. Saves
 * return a bool and leave the exception text in mensaje. Four reads skip rows marked borrado,
 * while listarPorListaCodigosGrupo and obtenerPorCodigoGrupoPorCodigoCatalogo do not filter on it.
 */
using Modelo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Controlador.General
{
    public class CatalogoControlador
    {
        public gen_catalogo_general genCatalogoGeneral;
        public string mensaje { get; set; }
        INIT dbContext = new INIT();

        public CatalogoControlador()
        {
            genCatalogoGeneral = new gen_catalogo_general();
        }

        /// <summary>
        /// Saves the argument, not the genCatalogoGeneral field. Only a row with id 0 is added. A
        /// row with another id is saved only if this controller's context already tracks it.
        /// SaveChanges runs even when the argument is null, which writes whatever the context has
        /// pending.
        /// </summary>
        public bool persistir(gen_catalogo_general genCatalogoGeneral)
        {
            bool exito = true;
            try
            {
                if (null != genCatalogoGeneral)
                {
                    if (genCatalogoGeneral.id_catalogo_general.Equals(0))
                    {
                        dbContext.gen_catalogo_general.Add(genCatalogoGeneral);
                    }
                }
                dbContext.SaveChanges();
            }
            catch (Exception e)
            {
                // The exception text stays in mensaje for the caller to read, and false is
                // returned instead of rethrowing.
                mensaje = e.Message;
                exito = false;
            }

            return exito;
        }

        public bool persistirMasivamente(List<gen_catalogo_general> listaGenCatalogoGeneral)
        {
            bool exito = true;
            try
            {
                dbContext.gen_catalogo_general.AddRange(listaGenCatalogoGeneral);
                dbContext.SaveChanges();
            }
            catch (Exception e)
            {
                mensaje = e.Message;
                exito = false;
            }
            return exito;
        }

        public gen_catalogo_general obtenerPorId(int id)
        {
            return dbContext.gen_catalogo_general.Where(a => !a.borrado && a.id_catalogo_general.Equals(id)).FirstOrDefault();
        }

        public List<gen_catalogo_general> listarTodo()
        {
            return dbContext.gen_catalogo_general.Where(a => !a.borrado).ToList();
        }

        public List<gen_catalogo_general> listarPorCodigoGrupoCatalogo(string codigoGrupoCatalogo)
        {
            return dbContext.gen_catalogo_general.Where(a => !a.borrado && a.gen_catalogo_general_padre_up.nemonico.Equals(codigoGrupoCatalogo)).ToList();
        }

        public List<gen_catalogo_general> listarPorCodigoGrupoCatalogoPorFiltro(string codigoGrupoCatalogo, string filtro)
        {
            // An empty or null filtro keeps every row of the group; otherwise a row matches when
            // filtro occurs in its codigo or its nombre.
            return dbContext.gen_catalogo_general.Where(a => !a.borrado && a.gen_catalogo_general_padre_up.nemonico.Equals(codigoGrupoCatalogo) && (string.IsNullOrEmpty(filtro) ? true : a.codigo.Contains(filtro) || a.nombre.Contains(filtro))).ToList();
        }

        public List<gen_catalogo_general> listarPorListaCodigosGrupo(List<string> listaCodigoGrupo)
        {
            // Include loads each row's parent along with it, so callers can read the group code
            // without further queries; results from all listed groups are sorted together by
            // nombre.
            return dbContext.gen_catalogo_general.Include("gen_catalogo_general_padre_up").Where(a => listaCodigoGrupo.Contains(a.gen_catalogo_general_padre_up.nemonico)).OrderBy(b => b.nombre).ToList();
        }

        public gen_catalogo_general obtenerPorCodigoGrupoPorCodigoCatalogo(string codigoGrupo, string codigoCatalogo)
        {
            // The result also replaces whatever the genCatalogoGeneral field held, and it is null
            // when no row has both codes.
            genCatalogoGeneral = dbContext.gen_catalogo_general.Where(a => a.gen_catalogo_general_padre_up.nemonico.Equals(codigoGrupo) && a.nemonico.Equals(codigoCatalogo)).FirstOrDefault();
            return genCatalogoGeneral;
        }
    }
}
