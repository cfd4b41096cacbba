/*
 * Stores one third party's identification, names (first name, surname, trade name and business
 * name), address parts, phones, emails, web page, optional birth date and optional disability
 * percentage. Each of its eight classification ids has a matching gen_catalogo_general reference,
 * and the city id has a geographic-division reference. Links to companies go through
 * gen_empresa_tercero, whose rows are the point where company-specific third-party types attach.
 * Audit fields and a deleted flag follow the same pattern as the other entities.
 */
namespace Modelo
{
    using System;
    using System.Collections.Generic;
    
    public partial class gen_tercero
    {
        public gen_tercero()
        {
            // The company-link set starts empty, so a new third party can be tied to companies
            // before it is saved.
            this.gen_empresa_tercero = new HashSet<gen_empresa_tercero>();
        }
    
        public long id_tercero { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        /// <summary>
        /// Of the eight classification ids, only id_trato is nullable. The other seven are plain
        /// ints, so a record saved without them carries 0, which must match a real catalog entry.
        /// </summary>
        public int id_tipo_personeria { get; set; }
        public int id_tipo_contribuyente { get; set; }
        public int id_tipo_identificacion { get; set; }
        public Nullable<int> id_trato { get; set; }
        public int id_estado_civil { get; set; }
        public int id_tipo_discapacidad { get; set; }
        public int id_genero { get; set; }
        public int id_tipo_sangre { get; set; }
        public string codigo { get; set; }
        /// <summary>
        /// The identification number and the code are strings, which keeps leading zeros and any
        /// non-digit characters.
        /// </summary>
        public string numero_identificacion { get; set; }
        public string apellido { get; set; }
        public string nombre { get; set; }
        public string nombre_comercial { get; set; }
        public string razon_social { get; set; }
        /// <summary>
        /// The city key is a long and pairs with the gen_division_geografica reference, not with a
        /// catalog entry.
        /// </summary>
        public long id_ciudad { get; set; }
        public string calle_principal { get; set; }
        public string numero_lote { get; set; }
        public string calle_secundaria { get; set; }
        public string calle_secundaria_alterna { get; set; }
        public string referencia { get; set; }
        public string contacto_alterno { get; set; }
        public string telefono { get; set; }
        public string telefono_alterno { get; set; }
        public string telefono_movil { get; set; }
        public string telefono_movil_alterno { get; set; }
        public string email { get; set; }
        public string email_alterno { get; set; }
        public string pagina_web { get; set; }
        /// <summary>
        /// Birth date and disability percentage are nullable, so null means "not given" rather than
        /// DateTime.MinValue or 0 percent.
        /// </summary>
        public Nullable<System.DateTime> fecha_nacimiento { get; set; }
        public Nullable<int> porcentaje_discapacidad { get; set; }
    
        /// <summary>
        /// These eight references all point to gen_catalogo_general, one for each classification id
        /// above, with the pairing given by the suffix of each name.
        /// </summary>
        public virtual gen_catalogo_general gen_catalogo_general_estado_civil { get; set; }
        public virtual gen_catalogo_general gen_catalogo_general_genero { get; set; }
        public virtual gen_catalogo_general gen_catalogo_general_tipo_contribuyente { get; set; }
        public virtual gen_catalogo_general gen_catalogo_general_tipo_discapacidad { get; set; }
        public virtual gen_catalogo_general gen_catalogo_general_tipo_identificacion { get; set; }
        public virtual gen_catalogo_general gen_catalogo_general_tipo_personeria { get; set; }
        public virtual gen_catalogo_general gen_catalogo_general_tipo_sangres { get; set; }
        public virtual gen_catalogo_general gen_catalogo_general_trato { get; set; }
        public virtual gen_division_geografica gen_division_geografica { get; set; }
        public virtual ICollection<gen_empresa_tercero> gen_empresa_tercero { get; set; }
    }
}
