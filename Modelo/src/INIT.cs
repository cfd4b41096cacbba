/*
 * Gives Entity Framework 6 access to the database as one context whose DbSet properties each query
 * and track one entity type of the Modelo namespace. The connection comes from
 * Conexion.obtenerConexion() when the context is constructed. Model building by Code First
 * conventions is blocked, so the mapping between these classes and the tables has to come from
 * model metadata reached through that connection. Callers create an INIT, query or change entities
 * through the sets, then save through the DbContext base; each instance tracks its own entities.
 */
namespace Modelo
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
public class INIT : DbContext
{
    /// <summary>
    /// Passes the value returned by Conexion.obtenerConexion() to the DbContext base constructor,
    /// so each INIT targets whatever that call yields at the moment it is created. The base opens
    /// no connection until a query or save needs one.
    /// </summary>
    public INIT()
        : base(Conexion.obtenerConexion())
    {
    }

    private void FixEfProviderServicesProblem()
    {
      var instance = System.Data.Entity.SqlServer.SqlProviderServices.Instance;
    }

    /// <summary>
    /// EF calls this only when it has to build the model from the classes by Code First
    /// conventions. Throwing UnintentionalCodeFirstException makes that path fail at first use of
    /// the context, so a connection without model metadata surfaces as an error instead of a model
    /// inferred from property names. Removing the throw would let EF derive tables and keys from
    /// these classes on its own.
    /// </summary>
    protected override void OnModelCreating(DbModelBuilder modelBuilder)
    {
        throw new UnintentionalCodeFirstException();
    }

    /// <summary>
    /// DbContext assigns a set to every public DbSet property during construction, so nothing here
    /// has to call these setters. Each set carries its entity type's name and is virtual, so it can
    /// be overridden, for example by a test double.
    /// </summary>
    public virtual DbSet<bco_cuenta_bancaria> bco_cuenta_bancaria { get; set; }
    public virtual DbSet<bco_cuenta_bancaria_periodo> bco_cuenta_bancaria_periodo { get; set; }
    public virtual DbSet<bco_detalle_transaccion> bco_detalle_transaccion { get; set; }
    public virtual DbSet<bco_institucion_bancaria> bco_institucion_bancaria { get; set; }
    public virtual DbSet<bco_saldo_cuenta_banco_periodo> bco_saldo_cuenta_banco_periodo { get; set; }
    public virtual DbSet<bco_transaccion> bco_transaccion { get; set; }
    public virtual DbSet<ce_autorizacion> ce_autorizacion { get; set; }
    public virtual DbSet<ce_mensaje_error> ce_mensaje_error { get; set; }
    public virtual DbSet<cx_detalle_transaccion> cx_detalle_transaccion { get; set; }
    public virtual DbSet<cx_transaccion> cx_transaccion { get; set; }
    public virtual DbSet<detalle_cruce> detalle_cruce { get; set; }
    public virtual DbSet<gen_catalogo_general> gen_catalogo_general { get; set; }
    public virtual DbSet<gen_catalogo_negocio> gen_catalogo_negocio { get; set; }
    public virtual DbSet<gen_catalogo_sri> gen_catalogo_sri { get; set; }
    public virtual DbSet<gen_cliente_email> gen_cliente_email { get; set; }
    public virtual DbSet<gen_detalle_pago> gen_detalle_pago { get; set; }
    public virtual DbSet<gen_division_geografica> gen_division_geografica { get; set; }
    public virtual DbSet<gen_empresa> gen_empresa { get; set; }
    public virtual DbSet<gen_empresa_tercero> gen_empresa_tercero { get; set; }
    public virtual DbSet<gen_establecimiento> gen_establecimiento { get; set; }
    public virtual DbSet<gen_forma_pago> gen_forma_pago { get; set; }
    public virtual DbSet<gen_forma_pago_empresa> gen_forma_pago_empresa { get; set; }
    public virtual DbSet<gen_menu> gen_menu { get; set; }
    public virtual DbSet<gen_periodo> gen_periodo { get; set; }
    public virtual DbSet<gen_periodo_empresa> gen_periodo_empresa { get; set; }
    public virtual DbSet<gen_punto_emision> gen_punto_emision { get; set; }
    public virtual DbSet<gen_saldo_tipo_tercero_periodo> gen_saldo_tipo_tercero_periodo { get; set; }
    public virtual DbSet<gen_secuencia_sistema> gen_secuencia_sistema { get; set; }
    public virtual DbSet<gen_secuencia_sri> gen_secuencia_sri { get; set; }
    public virtual DbSet<gen_signatario> gen_signatario { get; set; }
    public virtual DbSet<gen_tercero> gen_tercero { get; set; }
    public virtual DbSet<gen_tipo_tercero> gen_tipo_tercero { get; set; }
    public virtual DbSet<gen_tipo_transaccion> gen_tipo_transaccion { get; set; }
    public virtual DbSet<gen_tipo_transaccion_empresa> gen_tipo_transaccion_empresa { get; set; }
    public virtual DbSet<inv_ajuste_costo> inv_ajuste_costo { get; set; }
    public virtual DbSet<inv_bodega> inv_bodega { get; set; }
    public virtual DbSet<inv_detalle_retencion> inv_detalle_retencion { get; set; }
    public virtual DbSet<inv_detalle_transaccion> inv_detalle_transaccion { get; set; }
    public virtual DbSet<inv_detalle_transaccion_impuesto> inv_detalle_transaccion_impuesto { get; set; }
    public virtual DbSet<inv_detalle_transaccion_lista_materiales> inv_detalle_transaccion_lista_materiales { get; set; }
    public virtual DbSet<inv_detalle_transaccion_observacion> inv_detalle_transaccion_observacion { get; set; }
    public virtual DbSet<inv_detalle_transaccion_serie> inv_detalle_transaccion_serie { get; set; }
    public virtual DbSet<inv_gondola> inv_gondola { get; set; }
    public virtual DbSet<inv_item> inv_item { get; set; }
    public virtual DbSet<inv_item_bodega> inv_item_bodega { get; set; }
    public virtual DbSet<inv_item_bodega_periodo> inv_item_bodega_periodo { get; set; }
    public virtual DbSet<inv_item_gondola> inv_item_gondola { get; set; }
    public virtual DbSet<inv_item_tipo_precio> inv_item_tipo_precio { get; set; }
    public virtual DbSet<inv_lista_materiales> inv_lista_materiales { get; set; }
    public virtual DbSet<inv_lote_produccion> inv_lote_produccion { get; set; }
    public virtual DbSet<inv_mensaje_transaccion> inv_mensaje_transaccion { get; set; }
    public virtual DbSet<inv_retencion> inv_retencion { get; set; }
    public virtual DbSet<inv_serie> inv_serie { get; set; }
    public virtual DbSet<inv_transaccion> inv_transaccion { get; set; }
    public virtual DbSet<inv_item_imagen> inv_item_imagen { get; set; }
}
}
