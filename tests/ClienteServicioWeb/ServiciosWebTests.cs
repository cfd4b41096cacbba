/*
 * Calls the two web-service clients directly. It signs small factura XML files with a certificate
 * made for the test, sends them to the SRI reception client and reads the returned list of
 * text/value pairs. It then queries the taxpayer lookup client by RUC and by cédula.
 */
using System;
using System.IO;
using System.Linq;
using ClienteServicioWeb.PorHttpWebRequest;
using Controlador;
using Controlador.ComprobanteElectronico;
using Xunit;

namespace Tests.ClienteServicioWeb
{
    /// <summary>The program's web-service clients against the SRI and identification stand-in.</summary>
    public class ServiciosWebTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own temporary folder
        /// for certificate and XML files.
        /// </summary>
        readonly string carpeta = Apoyo.carpetaTemporal();
        readonly AutorizacionCESRIWS sri = new AutorizacionCESRIWS();

        string comprobanteFirmado(string claveAcceso)
        {
            // The certificate runs from yesterday to a year ahead, so it is in force at signing.
            // The XML is written under the access key as its file name and signed in place.
            string certificado = Apoyo.crearCertificado(carpeta, "firma.p12", DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddYears(1));
            string xml = carpeta + claveAcceso + ".xml";
            File.WriteAllText(xml, "<?xml version=\"1.0\" encoding=\"UTF-8\"?><factura id=\"comprobante\" version=\"1.1.0\"><infoTributaria><ambiente>1</ambiente><claveAcceso>" + claveAcceso + "</claveAcceso></infoTributaria><infoFactura><importeTotal>10.00</importeTotal></infoFactura></factura>");
            var firma = new FirmaCEXmlControlador();
            Assert.True(firma.firmarDocumentoXml(certificado, Apoyo.CONTRASENIA, xml, xml), firma.mensaje);
            return xml;
        }

        /// <summary>
        /// Returns the Valor of the first pair whose Texto matches, or null when the response has
        /// no such pair.
        /// </summary>
        static string valor(System.Collections.Generic.List<Dto.General.GenericoDto> lista, string texto)
        {
            return lista.FirstOrDefault(a => a.Texto == texto)?.Valor;
        }

        [Fact]
        public void comprobantes_danados_se_devuelven_con_su_mensaje()
        {
            // The 48 digits before the check digit are 8 of date, 2, 13 of RUC, 1, 6 of
            // establishment and point, 9 taken from the clock as sequence, 8 and 1.
            string baseClave = DateTime.Now.ToString("ddMMyyyy") + "01" + "1790011674001" + "1" + "001001" + DateTime.Now.ToString("HHmmssfff") + "12345678" + "1";
            string clave = new UtilitarioControlador().obtenerClaveAccesoConDigitoVerificadorMod11(baseClave);

            // A wrong check digit.
            string digitoErrado = clave.Substring(0, 48) + ((clave[48] - '0' + 1) % 10);
            var respuesta = sri.enviarComprobante(comprobanteFirmado(digitoErrado), true);
            Assert.Equal("DEVUELTA", valor(respuesta, "Estado"));
            Assert.Equal("35", valor(respuesta, "Identificador"));

            // A signed voucher changed afterwards.
            string xml = comprobanteFirmado(clave);
            // The amount is edited after signing, so the signed content no longer matches its
            // signature.
            File.WriteAllText(xml, File.ReadAllText(xml).Replace("10.00", "1.00"));
            respuesta = sri.enviarComprobante(xml, true);
            Assert.Equal("DEVUELTA", valor(respuesta, "Estado"));
            Assert.Equal("39", valor(respuesta, "Identificador"));
            Assert.False(string.IsNullOrEmpty(valor(respuesta, "Mensaje")));

            // Never received: no authorization for that key.
            respuesta = sri.consultarComprobante(clave, true);
            Assert.Null(valor(respuesta, "Estado"));
            Assert.Equal("0", valor(respuesta, "NumeroComprobantes"));
        }

        [Fact]
        public void consulta_de_contribuyente_por_ruc_o_cedula()
        {
            var cliente = new InformacionSriRegistroCivilWS();
            // Both a RUC and a cédula resolve, while a number the service does not know gives null
            // rather than an empty result.
            Assert.Equal("COMERCIAL ANDINA DEL NORTE S.A.", cliente.obtenerInformacionSriRegistroCivil("1790011674001")["RazonSocial"]);
            Assert.Equal("NO", cliente.obtenerInformacionSriRegistroCivil("1713175071")["ObligadoContabilidad"]);
            Assert.Null(cliente.obtenerInformacionSriRegistroCivil("0999999999001"));
        }
    }
}
