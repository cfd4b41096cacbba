/*
 * Stores an SRI numbering sequence for one company's transaction type at one emission point: the
 * current number, a length, a prefix and a suffix.
 */
namespace Modelo
{
    using System;
    
    public partial class gen_secuencia_sri
    {
        public long id_secuencia_sri { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        public int id_tipo_transaccion_empresa { get; set; }
        /// <summary>
        /// This key is what sets it apart from gen_secuencia_sistema: one company transaction type
        /// can carry a separate sequence for each emission point.
        /// </summary>
        public long id_punto_emision { get; set; }
        public int longitud_numero { get; set; }
        public string prefijo_numero { get; set; }
        public string sufijo_numero { get; set; }
        public long numero_actual { get; set; }
    
        public virtual gen_punto_emision gen_punto_emision { get; set; }
        public virtual gen_tipo_transaccion_empresa gen_tipo_transaccion_empresa { get; set; }
    }
}
