/*
 * Represents an emission point under one establishment, with its SRI code, RUC, business name and
 * placa. It is the parent of the SRI sequences and inventory transactions issued from it.
 */
namespace Modelo
{
    using System;
    using System.Collections.Generic;
    
    public partial class gen_punto_emision
    {
        public gen_punto_emision()
        {
            // Both collections start empty, so sequences and transactions can be added to a new
            // point without a null check.
            this.gen_secuencia_sri = new HashSet<gen_secuencia_sri>();
            this.inv_transaccion = new HashSet<inv_transaccion>();
        }
    
        public long id_punto_emision { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        public long id_establecimiento { get; set; }
        public string nemonico { get; set; }
        public string nombre { get; set; }
        /// <summary>
        /// The SRI code and RUC are strings, which keeps any leading zeros that a numeric type
        /// would drop.
        /// </summary>
        public string codigo_sri { get; set; }
        public string ruc { get; set; }
        public string razon_social { get; set; }
        public string placa { get; set; }
    
        public virtual gen_establecimiento gen_establecimiento { get; set; }
        public virtual ICollection<gen_secuencia_sri> gen_secuencia_sri { get; set; }
        public virtual ICollection<inv_transaccion> inv_transaccion { get; set; }
    }
}
