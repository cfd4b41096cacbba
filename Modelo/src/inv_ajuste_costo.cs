/*
 * Records a cost adjustment against one inventory detail row as an adjusted quantity and an
 * adjusted total.
 */
namespace Modelo
{
    using System;
    
    public partial class inv_ajuste_costo
    {
        public long id_ajuste_costo { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        public long id_detalle_transaccion { get; set; }
        /// <summary>
        /// Only quantity and total are stored. A unit figure has to be derived from them: 10 units
        /// at a total of 25.00 gives 2.50 each, and a zero quantity yields no unit value.
        /// </summary>
        public decimal cantidad_ajustado { get; set; }
        public decimal total_ajustado { get; set; }
    
        public virtual inv_detalle_transaccion inv_detalle_transaccion { get; set; }
    }
}
