/*
 * Represents a company's warehouse with a code, name and address. It is the parent of the detail
 * rows, transactions, gondolas, per-warehouse item rows and per-period item rows tied to it.
 */
namespace Modelo
{
    using System;
    using System.Collections.Generic;
    
    public partial class inv_bodega
    {
        public inv_bodega()
        {
            // All seven collections start empty, so a new warehouse can be read or filled without
            // null checks.
            this.inv_detalle_transaccion = new HashSet<inv_detalle_transaccion>();
            this.inv_transaccion = new HashSet<inv_transaccion>();
            this.inv_detalle_transaccion1 = new HashSet<inv_detalle_transaccion>();
            this.inv_gondola = new HashSet<inv_gondola>();
            this.inv_item_bodega = new HashSet<inv_item_bodega>();
            this.inv_item_bodega_periodo = new HashSet<inv_item_bodega_periodo>();
            this.inv_transaccion1 = new HashSet<inv_transaccion>();
        }
    
        public long id_bodega { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        public int id_empresa { get; set; }
        public string nemonico { get; set; }
        public string nombre { get; set; }
        public string direccion { get; set; }
    
        public virtual gen_empresa gen_empresa { get; set; }
        public virtual ICollection<inv_detalle_transaccion> inv_detalle_transaccion { get; set; }
        public virtual ICollection<inv_transaccion> inv_transaccion { get; set; }
        /// <summary>
        /// There are two detail collections and two transaction collections because a detail row
        /// has two warehouse references, id_bodega and id_bodega_alterna. Which collection pairs
        /// with which reference is set by the mapping, not by the numeric suffix.
        /// </summary>
        public virtual ICollection<inv_detalle_transaccion> inv_detalle_transaccion1 { get; set; }
        public virtual ICollection<inv_gondola> inv_gondola { get; set; }
        public virtual ICollection<inv_item_bodega> inv_item_bodega { get; set; }
        public virtual ICollection<inv_item_bodega_periodo> inv_item_bodega_periodo { get; set; }
        public virtual ICollection<inv_transaccion> inv_transaccion1 { get; set; }
    }
}
