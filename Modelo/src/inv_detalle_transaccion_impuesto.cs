/*
 * Stores the total of one tax or surcharge on one inventory detail line. The tax is identified by
 * id_impuesto_o_recargo, which pairs with the gen_catalogo_sri reference.
 */
namespace Modelo
{
    using System;
    
    public partial class inv_detalle_transaccion_impuesto
    {
        public long id_detalle_transaccion_impuesto { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        public long id_detalle_transaccion { get; set; }
        public int id_impuesto_o_recargo { get; set; }
        /// <summary>
        /// The total is nullable, so null means "not computed" and is distinct from a tax of 0.
        /// </summary>
        public Nullable<decimal> valor_total_impuesto_o_recargo { get; set; }
    
        public virtual gen_catalogo_sri gen_catalogo_sri { get; set; }
        public virtual inv_detalle_transaccion inv_detalle_transaccion { get; set; }
    }
}
