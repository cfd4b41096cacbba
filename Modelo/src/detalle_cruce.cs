/*
 * Holds one pairing between two cx_detalle_transaccion rows and the decimal valor_cruce applied
 * between them, with creation and update stamps and a borrado flag.
 */
namespace Modelo
{
    using System;
    
    public partial class detalle_cruce
    {
        public long id_detalle_cruce { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        /// <summary>
        /// Both ids are non-nullable long, so every row carries both, reading 0 until set.
        /// </summary>
        public long id_detalle_transaccion_deuda { get; set; }
        public long id_detalle_transaccion_anticipo { get; set; }
        public decimal valor_cruce { get; set; }
    
        public virtual cx_detalle_transaccion cx_detalle_transaccion { get; set; }
        public virtual cx_detalle_transaccion cx_detalle_transaccion1 { get; set; }
    }
}
