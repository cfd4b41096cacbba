/*
 * Balance of one bank account in one period, with audit fields, the borrado flag and references to
 * the account and the gen_periodo row.
 */
namespace Modelo
{
    using System;
    
    public partial class bco_cuenta_bancaria_periodo
    {
        public long id_cuenta_bancaria_periodo { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        public int id_cuenta_bancaria { get; set; }
        public long id_periodo { get; set; }
        /// <summary>
        /// decimal keeps money amounts free of binary rounding.
        /// </summary>
        public decimal saldo { get; set; }
    
        public virtual bco_cuenta_bancaria bco_cuenta_bancaria { get; set; }
        public virtual gen_periodo gen_periodo { get; set; }
    }
}
