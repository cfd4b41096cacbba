/*
 * Describes one establecimiento of a gen_empresa: nemonico, nombre, direccion and codigo_sri, an
 * actividad economica entry from gen_catalogo_general, and a set of gen_punto_emision started
 * empty by the constructor.
 */
namespace Modelo
{
    using System;
    using System.Collections.Generic;
    
    public partial class gen_establecimiento
    {
        public gen_establecimiento()
        {
            this.gen_punto_emision = new HashSet<gen_punto_emision>();
        }
    
        public long id_establecimiento { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        public int id_empresa { get; set; }
        /// <summary>
        /// Non-nullable int, so every establecimiento holds a value, 0 if unset, for the
        /// gen_catalogo_general_actividad_economica link.
        /// </summary>
        public int id_actividad_economica { get; set; }
        public string nemonico { get; set; }
        public string nombre { get; set; }
        public string direccion { get; set; }
        public string codigo_sri { get; set; }
    
        public virtual gen_catalogo_general gen_catalogo_general_actividad_economica { get; set; }
        public virtual gen_empresa gen_empresa { get; set; }
        public virtual ICollection<gen_punto_emision> gen_punto_emision { get; set; }
    }
}
