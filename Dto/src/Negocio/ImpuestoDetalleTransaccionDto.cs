/*
 * One tax applied to a transaction line: record id, tax id, tax name, percentage and amount.
 */
namespace Dto.Negocio
{
    public class ImpuestoDetalleTransaccionDto
    {
        public long ID { get; set; }
        public int ID_IMPUESTO { get; set; }
        public string Impuesto { get; set; }
        public decimal Procentaje { get; set; }
        public decimal Valor { get; set; }
    }
}
