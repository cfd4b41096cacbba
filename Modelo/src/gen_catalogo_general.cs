/*
 * Describes one entry of a general catalog: an int key, creation and update user and date fields,
 * a borrado flag, an optional parent id and the text fields nemonico, codigo, nombre, descripcion,
 * valor and valor_alterno. Most of the class is navigation: 42 collections, each typed by another
 * entity class, hold related objects under a role suffix, so the same element type appears several
 * times. The constructor fills every collection with an empty HashSet, while the single parent
 * reference stays null until assigned. The class is partial and its navigation members are
 * virtual, so it can be extended in another file and overridden by a subclass.
 */
namespace Modelo
{
    using System;
    using System.Collections.Generic;
    
    public partial class gen_catalogo_general
    {
        /// <summary>
        /// Starting every collection as an empty HashSet lets callers add to or enumerate any role
        /// on a new entry without a null check; a second Add of an equal object is ignored by the
        /// set.
        /// </summary>
        public gen_catalogo_general()
        {
            this.bco_cuenta_bancaria_tipo_cuenta = new HashSet<bco_cuenta_bancaria>();
            this.bco_detalle_transaccion = new HashSet<bco_detalle_transaccion>();
            this.bco_institucion_bancaria_pais = new HashSet<bco_institucion_bancaria>();
            this.bco_transaccion = new HashSet<bco_transaccion>();
            this.bco_transaccion_estado = new HashSet<bco_transaccion>();
            this.bco_transaccion_tipo_referencia = new HashSet<bco_transaccion>();
            this.ce_autorizacion_ambiente = new HashSet<ce_autorizacion>();
            this.ce_autorizacion_estado_comprobante = new HashSet<ce_autorizacion>();
            this.ce_autorizacion_tipo_emision = new HashSet<ce_autorizacion>();
            this.cx_transaccion_estado = new HashSet<cx_transaccion>();
            this.cx_transaccion1 = new HashSet<cx_transaccion>();
            this.cx_transaccion_tipo_referencia = new HashSet<cx_transaccion>();
            this.gen_empresa_tipo_personeria = new HashSet<gen_empresa>();
            this.gen_empresa_tipo_emision = new HashSet<gen_empresa>();
            this.gen_establecimiento_actividad_economica = new HashSet<gen_establecimiento>();
            this.gen_empresa_ambiente_c_e = new HashSet<gen_empresa>();
            this.gen_tercero_estado_civil = new HashSet<gen_tercero>();
            this.inv_retencion_estado = new HashSet<inv_retencion>();
            this.inv_transaccion_estado = new HashSet<inv_transaccion>();
            this.gen_catalogo_general_padre_down = new HashSet<gen_catalogo_general>();
            this.gen_signatario = new HashSet<gen_signatario>();
            this.gen_tercero_genero = new HashSet<gen_tercero>();
            this.gen_periodo_modulo = new HashSet<gen_periodo>();
            this.gen_tipo_transaccion_modulo = new HashSet<gen_tipo_transaccion>();
            this.gen_empresa_moneda = new HashSet<gen_empresa>();
            this.inv_transaccion_motivo_traslado = new HashSet<inv_transaccion>();
            this.gen_forma_pago_periodo = new HashSet<gen_forma_pago>();
            this.gen_empresa_tipo_contribuyente = new HashSet<gen_empresa>();
            this.gen_tercero_tipo_contribuyente = new HashSet<gen_tercero>();
            this.gen_tipo_tercero_tipo_cuenta = new HashSet<gen_tipo_tercero>();
            this.gen_tercero_tipo_discapacidad = new HashSet<gen_tercero>();
            this.gen_empresa_tipo_firma = new HashSet<gen_empresa>();
            this.gen_empresa_tipo_identificacion = new HashSet<gen_empresa>();
            this.gen_tercero_tipo_identificacion = new HashSet<gen_tercero>();
            this.inv_item_tipo_inventario = new HashSet<inv_item>();
            this.gen_tercero_tipo_personeria = new HashSet<gen_tercero>();
            this.inv_detalle_retencion_tipo_producto = new HashSet<inv_detalle_retencion>();
            this.inv_item_tipo_producto = new HashSet<inv_item>();
            this.gen_tercero_tipo_sangres = new HashSet<gen_tercero>();
            this.gen_tipo_tercero_tipo_tercero = new HashSet<gen_tipo_tercero>();
            this.gen_empresa_version_c_e = new HashSet<gen_empresa>();
            this.gen_tercero_trato = new HashSet<gen_tercero>();
        }
    
