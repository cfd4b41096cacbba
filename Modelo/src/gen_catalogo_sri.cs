/*
 * Describes one entry of the gen_catalogo_sri catalog, with the shared text fields plus an
 * optional validity range, an optional parent id and an optional gen_division_geografica link.
 * Entries nest through _up and _down, and seven collections, filled with empty HashSets by the
 * constructor, hold inv_item, inv_transaccion, inv_detalle_transaccion_impuesto and gen_forma_pago
 * objects tied to the entry.
 */
namespace Modelo
{
    using System;
    using System.Collections.Generic;
    
    public partial class gen_catalogo_sri
    {
        public gen_catalogo_sri()
        {
            this.gen_catalogo_sri_down = new HashSet<gen_catalogo_sri>();
            this.inv_detalle_transaccion_impuesto = new HashSet<inv_detalle_transaccion_impuesto>();
            this.inv_item = new HashSet<inv_item>();
            this.inv_transaccion_tipo_comprobante = new HashSet<inv_transaccion>();
            this.inv_transaccion1 = new HashSet<inv_transaccion>();
            this.inv_transaccion_tipo_sustento = new HashSet<inv_transaccion>();
            this.gen_forma_pago_codigo = new HashSet<gen_forma_pago>();
        }
    
        public int id_catalogo_sri { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        /// <summary>
        /// Nullable long, the same type as gen_division_geografica.id_division_geografica, so an
        /// entry need not belong to any division.
        /// </summary>
        public Nullable<long> id_division_geografica { get; set; }
        public string nemonico { get; set; }
        public string codigo { get; set; }
        public string nombre { get; set; }
        public string descripcion { get; set; }
        public string valor { get; set; }
        public string valor_alterno { get; set; }
        /// <summary>
        /// Both bounds are nullable and independent; nothing in this class compares fecha_desde
        /// with fecha_hasta.
        /// </summary>
        public Nullable<System.DateTime> fecha_desde { get; set; }
        public Nullable<System.DateTime> fecha_hasta { get; set; }
        /// <summary>
        /// This parent id is named id_catalogo_sri_padre, not in the id_padre_ pattern the other
        /// catalogs use.
        /// </summary>
        public Nullable<int> id_catalogo_sri_padre { get; set; }
    
        public virtual ICollection<gen_catalogo_sri> gen_catalogo_sri_down { get; set; }
        public virtual gen_catalogo_sri gen_catalogo_sri_up { get; set; }
        public virtual ICollection<inv_detalle_transaccion_impuesto> inv_detalle_transaccion_impuesto { get; set; }
        public virtual ICollection<inv_item> inv_item { get; set; }
        /// <summary>
        /// inv_transaccion appears under three collections: _tipo_comprobante, inv_transaccion1 and
        /// _tipo_sustento.
        /// </summary>
        public virtual ICollection<inv_transaccion> inv_transaccion_tipo_comprobante { get; set; }
        public virtual ICollection<inv_transaccion> inv_transaccion1 { get; set; }
        public virtual ICollection<inv_transaccion> inv_transaccion_tipo_sustento { get; set; }
        public virtual gen_division_geografica gen_division_geografica { get; set; }
        public virtual ICollection<gen_forma_pago> gen_forma_pago_codigo { get; set; }
    }
}
