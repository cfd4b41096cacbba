/*
 * Tests two things against the shared test database: mail sending through UtilitarioControlador,
 * with local SMTP sinks standing in for the mail server, and the licence query of
 * ValidacionLicenciaControlador. Each mail test first registers a company mail account aimed at a
 * SumideroSmtp port through cuenta. It then sends through enviar and reads the raw messages the
 * sink captured. The licence test pulls the JSON out of the returned HTML and checks the global
 * demo settings that stay in place.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Controlador;
using Controlador.General;
using Controlador.Licencia;
using Dto.General;
using Dto.Licencia;
using Parametro;
using Xunit;

namespace Tests.General
{
    /// <summary>Mail through the company's accounts (a local SMTP sink) and the licence request (refused by the stand-in).</summary>
    [Collection("BaseDatos")]
    public class CorreoLicenciaTests
    {
        /// <summary>
        /// Every class in the BaseDatos collection shares one fixture; asserting creada makes each
        /// test fail at once if the database could not be set up.
        /// </summary>
        public CorreoLicenciaTests(BaseDatos baseDatos)
        {
            Assert.True(baseDatos.creada);
        }

        static void cuenta(int idEmpresa, SumideroSmtp sumidero, string email)
        {
            var correo = new ClienteCorreoControlador { genClienteEmail = Datos.cuentaCorreo(idEmpresa, "127.0.0.1", sumidero.puerto, email) };
            Assert.True(correo.persistir(), correo.mensaje);
        }

        /// <summary>
        /// The send runs with ConstantesGlobales.ID_EMPRESA set to the given company; the finally
        /// puts the previous value back even if sending throws, because that field is global to
        /// every test.
        /// </summary>
        static bool enviar(int idEmpresa, UtilitarioControlador utilitario, List<string> archivos = null)
        {
            int anterior = ConstantesGlobales.ID_EMPRESA;
            ConstantesGlobales.ID_EMPRESA = idEmpresa;
            try
            {
                // Two recipients, an HTML body and optional attachments; the assertions in the
                // first test look for exactly these strings.
                return utilitario.enviarCorreoElectronico(new List<string> { "cliente@ejemplo.example", "otro@ejemplo.example" }, "Feliz cumpleanios", "Hola <b>Ana</b>", archivos);
            }
            finally
            {
                ConstantesGlobales.ID_EMPRESA = anterior;
            }
        }

        [Fact]
        public void correo_llega_por_la_cuenta_de_la_empresa()
        {
            int idEmpresa = Datos.empresa().id_empresa;
            using (var sumidero = new SumideroSmtp())
            {
                cuenta(idEmpresa, sumidero, "ventas@selbeza.example");
                string adjunto = Path.Combine(Apoyo.carpetaTemporal(), "factura.txt");
                File.WriteAllText(adjunto, "contenido");
                var utilitario = new UtilitarioControlador();
                // One attachment exists and one path does not; the send still succeeds, and the
                // check below shows the missing path is simply left out.
                Assert.True(enviar(idEmpresa, utilitario, new List<string> { adjunto, "/no/existe.pdf" }), utilitario.mensaje);

                // Assert.Single also shows that both recipients went in one message rather than
                // one message per address.
                string mensaje = Assert.Single(sumidero.mensajes);
                Assert.Contains("To: cliente@ejemplo.example, otro@ejemplo.example\n", mensaje);
                Assert.Contains("From: \"Ventas\" <ventas@selbeza.example>\n", mensaje);
                Assert.Contains("Subject: Feliz cumpleanios\n", mensaje);
                // The body is HTML, followed by the program's footer.
                Assert.Contains("text/html", mensaje);
                // The footer follows the body directly, starting with a line break and a
                // paragraph.
                Assert.Contains("Hola <b>Ana</b><br/><p>", mensaje);
                Assert.Contains("factura.txt", mensaje);
                Assert.DoesNotContain("existe.pdf", mensaje);
                // The attached file is released once the mail is sent.
                using (File.Open(adjunto, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
            }
        }

        [Fact]
        public void correo_rechazado_da_falso_con_mensaje_y_pasa_a_otra_cuenta()
        {
            int idEmpresa = Datos.empresa().id_empresa;
            // Two sinks: one answers every message with a rejection, the other accepts.
            using (var rechaza = new SumideroSmtp(rechazar: true))
            using (var acepta = new SumideroSmtp())
            {
                cuenta(idEmpresa, rechaza, "ventas@selbeza.example");
                var utilitario = new UtilitarioControlador();
                // A rejection does not escape as an exception; enviar returns false and the
                // server's reply text ends up in mensaje.
                Assert.False(enviar(idEmpresa, utilitario));
                Assert.Contains("550 buzon no disponible", utilitario.mensaje);

                // Accounts outside that one domain go over SSL, which the sink does not offer.
                cuenta(idEmpresa, acepta, "ventas@ejemplo.example");
                // This account points at the accepting sink, yet the send still fails and the sink
                // receives nothing.
                Assert.False(enviar(idEmpresa, new UtilitarioControlador()));
                Assert.Empty(acepta.mensajes);

                // A second account on the same domain as the rejected one: now the send succeeds
                // through the accepting sink while the rejecting sink stays empty, so after a
                // failure the sender goes on to another account.
                cuenta(idEmpresa, acepta, "caja@selbeza.example");
                utilitario = new UtilitarioControlador();
                Assert.True(enviar(idEmpresa, utilitario), utilitario.mensaje);
                Assert.Single(acepta.mensajes);
                Assert.Empty(rechaza.mensajes);
            }
        }

        [Fact]
        public void licencia_rechazada_deja_el_modo_demo()
        {
            // The query goes over the network; timing it makes a call that hangs fail the test
            // instead of stalling it.
            var reloj = Stopwatch.StartNew();
            string respuesta = new ValidacionLicenciaControlador().obtenerInformacionLicencia();
            reloj.Stop();
            Assert.True(reloj.Elapsed < TimeSpan.FromSeconds(20), "la consulta tardó " + reloj.Elapsed);

            // The program reads the JSON inside the lblResultado span: no licence, so nothing changes.
            const string marca = "<span id=\"lblResultado\">";
            // If the marker is missing, IndexOf gives -1 and inicio becomes marca.Length - 1,
            // which the next assert catches.
            int inicio = respuesta.IndexOf(marca) + marca.Length;
            Assert.True(inicio >= marca.Length, respuesta);
            // The JSON is the text from the end of the marker up to the last closing span tag.
            var lista = new UtilitarioControlador().JSonAObjeto<ListaLicenciasDto>(respuesta.Substring(inicio, respuesta.LastIndexOf("</span>") - inicio));
            Assert.Empty(lista.listaLicencia);
            Assert.Equal("RECHAZADO", lista.estado);
            Assert.Contains(ConstantesParemetrosLicencia.ID_LICENCIA, lista.error);
            // After the refusal the global state stays in demo mode with a receipt limit of zero.
            Assert.True(ConstantesGlobales.ES_DEMO);
            Assert.Equal(0L, ConstantesGlobales.LIMITE_COMPROBANTES);
        }
    }
}
