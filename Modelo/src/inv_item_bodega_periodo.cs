/*
 * Like inv_item_bodega but adds id_periodo and a gen_periodo reference, so it holds one saldo and
 * valor per item, bodega and periodo; nothing in this class prevents two rows with the same three
 * ids.
 */
namespace Modelo
{
    using System;
    
public class inv_item_bodega_periodo
{
        public long id_item_bodega_periodo { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        public long id_item { get; set; }
        public long id_bodega { get; set; }
        public long id_periodo { get; set; }
        public decimal saldo { get; set; }
        public decimal valor { get; set; }
    
        public virtual gen_periodo gen_periodo { get; set; }
        public virtual inv_bodega inv_bodega { get; set; }
        public virtual inv_item inv_item { get; set; }

}
}
