/*
 * Authorization record of an electronic document: its transaction type, environment, emission type
 * and state, the referenced record, the authorization date, the access key and the authorization
 * number. Error messages received for it are kept as ce_mensaje_error rows in a collection.
 */
namespace Modelo
{
    using System;
    using System.Collections.Generic;
    
    public partial class ce_autorizacion
    {
        public ce_autorizacion()
        {
            // Starts with an empty message set so errors can be attached to a new record.
            this.ce_mensaje_error = new HashSet<ce_mensaje_error>();
        }
    
        public long id_autorizacion { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        public int id_tipo_transaccion { get; set; }
        public int id_ambiente_comprobante_electronico { get; set; }
        public int id_tipo_emision_comprobante_electronico { get; set; }
        public int id_estado_comprobante { get; set; }
        /// <summary>
        /// Plain int with no navigation property here, so the model ties it to no entity.
        /// </summary>
        public int id_referencia { get; set; }
        public System.DateTime fecha_autorizacion { get; set; }
        /// <summary>
        /// clave_acceso and numero_autorizacion are stored as text.
        /// </summary>
        public string clave_acceso { get; set; }
        public string numero_autorizacion { get; set; }
    
        public virtual gen_catalogo_general gen_catalogo_general_ambiente { get; set; }
        public virtual gen_catalogo_general gen_catalogo_general_estado_comprobante { get; set; }
        public virtual gen_catalogo_general gen_catalogo_general_tipo_emision { get; set; }
        public virtual ICollection<ce_mensaje_error> ce_mensaje_error { get; set; }
        public virtual gen_tipo_transaccion gen_tipo_transaccion { get; set; }
    }
}
