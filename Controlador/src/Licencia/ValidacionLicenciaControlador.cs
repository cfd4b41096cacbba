/*
 * Builds a license request describing this installation, sends it as JSON through
 * gestionarLicencia and returns the service's reply string. Creating the controller first sets the
 * static ID_LICENCIA and CLAVE values of ConstantesParemetrosLicencia from the system name. Device
 * details come from three network probes, each of which falls back to an empty string on error, so
 * a failed probe does not stop the request.
 */
using ClienteServicioWeb.PorHttpWebRequest;
using Controlador.Negocio;
using Modelo;
using Newtonsoft.Json;
using Parametro;
using System;
using System.Data.Entity;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;

namespace Controlador.Licencia
{
    public class ValidacionLicenciaControlador
    {

        public ValidacionLicenciaControlador()
        {
            ConstantesParemetrosLicencia.ID_LICENCIA = GeneracionNumeroLicencia.GenerarCadenaBase(ConstantesParemetrosLicencia.NOMBRE_SISTEMA);
            ConstantesParemetrosLicencia.CLAVE = GeneracionNumeroLicencia.GenerarClave(ConstantesParemetrosLicencia.ID_LICENCIA, "123");
        }

        public string obtenerInformacionLicencia()
        {
            ConstantesParemetrosLicencia cpl = new ConstantesParemetrosLicencia();
            InformacionSriRegistroCivilWS wsSriRc = new InformacionSriRegistroCivilWS();
            cpl.nivelLicencia = "7";

            cpl.estadoAplicar = "ENPRU";       //Para Pruebas

            cpl.rucEmpresa = Dto.General.ConstantesGlobales.RUC_EMPRESA;
            cpl.razonSocialEmpresa = Dto.General.ConstantesGlobales.RAZON_SOCIAL_EMPRESA;

            // Device fields are filled on the same object before serialization, so they are part
            // of the JSON that is sent.
            obtenerInformacionDispositivo(cpl);

            string jsonLicencia = JsonConvert.SerializeObject(cpl);
            return wsSriRc.gestionarLicencia(jsonLicencia);


        }

        /// <summary>
        /// Fills cpl with the public IP, the first IPv4 local address, a physical network address,
        /// the device and database names and the count of electronic transactions.
        /// </summary>
        private void obtenerInformacionDispositivo(ConstantesParemetrosLicencia cpl)
        {
            try
            {
                // Asks a public IP-echo page for the address this machine shows to the internet;
                // only the first line of the reply is read.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://checkip.dyndns.org");
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                System.IO.StreamReader sr = new System.IO.StreamReader(response.GetResponseStream());
                cpl.ipPublica = sr.ReadLine().ToString();
                cpl.ipPublica = cpl.ipPublica.Substring(cpl.ipPublica.LastIndexOf("<body>") + 6, cpl.ipPublica.LastIndexOf("</body>") - cpl.ipPublica.LastIndexOf("<body>") - 6);
                if (cpl.ipPublica.Contains(":"))
                {
                    cpl.ipPublica = cpl.ipPublica.Split(':')[1].Trim();
                }
            }
            catch (Exception)
            {
                cpl.ipPublica = string.Empty;
            }

            try
            {
                IPAddress[] ips;
                ips = Dns.GetHostAddresses(Dns.GetHostName());
                foreach (IPAddress ip in ips)
                {
                    // InterNetwork is the IPv4 family, so the first IPv4 address of the host is
                    // kept and any IPv6 addresses are skipped.
                    if (ip.AddressFamily.ToString() == "InterNetwork")
                    {
                        cpl.ipDispositivo = ip.ToString();
                        break;
                    }
                }
            }
            catch
            {
                cpl.ipDispositivo = string.Empty;
            }

            try
            {
                NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
                foreach (NetworkInterface nic in nics)
                {
                    // While the field is empty, the address of the first interface returned is
                    // taken, whatever its kind, and the loop stops.
                    if (string.IsNullOrEmpty(cpl.direccionFisicaRed))
                    {
                        cpl.direccionFisicaRed = nic.GetPhysicalAddress().ToString();
                        break;
                    }
                }
            }
            catch
            {
                cpl.direccionFisicaRed = string.Empty;
            }

            cpl.nombreDispositivo = Conexion.NOMBRE_DISPOSITIVO;
            TransaccionControlador con = new TransaccionControlador();
            // The count goes through TransaccionControlador and is outside any try, so an error
            // there propagates out of obtenerInformacionLicencia.
            cpl.numeroTransaccionesElectronicas = con.contarTransaccionesELectronicas();
            cpl.nombreBaseDatos = Conexion.NOMBRE_BASE_DATOS;
        }
    }
}
