/*
 * Records one serie string against an inv_detalle_transaccion, linked through the long
 * id_detalle_transaccion; the fecha fields are non-nullable and stay DateTime.MinValue until a
 * caller sets them.
 */
namespace Modelo
{
    using System;
    
public class inv_detalle_transaccion_serie
{
        public long id_detalle_transaccion_serie { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        public long id_detalle_transaccion { get; set; }
        public string serie { get; set; }
    
        public virtual inv_detalle_transaccion inv_detalle_transaccion { get; set; }

}
}