        /// <summary>
        /// The key is an int; gen_empresa stores its eight references to this class as non-nullable
        /// int fields.
        /// </summary>
        public int id_catalogo_general { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        /// <summary>
        /// A plain auto-property: setting borrado does not detach the entry from any collection
        /// below or from its parent.
        /// </summary>
        public bool borrado { get; set; }
        /// <summary>
        /// Nullable, so an entry can exist with no parent value; nothing in this class compares it
        /// with gen_catalogo_general_padre_up.
        /// </summary>
        public Nullable<int> id_padre_catalogo_general { get; set; }
        public string nemonico { get; set; }
        public string codigo { get; set; }
        public string nombre { get; set; }
        public string descripcion { get; set; }
        /// <summary>
        /// valor and valor_alterno are stored as strings, so no type check happens when they are
        /// set.
        /// </summary>
        public string valor { get; set; }
        public string valor_alterno { get; set; }
    
        public virtual ICollection<bco_cuenta_bancaria> bco_cuenta_bancaria_tipo_cuenta { get; set; }
        public virtual ICollection<bco_detalle_transaccion> bco_detalle_transaccion { get; set; }
        public virtual ICollection<bco_institucion_bancaria> bco_institucion_bancaria_pais { get; set; }
        /// <summary>
        /// bco_transaccion has three separate collections (this one, _estado and _tipo_referencia),
        /// so one transaction can sit in each independently.
        /// </summary>
        public virtual ICollection<bco_transaccion> bco_transaccion { get; set; }
        public virtual ICollection<bco_transaccion> bco_transaccion_estado { get; set; }
        public virtual ICollection<bco_transaccion> bco_transaccion_tipo_referencia { get; set; }
        /// <summary>
        /// Three ce_autorizacion roles (ambiente, estado_comprobante, tipo_emision) share one
        /// element type.
        /// </summary>
        public virtual ICollection<ce_autorizacion> ce_autorizacion_ambiente { get; set; }
        public virtual ICollection<ce_autorizacion> ce_autorizacion_estado_comprobante { get; set; }
        public virtual ICollection<ce_autorizacion> ce_autorizacion_tipo_emision { get; set; }
        /// <summary>
        /// cx_transaccion likewise has three collections: _estado, cx_transaccion1 and
        /// _tipo_referencia.
        /// </summary>
        public virtual ICollection<cx_transaccion> cx_transaccion_estado { get; set; }
        public virtual ICollection<cx_transaccion> cx_transaccion1 { get; set; }
        public virtual ICollection<cx_transaccion> cx_transaccion_tipo_referencia { get; set; }
        /// <summary>
        /// The eight gen_empresa collections here (tipo_personeria, tipo_emision, ambiente_c_e,
        /// moneda, tipo_contribuyente, tipo_firma, tipo_identificacion, version_c_e) carry the same
        /// suffixes as the eight gen_catalogo_general references declared in gen_empresa.
        /// </summary>
        public virtual ICollection<gen_empresa> gen_empresa_tipo_personeria { get; set; }
        public virtual ICollection<gen_empresa> gen_empresa_tipo_emision { get; set; }
        public virtual ICollection<gen_establecimiento> gen_establecimiento_actividad_economica { get; set; }
        public virtual ICollection<gen_empresa> gen_empresa_ambiente_c_e { get; set; }
        /// <summary>
        /// Eight collections hold gen_tercero objects, one per suffix (estado_civil, genero,
        /// tipo_contribuyente, tipo_discapacidad, tipo_identificacion, tipo_personeria,
        /// tipo_sangres, trato); adding a tercero to one does not add it to the others.
        /// </summary>
        public virtual ICollection<gen_tercero> gen_tercero_estado_civil { get; set; }
        public virtual ICollection<inv_retencion> inv_retencion_estado { get; set; }
        public virtual ICollection<inv_transaccion> inv_transaccion_estado { get; set; }
        /// <summary>
        /// Together with gen_catalogo_general_padre_up, this self-referencing pair lets entries
        /// form a tree: _down holds many entries of the same class, _up a single one.
        /// </summary>
        public virtual ICollection<gen_catalogo_general> gen_catalogo_general_padre_down { get; set; }
        /// <summary>
        /// The only single reference in the class; the constructor leaves it null, so code walking
        /// upward has to stop at null.
        /// </summary>
        public virtual gen_catalogo_general gen_catalogo_general_padre_up { get; set; }
        public virtual ICollection<gen_signatario> gen_signatario { get; set; }
        public virtual ICollection<gen_tercero> gen_tercero_genero { get; set; }
        public virtual ICollection<gen_periodo> gen_periodo_modulo { get; set; }
        public virtual ICollection<gen_tipo_transaccion> gen_tipo_transaccion_modulo { get; set; }
        public virtual ICollection<gen_empresa> gen_empresa_moneda { get; set; }
        public virtual ICollection<inv_transaccion> inv_transaccion_motivo_traslado { get; set; }
        public virtual ICollection<gen_forma_pago> gen_forma_pago_periodo { get; set; }
        public virtual ICollection<gen_empresa> gen_empresa_tipo_contribuyente { get; set; }
        public virtual ICollection<gen_tercero> gen_tercero_tipo_contribuyente { get; set; }
        public virtual ICollection<gen_tipo_tercero> gen_tipo_tercero_tipo_cuenta { get; set; }
        public virtual ICollection<gen_tercero> gen_tercero_tipo_discapacidad { get; set; }
        public virtual ICollection<gen_empresa> gen_empresa_tipo_firma { get; set; }
        public virtual ICollection<gen_empresa> gen_empresa_tipo_identificacion { get; set; }
        public virtual ICollection<gen_tercero> gen_tercero_tipo_identificacion { get; set; }
        /// <summary>
        /// Items appear under two roles, tipo_inventario and tipo_producto, kept in separate sets.
        /// </summary>
        public virtual ICollection<inv_item> inv_item_tipo_inventario { get; set; }
        public virtual ICollection<gen_tercero> gen_tercero_tipo_personeria { get; set; }
        public virtual ICollection<inv_detalle_retencion> inv_detalle_retencion_tipo_producto { get; set; }
        public virtual ICollection<inv_item> inv_item_tipo_producto { get; set; }
        public virtual ICollection<gen_tercero> gen_tercero_tipo_sangres { get; set; }
        public virtual ICollection<gen_tipo_tercero> gen_tipo_tercero_tipo_tercero { get; set; }
        public virtual ICollection<gen_empresa> gen_empresa_version_c_e { get; set; }
        public virtual ICollection<gen_tercero> gen_tercero_trato { get; set; }
    }
}
