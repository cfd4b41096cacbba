using System.Configuration;
using System.IO;
using System.Net;
using System.Text;

namespace ClienteServicioWeb.PorHttpWebRequest
{
    /// <summary>
    /// Plain HttpWebRequest call shared by the web-service clients. The address is read from the
    /// appSettings key given; an HTTP error status or a network failure throws WebException.
    /// </summary>
    internal static class ClienteHttp
    {
        internal static string direccion(string clave)
        {
            return ConfigurationManager.AppSettings[clave];
        }

        internal static string enviar(string url, string metodo, string tipoContenido, string cuerpo)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = metodo;

            if (cuerpo != null)
            {
                byte[] datos = Encoding.UTF8.GetBytes(cuerpo);
                request.ContentType = tipoContenido;
                request.ContentLength = datos.Length;
                // JAX-WS services take an empty SOAPAction.
                if (tipoContenido.StartsWith("text/xml")) request.Headers.Add("SOAPAction", "\"\"");
                using (Stream s = request.GetRequestStream())
                {
                    s.Write(datos, 0, datos.Length);
                }
            }

            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return sr.ReadToEnd();
            }
        }
    }
}
