/*
 * Stores one balance amount for a single third-party-type row within a single period.
 */
namespace Modelo
{
    using System;
    
    public partial class gen_saldo_tipo_tercero_periodo
    {
        public long id_saldo_tipo_tercero_periodo { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        /// <summary>
        /// This matches gen_tipo_tercero's key property, id_tipo_tercero_tercero, and not that
        /// class's int field id_tipo_tercero.
        /// </summary>
        public long id_tipo_tercero_tercero { get; set; }
        public long id_periodo { get; set; }
        /// <summary>
        /// The balance is a non-nullable decimal, so an unset value reads as 0.
        /// </summary>
        public decimal saldo { get; set; }
    
        public virtual gen_periodo gen_periodo { get; set; }
        public virtual gen_tipo_tercero gen_tipo_tercero { get; set; }
    }
}
