/*
 * Represents one line of an inventory transaction. It records the item, an optional main and
 * alternate warehouse, and the quantity with its unit order and multiplier. It also keeps copies
 * of the product code, name and unit, the lot and expiry date, and cost, price, discount, net and
 * value figures as unit and total pairs. Copies of the transaction's code, sign and inventory flag
 * sit beside the product's own inventory flag. Each line is the parent of its cost adjustments,
 * tax rows, bill-of-materials rows, observations and serial numbers.
 */
namespace Modelo
{
    using System;
    using System.Collections.Generic;
    
    public partial class inv_detalle_transaccion
    {
        public inv_detalle_transaccion()
        {
            // The five child collections start empty, so a new line can take taxes, serials and
            // other children before it is saved.
            this.inv_ajuste_costo = new HashSet<inv_ajuste_costo>();
            this.inv_detalle_transaccion_impuesto = new HashSet<inv_detalle_transaccion_impuesto>();
            this.inv_detalle_transaccion_lista_materiales = new HashSet<inv_detalle_transaccion_lista_materiales>();
            this.inv_detalle_transaccion_observacion = new HashSet<inv_detalle_transaccion_observacion>();
            this.inv_detalle_transaccion_serie = new HashSet<inv_detalle_transaccion_serie>();
        }
    
        public long id_detalle_transaccion { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        public long id_transaccion { get; set; }
        public long id_item { get; set; }
        /// <summary>
        /// Both warehouse keys are nullable, so a line may have neither warehouse, one or both.
        /// inv_bodega and inv_bodega1 are their navigation properties, and the mapping decides
        /// which key goes with which.
        /// </summary>
        public Nullable<long> id_bodega { get; set; }
        public Nullable<long> id_bodega_alterna { get; set; }
        /// <summary>
        /// cantidad and factor_multiplicador are non-nullable decimals, so an unset factor reads as
        /// 0 rather than 1.
        /// </summary>
        public decimal cantidad { get; set; }
        public Nullable<int> orden_unidad_medida { get; set; }
        public decimal factor_multiplicador { get; set; }
        /// <summary>
        /// The product code, name, lot and unit strings are stored on the line beside id_item, so
        /// later edits to the item do not change lines that are already saved.
        /// </summary>
        public string codigo_producto { get; set; }
        public string nombre_producto { get; set; }
        public string lote_produccion { get; set; }
        public Nullable<System.DateTime> fecha_caducidad { get; set; }
        public bool es_compuesto { get; set; }
        /// <summary>
        /// Each figure comes as a nullable unit and total pair, and nothing in this class keeps
        /// total = unit × cantidad. Writers set both: for example, cantidad 4 with precio_unitario
        /// 2.50 should store precio_total 10.00.
        /// </summary>
        public Nullable<decimal> costo_unitario { get; set; }
        public Nullable<decimal> costo_total { get; set; }
        public string numero_tipo_precio { get; set; }
        public Nullable<decimal> precio_unitario { get; set; }
        public Nullable<decimal> precio_total { get; set; }
        /// <summary>
        /// The discount is kept three ways: as a percentage, per unit and in total. The neto fields
        /// are kept apart from them, so a change to the discount does not update the net price.
        /// </summary>
        public Nullable<decimal> porcentaje_descuento { get; set; }
        public Nullable<decimal> descuento_unitario { get; set; }
        public Nullable<decimal> descuento_total { get; set; }
        public Nullable<decimal> precio_unitario_neto { get; set; }
        public Nullable<decimal> precio_total_neto { get; set; }
        public Nullable<decimal> valor_unitario { get; set; }
        public Nullable<decimal> valor_total { get; set; }
        public string codigo_medida { get; set; }
        public string unidad_medida { get; set; }
        /// <summary>
        /// These copies of the transaction's code, sign and inventory flag let a line be read
        /// without loading its transaction. producto_afecta_inventario keeps the product's own flag
        /// alongside the transaction's.
        /// </summary>
        public string codigo_transaccion { get; set; }
        public string signo_transaccion { get; set; }
        public bool transaccion_afecta_inventario { get; set; }
        public bool producto_afecta_inventario { get; set; }
    
        public virtual ICollection<inv_ajuste_costo> inv_ajuste_costo { get; set; }
        public virtual inv_bodega inv_bodega { get; set; }
        public virtual inv_bodega inv_bodega1 { get; set; }
        public virtual ICollection<inv_detalle_transaccion_impuesto> inv_detalle_transaccion_impuesto { get; set; }
        public virtual ICollection<inv_detalle_transaccion_lista_materiales> inv_detalle_transaccion_lista_materiales { get; set; }
        public virtual ICollection<inv_detalle_transaccion_observacion> inv_detalle_transaccion_observacion { get; set; }
        public virtual ICollection<inv_detalle_transaccion_serie> inv_detalle_transaccion_serie { get; set; }
        public virtual inv_item inv_item { get; set; }
        public virtual inv_transaccion inv_transaccion { get; set; }
    }
}
