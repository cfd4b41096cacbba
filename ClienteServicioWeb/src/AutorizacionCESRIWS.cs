using Dto.General;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace ClienteServicioWeb.PorHttpWebRequest
{
    /// <summary>
    /// Client for the SRI offline reception (validarComprobante) and authorization
    /// (autorizacionComprobante) SOAP services. Both return the reply as Texto/Valor pairs:
    /// Estado, ClaveAcceso, NumeroComprobantes, NumeroAutorizacion, FechaAutorizacion, Ambiente,
    /// DocumentoXML (the authorized voucher) and, per message, Identificador, Mensaje,
    /// informacionAdicional and Tipo. A failed call gives only a Mensaje with the error.
    /// </summary>
    public class AutorizacionCESRIWS
    {
        private static readonly Dictionary<string, string> NOMBRES = new Dictionary<string, string>
        {
            { "estado", "Estado" }, { "claveAcceso", "ClaveAcceso" }, { "claveAccesoConsultada", "ClaveAcceso" },
            { "numeroComprobantes", "NumeroComprobantes" }, { "numeroAutorizacion", "NumeroAutorizacion" },
            { "fechaAutorizacion", "FechaAutorizacion" }, { "ambiente", "Ambiente" }, { "comprobante", "DocumentoXML" },
            { "identificador", "Identificador" }, { "mensaje", "Mensaje" }, { "informacionAdicional", "informacionAdicional" }, { "tipo", "Tipo" }
        };

        /// <summary>
        /// Sends the signed XML file, base64 encoded, to the reception service of the test or the
        /// production environment.
        /// </summary>
        public List<GenericoDto> enviarComprobante(string rutaXml, bool esPruebas)
        {
            try
            {
                return llamar(esPruebas ? "UrlRecepcionSriPruebas" : "UrlRecepcionSriProduccion", "http://ec.gob.sri.ws.recepcion",
                              "<ec:validarComprobante><xml>" + Convert.ToBase64String(File.ReadAllBytes(rutaXml)) + "</xml></ec:validarComprobante>");
            }
            catch (Exception e)
            {
                return new List<GenericoDto> { new GenericoDto("Mensaje", e.Message) };
            }
        }

        /// <summary>
        /// Asks the authorization service for the voucher with this access key. A key the SRI does
        /// not know gives NumeroComprobantes 0 and no Estado.
        /// </summary>
        public List<GenericoDto> consultarComprobante(string claveAcceso, bool esPruebas)
        {
            try
            {
                return llamar(esPruebas ? "UrlAutorizacionSriPruebas" : "UrlAutorizacionSriProduccion", "http://ec.gob.sri.ws.autorizacion",
                              "<ec:autorizacionComprobante><claveAccesoComprobante>" + claveAcceso + "</claveAccesoComprobante></ec:autorizacionComprobante>");
            }
            catch (Exception e)
            {
                return new List<GenericoDto> { new GenericoDto("Mensaje", e.Message) };
            }
        }

        /// <summary>
        /// Posts the operation in a SOAP envelope and turns every leaf element of the reply body
        /// into a pair, in document order.
        /// </summary>
        private List<GenericoDto> llamar(string claveUrl, string espacioNombres, string operacion)
        {
            string sobre = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:ec=\"" + espacioNombres + "\">"
                         + "<soapenv:Header/><soapenv:Body>" + operacion + "</soapenv:Body></soapenv:Envelope>";
            XmlDocument respuesta = new XmlDocument();
            respuesta.LoadXml(ClienteHttp.enviar(ClienteHttp.direccion(claveUrl), "POST", "text/xml; charset=utf-8", sobre));

            List<GenericoDto> lista = new List<GenericoDto>();
            foreach (XmlElement e in respuesta.GetElementsByTagName("*"))
            {
                if (e.SelectSingleNode("*") == null && NOMBRES.ContainsKey(e.LocalName))
                {
                    lista.Add(new GenericoDto(NOMBRES[e.LocalName], e.InnerText.Trim()));
                }
            }
            return lista;
        }
    }
}
