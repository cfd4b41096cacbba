/*
 * Records a numero_lote for one inv_item with a non-nullable fecha_caducidad, so an unset value
 * stays DateTime.MinValue; the row's own key is an int while id_item is a long.
 */
namespace Modelo
{
    using System;
    
public class inv_lote_produccion
{
        public int id_lote_produccion { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        public long id_item { get; set; }
        public string numero_lote { get; set; }
        public System.DateTime fecha_caducidad { get; set; }
    
        public virtual inv_item inv_item { get; set; }

}
}
