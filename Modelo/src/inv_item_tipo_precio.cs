/*
 * Stores a price row for one inv_item under an int id_tipo_precio with its gen_catalogo_negocio
 * reference; precio_unitario, porcentaje_margen and valor_margen are stored separately, and
 * nothing here derives one from the others.
 */
namespace Modelo
{
    using System;
    
public class inv_item_tipo_precio
{
        public long id_item_tipo_precio { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        public long id_item { get; set; }
        public int id_tipo_precio { get; set; }
        public decimal precio_unitario { get; set; }
        public decimal porcentaje_margen { get; set; }
        public decimal valor_margen { get; set; }
    
        public virtual gen_catalogo_negocio gen_catalogo_negocio { get; set; }
        public virtual inv_item inv_item { get; set; }

}
}
