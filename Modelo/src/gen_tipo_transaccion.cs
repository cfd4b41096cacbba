/*
 * Defines a transaction type within a module: its code, name, sign and behavior flags, plus three
 * SRI code strings. It is the parent of the bank, cx and inventory transactions, electronic
 * authorizations, retentions and payment methods that use the type. It also owns the per-company
 * settings in gen_tipo_transaccion_empresa.
 */
namespace Modelo
{
    using System;
    using System.Collections.Generic;
    
    public partial class gen_tipo_transaccion
    {
        public gen_tipo_transaccion()
        {
            // All seven collections start empty, so related rows can be attached to a new type
            // without null checks.
            this.bco_transaccion = new HashSet<bco_transaccion>();
            this.ce_autorizacion = new HashSet<ce_autorizacion>();
            this.cx_transaccion = new HashSet<cx_transaccion>();
            this.gen_forma_pago = new HashSet<gen_forma_pago>();
            this.gen_tipo_transaccion_empresa = new HashSet<gen_tipo_transaccion_empresa>();
            this.inv_retencion = new HashSet<inv_retencion>();
            this.inv_transaccion = new HashSet<inv_transaccion>();
        }
    
        public int id_tipo_transaccion { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        public int id_modulo { get; set; }
        public string codigo { get; set; }
        public string nombre { get; set; }
        /// <summary>
        /// The sign is a string. Detail rows in inv_detalle_transaccion keep their own
        /// signo_transaccion, codigo_transaccion and transaccion_afecta_inventario, so a stored
        /// detail can differ from the type's current values.
        /// </summary>
        public string signo { get; set; }
        /// <summary>
        /// Every behavior flag is a non-nullable bool, so a flag that was never set reads as false.
        /// </summary>
        public bool afecta_inventario { get; set; }
        public bool genera_pago { get; set; }
        public bool afecta_tercero { get; set; }
        public bool genera_secuencia_sri { get; set; }
        public bool genera_impuesto { get; set; }
        public bool es_tributario { get; set; }
        /// <summary>
        /// These SRI codes are strings, which keeps any leading zeros.
        /// </summary>
        public string codigo_comprobante_electronico_sri { get; set; }
        public string codigo_tipo_sustento_sri { get; set; }
        public string codigo_tipo_documento_sri { get; set; }
    
        public virtual ICollection<bco_transaccion> bco_transaccion { get; set; }
        public virtual ICollection<ce_autorizacion> ce_autorizacion { get; set; }
        public virtual ICollection<cx_transaccion> cx_transaccion { get; set; }
        public virtual gen_catalogo_general gen_catalogo_general_modulo { get; set; }
        public virtual ICollection<gen_forma_pago> gen_forma_pago { get; set; }
        public virtual ICollection<gen_tipo_transaccion_empresa> gen_tipo_transaccion_empresa { get; set; }
        public virtual ICollection<inv_retencion> inv_retencion { get; set; }
        public virtual ICollection<inv_transaccion> inv_transaccion { get; set; }
    }
}
