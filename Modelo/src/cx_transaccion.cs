/*
 * Header of a cx transaction: type, company, third party, module and reference type, a number and
 * date, contact data of the counterparty, a matching set of *_destinatario fields for a recipient,
 * *_sri document codes, a payment group and bank account data. Its lines, payments and retentions
 * hang from it as collections, and catalog, company, third party and transaction type rows are
 * reached through virtual references.
 */
namespace Modelo
{
    using System;
    using System.Collections.Generic;
    
    public partial class cx_transaccion
    {
        public cx_transaccion()
        {
            // Empty sets let lines, payments and retentions be added to a new transaction without
            // null checks.
            this.cx_detalle_transaccion = new HashSet<cx_detalle_transaccion>();
            this.gen_detalle_pago = new HashSet<gen_detalle_pago>();
            this.inv_retencion = new HashSet<inv_retencion>();
        }
    
        public long id_transaccion { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        public int id_tipo_transaccion { get; set; }
        public int id_empresa { get; set; }
        public long id_tipo_tercero { get; set; }
        public int id_modulo { get; set; }
        public int id_tipo_referencia { get; set; }
        public string numero_transaccion { get; set; }
        public System.DateTime fecha_transaccion { get; set; }
        /// <summary>
        /// Counterparty contact data held as columns of the transaction, apart from the linked
        /// gen_tipo_tercero.
        /// </summary>
        public string numero_identificacion { get; set; }
        public string nombre_comercial { get; set; }
        public string razon_social { get; set; }
        public string telefono { get; set; }
        public string telefono_alterno { get; set; }
        public string telefono_movil { get; set; }
        public string telefono_movil_alterno { get; set; }
        public string email { get; set; }
        public string email_alterno { get; set; }
        public string direccion { get; set; }
        public string ciudad { get; set; }
        public string referencia { get; set; }
        /// <summary>
        /// Recipient fields, parallel to the counterparty fields above and also stored as text.
        /// </summary>
        public string numero_identificacion_destinatario { get; set; }
        public string nombres_destinatario { get; set; }
        public string telefono_destinatario { get; set; }
        public string telefono_alterno_destinatario { get; set; }
        public string telefono_movil_destinatario { get; set; }
        public string telefono_movil_alterno_destinatario { get; set; }
        public string email_destinatario { get; set; }
        public string email_alterno_destinatario { get; set; }
        public string direccion_destinatario { get; set; }
        public string ciudad_destinatario { get; set; }
        public string referencia_destinatario { get; set; }
        /// <summary>
        /// Non-nullable int here, while bco_transaccion uses a nullable long for its field of the
        /// same name.
        /// </summary>
        public int id_referencia { get; set; }
        /// <summary>
        /// The four *_sri values are strings, so any leading zeros are kept as written.
        /// </summary>
        public string codigo_establecimiento_sri { get; set; }
        public string codigo_punto_emision_sri { get; set; }
        public string secuencia_sri { get; set; }
        public string autorizacion_sri { get; set; }
        /// <summary>
        /// Nullable; transactions without a payment group leave it null.
        /// </summary>
        public Nullable<long> numero_grupo_pago { get; set; }
        /// <summary>
        /// Bank data is held as codes, names and an account string, not as a key to
        /// bco_cuenta_bancaria.
        /// </summary>
        public string codigo_institucion_bancaria { get; set; }
        public string nombre_institucion_bancaria { get; set; }
        public string codigo_tipo_cuenta { get; set; }
        public string nombre_tipo_cuenta { get; set; }
        public string cuenta_bancaria { get; set; }
        public string mensaje { get; set; }
        /// <summary>
        /// State of the transaction, reached as a catalog row through gen_catalogo_general_estado.
        /// </summary>
        public int id_estado { get; set; }
    
        public virtual ICollection<cx_detalle_transaccion> cx_detalle_transaccion { get; set; }
        public virtual gen_catalogo_general gen_catalogo_general_estado { get; set; }
        /// <summary>
        /// Three references to gen_catalogo_general; the mapping decides which key each one
        /// follows.
        /// </summary>
        public virtual gen_catalogo_general gen_catalogo_general1 { get; set; }
        public virtual gen_catalogo_general gen_catalogo_general_tipo_referencia { get; set; }
        public virtual ICollection<gen_detalle_pago> gen_detalle_pago { get; set; }
        public virtual gen_empresa gen_empresa { get; set; }
        public virtual gen_tipo_tercero gen_tipo_tercero { get; set; }
        public virtual gen_tipo_transaccion gen_tipo_transaccion { get; set; }
        /// <summary>
        /// Retentions that refer to this transaction.
        /// </summary>
        public virtual ICollection<inv_retencion> inv_retencion { get; set; }
    }
}
