/*
 * One movement line of a bank transaction, carrying its amount, deposit type, effective date and
 * reference number, and naming both an account and a destination account.
 */
namespace Modelo
{
    using System;
    
    public partial class bco_detalle_transaccion
    {
        public int id_detalle_transaccion { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        public long id_transaccion { get; set; }
        public int id_tipo_deposito { get; set; }
        /// <summary>
        /// Both account keys are non-nullable ints, so every line names two accounts.
        /// </summary>
        public int id_cuenta_bancaria { get; set; }
        public int id_cuenta_bancaria_destino { get; set; }
        public System.DateTime fecha_efectivizacion { get; set; }
        public decimal monto { get; set; }
        public string numero_referencia { get; set; }
    
        /// <summary>
        /// The two references below are of the same type; which key each follows is set by the
        /// mapping.
        /// </summary>
        public virtual bco_cuenta_bancaria bco_cuenta_bancaria { get; set; }
        public virtual bco_cuenta_bancaria bco_cuenta_bancaria1 { get; set; }
        public virtual bco_transaccion bco_transaccion { get; set; }
        public virtual gen_catalogo_general gen_catalogo_general { get; set; }
    }
}
