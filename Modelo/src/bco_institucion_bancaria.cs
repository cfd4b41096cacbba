/*
 * A bank institution in a country, identified by mnemonic and name, with the accounts opened at it
 * and the gen_tipo_tercero rows that refer to it.
 */
namespace Modelo
{
    using System;
    using System.Collections.Generic;
    
    public partial class bco_institucion_bancaria
    {
        public bco_institucion_bancaria()
        {
            // Empty sets let code add related rows to a new institution without null checks.
            this.bco_cuenta_bancaria = new HashSet<bco_cuenta_bancaria>();
            this.gen_tipo_tercero = new HashSet<gen_tipo_tercero>();
        }
    
        public int id_intitucion_bancaria { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        public int id_pais { get; set; }
        public string nemonico { get; set; }
        public string nombre { get; set; }
    
        public virtual ICollection<bco_cuenta_bancaria> bco_cuenta_bancaria { get; set; }
        public virtual ICollection<gen_tipo_tercero> gen_tipo_tercero { get; set; }
        /// <summary>
        /// Navigation counterpart of id_pais, reached through the general catalog.
        /// </summary>
        public virtual gen_catalogo_general gen_catalogo_general_pais { get; set; }
    }
}
