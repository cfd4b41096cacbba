/*
 * Names a signatory for a company by joining a company, a third-party-type row, a position id and
 * a state id. It has audit fields and a deleted flag.
 */
namespace Modelo
{
    using System;
    
    public partial class gen_signatario
    {
        public int id_signatario { get; set; }
        public bool borrado { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public string usuario_actualiza { get; set; }
        public string usuario_crea { get; set; }
        public int id_empresa { get; set; }
        /// <summary>
        /// Two catalog references, gen_catalogo_general and gen_catalogo_negocio, sit beside these
        /// two int ids; which id feeds which reference is set by the mapping, not by anything in
        /// this class.
        /// </summary>
        public int id_cargo_signatario { get; set; }
        /// <summary>
        /// This long matches gen_tipo_tercero's key, id_tipo_tercero_tercero, and not that class's
        /// int field id_tipo_tercero.
        /// </summary>
        public long id_tipo_tercero { get; set; }
        public int id_estado { get; set; }
    
        public virtual gen_catalogo_general gen_catalogo_general { get; set; }
        public virtual gen_catalogo_negocio gen_catalogo_negocio { get; set; }
        public virtual gen_empresa gen_empresa { get; set; }
        public virtual gen_tipo_tercero gen_tipo_tercero { get; set; }
    }
}
