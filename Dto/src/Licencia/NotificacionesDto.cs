/*
 * One notification: a type code, a message text and a day count.
 */
namespace Dto.Licencia
{
    public class NotificacionesDto
    {
        public string nemonicoTipo { get; set; }
        public string mensaje { get; set; }
        public int diasDisponibles { get; set; }
    }
}
