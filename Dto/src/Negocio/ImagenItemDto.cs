/*
 * Holds an item image: an identifier, a path string and the raw bytes.
 */
namespace Dto.Negocio
{
    public class ImagenItemDto
    {
        public long ID { get; set; }
        public string RUTA { get; set; }
        public byte[] IMAGEN { get; set; }
    }
}
