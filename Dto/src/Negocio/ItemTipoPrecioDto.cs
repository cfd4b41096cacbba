/*
 * Links an item to a price type, carrying both ids, the product and price-type names, and the unit
 * price.
 */
namespace Dto.Negocio
{
    public class ItemTipoPrecioDto
    {
        public long ID { get; set; }
        public long id_item { get; set; }
        public string PRODUCTO { get; set; }
        public int id_tipo_precio { get; set; }
        public string TIPO_PRECIO { get; set; }
        public decimal PRECIO_UNITARIO { get; set; }
    }
}
