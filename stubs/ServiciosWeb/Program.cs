// Stand-in for the outside web services the program calls, on http://127.0.0.1:<port>/ (port as
// first argument, 8089 by default):
//   /pruebas|produccion/comprobantes-electronicos-ws/RecepcionComprobantesOffline    SRI reception (SOAP)
//   /pruebas|produccion/comprobantes-electronicos-ws/AutorizacionComprobantesOffline SRI authorization (SOAP)
//   /licencia        the vendor's licence service: always refuses
//   /identificacion  RUC or cédula lookup (?numero=...), answered from contribuyentes.json
// Received vouchers are kept in memory only, per environment.
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Text.Json;
using System.Xml;
using System.Xml.Linq;

// Requests are served one at a time on this thread. Atender picks the handler by path, and any
// exception it throws is answered as a 500 carrying the exception's message.
int puerto = args.Length > 0 ? int.Parse(args[0]) : 8089;
var contribuyentes = JsonSerializer.Deserialize<List<Dictionary<string, string>>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "contribuyentes.json")),
                                                                                      new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip });
var recibidos = new Dictionary<string, (string xml, string fecha)>();
XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";

var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{puerto}/");
listener.Start();
Console.WriteLine($"ServiciosWeb (stand-in) escuchando en http://127.0.0.1:{puerto}/");

while (true)
{
    var ctx = listener.GetContext();
    try
    {
        Atender(ctx);
    }
    catch (Exception e)
    {
        Responder(ctx, 500, "text/plain", e.Message);
    }
}

void Atender(HttpListenerContext ctx)
{
    string ruta = ctx.Request.Url.AbsolutePath;
    string cuerpo = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
    string entorno = ruta.Split('/', StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();
    Console.WriteLine($"{ctx.Request.HttpMethod} {ruta}");

    if (ruta.EndsWith("/RecepcionComprobantesOffline") || ruta.EndsWith("/AutorizacionComprobantesOffline"))
    {
        bool recepcion = ruta.EndsWith("/RecepcionComprobantesOffline");
        var parametro = XDocument.Parse(cuerpo).Descendants().FirstOrDefault(e => e.Name.LocalName == (recepcion ? "xml" : "claveAccesoComprobante"));
        XNamespace ns = recepcion ? "http://ec.gob.sri.ws.recepcion" : "http://ec.gob.sri.ws.autorizacion";
        XElement respuesta = recepcion ? Recepcion(entorno, parametro?.Value ?? "") : Autorizacion(entorno, (parametro?.Value ?? "").Trim());
        var sobre = new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap),
                        new XElement(soap + "Body",
                            new XElement(ns + (recepcion ? "validarComprobanteResponse" : "autorizacionComprobanteResponse"),
                                new XAttribute(XNamespace.Xmlns + "ns2", ns), respuesta)));
        Responder(ctx, 200, "text/xml; charset=utf-8", sobre.ToString(SaveOptions.DisableFormatting));
    }
    else if (ruta == "/licencia" && ctx.Request.HttpMethod == "POST")
    {
        // The program takes the JSON inside the lblResultado span; an empty licence list keeps it
        // unlicensed, in its demo settings.
        string idLicencia = JsonDocument.Parse(cuerpo).RootElement.TryGetProperty("idLicencia", out var id) ? id.ToString() : "";
        string json = JsonSerializer.Serialize(new { listaLicencia = new object[0], estado = "RECHAZADO", error = $"Licencia {idLicencia} no registrada" });
        Responder(ctx, 200, "text/html; charset=utf-8", $"<html><body><form><span id=\"lblResultado\">{json}</span></form></body></html>");
    }
    else if (ruta == "/identificacion" && contribuyentes.FirstOrDefault(c => c["NumeroIdentificacion"] == ctx.Request.QueryString["numero"]) is { } contribuyente)
    {
        Responder(ctx, 200, "application/json; charset=utf-8", JsonSerializer.Serialize(contribuyente));
    }
    else
    {
        Responder(ctx, 404, "text/plain", "");
    }
}

