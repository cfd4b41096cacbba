/*
 * Header of a bank transaction: its type, company, module, reference type and third party, a
 * number and date, contact data of the counterparty, a message and a state. The lines that move
 * money live in the bco_detalle_transaccion collection, and catalog and lookup rows are reached
 * through the virtual references.
 */
namespace Modelo
{
    using System;
    using System.Collections.Generic;
    
    public partial class bco_transaccion
    {
        public bco_transaccion()
        {
            // Starts with an empty detail set so lines can be added to a new transaction.
            this.bco_detalle_transaccion = new HashSet<bco_detalle_transaccion>();
        }
    
        public long id_transaccion { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        public int id_tipo_transaccion { get; set; }
        public int id_empresa { get; set; }
        public int id_modulo { get; set; }
        public int id_tipo_referencia { get; set; }
        /// <summary>
        /// long here, matching the key type that cx_transaction uses for the same link.
        /// </summary>
        public long id_tipo_tercero { get; set; }
        public string numero_transaccion { get; set; }
        public System.DateTime fecha_transaccion { get; set; }
        /// <summary>
        /// These contact fields are columns of the transaction itself, separate from the linked
        /// gen_tipo_tercero row.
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
        /// Nullable, so a transaction may point to no referenced record.
        /// </summary>
        public Nullable<long> id_referencia { get; set; }
        public string mensaje { get; set; }
        /// <summary>
        /// State of the transaction, reached as a catalog row through gen_catalogo_general_estado.
        /// </summary>
        public int id_estado { get; set; }
    
        public virtual ICollection<bco_detalle_transaccion> bco_detalle_transaccion { get; set; }
        /// <summary>
        /// Three references to gen_catalogo_general; the mapping decides which key each one
        /// follows.
        /// </summary>
        public virtual gen_catalogo_general gen_catalogo_general { get; set; }
        public virtual gen_catalogo_general gen_catalogo_general_estado { get; set; }
        public virtual gen_catalogo_general gen_catalogo_general_tipo_referencia { get; set; }
        public virtual gen_empresa gen_empresa { get; set; }
        public virtual gen_tipo_tercero gen_tipo_tercero { get; set; }
        public virtual gen_tipo_transaccion gen_tipo_transaccion { get; set; }
    }
}
