using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ClienteServicioWeb.PorHttpWebRequest
{
    /// <summary>
    /// Client for the vendor's licence service and for the identification lookup (SRI for a RUC,
    /// Registro Civil for a cédula).
    /// </summary>
    public class InformacionSriRegistroCivilWS
    {
        /// <summary>
        /// Posts the licence request JSON and returns the reply's text as received (the caller
        /// looks for the lblResultado span in it). Any failure returns the exception's message.
        /// </summary>
        public string gestionarLicencia(string jsonLicencia)
        {
            try
            {
                return ClienteHttp.enviar(ClienteHttp.direccion("UrlServicioLicencia"), "POST", "application/json; charset=utf-8", jsonLicencia);
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        /// <summary>
        /// Looks up a RUC or cédula. The reply is a JSON object whose keys name the company screen
        /// fields (RazonSocial, NombreComercial, CallePrincipal, NumeroLote, CalleSecundaria,
        /// NumeroTelefono, CorreoElectronico, ObligadoContabilidad "SI"/"NO"). An unknown number, or
        /// any failure, gives null.
        /// </summary>
        public Dictionary<string, string> obtenerInformacionSriRegistroCivil(string numeroIdentificacion)
        {
            try
            {
                string respuesta = ClienteHttp.enviar(ClienteHttp.direccion("UrlInformacionSriRegistroCivil") + "?numero=" + Uri.EscapeDataString(numeroIdentificacion), "GET", null, null);
                return string.IsNullOrWhiteSpace(respuesta) ? null : JsonConvert.DeserializeObject<Dictionary<string, string>>(respuesta);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
