/*
 * Records one role that a company's third party plays. It joins a gen_empresa_tercero row to a
 * type id, optional bank institution, account type, account number and group, and a debt and
 * credit limit. It is the parent of the bank, cx and inventory transactions, period balances and
 * signatories that refer to this role.
 */
namespace Modelo
{
    using System;
    using System.Collections.Generic;
    
    public partial class gen_tipo_tercero
    {
        public gen_tipo_tercero()
        {
            // The five collections start empty, so child rows can be added to a new role without
            // null checks.
            this.bco_transaccion = new HashSet<bco_transaccion>();
            this.cx_transaccion = new HashSet<cx_transaccion>();
            this.gen_saldo_tipo_tercero_periodo = new HashSet<gen_saldo_tipo_tercero_periodo>();
            this.gen_signatario = new HashSet<gen_signatario>();
            this.inv_transaccion = new HashSet<inv_transaccion>();
        }
    
        /// <summary>
        /// Other classes point here by this key: gen_saldo_tipo_tercero_periodo uses a field of the
        /// same name, and gen_signatario uses a long called id_tipo_tercero. Do not confuse it with
        /// this class's own int id_tipo_tercero.
        /// </summary>
        public long id_tipo_tercero_tercero { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        public long id_empresa_tercero { get; set; }
        public int id_tipo_tercero { get; set; }
        /// <summary>
        /// The bank data is optional: the institution, account type and group ids are nullable, and
        /// the account number is a string that may be empty.
        /// </summary>
        public Nullable<int> id_intitucion_bancaria { get; set; }
        public Nullable<int> id_tipo_cuenta { get; set; }
        public Nullable<int> id_grupo { get; set; }
        public string cuenta_bancaria { get; set; }
        /// <summary>
        /// Debt and credit limit are non-nullable decimals and read as 0 when unset. This class
        /// does not compare them, so a debt above the limit is not rejected here.
        /// </summary>
        public decimal deuda { get; set; }
        public decimal cupo_credito { get; set; }
    
        public virtual bco_institucion_bancaria bco_institucion_bancaria { get; set; }
        public virtual ICollection<bco_transaccion> bco_transaccion { get; set; }
        public virtual ICollection<cx_transaccion> cx_transaccion { get; set; }
        public virtual gen_catalogo_general gen_catalogo_general_tipo_cuenta { get; set; }
        public virtual gen_catalogo_general gen_catalogo_general_tipo_tercero { get; set; }
        public virtual gen_catalogo_negocio gen_catalogo_negocio { get; set; }
        public virtual gen_empresa_tercero gen_empresa_tercero { get; set; }
        public virtual ICollection<gen_saldo_tipo_tercero_periodo> gen_saldo_tipo_tercero_periodo { get; set; }
        public virtual ICollection<gen_signatario> gen_signatario { get; set; }
        public virtual ICollection<inv_transaccion> inv_transaccion { get; set; }
    }
}
