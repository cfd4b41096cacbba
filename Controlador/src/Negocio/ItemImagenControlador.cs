/*
 * Loads and saves inv_item_imagen rows through one INIT context kept by the controller. persistir
 * adds invItemImagen only when its id is 0, and otherwise just commits the tracked changes.
 * obtenerPorId replaces invItemImagen with the loaded row, and every query leaves out rows marked
 * borrado.
 */
using Modelo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Controlador.Negocio
{
    public class ItemImagenControlador
    {
        public string mensaje { get; set; }
        public inv_item_imagen invItemImagen;
        private INIT dbContext = new INIT();
        public ItemImagenControlador()
        {
            invItemImagen = new inv_item_imagen();
        }
        public bool persistir()
        {
            bool retorno;
            try
            {
                if (invItemImagen != null)
                {
                    // A nonzero id relies on the row being tracked already, for example one loaded
                    // by obtenerPorId.
                    if (invItemImagen.id_item_imagen.Equals(0))
                    {
                        dbContext.inv_item_imagen.Add(invItemImagen);
                    }
                }
                dbContext.SaveChanges();
                retorno = true;
            }
            catch (Exception ex)
            {
                mensaje = ex.Message;
                retorno = false;
            }
            return retorno;
        }
        public inv_item_imagen obtenerPorId(long id)
        {
            invItemImagen = dbContext.inv_item_imagen.Where(a => !a.borrado && a.id_item_imagen.Equals(id)).FirstOrDefault();
            return invItemImagen;
        }
        public List<inv_item_imagen> listarPorIdItem(long idItem)
        {
            // Returns the images of one item, or an empty list if none are active.
            return dbContext.inv_item_imagen.Where(a => !a.borrado && a.id_item.Equals(idItem)).ToList();
        }
    }
}
