/*
 * Stores a gondola that belongs to one inv_bodega and lists its inv_item_gondola placements.
 */
namespace Modelo
{
    using System;
    using System.Collections.Generic;
    
public class inv_gondola
{

    /// <summary>
    /// Starts with an empty HashSet so placements can be added before saving; inv_item_gondola has
    /// no Equals override, so re-adding the same instance keeps one copy.
    /// </summary>
    public inv_gondola()
    {

        this.inv_item_gondola = new HashSet<inv_item_gondola>();

    }


        public long id_gondola { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        public long id_bodega { get; set; }
        public string nemonico { get; set; }
        public string nombre { get; set; }
        public int numero { get; set; }
        public decimal superficie { get; set; }
    
        public virtual inv_bodega inv_bodega { get; set; }

        public virtual ICollection<inv_item_gondola> inv_item_gondola { get; set; }

}
}
