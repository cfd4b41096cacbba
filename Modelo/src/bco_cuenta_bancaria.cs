/*
 * Entity for a bank account of a company at a bank institution, with account type, mnemonic,
 * account number, opening date, the audit fields and the borrado flag shared by the model's
 * entities. Virtual navigation properties link it to its company, institution and type catalog
 * entry, and virtual collections gather the payments, per-period balances and transaction details
 * that point to it.
 */
namespace Modelo
{
    using System;
    using System.Collections.Generic;
    
    public partial class bco_cuenta_bancaria
    {
        /// <summary>
        /// Empty sets let code add related rows to a new account without null checks.
        /// </summary>
        public bco_cuenta_bancaria()
        {
            this.gen_detalle_pago = new HashSet<gen_detalle_pago>();
            this.bco_cuenta_bancaria_periodo = new HashSet<bco_cuenta_bancaria_periodo>();
            this.bco_saldo_cuenta_banco_periodo = new HashSet<bco_saldo_cuenta_banco_periodo>();
            this.bco_detalle_transaccion = new HashSet<bco_detalle_transaccion>();
            // Second collection of the same type, matching the two account references each
            // bco_detalle_transaccion holds; which collection pairs with which key is set by the
            // mapping.
            this.bco_detalle_transaccion1 = new HashSet<bco_detalle_transaccion>();
        }
    
        public int id_cuenta_bancaria { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        /// <summary>
        /// Non-nullable dates hold DateTime.MinValue until assigned.
        /// </summary>
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        /// <summary>
        /// Flag kept on the row itself, so such rows stay in the table.
        /// </summary>
        public bool borrado { get; set; }
        public int id_empresa { get; set; }
        public int id_intitucion_bancaria { get; set; }
        public int id_tipo_cuenta { get; set; }
        public string nemonico { get; set; }
        public string cuenta { get; set; }
        public System.DateTime fecha_apertura { get; set; }
    
        public virtual ICollection<gen_detalle_pago> gen_detalle_pago { get; set; }
        public virtual ICollection<bco_cuenta_bancaria_periodo> bco_cuenta_bancaria_periodo { get; set; }
        public virtual bco_institucion_bancaria bco_institucion_bancaria { get; set; }
        public virtual ICollection<bco_saldo_cuenta_banco_periodo> bco_saldo_cuenta_banco_periodo { get; set; }
        public virtual ICollection<bco_detalle_transaccion> bco_detalle_transaccion { get; set; }
        public virtual ICollection<bco_detalle_transaccion> bco_detalle_transaccion1 { get; set; }
        public virtual gen_catalogo_general gen_catalogo_general_tipo_cuenta { get; set; }
        public virtual gen_empresa gen_empresa { get; set; }
    }
}
