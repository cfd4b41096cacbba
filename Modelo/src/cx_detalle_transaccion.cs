/*
 * One line of a cx transaction with its amount, paid part, remaining balance and payment date.
 * Lines form a tree through id_detalle_transaccion_padre, and detalle_cruce rows point to them
 * from two sides.
 */
namespace Modelo
{
    using System;
    using System.Collections.Generic;
    
    public partial class cx_detalle_transaccion
    {
        public cx_detalle_transaccion()
        {
            // Empty sets let children and cruce rows be added to a new line without null checks.
            this.detalle_cruce = new HashSet<detalle_cruce>();
            this.cx_detalle_transaccion1 = new HashSet<cx_detalle_transaccion>();
            this.detalle_cruce1 = new HashSet<detalle_cruce>();
        }
    
        public long id_detalle_transaccion { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        public long id_transaccion { get; set; }
        /// <summary>
        /// Non-nullable, so every line carries a parent key; cx_detalle_transaccion2 is the parent
        /// object and cx_detalle_transaccion1 holds the children.
        /// </summary>
        public long id_detalle_transaccion_padre { get; set; }
        public decimal monto { get; set; }
        /// <summary>
        /// abono and saldo are stored values; nothing here computes them from monto.
        /// </summary>
        public decimal abono { get; set; }
        public decimal saldo { get; set; }
        public System.DateTime fecha_pago { get; set; }
    
        public virtual ICollection<detalle_cruce> detalle_cruce { get; set; }
        public virtual ICollection<cx_detalle_transaccion> cx_detalle_transaccion1 { get; set; }
        public virtual cx_detalle_transaccion cx_detalle_transaccion2 { get; set; }
        /// <summary>
        /// Second detalle_cruce collection, matching a second reference on that entity.
        /// </summary>
        public virtual ICollection<detalle_cruce> detalle_cruce1 { get; set; }
        public virtual cx_transaccion cx_transaccion { get; set; }
    }
}
