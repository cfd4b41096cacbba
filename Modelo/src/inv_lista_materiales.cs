/*
 * Links two inv_item rows with a decimal cantidad: id_item and inv_item_material are both long
 * item ids, and inv_item and inv_item1 are the two references, paired with those ids by the model
 * mapping.
 */
namespace Modelo
{
    using System;
    
public class inv_lista_materiales
{
        public long id_lista_materiales { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        public long id_item { get; set; }
        public long inv_item_material { get; set; }
        public decimal cantidad { get; set; }
    
        public virtual inv_item inv_item { get; set; }
        public virtual inv_item inv_item1 { get; set; }

}
}
