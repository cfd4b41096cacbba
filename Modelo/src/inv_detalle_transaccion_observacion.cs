/*
 * Holds one onservacion string for an inv_detalle_transaccion, linked through the long
 * id_detalle_transaccion and the virtual reference, which EF proxies can load lazily; the usuario,
 * fecha and borrado fields are plain values nothing here fills.
 */
namespace Modelo
{
    using System;
    
public class inv_detalle_transaccion_observacion
{
        public long id_detalle_transaccion_observacion { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        public long id_detalle_transaccion { get; set; }
        public string onservacion { get; set; }
    
        public virtual inv_detalle_transaccion inv_detalle_transaccion { get; set; }

}
}