XElement Recepcion(string entorno, string base64)
{
    string xml, clave = "";
    var doc = new XmlDocument { PreserveWhitespace = true };
    try
    {
        xml = new StreamReader(new MemoryStream(Convert.FromBase64String(base64)), Encoding.UTF8, true).ReadToEnd();
        doc.LoadXml(xml);
    }
    catch (Exception e)
    {
        return Devuelta(clave, "35", "ARCHIVO NO CUMPLE ESTRUCTURA XML", e.Message);
    }

    clave = doc.SelectSingleNode("/*/infoTributaria/claveAcceso")?.InnerText ?? "";
    // Only the access key, its check digit and the signature are checked before a voucher is
    // accepted. The rest of the voucher is not validated against any schema here.
    if (clave.Length != 49 || !clave.All(char.IsAsciiDigit))
        return Devuelta(clave, "35", "ARCHIVO NO CUMPLE ESTRUCTURA XML", "La clave de acceso debe tener 49 dígitos");
    if (DigitoVerificador(clave[..48]) != clave[48] - '0')
        return Devuelta(clave, "35", "ARCHIVO NO CUMPLE ESTRUCTURA XML", "El dígito verificador de la clave de acceso no es correcto");

    string errorFirma = ErrorFirma(doc);
    if (errorFirma != null)
        return Devuelta(clave, "39", "FIRMA INVALIDA", errorFirma);

    // Vouchers are keyed by the first path segment plus the access key. The same key can therefore
    // be received once in each environment, and a repeat in the same one gets code 43.
    if (recibidos.ContainsKey(entorno + clave))
        return Devuelta(clave, "43", "CLAVE ACCESO REGISTRADA", "La clave de acceso " + clave + " ya fue recibida");

    recibidos[entorno + clave] = (xml, DateTimeOffset.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"));
    return new XElement("RespuestaRecepcionComprobante", new XElement("estado", "RECIBIDA"), new XElement("comprobantes"));
}

XElement Devuelta(string clave, string identificador, string mensaje, string informacionAdicional)
{
    return new XElement("RespuestaRecepcionComprobante",
        new XElement("estado", "DEVUELTA"),
        new XElement("comprobantes", new XElement("comprobante",
            new XElement("claveAcceso", clave),
            new XElement("mensajes", new XElement("mensaje",
                new XElement("identificador", identificador),
                new XElement("mensaje", mensaje),
                new XElement("informacionAdicional", informacionAdicional),
                new XElement("tipo", "ERROR"))))));
}

XElement Autorizacion(string entorno, string clave)
{
    // A key received before is authorized at once. An unknown key gives zero vouchers and an empty
    // autorizaciones element rather than an error.
    bool conocida = recibidos.TryGetValue(entorno + clave, out var recibido);
    return new XElement("RespuestaAutorizacionComprobante",
        new XElement("claveAccesoConsultada", clave),
        new XElement("numeroComprobantes", conocida ? 1 : 0),
        new XElement("autorizaciones", conocida ? new XElement("autorizacion",
            new XElement("estado", "AUTORIZADO"),
            new XElement("numeroAutorizacion", clave),
            new XElement("fechaAutorizacion", recibido.fecha),
            new XElement("ambiente", clave[23] == '2' ? "PRODUCCIÓN" : "PRUEBAS"),
            new XElement("comprobante", new XCData(recibido.xml)),
            new XElement("mensajes")) : null));
}

// SRI module 11: weights 2..7 from the right over the first 48 digits; 11 gives 0, 10 gives 1.
int DigitoVerificador(string digitos)
{
    int suma = 0;
    for (int i = 0; i < digitos.Length; i++)
        suma += (digitos[digitos.Length - 1 - i] - '0') * (2 + i % 6);
    int digito = 11 - suma % 11;
    return digito == 11 ? 0 : digito == 10 ? 1 : digito;
}

// Checks the enveloped XAdES signature against the certificate it carries; null when valid.
string ErrorFirma(XmlDocument doc)
{
    var nodos = doc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);
    if (nodos.Count != 1)
        return "El comprobante debe tener una firma";
    try
    {
        var firma = new SignedXml(doc);
        firma.LoadXml((XmlElement)nodos[0]);
        var certificado = firma.KeyInfo.OfType<KeyInfoX509Data>().SelectMany(d => d.Certificates.Cast<X509Certificate2>()).FirstOrDefault();
        if (certificado == null)
            return "La firma no incluye el certificado";
        if (!firma.SignedInfo.References.Cast<Reference>().Any(r => r.Uri == "#" + doc.DocumentElement.GetAttribute("id")))
            return "La firma no cubre el comprobante";
        return firma.CheckSignature(certificado, true) ? null : "La firma no corresponde al comprobante o a su certificado";
    }
    catch (Exception e)
    {
        return e.Message;
    }
}

void Responder(HttpListenerContext ctx, int estado, string tipo, string texto)
{
    byte[] datos = Encoding.UTF8.GetBytes(texto);
    ctx.Response.StatusCode = estado;
    ctx.Response.ContentType = tipo;
    ctx.Response.ContentLength64 = datos.Length;
    ctx.Response.OutputStream.Write(datos);
    ctx.Response.Close();
}
