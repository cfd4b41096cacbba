/*
 * Stores a bill-of-materials row for one inventory detail line. Apart from audit fields and a
 * deleted flag, it holds only that line's key.
 */
namespace Modelo
{
    using System;
    
    public partial class inv_detalle_transaccion_lista_materiales
    {
        public long id_detalle_transaccion_lista_materiales { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        /// <summary>
        /// The key is a non-nullable long, so every row must name a detail line.
        /// </summary>
        public long id_detalle_transaccion { get; set; }
    
        public virtual inv_detalle_transaccion inv_detalle_transaccion { get; set; }
    }
}
