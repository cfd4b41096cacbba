/*
 * Drives AutorizacionCEControlador.generarFirmarAutorizarCE through DatosCE on real database rows
 * and checks what it leaves behind. That covers the state stored in ce_autorizacion, the access
 * key and its check digit, the error messages, which files stay in the temporary and final
 * folders, and the content of the signed XML. One test puts a local HTTP relay between the
 * controller and the authorization service to change the wording of the state. Each test opens its
 * own DatosCE and disposes it at the end, which restores the shared company row.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Controlador.Negocio;
using Modelo;
using Xunit;

namespace Tests.ComprobanteElectronico
{
    /// <summary>
    /// The electronic-voucher pipeline in one call: XML, XAdES signature, SRI reception and
    /// authorization against the stand-in, files and the ce_autorizacion row.
    /// </summary>
    [Collection("BaseDatos")]
    public class AutorizacionCEControladorTests
    {
        /// <summary>
        /// xUnit injects the BaseDatos fixture of the collection. Tests in one collection never run
        /// in parallel, which matters because they all change the same company row.
        /// </summary>
        public AutorizacionCEControladorTests(BaseDatos baseDatos)
        {
            Assert.True(baseDatos.creada);
        }

        // SRI module 11, computed here independently: weights 2..7 from the right.
        static char digito(string clave)
        {
            int suma = clave.Reverse().Select((c, i) => (c - '0') * (2 + i % 6)).Sum(), d = 11 - suma % 11;
            // For example, a remainder of 0 gives d = 11 and digit 0, a remainder of 1 gives d =
            // 10 and digit 1, and a remainder of 4 gives digit 7.
            return (char)('0' + (d == 11 ? 0 : d == 10 ? 1 : d));
        }

        /// <summary>
        /// Runs once per voucher type, each time checking one element whose value comes from the
        /// data DatosCE builds.
        /// </summary>
        [Theory]
        [InlineData("200", "factura", "infoFactura/importeTotal", "33.10")]
        [InlineData("202", "notaCredito", "infoNotaCredito/valorModificacion", "29.50")]
        [InlineData("204", "guiaRemision", "destinatarios/destinatario/motivoTraslado", "VENTA")]
        [InlineData("111", "liquidacionCompra", "infoLiquidacionCompra/identificacionProveedor", DatosCE.PROVEEDOR)]
        public void comprobante_se_genera_firma_envia_y_autoriza(string codigo, string raiz, string ruta, string valor)
        {
            using var datos = new DatosCE();
            // A credit note or a shipping guide must refer to an existing factura, so one is saved
            // first; the other types pass null.
            long? factura = codigo == "202" || codigo == "204" ? datos.transaccion("200", DatosCE.secuencia()) : (long?)null;
            long id = datos.transaccion(codigo, DatosCE.secuencia(), factura);

            var controlador = new AutorizacionCEControlador();
            var respuesta = datos.autorizar(codigo, id, controlador);
            // Passing the message makes a failure show what the controller reported.
            Assert.True(controlador.mensaje == null, controlador.mensaje);
            Assert.Contains(respuesta, a => a.Texto == "Estado" && a.Valor == "AUTORIZADO");

            var fila = DatosCE.autorizacion(codigo, id);
            Assert.Equal("AUT", fila.gen_catalogo_general_estado_comprobante.nemonico);
            Assert.Matches("^[0-9]{49}$", fila.clave_acceso);
            // The stored check digit must match the one recomputed here from the first 48 digits.
            Assert.Equal(digito(fila.clave_acceso.Substring(0, 48)), fila.clave_acceso[48]);
            // In this environment the authorization number is expected to equal the access key.
            Assert.Equal(fila.clave_acceso, fila.numero_autorizacion);
            Assert.Empty(fila.ce_mensaje_error);

            // Only the authorized copy remains, in the final folder, under the access key.
            Assert.Empty(Directory.GetFiles(datos.temporal));
            string archivo = Directory.GetFiles(datos.final).Single();
            Assert.Equal(fila.clave_acceso + ".xml", Path.GetFileName(archivo));
            var xml = XDocument.Load(archivo);
            Assert.Equal(raiz, xml.Root.Name.LocalName);
            Assert.Equal(fila.clave_acceso, xml.Root.Element("infoTributaria").Element("claveAcceso").Value);
            // Follows the slash-separated path one child element at a time from the root, for
            // example infoFactura and then importeTotal.
            Assert.Equal(valor, ruta.Split('/').Aggregate(xml.Root, (e, n) => e.Element(n)).Value);
            // Exactly one XML-DSig Signature element must sit directly under the root.
            Assert.Single(xml.Root.Elements(XName.Get("Signature", "http://www.w3.org/2000/09/xmldsig#")));
        }

        /// <summary>
        /// Checks that a state arriving as AUTORIZADA is treated like AUTORIZADO. This holds on the
        /// first call and also when a record left in the received state is queried again.
        /// </summary>
        [Fact]
        public void autorizada_en_femenino_guarda_el_xml_y_la_autorizacion()
        {
            // The authorization service answers through a relay on this machine that gives the state as "AUTORIZADA".
            // Mono builds ConfigurationManager.AppSettings afresh on every read from the configuration it has loaded.
            var sistema = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            // Reaches the loaded Configuration object through non-public members and keeps the
            // UrlAutorizacionSriPruebas entry, so changing its Value redirects the next read
            // without touching any file.
            var ajuste = ((Configuration)sistema.GetType().GetProperty("Configuration", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(sistema)).AppSettings.Settings["UrlAutorizacionSriPruebas"];
            string servicio = ajuste.Value;
            // Binding to port 0 lets the system pick a free port. The listener is stopped at once
            // so HttpListener can take that port.
            var escucha = new TcpListener(IPAddress.Loopback, 0);
            escucha.Start();
            string relevo = "http://127.0.0.1:" + ((IPEndPoint)escucha.LocalEndpoint).Port + "/";
            escucha.Stop();
            var http = new HttpListener();
            http.Prefixes.Add(relevo);
            http.Start();
            // Each request body is forwarded unchanged to the original service URL, and the reply
            // comes back with only the state text rewritten.
            new Thread(() =>
            {
                while (http.IsListening)
                {
                    // Any failure is swallowed, including GetContext throwing once the listener is
                    // closed in finally. The loop then rechecks IsListening, so the thread ends
                    // after Close.
                    try
                    {
                        var ctx = http.GetContext();
                        string cuerpo = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                        byte[] respuesta;
                        using (var cliente = new WebClient { Encoding = Encoding.UTF8 })
                        {
                            cliente.Headers[HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
                            respuesta = Encoding.UTF8.GetBytes(cliente.UploadString(servicio, cuerpo).Replace("<estado>AUTORIZADO</estado>", "<estado>AUTORIZADA</estado>"));
                        }
                        ctx.Response.OutputStream.Write(respuesta, 0, respuesta.Length);
                        ctx.Response.Close();
                    }
                    catch (Exception) { }
                }
            }) { IsBackground = true }.Start();
            // The setting is switched only after the relay is listening, so the controller's first
            // call finds it ready.
            ajuste.Value = relevo;
            try
            {
                using var datos = new DatosCE();
                long id = datos.transaccion("200", DatosCE.secuencia());
                // Shared check for both calls: the given state, an authorization number equal to
                // the key, and exactly one file named after the key.
                Action<string> comprobar = estado =>
                {
                    var fila = DatosCE.autorizacion("200", id);
                    Assert.Equal(estado, fila.gen_catalogo_general_estado_comprobante.nemonico);
                    Assert.Equal(fila.clave_acceso, fila.numero_autorizacion);
                    Assert.Equal(fila.clave_acceso + ".xml", Path.GetFileName(Directory.GetFiles(datos.final).Single()));
                };
                // Sent, then queried after one second.
                Assert.Contains(datos.autorizar("200", id), a => a.Texto == "Estado" && a.Valor == "AUTORIZADA");
                comprobar("AUT");

                // A record left in RECP is queried again on the next call.
                var controlador = new AutorizacionCEControlador();
                // Puts the stored row back into RECP with no authorization number and deletes the
                // saved XML. The next call must then query the authorization again and write the
                // file anew.
                controlador.obtenerPorIdTipoTransaccionPorIdReferencia(DatosCE.autorizacion("200", id).id_tipo_transaccion, (int)id);
                controlador.ceAutorizacion.id_estado_comprobante = datos.estados.Single(a => a.nemonico == "RECP").id_catalogo_general;
                controlador.ceAutorizacion.numero_autorizacion = string.Empty;
                Assert.True(controlador.persistir(), controlador.mensaje);
                File.Delete(Directory.GetFiles(datos.final).Single());
                datos.autorizar("200", id);
                comprobar("AUT");
            }
            finally
            {
                // Restores the URL and closes the relay even when an assertion fails, so later
                // tests reach the service directly.
                ajuste.Value = servicio;
                http.Close();
            }
        }

        [Fact]
        public void xml_de_factura_infotributaria_clave_e_impuestos_agrupados()
        {
            using var datos = new DatosCE();
            string secuencia = DatosCE.secuencia();
            long id = datos.transaccion("200", secuencia);
            datos.autorizar("200", id);
            var fila = DatosCE.autorizacion("200", id);
            var xml = XDocument.Load(datos.final + fila.clave_acceso + ".xml").Root;

            var info = xml.Element("infoTributaria");
            // dirMatriz joins the street, lot and cross street that DatosCE gives the company, and
            // the sequence is padded to nine digits.
            Assert.Equal(new[] { "1", "1", "MI EMPRESA", DatosCE.RUC, "01", "001", "001", secuencia.PadLeft(9, '0'), "AV. AMAZONAS N34-45 JUAN PABLO SANZ" },
                new[] { "ambiente", "tipoEmision", "razonSocial", "ruc", "codDoc", "estab", "ptoEmi", "secuencial", "dirMatriz" }.Select(a => info.Element(a).Value));
            // Date, document type, RUC, environment, establishment, point, sequence, fixed code, emission type, check digit.
            string clave = DateTime.Today.ToString("ddMMyyyy") + "01" + DatosCE.RUC + "1" + "001001" + secuencia.PadLeft(9, '0') + "12345678" + "1";
            // Eight date digits, then 2, 13 of RUC, 1, 6, 9, 8 and 1 make 48 digits; the check
            // digit makes 49.
            Assert.Equal(clave + digito(clave), info.Element("claveAcceso").Value);

            // One totalImpuesto per tax and rate code, with bases and values summed, in code order.
            var factura = xml.Element("infoFactura");
            // Worked from the DatosCE lines: 2 x 10.00 and 1 x 4.00 at 15 % give base 24.00 and
            // tax 3.00 + 0.60 = 3.60, and 5.50 at 0 % gives 0.00. That makes 24.00 + 5.50 = 29.50
            // without tax and 29.50 + 3.60 = 33.10 in all.
            Assert.Equal(new[] { "2|0|5.50|0.00", "2|4|24.00|3.60" },
                factura.Element("totalConImpuestos").Elements("totalImpuesto").Select(a => string.Join("|", new[] { "codigo", "codigoPorcentaje", "baseImponible", "valor" }.Select(b => a.Element(b).Value))));
            Assert.Equal("29.50", factura.Element("totalSinImpuestos").Value);
            Assert.Equal("04", factura.Element("tipoIdentificacionComprador").Value);
            // The first two children of the single pago are its payment method code and its
            // amount, 33.10 paid in cash.
            Assert.Equal("01|33.10", string.Join("|", factura.Element("pagos").Element("pago").Elements().Take(2).Select(a => a.Value)));
            // Each line carries its own tax with the rate of its catalog entry.
            Assert.Equal(new[] { "15.00", "0.00", "15.00" }, xml.Element("detalles").Elements("detalle").Select(a => a.Element("impuestos").Element("impuesto").Element("tarifa").Value));
        }

        /// <summary>
        /// Builds three transactions that cannot become XML. The pipeline must stop before building
        /// the access key, keep the GEN state and store the reasons as the single error message.
        /// </summary>
        [Fact]
        public void generacion_incompleta_deja_generado_con_los_motivos()
        {
            using var datos = new DatosCE();
            long idFormaPago = DatosCE.formaPagoSinCodigoSri();
            // Each case saves a factura with ajustar applied just before persisting. The cases are
            // no lines, no sequence and no payments, and a payment whose method lacks an SRI code.
            var casos = new[] {
                (datos.transaccion("200", DatosCE.secuencia(), null, t => t.inv_detalle_transaccion.Clear()), "NO SE HA ENCONTRADO NINGUN DETALLE EN EL DOCUMENTO"),
                // Every failed check is reported, one a line; an invoice with value needs its payments.
                (datos.transaccion("200", null, null, t => t.gen_detalle_pago.Clear()), "NO SE HA ENCONTRADO LA SECUENCIA DEL DOCUMENTO\nNO HA ESPECIFICADO LA(S) FORMA(S) DE PAGO"),
                (datos.transaccion("200", DatosCE.secuencia(), null, t => t.gen_detalle_pago.Single().id_forma_pago_empresa = idFormaPago), "LA(S) FORMA(S) DE PAGO NO ESTA(N) CONFIGURADA(S) CON EL (LOS) CODIGO(S) DEL SRI") };
            foreach (var (id, motivo) in casos)
            {
                var controlador = new AutorizacionCEControlador();
                // A failed generation returns an empty list and leaves the reasons in
                // controlador.mensaje.
                Assert.Empty(datos.autorizar("200", id, controlador));
                Assert.Equal(motivo, controlador.mensaje);
                var fila = DatosCE.autorizacion("200", id);
                Assert.Equal("GEN", fila.gen_catalogo_general_estado_comprobante.nemonico);
                // An empty access key shows that generation stopped before the key was built.
                Assert.Equal(string.Empty, fila.clave_acceso);
                Assert.Equal(motivo, fila.ce_mensaje_error.Single().mensaje);
            }
            // No partial XML is left in the temporary folder after any of the cases.
            Assert.Empty(Directory.GetFiles(datos.temporal));
        }

        [Fact]
        public void firma_fallida_deja_generado_con_mensaje()
        {
            // The company stores a password other than the one the certificate was made with, so
            // signing fails after the XML and key exist.
            using var datos = new DatosCE("otra");
            long id = datos.transaccion("200", DatosCE.secuencia());
            var controlador = new AutorizacionCEControlador();
            Assert.Empty(datos.autorizar("200", id, controlador));
            Assert.False(string.IsNullOrEmpty(controlador.mensaje));

            var fila = DatosCE.autorizacion("200", id);
            Assert.Equal("GEN", fila.gen_catalogo_general_estado_comprobante.nemonico);
            // The key was already built with all 49 digits, though the state stays GEN.
            Assert.Equal(49, fila.clave_acceso.Length);
            Assert.Equal(controlador.mensaje, fila.ce_mensaje_error.Single().mensaje);
            // The same message is also found through the error-message controller by transaction
            // type and id.
            Assert.Equal(controlador.mensaje, new MensajeErrorCEControlador().listarPorIdTipoTransaccionPorIdReferencia(fila.id_tipo_transaccion, (int)id).Single().mensaje);
            // Nothing reaches the final folder when signing fails.
            Assert.Empty(Directory.GetFiles(datos.final));
        }

        [Fact]
        public void clave_repetida_se_devuelve_con_el_mensaje_del_sri()
        {
            // Two facturas with the same date and sequence get the same access key.
            using var datos = new DatosCE();
            string secuencia = DatosCE.secuencia();
            // The same day and sequence give the same 48 digits and therefore the same check
            // digit.
            long primera = datos.transaccion("200", secuencia), segunda = datos.transaccion("200", secuencia);
            datos.autorizar("200", primera);
            // The first factura is authorized, so the second is sent with a key already received.
            var respuesta = datos.autorizar("200", segunda);
            Assert.Contains(respuesta, a => a.Texto == "Estado" && a.Valor == "DEVUELTA");

            var fila = DatosCE.autorizacion("200", segunda);
            Assert.Equal("DEV", fila.gen_catalogo_general_estado_comprobante.nemonico);
            Assert.Equal(DatosCE.autorizacion("200", primera).clave_acceso, fila.clave_acceso);
            Assert.Equal("CLAVE ACCESO REGISTRADA La clave de acceso " + fila.clave_acceso + " ya fue recibida", fila.ce_mensaje_error.Single().mensaje);
            // No authorization number is stored for a returned voucher.
            Assert.Equal(string.Empty, fila.numero_autorizacion);
            // Only the first factura's file is in the final folder.
            Assert.Single(Directory.GetFiles(datos.final));
        }

        [Fact]
        public void autorizado_no_cambia_en_una_segunda_llamada()
        {
            using var datos = new DatosCE();
            long id = datos.transaccion("200", DatosCE.secuencia());
            datos.autorizar("200", id);
            var antes = DatosCE.autorizacion("200", id);
            string archivo = Directory.GetFiles(datos.final).Single();
            DateTime escrito = File.GetLastWriteTimeUtc(archivo);

            // A second call on an AUT record returns an empty list.
            Assert.Empty(datos.autorizar("200", id));
            var despues = DatosCE.autorizacion("200", id);
            // Row id, state, key, authorization number and date all compare unchanged, and the
            // error list stays empty.
            Assert.Equal(new object[] { antes.id_autorizacion, "AUT", antes.clave_acceso, antes.numero_autorizacion, antes.fecha_autorizacion, 0 },
                new object[] { despues.id_autorizacion, despues.gen_catalogo_general_estado_comprobante.nemonico, despues.clave_acceso, despues.numero_autorizacion, despues.fecha_autorizacion, despues.ce_mensaje_error.Count });
            Assert.Equal(new[] { archivo }, Directory.GetFiles(datos.final));
            // An unchanged write time shows the authorized file was not rewritten.
            Assert.Equal(escrito, File.GetLastWriteTimeUtc(archivo));
            Assert.Empty(Directory.GetFiles(datos.temporal));
        }
    }
}
