/*
 * Describes one empresa: identification, names, address and contact fields, flags with their
 * legend and resolution texts, comprobante electronico settings and certificate file data. Eight
 * int ids and id_ciudad sit alongside nine single references, eight to gen_catalogo_general and
 * one to gen_division_geografica; fourteen collections, all started as empty HashSets by the
 * constructor, hold establecimientos, bodegas, items, transactions and other rows tied to the
 * empresa.
 */
namespace Modelo
{
    using System;
    using System.Collections.Generic;
    
    public partial class gen_empresa
    {
        /// <summary>
        /// Each of the 14 collections starts empty, so a new empresa can take establecimientos,
        /// items or transactions through Add without a null check; the nine single references stay
        /// null.
        /// </summary>
        public gen_empresa()
        {
            this.bco_cuenta_bancaria = new HashSet<bco_cuenta_bancaria>();
            this.bco_transaccion = new HashSet<bco_transaccion>();
            this.cx_transaccion = new HashSet<cx_transaccion>();
            this.gen_catalogo_negocio = new HashSet<gen_catalogo_negocio>();
            this.gen_cliente_email = new HashSet<gen_cliente_email>();
            this.gen_forma_pago_empresa = new HashSet<gen_forma_pago_empresa>();
            this.gen_empresa_tercero = new HashSet<gen_empresa_tercero>();
            this.gen_establecimiento = new HashSet<gen_establecimiento>();
            this.gen_periodo_empresa = new HashSet<gen_periodo_empresa>();
            this.gen_signatario = new HashSet<gen_signatario>();
            this.gen_tipo_transaccion_empresa = new HashSet<gen_tipo_transaccion_empresa>();
            this.inv_bodega = new HashSet<inv_bodega>();
            this.inv_item = new HashSet<inv_item>();
            this.inv_transaccion = new HashSet<inv_transaccion>();
        }
    
        /// <summary>
        /// The key is an int; gen_cliente_email, gen_establecimiento and gen_empresa_tercero store
        /// it as int, gen_catalogo_negocio as a nullable int.
        /// </summary>
        public int id_empresa { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        /// <summary>
        /// These catalog ids are non-nullable ints, so an unset one reads 0 rather than null; their
        /// names line up with the gen_catalogo_general references below.
        /// </summary>
        public int id_tipo_personeria { get; set; }
        public int id_tipo_contribuyente { get; set; }
        public int id_tipo_identificacion { get; set; }
        /// <summary>
        /// id_ciudad is a long, the key type of gen_division_geografica, unlike the int catalog ids
        /// around it.
        /// </summary>
        public long id_ciudad { get; set; }
        public int id_moneda { get; set; }
        public int id_ambiente_comprobante_electronico { get; set; }
        public int id_tipo_emision_comprobante_electronico { get; set; }
        public int id_version_comprobante_electronico { get; set; }
        public int id_tipo_firma { get; set; }
        public string numero_identificacion { get; set; }
        public string nombre_comercial { get; set; }
        public string razon_social { get; set; }
        public string calle_principal { get; set; }
        public string numero_lote { get; set; }
        public string calle_secundaria { get; set; }
        public string calle_secundaria_alterna { get; set; }
        public string telefono { get; set; }
        public string telefono_alterno { get; set; }
        public string telefono_movil { get; set; }
        public string telefono_movil_alterno { get; set; }
        public string email { get; set; }
        public string email_alterno { get; set; }
        public string pagina_web { get; set; }
        public string ruta_logotipo { get; set; }
        /// <summary>
        /// The bool flags default to false; es_regimen_microempresa and es_agente_retencion sit
        /// next to leyenda_regimen, leyenda_agente and resolucion_agente_retencion, and the class
        /// neither clears nor requires those texts based on the flags.
        /// </summary>
        public bool es_obligado_contabilidad { get; set; }
        public bool es_regimen_microempresa { get; set; }
        public string leyenda_regimen { get; set; }
        public bool es_agente_retencion { get; set; }
        public string leyenda_agente { get; set; }
        public string resolucion_agente_retencion { get; set; }
        public string resolucion_contribuyente_especial { get; set; }
        /// <summary>
        /// The certificate is referenced by ruta_ and nombre_certificado_electronico; its
        /// contrasenia is a plain string property.
        /// </summary>
        public string contrasenia_certificado_electronico { get; set; }
        public string ruta_certificado_electronico { get; set; }
        public string ruta_comprobante_electronico { get; set; }
        public string nombre_certificado_electronico { get; set; }
    
        public virtual ICollection<bco_cuenta_bancaria> bco_cuenta_bancaria { get; set; }
        public virtual ICollection<bco_transaccion> bco_transaccion { get; set; }
        public virtual ICollection<cx_transaccion> cx_transaccion { get; set; }
        /// <summary>
        /// Eight references to gen_catalogo_general, one per role, each the counterpart of a
        /// same-suffixed collection there, such as gen_catalogo_general_moneda and
        /// gen_empresa_moneda.
        /// </summary>
        public virtual gen_catalogo_general gen_catalogo_general_tipo_personeria { get; set; }
        public virtual gen_catalogo_general gen_catalogo_general_tipo_emision { get; set; }
        public virtual gen_catalogo_general gen_catalogo_general_ambiente_c_e { get; set; }
        public virtual gen_catalogo_general gen_catalogo_general_moneda { get; set; }
        public virtual gen_catalogo_general gen_catalogo_general_tipo_contribuyente { get; set; }
        public virtual gen_catalogo_general gen_catalogo_general_tipo_firma { get; set; }
        public virtual gen_catalogo_general gen_catalogo_general_tipo_identificacion { get; set; }
        public virtual gen_catalogo_general gen_catalogo_general_version_c_e { get; set; }
        public virtual ICollection<gen_catalogo_negocio> gen_catalogo_negocio { get; set; }
        public virtual ICollection<gen_cliente_email> gen_cliente_email { get; set; }
        /// <summary>
        /// The only reference to gen_division_geografica, which holds a gen_empresa collection.
        /// </summary>
        public virtual gen_division_geografica gen_division_geografica { get; set; }
        public virtual ICollection<gen_forma_pago_empresa> gen_forma_pago_empresa { get; set; }
        public virtual ICollection<gen_empresa_tercero> gen_empresa_tercero { get; set; }
        public virtual ICollection<gen_establecimiento> gen_establecimiento { get; set; }
        public virtual ICollection<gen_periodo_empresa> gen_periodo_empresa { get; set; }
        public virtual ICollection<gen_signatario> gen_signatario { get; set; }
        public virtual ICollection<gen_tipo_transaccion_empresa> gen_tipo_transaccion_empresa { get; set; }
        public virtual ICollection<inv_bodega> inv_bodega { get; set; }
        public virtual ICollection<inv_item> inv_item { get; set; }
        public virtual ICollection<inv_transaccion> inv_transaccion { get; set; }
    }
}
