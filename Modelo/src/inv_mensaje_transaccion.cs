/*
 * Stores one mensaje string for an inv_transaccion, linked through the long id_transaccion that
 * matches that class's key type; a transaction holds these in its inv_mensaje_transaccion set.
 */
namespace Modelo
{
    using System;
    
public class inv_mensaje_transaccion
{
        public long id_mensaje_transaccion { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        public long id_transaccion { get; set; }
        public string mensaje { get; set; }
    
        public virtual inv_transaccion inv_transaccion { get; set; }

}
}
