/*
 * Builds a 25-character uppercase fingerprint of the machine from WMI data.
 * extraerInformacionComputadora appends selected property values of the processor, base board and
 * BIOS to the given name, depending on the static switches. It then strips everything but ASCII
 * letters and digits with retirarCaracteresEspeciales. A result that is too short recurses to
 * append more data, and lengths other than 25 or 50 are compressed with an MD5 digest and folded
 * into 25 characters by reduccionA25Caracteres. The static switches are shared by all callers and
 * must be set before extraction.
 */
using System;
using System.Management;

using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace Parametro
{
    public class InformacionComputadora
    {
        #region Variails
        public static string MENSAJE;
        public static bool UsarIdProcesador;
        public static bool UsarProductoTarjetaMadre;
        public static bool UsarFabricanteTarjetaMadre;
        public static bool UsarFirmaControladorDisco;
        public static bool UsarTituloControladorVideo;
        public static bool UsarNumeroSerialMedioFisico;
        public static bool UsarVersionBios;
        public static bool UsarFabricateBios;
        public static bool UsarNumeroSerialWindows;
        #endregion
        #region Methods

        /// <summary>
        ///Metodo que extrae la informacion del hardware de la computadora
        /// </summary>
        /// <param name="nombreSoftware"></param>
        /// <returns></returns>
        public static string extraerInformacionComputadora(string nombreSoftware)
        {
            if (InformacionComputadora.UsarIdProcesador)
            {
                var metodosMostrar = new System.Collections.Generic.List<string>()
                {
                    "AddressWidth", "Architecture", "Caption", "Characteristics", "Family", "Manufacturer", "MaxClockSpeed",
                    "Name", "NumberOfCores","ProcessorId", "ProcessorType"
                };
                nombreSoftware += ejecutarConsulta("Processor", metodosMostrar);
            }
            if (UsarProductoTarjetaMadre)
            {
                var metodosMostrar = new System.Collections.Generic.List<string>()
                {
                    "Caption", "Manufacturer", "Product", "SerialNumber"
                };
                nombreSoftware += ejecutarConsulta("BaseBoard", metodosMostrar);
            }
            if (UsarVersionBios)
            {
                var metodosMostrar = new System.Collections.Generic.List<string>()
                {
                    "Caption", "InstallableLanguages", "Manufacturer", "ReleaseDate", "SerialNumber", "Version"
                };
                nombreSoftware += ejecutarConsulta("BIOS", metodosMostrar);
            }
            // This only matches when the name was exactly this text and none of the queries added
            // anything; in that case the GUIDs of the SystemInformation property types are
            // appended as filler.
            if (nombreSoftware.Equals("SIBACFEXPRESS"))
            {
                Type t = typeof(SystemInformation);
                PropertyInfo[] p = t.GetProperties();
                for (int i = 0; i < p.Length; i++)
                    nombreSoftware += p[i].PropertyType.GUID.ToString();
            }
            nombreSoftware = retirarCaracteresEspeciales(nombreSoftware);
            // Under 25 characters, the stripped text is fed back in, so the enabled queries append
            // their data again on each pass.
            if (nombreSoftware.Length < 25)
            {
                return extraerInformacionComputadora(nombreSoftware);
            }
            // At this point the text has at least 25 characters. Exact lengths of 25 and 50 are
            // only uppercased, and the final Substring keeps the first 25.
            if (!nombreSoftware.Length.Equals(25) && !nombreSoftware.Length.Equals(50))
            {
                MD5 md5 = MD5.Create();
                // Keeps the first 18 characters and replaces the rest with the MD5 digest of that
                // rest as 32 uppercase hex digits. That gives exactly 50 characters, which are
                // then folded as two rows of 25.
                byte[] inputBytes = Encoding.ASCII.GetBytes(nombreSoftware.Substring(18, (nombreSoftware.Length - 18)));
                byte[] hash = md5.ComputeHash(inputBytes);
                nombreSoftware = nombreSoftware.Substring(0, 18) + BitConverter.ToString(hash).Replace("-", string.Empty);
                nombreSoftware = nombreSoftware.ToUpper();
                nombreSoftware = reduccionA25Caracteres(nombreSoftware.ToCharArray(0, 25), nombreSoftware.ToCharArray(25, 25));
            }
            else
            {
                nombreSoftware = nombreSoftware.ToUpper();
            }
            return nombreSoftware.Substring(0, 25).ToUpper();
        }

        /// <summary>
        /// Ejecuta consulta
        /// </summary>
        /// <param name="nombreTabla"></param>
        /// <param name="lstMetodos"></param>
        /// <returns></returns>
        private static string ejecutarConsulta(string nombreTabla, System.Collections.Generic.List<string> lstMetodos)
        {
            var texto = string.Empty;
            try
            {
                // Queries the WMI class named Win32_ plus the table name. Across every returned
                // object, it concatenates the values of the listed properties that are non-null
                // and not blank, in the order WMI returns them.
                using (var seacher = new ManagementObjectSearcher("Select * from Win32_" + nombreTabla))
                {
                    foreach (ManagementObject managObj in seacher.Get())
                    {
                        foreach (PropertyData prop in managObj.Properties)
                        {
                            if (prop.Value != null)
                            {
                                if (!String.IsNullOrEmpty(prop.Value.ToString().Trim()))
                                {
                                    if (lstMetodos.Contains(prop.Name))
                                    {
                                        texto += prop.Value?.ToString();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch { }
            // Any exception ends the scan, and the text collected up to that point, possibly
            // empty, is returned.
            return texto;
        }

        /// <summary>
        /// Metodo que retira los caracteres especiales de una cadena de texto
        /// </summary>
        /// <param name="cadena"></param>
        /// <returns></returns>
        private static string retirarCaracteresEspeciales(string cadena)
        {
            char ch;
            // Walks backwards so that removing a character does not shift the positions still to
            // be checked. Characters whose uppercase is A–Z or 0–9 are kept in their original
            // case.
            for (var i = cadena.Length - 1; i >= 0; i--)
            {
                ch = Char.ToUpper(cadena[i]);
                if ((ch < 'A' || ch > 'Z') && (ch < '0' || ch > '9'))
                {
                    cadena = cadena.Remove(i, 1);
                }
            }
            return cadena;
        }

        /// <summary>
        /// Reduce dos filas de 25 caracteres a una sola de 25 caracteres
        /// </summary>
        /// <param name="fila1"></param>
        /// <param name="fila2"></param>
        /// <returns></returns>
        private static string reduccionA25Caracteres(char[] fila1, char[] fila2)
        {
            var resultado = string.Empty;
            for (var i = 0; i < fila1.Length; i++)
            {
                // Inputs are uppercase letters or digits, so each sum minus 90 lies between 6 and
                // 90. Values 65–90 stay letters, and the lower bands map to digits (6–15, 42–51)
                // or letters (16–41, 52–64). Example: 'A' (65) and '0' (48) give 23, plus 49 is
                // 72, which is 'H'.
                int valor = Convert.ToInt16(fila1[i]) + Convert.ToInt16(fila2[i]);
                valor -= 90;
                if (valor < 65)
                {
                    if (valor < 16)
                        valor += 42;
                    else if (valor < 42)
                        valor += 49;
                    else if (valor < 52)
                        valor += 6;
                    else
                        valor += 13;
                }
                resultado += Convert.ToChar(valor).ToString();
            }
            return resultado;
        }
        #endregion
    }
}
