/*
 * Joins one gen_tercero to one gen_empresa, with es_relacionado and a set of gen_tipo_tercero
 * entries started empty; unlike the other classes it has no creation, update or borrado fields.
 */
namespace Modelo
{
    using System.Collections.Generic;
    
    public partial class gen_empresa_tercero
    {
        public gen_empresa_tercero()
        {
            this.gen_tipo_tercero = new HashSet<gen_tipo_tercero>();
        }
    
        public long id_empresa_tercero { get; set; }
        public long id_tercero { get; set; }
        public int id_empresa { get; set; }
        public bool es_relacionado { get; set; }
    
        public virtual gen_empresa gen_empresa { get; set; }
        public virtual ICollection<gen_tipo_tercero> gen_tipo_tercero { get; set; }
        public virtual gen_tercero gen_tercero { get; set; }
    }
}
