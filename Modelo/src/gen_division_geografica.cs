/*
 * Describes one node of a geographic division tree: a long key, an optional parent id, nemonico,
 * codigo and nombre, with gen_division_geografica_padre and gen_division_geografica_hijo linking
 * parent and children. The constructor starts the four collections empty and leaves the parent
 * reference null.
 */
namespace Modelo
{
    using System;
    using System.Collections.Generic;
    
    public partial class gen_division_geografica
    {
        public gen_division_geografica()
        {
            this.gen_catalogo_sri = new HashSet<gen_catalogo_sri>();
            this.gen_division_geografica_hijo = new HashSet<gen_division_geografica>();
            this.gen_tercero = new HashSet<gen_tercero>();
            this.gen_empresa = new HashSet<gen_empresa>();
        }
    
        /// <summary>
        /// The key is long; gen_catalogo_sri.id_division_geografica and gen_empresa.id_ciudad use
        /// the same type.
        /// </summary>
        public long id_division_geografica { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        /// <summary>
        /// Nullable, so a node may have no parent value.
        /// </summary>
        public Nullable<long> id_division_geografica_padre { get; set; }
        public string nemonico { get; set; }
        public string codigo { get; set; }
        public string nombre { get; set; }
    
        public virtual ICollection<gen_catalogo_sri> gen_catalogo_sri { get; set; }
        public virtual ICollection<gen_division_geografica> gen_division_geografica_hijo { get; set; }
        public virtual gen_division_geografica gen_division_geografica_padre { get; set; }
        public virtual ICollection<gen_tercero> gen_tercero { get; set; }
        public virtual ICollection<gen_empresa> gen_empresa { get; set; }
    }
}
