/*
 * Holds licence data. Static properties give process-wide defaults and values, and each new
 * instance copies four of them into its own fields. Together with the device, network, location,
 * client and company details, those fields describe one licence.
 */
namespace Parametro
{
    public class ConstantesParemetrosLicencia
    {
        public static string CODIGO_PLAN { get; set; } = "MENSUAL";
        public static string NOMBRE_SISTEMA { get; set; } = "SIBACFEXPRESS";
        public static string CODIGO_SISTEMA { get; set; } = "EXPRESS";

        /// <summary>
        /// These four statics start as null, so ID_LICENCIA and NIVEL_LICENCIA must be set before
        /// an instance is built if the copy is to carry them.
        /// </summary>
        public static string ID_LICENCIA { get; set; }
        public static string CLAVE { get; set; }
        public static string NIVEL_LICENCIA { get; set; }
        public static string OPCIONES_MENU { get; set; }

        public ConstantesParemetrosLicencia()
        {
            // The values are read at construction, so later changes to the statics leave existing
            // instances untouched; codigoNivelLicencia takes CODIGO_SISTEMA, not NIVEL_LICENCIA.
            idLicencia = ID_LICENCIA;
            nivelLicencia = NIVEL_LICENCIA;
            planPago = CODIGO_PLAN;
            codigoNivelLicencia = CODIGO_SISTEMA;

        }
        public string idLicencia { get; set; }
        public string codigoNivelLicencia { get; set; }
        public string nivelLicencia { get; set; }
        public string claveActivacion { get; set; }
        public string identificacionCliente { get; set; }
        public string nombreCliente { get; set; }
        public string estadoAplicar { get; set; }
        public string nombreDispositivo { get; set; }
        public string direccionFisicaRed { get; set; }
        public string ipDispositivo { get; set; }
        public string ipPublica { get; set; }
        public string latitud { get; set; }
        public string longitud { get; set; }
        public string planPago { get; set; }
        public string nombreBaseDatos { get; set; }
        public string rucEmpresa { get; set; }
        public string razonSocialEmpresa { get; set; }
        public long numeroTransaccionesElectronicas { get; set; }
        public bool esDemo { get; set; }
    }
}
