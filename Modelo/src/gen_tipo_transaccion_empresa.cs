/*
 * Holds one company's settings for one transaction type: whether it is accountable, and six
 * strings for the header and detail fields that are visible, editable and required. It is the
 * parent of that company's system and SRI number sequences.
 */
namespace Modelo
{
    using System;
    using System.Collections.Generic;
    
    public partial class gen_tipo_transaccion_empresa
    {
        public gen_tipo_transaccion_empresa()
        {
            // Both sequence sets start empty, so sequences can be added to new settings without a
            // null check.
            this.gen_secuencia_sistema = new HashSet<gen_secuencia_sistema>();
            this.gen_secuencia_sri = new HashSet<gen_secuencia_sri>();
        }
    
        /// <summary>
        /// The key is an int, matching the id_tipo_transaccion_empresa fields in
        /// gen_secuencia_sistema and gen_secuencia_sri.
        /// </summary>
        public int id_tipo_transaccion_empresa { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        public int id_tipo_transaccion { get; set; }
        public int id_empresa { get; set; }
        public bool es_contabilizable { get; set; }
        /// <summary>
        /// The six field-list strings have no format defined here, so any code that reads them must
        /// agree on how fields are listed.
        /// </summary>
        public string campos_cabecera_visible { get; set; }
        public string campos_cabecera_editable { get; set; }
        public string campos_cabecera_obligatorios { get; set; }
        public string campos_detalle_visible { get; set; }
        public string campos_detalle_editable { get; set; }
        public string campos_detalle_obligatorios { get; set; }
    
        public virtual gen_empresa gen_empresa { get; set; }
        public virtual ICollection<gen_secuencia_sistema> gen_secuencia_sistema { get; set; }
        public virtual ICollection<gen_secuencia_sri> gen_secuencia_sri { get; set; }
        public virtual gen_tipo_transaccion gen_tipo_transaccion { get; set; }
    }
}
