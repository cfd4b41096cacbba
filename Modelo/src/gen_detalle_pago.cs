/*
 * Records one payment line: valor_pago, fecha_efectivizacion, a reference number and file path,
 * amounts received and returned, and links to a forma de pago and optionally a bank account.
 */
namespace Modelo
{
    using System;
    
    public partial class gen_detalle_pago
    {
        public long id_detalle_pago { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        /// <summary>
        /// Both transaction ids are nullable, so a line may point to an inv_transaccion, a
        /// cx_transaccion, or neither.
        /// </summary>
        public Nullable<long> id_transaccion_inv { get; set; }
        public Nullable<long> id_transaccion_cx { get; set; }
        public long id_forma_pago_empresa { get; set; }
        public Nullable<int> id_cuenta_bancaria { get; set; }
        public decimal valor_pago { get; set; }
        public System.DateTime fecha_efectivizacion { get; set; }
        public string numero_referencia { get; set; }
        public string ruta_archivo_comprobante { get; set; }
        /// <summary>
        /// dinero_recibido is nullable while cambio_dinero_entregado is not, so the latter reads 0
        /// even when nothing received was set.
        /// </summary>
        public Nullable<decimal> dinero_recibido { get; set; }
        public decimal cambio_dinero_entregado { get; set; }
    
        public virtual bco_cuenta_bancaria bco_cuenta_bancaria { get; set; }
        public virtual cx_transaccion cx_transaccion { get; set; }
        public virtual gen_forma_pago_empresa gen_forma_pago_empresa { get; set; }
        public virtual inv_transaccion inv_transaccion { get; set; }
    }
}
