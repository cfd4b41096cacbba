/*
 * Keeps one INIT context for inv_item rows for the life of the controller. obtenerPorId loads a
 * row that is not marked borrado and also stores it in invItem, so a later persistir saves edits
 * to that same row. A new invItem with id_item 0 is added instead.
 */
using Modelo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Controlador.Negocio
{
    public class ItemControlador
    {
        public string mensaje { get; set; }
        public inv_item invItem;
        private INIT dbContext = new INIT();
        public ItemControlador()
        {
            invItem = new inv_item();
        }
        public bool persistir()
        {
            bool retorno;
            try
            {
                if (invItem != null)
                {
                    // An id of 0 marks a new row; any other id is saved only if this context
                    // already tracks it.
                    if (invItem.id_item.Equals(0))
                    {
                        dbContext.inv_item.Add(invItem);
                    }
                }
                // Runs even when invItem is null, committing whatever else is pending in the
                // context.
                dbContext.SaveChanges();
                retorno = true;
            }
            catch (Exception ex)
            {
                // Failure is reported as false, with the reason kept in mensaje for the caller.
                mensaje = ex.Message;
                retorno = false;
            }
            return retorno;
        }
        public inv_item obtenerPorId(long id)
        {
            invItem = dbContext.inv_item.Where(a => !a.borrado && a.id_item.Equals(id)).FirstOrDefault();
            return invItem;
        }
        public List<inv_item> listarPorIdEmpresaPorFiltro(int idEmpresa, string filtro)
        {
            // A null or empty filtro returns all of the company's items; otherwise either codigo
            // or nombre must contain it.
            return dbContext.inv_item.Where(a => !a.borrado && a.id_empresa.Equals(idEmpresa) && (string.IsNullOrEmpty(filtro) ? true : (a.codigo.Contains(filtro) || a.nombre.Contains(filtro)))).ToList();
        }
        public bool verificarPorCodigoPorIdEmpresaPorCodigo(int idEmpresa, string codigo)
        {
            // True when a non-deleted item of the same company already uses this exact code.
            return dbContext.inv_item.Any(a => !a.borrado && a.id_empresa.Equals(idEmpresa) && a.codigo.Equals(codigo));
        }
    }
}
