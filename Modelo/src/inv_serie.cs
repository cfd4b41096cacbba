/*
 * Records one serie string for an inv_item; its own key is an int while id_item is a long, and
 * nothing here stops the same serie being stored twice.
 */
namespace Modelo
{
    using System;
    
public class inv_serie
{
        public int id_serie { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        public long id_item { get; set; }
        public string serie { get; set; }
    
        public virtual inv_item inv_item { get; set; }

}
}
