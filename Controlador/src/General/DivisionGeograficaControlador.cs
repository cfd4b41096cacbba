/*
 * Manages a tree of geographic divisions in which a row may point to its parent through
 * id_division_geografica_padre. Queries select one level of the tree at a time, and a missing
 * parent means a top-level row. listarPorIdPadrePorFiltro marks the top level with a null idPadre,
 * while the two lookups by parent use 0 for it. Lookups store their result in the
 * genDivisionGeografica field.
 */
using Modelo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Controlador.General
{
    public class DivisionGeograficaControlador
    {
        public gen_division_geografica genDivisionGeografica;
        public string mensaje { get; set; }
        INIT dbContext = new INIT();

        public DivisionGeograficaControlador()
        {
            genDivisionGeografica = new gen_division_geografica();
        }

        /// <summary>
        /// Saves the argument rather than the field; only id 0 is added, and other ids are saved
        /// only if this context already tracks them.
        /// </summary>
        public bool persistir(gen_division_geografica genDivisionGeografica)
        {
            bool exito = true;
            try
            {
                if (null != genDivisionGeografica)
                {
                    if (genDivisionGeografica.id_division_geografica.Equals(0))
                    {
                        dbContext.gen_division_geografica.Add(genDivisionGeografica);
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

        public gen_division_geografica obtenerPorId(long id)
        {
            genDivisionGeografica = dbContext.gen_division_geografica.Where(a => !a.borrado && a.id_division_geografica.Equals(id)).FirstOrDefault();
            return genDivisionGeografica;
        }

        public List<gen_division_geografica> listarPorIdPadrePorFiltro(long? idPadre, string filtro)
        {
            // A null idPadre selects top-level rows, and idPadre 5 selects rows whose parent is 5.
            // An empty filtro keeps the whole level; otherwise codigo or nombre must contain it.
            return dbContext.gen_division_geografica.Where(a => !a.borrado && (idPadre == null ? a.id_division_geografica_padre == null : a.id_division_geografica_padre.Value == idPadre) && (string.IsNullOrEmpty(filtro) ? true : a.codigo.Contains(filtro) || a.nombre.Contains(filtro))).ToList();
        }

        public gen_division_geografica obtenerPorIdPadrePorNemonico(long idPadre, string nemonico)
        {
            // An idPadre of 0 means the top level. This lookup does not check borrado, so it can
            // return a deleted row.
            genDivisionGeografica = dbContext.gen_division_geografica.Where(a => (idPadre.Equals(0) ? a.id_division_geografica_padre == null : a.id_division_geografica_padre.Value.Equals(idPadre)) && a.nemonico.Equals(nemonico)).FirstOrDefault();
            return genDivisionGeografica;
        }

        public gen_division_geografica obtenerPorNombrePorIdPadre(string nombre, long idPadre)
        {
            // nombre is matched by containment rather than equality, so a short name can return a
            // longer name that includes it, and the match is an unspecified one when several rows
            // qualify.
            genDivisionGeografica = dbContext.gen_division_geografica.Where(a => !a.borrado && (idPadre.Equals(0) ? a.id_division_geografica_padre == null : a.id_division_geografica_padre.Value.Equals(idPadre)) && a.nombre.Contains(nombre)).FirstOrDefault();
            return genDivisionGeografica;
        }
    }
}
