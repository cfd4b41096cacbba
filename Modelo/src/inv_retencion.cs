/*
 * Holds an inv_retencion record: its own copy of the party's identification and contact data, SRI
 * codes and numbering, an estado, and its inv_detalle_retencion rows. The copied strings are plain
 * values, so later edits to the party elsewhere don't reach them.
 */
namespace Modelo
{
    using System;
    using System.Collections.Generic;
    
public class inv_retencion
{

    /// <summary>
    /// The detail set starts empty, so lines can be added before the first save.
    /// </summary>
    public inv_retencion()
    {

        this.inv_detalle_retencion = new HashSet<inv_detalle_retencion>();

    }


        public long id_retencion { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        public int id_tipo_transaccion { get; set; }
        /// <summary>
        /// Both transaction ids are nullable, so a row may point at an inv_transaccion, a
        /// cx_transaccion, both or neither; es_solo_retencion sits beside them, but nothing here
        /// ties it to which id is set.
        /// </summary>
        public Nullable<long> id_transaccion_inventario { get; set; }
        public Nullable<long> id_transaccion_deuda { get; set; }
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
        public string direccion { get; set; }
        public string ciudad { get; set; }
        public string referencia { get; set; }
        public string codigo_establecimiento_sri { get; set; }
        public string codigo_punto_emision_sri { get; set; }
        public string secuencia_sri { get; set; }
        public string autorizacion_sri { get; set; }
        public bool es_solo_retencion { get; set; }
        /// <summary>
        /// anio and periodo are stored apart from fecha_transaccion, and nothing here keeps them in
        /// step with it.
        /// </summary>
        public int anio { get; set; }
        public string periodo { get; set; }
        public string mensaje { get; set; }
        public int id_estado { get; set; }

        public virtual cx_transaccion cx_transaccion { get; set; }

        public virtual gen_catalogo_general gen_catalogo_general_estado { get; set; }

        public virtual gen_tipo_transaccion gen_tipo_transaccion { get; set; }

        public virtual ICollection<inv_detalle_retencion> inv_detalle_retencion { get; set; }

        public virtual inv_transaccion inv_transaccion { get; set; }

}
}
