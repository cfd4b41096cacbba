/*
 * Pairs a display text with a string value, plus two auxiliary strings and optional image bytes.
 * Each constructor fills a longer prefix of Texto, Valor, aux and Imagen. No constructor sets
 * aux2, which can only be assigned through its property, and any field left unassigned stays null.
 */
namespace Dto.General
{
    public class GenericoDto
    {
        public string Texto { get; set; }
        public string Valor { get; set; }
        public string aux { get; set; }
        public string aux2 { get; set; }
        public byte[] Imagen { get; set; }

        public GenericoDto()
        {
        }

        public GenericoDto(string Valor)
        {
            this.Valor = Valor;
        }

        public GenericoDto(string Texto, string Valor)
        {
            this.Texto = Texto;
            this.Valor = Valor;
        }

        public GenericoDto(string Texto, string Valor, string aux)
        {
            this.Texto = Texto;
            this.Valor = Valor;
            this.aux = aux;
        }

        public GenericoDto(string Texto, string Valor, string aux, byte[] Imagen)
        {
            this.Texto = Texto;
            this.Valor = Valor;
            this.aux = aux;
            this.Imagen = Imagen;
        }
    }
}
