/*
 * Links one inv_item to an image by storing its ruta as a plain string; no file is read or checked
 * here.
 */
namespace Modelo
{
    using System;
    
public class inv_item_imagen
{
    public long id_item_imagen { get; set; }
    public long id_item { get; set; }
    public string usuario_crea { get; set; }
    public string usuario_actualiza { get; set; }
    public System.DateTime fecha_crea { get; set; }
    public System.DateTime fecha_actualiza { get; set; }
    public bool borrado { get; set; }
    public string ruta { get; set; }
    public virtual inv_item inv_item { get; set; }
}
}
