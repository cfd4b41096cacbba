/*
 * Minimal item summary: an identifier, code, product name and path string.
 */
namespace Dto.Negocio
{
    public class ItemDto
    {
        public long ID { get; set; }
        public string CODIGO { get; set; }
        public string PRODUCTO { get; set; }
        public string RUTA { get; set; }
    }
}
