/*
 * Joins a period to a company and uses activo to flag whether that period is active for that
 * company.
 */
namespace Modelo
{
    using System;
    
    public partial class gen_periodo_empresa
    {
        public long id_periodo_empresa { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        /// <summary>
        /// id_periodo is a long to match gen_periodo.id_periodo, while id_empresa is an int.
        /// </summary>
        public long id_periodo { get; set; }
        public int id_empresa { get; set; }
        public bool activo { get; set; }
    
        public virtual gen_empresa gen_empresa { get; set; }
        public virtual gen_periodo gen_periodo { get; set; }
    }
}
