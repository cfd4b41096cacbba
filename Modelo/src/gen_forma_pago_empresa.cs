/*
 * Joins one payment method to one company through their two keys, with audit fields and a deleted
 * flag. It also collects the payment detail rows that use this pairing.
 */
namespace Modelo
{
    using System;
    using System.Collections.Generic;
    
    public partial class gen_forma_pago_empresa
    {
        /// <summary>
        /// The empty set lets details be attached before the link is saved, without a null check.
        /// </summary>
        public gen_forma_pago_empresa()
        {
            this.gen_detalle_pago = new HashSet<gen_detalle_pago>();
        }
    
        public long id_forma_pago_empresa { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        /// <summary>
        /// Both keys are non-nullable, so every link names a company and a payment method.
        /// </summary>
        public int id_empresa { get; set; }
        public int id_forma_pago { get; set; }
    
        public virtual ICollection<gen_detalle_pago> gen_detalle_pago { get; set; }
        public virtual gen_empresa gen_empresa { get; set; }
        public virtual gen_forma_pago gen_forma_pago { get; set; }
    }
}
