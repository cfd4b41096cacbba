/*
 * Handles the prices of an item for each price type through one INIT context. persistir and the
 * obtener methods share invItemTipoPrecio: a loaded row is edited and saved, and a row with id 0
 * is inserted. The listing method returns ItemTipoPrecioDto rows, either as an empty template of
 * every price type or as an item's existing prices.
 */
using Dto.Negocio;
using Modelo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Controlador.Negocio
{
    public class ItemTipoPrecioControlador
    {
        public string mensaje { get; set; }
        public inv_item_tipo_precio invItemTipoPrecio;
        private INIT dbContext = new INIT();
        public ItemTipoPrecioControlador()
        {
            invItemTipoPrecio = new inv_item_tipo_precio();
        }
        public bool persistir()
        {
            bool retorno;
            try
            {
                if (invItemTipoPrecio != null)
                {
                    if (invItemTipoPrecio.id_item_tipo_precio.Equals(0))
                    {
                        dbContext.inv_item_tipo_precio.Add(invItemTipoPrecio);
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
        public inv_item_tipo_precio obtenerPorId(int id)
        {
            invItemTipoPrecio = dbContext.inv_item_tipo_precio.Where(a => !a.borrado && a.id_item_tipo_precio.Equals(id)).FirstOrDefault();
            return invItemTipoPrecio;
        }
        public inv_item_tipo_precio obtenerPorIdItemPorIdTipoPrecio(long idItem, int idTipoPrecio)
        {
            // Unlike obtenerPorId, this lookup ignores borrado, so it can return a deleted row;
            // null if no pair matches.
            invItemTipoPrecio = dbContext.inv_item_tipo_precio.Where(a => a.id_item.Equals(idItem) && a.id_tipo_precio.Equals(idTipoPrecio)).FirstOrDefault();
            return invItemTipoPrecio;
        }
        public List<ItemTipoPrecioDto> listarPorIdItemPorIdTipoPrecio(long idItem, int idTipoPrecio)
        {
            List<ItemTipoPrecioDto> retorno = new List<ItemTipoPrecioDto>();
            // With both ids 0 the result is a template with one entry for each active catalog
            // entry whose parent has nemonico TIPPRC, with ID and price 0 for the caller to fill
            // in.
            if (idItem.Equals(0) && idTipoPrecio.Equals(0))
            {
                retorno = dbContext.gen_catalogo_negocio.Where(a => !a.borrado && a.gen_catalogo_negocio_up.nemonico.Equals("TIPPRC")).Select(b => new ItemTipoPrecioDto
                {
                    ID = 0,
                    id_item = 0,
                    PRODUCTO = String.Empty,
                    id_tipo_precio = b.id_catalogo_negocio,
                    TIPO_PRECIO = b.nombre,
                    PRECIO_UNITARIO = 0
                }).ToList();
            }
            else
            {
                // A nonzero idItem, e.g. (5, 3), returns all of item 5's active prices, and
                // idTipoPrecio is not used. (0, 3) matches neither branch and returns an empty
                // list.
                if (!idItem.Equals(0))
                {
                    retorno = dbContext.inv_item_tipo_precio.Where(a => !a.borrado && a.id_item.Equals(idItem)).Select(b => new ItemTipoPrecioDto
                    {
                        ID = b.id_item_tipo_precio,
                        id_item = b.id_item,
                        PRODUCTO = b.inv_item.nombre,
                        id_tipo_precio = b.id_tipo_precio,
                        TIPO_PRECIO = b.gen_catalogo_negocio.nombre,
                        PRECIO_UNITARIO = b.precio_unitario
                    }).ToList();
                }
            }
            return retorno;
        }
    }
}
