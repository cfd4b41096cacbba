/*
 * Stores a numbering sequence for one company's transaction type: the current number, a length, a
 * prefix and a suffix.
 */
namespace Modelo
{
    using System;
    
    public partial class gen_secuencia_sistema
    {
        public long id_secuencia_sistema { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        public int id_tipo_transaccion_empresa { get; set; }
        /// <summary>
        /// longitud_numero is an int count, while numero_actual is a long. Nothing in this class
        /// links the two, so a number whose digits exceed the length is not rejected here.
        /// </summary>
        public int longitud_numero { get; set; }
        public string prefijo_numero { get; set; }
        public string sufijo_numero { get; set; }
        public long numero_actual { get; set; }
    
        public virtual gen_tipo_transaccion_empresa gen_tipo_transaccion_empresa { get; set; }
    }
}
