/*
 * One error message attached to a ce_autorizacion, linked through id_autorizacion.
 */
namespace Modelo
{
    using System;
    
    public partial class ce_mensaje_error
    {
        public long id_mensaje_error { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        public long id_autorizacion { get; set; }
        /// <summary>
        /// Free text of the message.
        /// </summary>
        public string mensaje { get; set; }
    
        public virtual ce_autorizacion ce_autorizacion { get; set; }
    }
}
