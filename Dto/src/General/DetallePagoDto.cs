/*
 * Carries one payment line: an identifier, a payment-method string and an amount.
 */
namespace Dto.General
{
    public class DetallePagoDto
    {
        public long ID { get; set; }
        public string Forma_Pago { get; set; }
        public decimal Valor { get; set; }
    }
}
