/*
 * Holds the email-related settings stored for one gen_empresa (servidor_email, puerto, usuario,
 * contrasenia, email, nombre_mostrar, mensaje_defecto), tied to it by a non-nullable int
 * id_empresa.
 */
namespace Modelo
{
    using System;
    
    public partial class gen_cliente_email
    {
        public long id_cliente_email { get; set; }
        public string usuario_crea { get; set; }
        public string usuario_actualiza { get; set; }
        public System.DateTime fecha_crea { get; set; }
        public System.DateTime fecha_actualiza { get; set; }
        public bool borrado { get; set; }
        public int id_empresa { get; set; }
        public string servidor_email { get; set; }
        /// <summary>
        /// puerto is a string, so a numeric port has to be parsed before use.
        /// </summary>
        public string puerto { get; set; }
        public string usuario { get; set; }
        public string contrasenia { get; set; }
        public string email { get; set; }
        public string nombre_mostrar { get; set; }
        public string mensaje_defecto { get; set; }
    
        public virtual gen_empresa gen_empresa { get; set; }
    }
}
