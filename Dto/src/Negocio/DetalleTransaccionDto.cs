/*
 * Represents one transaction line with quantity, price, discount, net, tax and total amounts, plus
 * its per-tax breakdown.
 */
using System.Collections.Generic;

namespace Dto.Negocio
{
    public class DetalleTransaccionDto
    {
        public long ID { get; set; }
        public int No { get; set; }
        public string Código { get; set; }
        public string Descripción { get; set; }
        public decimal Cantidad { get; set; }
        public decimal Precio { get; set; }
        public decimal Dscto { get; set; }
        /// <summary>
        /// Neto, Impuesto and Total are plain stored values; nothing here derives them from
        /// Cantidad, Precio or Dscto.
        /// </summary>
        public decimal Neto { get; set; }
        public decimal Impuesto { get; set; }
        public decimal Total { get; set; }
        /// <summary>
        /// Starts as an empty list rather than null, so taxes can be added without creating it
        /// first.
        /// </summary>
        public List<ImpuestoDetalleTransaccionDto> listaImpuestos { get; set; } =
            new List<ImpuestoDetalleTransaccionDto>();
    }
}
