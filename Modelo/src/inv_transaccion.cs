/*
 * Holds one transaction header of a gen_empresa: its type, number and date, copies of the party's,
 * destinatario's, vendedor's and transportista's data, traslado details between two bodegas, SRI
 * numbering for itself and for a related document, and an estado. Detail lines, payment details,
 * messages and inv_retencion rows hang off it as collections, and a transaction can reference one
 * other transaction while many can reference it. The copied strings are stored values, so later
 * changes to those parties elsewhere don't reach them.
 */
namespace Modelo
{
    using System;
    using System.Collections.Generic;
    
public class inv_transaccion
{
  /// <summary>
  /// All five collections start as empty HashSets, so lines, payments and messages can be added to
  /// a new transaction before it is saved; inv_transaccion_up is left null until it is set or
  /// loaded.
  /// </summary>
  public inv_transaccion()
  {

    this.gen_detalle_pago = new HashSet<gen_detalle_pago>();
    this.inv_detalle_transaccion = new HashSet<inv_detalle_transaccion>();
    this.inv_mensaje_transaccion = new HashSet<inv_mensaje_transaccion>();
    this.inv_retencion = new HashSet<inv_retencion>();
    this.inv_transaccion_down = new HashSet<inv_transaccion>();
  }


  public long id_transaccion { get; set; }
  public string usuario_crea { get; set; }
  public string usuario_actualiza { get; set; }
  public System.DateTime fecha_crea { get; set; }
  public System.DateTime fecha_actualiza { get; set; }
  public bool borrado { get; set; }
  public int id_tipo_transaccion { get; set; }
  public int id_empresa { get; set; }
  public Nullable<long> id_punto_emision { get; set; }
  public Nullable<long> id_tipo_tercero { get; set; }
  /// <summary>
  /// A nullable long matching the id_transaccion key type, so a transaction may relate to none.
  /// Together with inv_transaccion_up and inv_transaccion_down it links transactions to each other,
  /// with one side holding a single reference and the other the set of transactions pointing back.
  /// </summary>
  public Nullable<long> id_transaccion_relacionada { get; set; }
  /// <summary>
  /// These three nullable SRI catalog ids sit beside three gen_catalogo_sri references.
  /// gen_catalogo_sri1 has no role in its name, so check the model mapping to see which id it
  /// follows before using it.
  /// </summary>
  public Nullable<int> id_tipo_comprobante_sri { get; set; }
  public Nullable<int> id_tipo_sustento_sri { get; set; }
  public Nullable<int> id_tipo_documento_sri { get; set; }
  public Nullable<int> id_motivo_traslado { get; set; }
  /// <summary>
  /// Both bodega ids are nullable, so a transaction can set either, both or neither; they pair with
  /// inv_bodega_origen and inv_bodega_destino.
  /// </summary>
  public Nullable<long> id_bodega_origen { get; set; }
  public Nullable<long> id_bodega_destino { get; set; }
  public string numero_transaccion { get; set; }
  public System.DateTime fecha_transaccion { get; set; }
  public string numero_identificacion { get; set; }
  public string nombre_comercial { get; set; }
  public string razon_social { get; set; }
  public string telefono { get; set; }
  public string telefono_alterno { get; set; }
  public string telefono_movil { get; set; }
  public string telefono_movil_alterno { get; set; }
  public string email { get; set; }
  public string email_alterno { get; set; }
  public string ciudad { get; set; }
  public string direccion { get; set; }
  public string referencia { get; set; }
  public string numero_identificacion_destinatario { get; set; }
  public string nombres_destinatario { get; set; }
  public string telefono_destinatario { get; set; }
  public string telefono_alterno_destinatario { get; set; }
  public string telefono_movil_destinatario { get; set; }
  public string telefono_movil_alterno_destinatario { get; set; }
  public string email_destinatario { get; set; }
  public string email_alterno_destinatario { get; set; }
  public string ciudad_destinatario { get; set; }
  public string direccion_destinatario { get; set; }
  public string referencia_destinatario { get; set; }
  public string latitud_destinatario { get; set; }
  public string longitud_destinatario { get; set; }
  public string numero_identificacion_vendedor { get; set; }
  public string nombres_vendedor { get; set; }
  public string numero_identificacion_transportista { get; set; }
  public string nombres_transaportista { get; set; }
  public string telefono_transaportista { get; set; }
  public string telefono_alterno_transaportista { get; set; }
  public string telefono_movil_transaportista { get; set; }
  public string telefono_movil_alterno_transaportista { get; set; }
  public string email_transaportista { get; set; }
  public string email_alterno_transaportista { get; set; }
  public string placa_transporte { get; set; }
  public string documento_aduanero_unico { get; set; }
  public string ruta_traslado { get; set; }
  /// <summary>
  /// Nullable, so transactions without a traslado leave these empty, while the required
  /// fecha_transaccion stays DateTime.MinValue when unset.
  /// </summary>
  public Nullable<System.DateTime> fecha_inicio_traslado { get; set; }
  public Nullable<System.DateTime> fecha_fin_transporte { get; set; }
  public string codigo_establecimiento_sri { get; set; }
  public string codigo_punto_emision_sri { get; set; }
  public string secuencia_sri { get; set; }
  public string autorizacion_sri { get; set; }
  /// <summary>
  /// A required int paired with gen_catalogo_general_estado, unlike the nullable ids above.
  /// </summary>
  public int id_estado { get; set; }
  public string codigo_establecimiento_relacionado_sri { get; set; }
  public string codigo_punto_emision_relacionado_sri { get; set; }
  public string secuencia_relacionada_sri { get; set; }
  public string autorizacion_relacionada_sri { get; set; }
  public string codigo_establecimiento_destino_sri { get; set; }

  public virtual gen_catalogo_general gen_catalogo_general_estado { get; set; }
  public virtual gen_catalogo_general gen_catalogo_general_motivo_traslado { get; set; }
  public virtual gen_catalogo_sri gen_catalogo_sri_tipo_comprobante { get; set; }
  public virtual gen_catalogo_sri gen_catalogo_sri1 { get; set; }
  public virtual gen_catalogo_sri gen_catalogo_sri_tipo_sustento { get; set; }
  public virtual ICollection<gen_detalle_pago> gen_detalle_pago { get; set; }
  public virtual gen_empresa gen_empresa { get; set; }
  public virtual gen_punto_emision gen_punto_emision { get; set; }
  public virtual gen_tipo_tercero gen_tipo_tercero { get; set; }
  public virtual gen_tipo_transaccion gen_tipo_transaccion { get; set; }
  public virtual inv_bodega inv_bodega_destino { get; set; }
  public virtual inv_bodega inv_bodega_origen { get; set; }
  public virtual ICollection<inv_detalle_transaccion> inv_detalle_transaccion { get; set; }
  public virtual ICollection<inv_mensaje_transaccion> inv_mensaje_transaccion { get; set; }
  public virtual ICollection<inv_retencion> inv_retencion { get; set; }
  public virtual ICollection<inv_transaccion> inv_transaccion_down { get; set; }
  public virtual inv_transaccion inv_transaccion_up { get; set; }
}
}
