/*
 * Holds one payment method with creation and update audit fields and a deleted flag (borrado). It
 * also holds optional keys for a period catalog entry, a transaction type and an SRI catalog
 * entry, each with a matching navigation property. A self-reference to the same type lets payment
 * methods form a tree. The class is partial, so more members may be declared in another part.
 */
namespace Modelo
{
    using System;
    using System.Collections.Generic;
    
    public partial class gen_forma_pago
    {
        /// <summary>
        /// Starting both collections as empty sets lets callers add company links or child methods
        /// to a new instance without a null check. A set keeps only one of any two items that
        /// compare equal.
        /// </summary>
        public gen_forma_pago()
        {
            this.gen_forma_pago_empresa = new HashSet<gen_forma_pago_empresa>();
            this.gen_forma_pago_down = new HashSet<gen_forma_pago>();
        }
    
        public int id_forma_pago { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        /// <summary>
        /// Both dates are non-nullable, so a date that was never set reads as DateTime.MinValue
        /// rather than null.
        /// </summary>
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        /// <summary>
        /// A null parent key leaves the method without a parent; gen_forma_pago_up is the single
        /// parent reference and gen_forma_pago_down the child collection of the same
        /// self-reference.
        /// </summary>
        public Nullable<int> id_forma_pago_padre { get; set; }
        public Nullable<int> id_periodo_pago { get; set; }
        public Nullable<int> id_tipo_transaccion_bancaria_referencia { get; set; }
        public Nullable<int> id_codigo_sri { get; set; }
        public string nemonico { get; set; }
        public string nombre { get; set; }
        /// <summary>
        /// These nullable values separate "not set" (null) from 0 or false, so readers must handle
        /// null before using them.
        /// </summary>
        public Nullable<int> dias_credito { get; set; }
        public Nullable<bool> genera_deuda { get; set; }
        public Nullable<bool> afecta_banco { get; set; }
        public Nullable<bool> requiere_cuenta_bancaria { get; set; }
        public string ruta { get; set; }
    
        public virtual gen_catalogo_general gen_catalogo_general_periodo { get; set; }
        public virtual ICollection<gen_forma_pago_empresa> gen_forma_pago_empresa { get; set; }
        public virtual ICollection<gen_forma_pago> gen_forma_pago_down { get; set; }
        public virtual gen_forma_pago gen_forma_pago_up { get; set; }
        public virtual gen_tipo_transaccion gen_tipo_transaccion { get; set; }
        public virtual gen_catalogo_sri gen_catalogo_sri_codigo { get; set; }
    }
}
