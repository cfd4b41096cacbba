/*
 * Represents an item of one gen_empresa, with its catalog links and the rows that refer to it:
 * stock per bodega and per periodo, prices, gondola placements, lots, series, images, transaction
 * details and material lists. Flags such as maneja_serie and maneja_lote_produccion are plain
 * booleans; nothing in this class checks them against the inv_serie or inv_lote_produccion
 * collections.
 */
namespace Modelo
{
    using System;
    using System.Collections.Generic;
    
public class inv_item
{
    /// <summary>
    /// Every collection starts as an empty HashSet, so code can add related rows to a new item and
    /// read Count without a null check.
    /// </summary>
    public inv_item()
    {

        this.inv_detalle_transaccion = new HashSet<inv_detalle_transaccion>();
        this.inv_item_bodega = new HashSet<inv_item_bodega>();
        this.inv_item_bodega_periodo = new HashSet<inv_item_bodega_periodo>();
        this.inv_item_gondola = new HashSet<inv_item_gondola>();
        this.inv_item_tipo_precio = new HashSet<inv_item_tipo_precio>();
        this.inv_lote_produccion = new HashSet<inv_lote_produccion>();
        this.inv_serie = new HashSet<inv_serie>();
        this.inv_lista_materiales = new HashSet<inv_lista_materiales>();
        this.inv_lista_materiales1 = new HashSet<inv_lista_materiales>();
        this.inv_item_imagen = new HashSet<inv_item_imagen>();
    }


    public long id_item { get; set; }
    public string usuario_crea { get; set; }
    public string usuario_actualiza { get; set; }
    public System.DateTime fecha_crea { get; set; }
    public System.DateTime fecha_actualiza { get; set; }
    public bool borrado { get; set; }
    public int id_empresa { get; set; }
    public int id_marca { get; set; }
    public int id_tipo_inventario { get; set; }
    public int id_tipo_producto { get; set; }
    public int id_medida_ingreso { get; set; }
    public int id_medida_egreso { get; set; }
    /// <summary>
    /// The only nullable id in the class, so an item can exist without id_retencion_renta while the
    /// other catalog ids are required ints.
    /// </summary>
    public Nullable<int> id_retencion_renta { get; set; }
    /// <summary>
    /// Stored as a decimal next to the two medida ids; this class only holds it and applies it to
    /// no quantity.
    /// </summary>
    public decimal factor_multiplicador_transformacion_medida { get; set; }
    public string codigo { get; set; }
    public string codigo_alterno { get; set; }
    public string nombre { get; set; }
    public string detalle { get; set; }
    public bool maneja_serie { get; set; }
    public bool es_comercializable { get; set; }
    public bool afecta_inventario { get; set; }
    public bool grava_impuesto { get; set; }
    public bool grava_impuesto_adicional { get; set; }
    public bool grava_impuesto_adicional_2 { get; set; }
    public bool es_compuesto { get; set; }
    public bool maneja_lote_produccion { get; set; }
    public decimal ultimo_precio_compra { get; set; }
    /// <summary>
    /// Nullable, unlike ultimo_precio_compra, which stays 0 when never set.
    /// </summary>
    public Nullable<System.DateTime> ultima_fecha_compra { get; set; }

    public virtual gen_catalogo_general gen_catalogo_general_tipo_inventario { get; set; }
    public virtual gen_catalogo_general gen_catalogo_general_tipo_producto { get; set; }
    public virtual gen_catalogo_negocio gen_catalogo_negocio_marca { get; set; }
    public virtual gen_catalogo_negocio gen_catalogo_negocio_medida_egreso { get; set; }
    public virtual gen_catalogo_negocio gen_catalogo_negocio_medida_ingreso { get; set; }
    public virtual gen_catalogo_sri gen_catalogo_sri { get; set; }
    public virtual gen_empresa gen_empresa { get; set; }
    public virtual ICollection<inv_detalle_transaccion> inv_detalle_transaccion { get; set; }
    public virtual ICollection<inv_item_bodega> inv_item_bodega { get; set; }
    public virtual ICollection<inv_item_bodega_periodo> inv_item_bodega_periodo { get; set; }
    public virtual ICollection<inv_item_gondola> inv_item_gondola { get; set; }
    public virtual ICollection<inv_item_tipo_precio> inv_item_tipo_precio { get; set; }
    public virtual ICollection<inv_lote_produccion> inv_lote_produccion { get; set; }
    public virtual ICollection<inv_serie> inv_serie { get; set; }
    /// <summary>
    /// Both collections hold inv_lista_materiales rows, which reference items twice through
    /// inv_item and inv_item1, so one item can reach material-list rows in two roles; which
    /// collection pairs with which reference is set by the model mapping, not by these names.
    /// </summary>
    public virtual ICollection<inv_lista_materiales> inv_lista_materiales { get; set; }
    public virtual ICollection<inv_lista_materiales> inv_lista_materiales1 { get; set; }
    public virtual ICollection<inv_item_imagen> inv_item_imagen { get; set; }
    
}
}
