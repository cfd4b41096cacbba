/*
 * Describes one entry of a business catalog that, unlike gen_catalogo_general, carries a nullable
 * id_empresa and a gen_empresa reference, the counterpart of the gen_catalogo_negocio collection
 * on gen_empresa. Entries link to one another through gen_catalogo_negocio_up and
 * gen_catalogo_negocio_down; the constructor starts all seven collections as empty HashSets while
 * both single references stay null.
 */
namespace Modelo
{
    using System;
    using System.Collections.Generic;
    
    public partial class gen_catalogo_negocio
    {
        public gen_catalogo_negocio()
        {
            this.gen_catalogo_negocio_down = new HashSet<gen_catalogo_negocio>();
            this.gen_signatario = new HashSet<gen_signatario>();
            this.gen_tipo_tercero = new HashSet<gen_tipo_tercero>();
            this.inv_item_tipo_precio = new HashSet<inv_item_tipo_precio>();
            this.inv_item_marca = new HashSet<inv_item>();
            this.inv_item_medida_egreso = new HashSet<inv_item>();
            this.inv_item_medida_ingreso = new HashSet<inv_item>();
        }
    
        public int id_catalogo_negocio { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        /// <summary>
        /// Nullable int, so an entry may hold no empresa value; when present it has the same type
        /// as gen_empresa.id_empresa.
        /// </summary>
        public Nullable<int> id_empresa { get; set; }
        public Nullable<int> id_padre_catalogo_negocio { get; set; }
        public string nemonico { get; set; }
        public string codigo { get; set; }
        public string nombre { get; set; }
        public string descripcion { get; set; }
        public string valor { get; set; }
        public string valor_alterno { get; set; }
    
        public virtual ICollection<gen_catalogo_negocio> gen_catalogo_negocio_down { get; set; }
        public virtual gen_catalogo_negocio gen_catalogo_negocio_up { get; set; }
        public virtual ICollection<gen_signatario> gen_signatario { get; set; }
        public virtual ICollection<gen_tipo_tercero> gen_tipo_tercero { get; set; }
        public virtual ICollection<inv_item_tipo_precio> inv_item_tipo_precio { get; set; }
        /// <summary>
        /// Three inv_item roles (marca, medida_egreso, medida_ingreso) are kept as separate sets on
        /// the same entry.
        /// </summary>
        public virtual ICollection<inv_item> inv_item_marca { get; set; }
        public virtual ICollection<inv_item> inv_item_medida_egreso { get; set; }
        public virtual ICollection<inv_item> inv_item_medida_ingreso { get; set; }
        public virtual gen_empresa gen_empresa { get; set; }
    }
}
