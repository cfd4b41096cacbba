/*
 * Keeps a saldo and a valor for one inv_item in one inv_bodega; both are decimals that start at 0,
 * and nothing here keeps them consistent with other rows.
 */
namespace Modelo
{
    using System;
    
public class inv_item_bodega
{
        public long id_item_bodega { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        public long id_item { get; set; }
        public long id_bodega { get; set; }
        public decimal saldo { get; set; }
        public decimal valor { get; set; }
    
        public virtual inv_bodega inv_bodega { get; set; }
        public virtual inv_item inv_item { get; set; }
}
}
