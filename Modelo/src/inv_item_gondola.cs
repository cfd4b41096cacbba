/*
 * Places one inv_item on one inv_gondola through the long id_item and id_gondola, recording a
 * superficie and a decimal cantidad_articulos, so fractional counts can be stored.
 */
namespace Modelo
{
    using System;
    
public class inv_item_gondola
{
        public long id_item_gondola { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        public long id_item { get; set; }
        public long id_gondola { get; set; }
        public decimal superficie { get; set; }
        public decimal cantidad_articulos { get; set; }
    
        public virtual inv_gondola inv_gondola { get; set; }
        public virtual inv_item inv_item { get; set; }

}
}
