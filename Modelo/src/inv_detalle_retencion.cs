/*
 * Stores one line of a retention: a product type, a retention percentage, a taxable base and the
 * retained amount.
 */
namespace Modelo
{
    using System;
    
    public partial class inv_detalle_retencion
    {
        public long id_detalle_retencion { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        public long id_retencion { get; set; }
        public int id_tipo_producto { get; set; }
        /// <summary>
        /// Percentage, base and amount are separate decimals. Changing one does not recompute the
        /// others, so writers must keep them consistent.
        /// </summary>
        public decimal porcentaje_retencion { get; set; }
        public decimal base_imponible { get; set; }
        public decimal valor_retencion { get; set; }
    
        public virtual gen_catalogo_general gen_catalogo_general_tipo_producto { get; set; }
        public virtual inv_retencion inv_retencion { get; set; }
    }
}
