/*
 * Checks the report viewer by rendering reports over rows built with the Datos helpers and reading
 * the viewer's contents as text through Formularios. Each test instance gets a prepared company
 * and its own client and item, so rows left by other tests don't match the expected invoice
 * numbers. Viewers are created and shown inside Formularios.enUi; their text is captured there and
 * asserted afterwards.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Dto.General;
using Tests.Negocio;
using Vista.General;
using Xunit;

namespace Tests.Vista
{
    /// <summary>The report viewer: the month's sales summary, a voucher on screen and as a PDF file.</summary>
    [Collection("BaseDatos")]
    public class FrmVisorReporteTests
    {
        readonly global::Modelo.gen_tipo_tercero cliente;
        readonly global::Modelo.inv_item item;

        /// <summary>
        /// Runs before each test; the unique suffixes keep client and item names apart across runs.
        /// </summary>
        public FrmVisorReporteTests(BaseDatos baseDatos)
        {
            Assert.True(baseDatos.creada);
            Datos.prepararEmpresa();
            cliente = Datos.crearCliente("CLIENTE VISOR " + Datos.unico(6));
            item = Datos.crearItem("VR" + Datos.unico(), "ITEM VISOR " + Datos.unico(4));
        }

        /// <summary>
        /// Two lines of the same item. The first is 2 × 10 = 20 under the default tax, and the
        /// second is 1 × 5 = 5 under IVA0. So the subtotal is 25, the tax of 3 falls only on the
        /// 20, and the total is 28.
        /// </summary>
        Datos.Linea[] lineas() => new[] { new Datos.Linea { item = item, cantidad = 2, precio = 10m }, new Datos.Linea { item = item, cantidad = 1, precio = 5m, iva = "IVA0" } };

        [Fact]
        public void sin_nombre_de_reporte_muestra_las_ventas_del_mes()
        {
            var factura = Datos.crearTransaccion("200", DateTime.Today, cliente, lineas());
            // Set here because the report's header and user fields are read from these globals.
            ConstantesGlobales.RAZON_SOCIAL_EMPRESA = "EMPRESA VISOR";
            ConstantesGlobales.RUC_EMPRESA = "1790011674001";
            ConstantesGlobales.USUARIO_AUTENTICADO = "cajero";
            string texto = null;
            Formularios.enUi(() =>
            {
                using (var visor = new FrmVisorReporte())
                {
                    visor.Show();
                    texto = Formularios.textoVisor((Control)Formularios.campo(visor, "crvReporte"));
                }
            });
            // The period runs from day 1 of the current month to the day before the next month's
            // first day, e.g. day 30 in a 30-day month.
            DateTime desde = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            Assert.Contains("Informe CrResumenVenta.rpt", texto);
            Assert.Contains("nombre_comercial: Emprresa: EMPRESA VISOR\n    RUC: 1790011674001\n    Resumen de Ventas\n    Del "
                + desde.ToString("dd/MM/yyyy") + " al " + desde.AddMonths(1).AddDays(-1).ToString("dd/MM/yyyy"), texto);
            Assert.Contains("usuario: cajero", texto);
            // The month's sales (listarVentas) with this factura, and the monthly summary (listarResumenVentas) as subreport.
            Assert.Contains("NUMERODOCUMENTO: " + factura.numero_transaccion + " | NUMERODOCUMENTOFISICO: 001-001-" + factura.secuencia_sri, texto);
            Assert.Contains("VALORTOTAL: 28", texto);
            // The subreport must have at least one row, and its PERIODO value is a word followed
            // by the current year.
            Assert.Matches(@"Subinforme CrSubReporteEstadisticaResumenCompraVenta\.rpt \([1-9]\d* filas\):\n  PERIODO: \w+ - " + desde.Year, texto);
        }

        [Fact]
        public void comprobante_en_pantalla_y_como_pdf()
        {
            // Only this invoice gets a payment, of the full 28, and is authorized below; the
            // second stays pending.
            var factura = Datos.crearTransaccion("200", DateTime.Today, cliente, lineas(), "CRR", ("EFE", 28m));
            var pendiente = Datos.crearTransaccion("200", DateTime.Today, cliente, lineas());
            Datos.autorizar(factura, "AUT", Datos.unico(9) + new string('3', 40), "AUT" + Datos.unico());
            string carpeta = Apoyo.carpetaTemporal(), pdf = Path.Combine(carpeta, "factura.pdf"), logo = Path.Combine(carpeta, "logo.png");
            // Three bytes are enough here: the logo subreport is only expected to report one row,
            // not to show a valid image.
            File.WriteAllBytes(logo, new byte[] { 1, 2, 3 });
            string enPantalla = null, sinAutorizacion = null;
            Formularios.enUi(() =>
            {
                using (var visor = new FrmVisorReporte { carpetaRpt = "ComprobanteElectronico", nombreArchivoRpt = "CrFacturaElectronica.rpt", id = factura.id_transaccion, rutaLogotipo = logo })
                {
                    // Writes the PDF before the viewer is shown; the file is read after the UI
                    // block ends.
                    visor.generarPorNombreReporte(false, pdf);
                    visor.Show();
                    enPantalla = Formularios.textoVisor((Control)Formularios.campo(visor, "crvReporte"));
                }
                // A voucher not yet sent for authorization gives an empty report, not an error.
                using (var visor = new FrmVisorReporte { carpetaRpt = "ComprobanteElectronico", nombreArchivoRpt = "CrFacturaElectronica.rpt", id = pendiente.id_transaccion })
                {
                    visor.Show();
                    sinAutorizacion = Formularios.textoVisor((Control)Formularios.campo(visor, "crvReporte"));
                }
            });
            string texto = Formularios.textoPdf(pdf);
            var empresa = new global::Controlador.General.EmpresaControlador().obtenerPorId(Datos.ID_EMPRESA);
            // The PDF text must hold the decimal parameters, both detail lines, the totals traced
            // in lineas, and the logo and payment subreports.
            foreach (string esperado in new[] {
                "Informe CrFacturaElectronica.rpt", "posicionesDecimalesCantidad: 2", "posicionesDecimalesPU: 4", "Datos (2 filas):",
                "RAZONSOCIALEMPRESA: " + empresa.razon_social, "NUMEROFACTURA: 001-001-" + factura.secuencia_sri, "RAZONSOCIAL: " + factura.razon_social,
                "NUMEROIDENTIFICACIONTERCERO: " + factura.numero_identificacion, "NOMBRE: " + item.nombre, "PRECIOTOTAL: 20", "PRECIOTOTAL: 5",
                "SUBTOTAL: 25", "IVA: 3", "VALORTOTAL: 28", "Subinforme CrLogotipo.rpt (1 filas):",
                "Subinforme CrSubreporteFormaPagoFacturaElectronica.rpt (1 filas):", "FORMAPAGO: SIN UTILIZACI" })
                Assert.Contains(esperado, texto);
            Assert.Contains("NUMEROFACTURA: 001-001-" + factura.secuencia_sri, enPantalla);
            // The invoice that was never authorized yields zero data rows and raises no exception.
            Assert.Contains("Datos (0 filas):", sinAutorizacion);
        }
    }
}
