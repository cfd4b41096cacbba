/*
 * Loads a Crystal Reports .rpt file from the application's resources\reports folder, fills it with
 * data from ReportesControlador, and then shows it in the docked viewer, sends it to a printer, or
 * exports it as PDF. When the form loads, a non-empty nombreArchivoRpt selects the per-document
 * report, which is driven by carpetaRpt, nombreArchivoRpt, id and rutaLogotipo. Otherwise the
 * current month's sales summary is shown. Callers must set these properties before the form loads,
 * or before calling generarPorNombreReporte directly. Each call builds its own ReportDocument.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using Dto.General;
using Controlador;
using Controlador.Negocio;

namespace Vista.General
{
    /// <summary>
    /// Clase que muestra el visor de reportes.
    /// </summary>
    public partial class FrmVisorReporte : Form
    {
        public string nombreArchivo { get; set; }
        /// <summary>
        /// Subfolder under resources\reports; together with nombreArchivoRpt it locates the .rpt
        /// file, e.g. "Negocio" and "X.rpt" give StartupPath\resources\reports\Negocio\X.rpt.
        /// </summary>
        public string carpetaRpt { get; set; }
        public string nombreArchivoRpt { get; set; }
        /// <summary>
        /// Transaction key passed to the controller queries for the main report data and the
        /// payment-method subreport.
        /// </summary>
        public long id { get; set; }
        /// <summary>
        /// Image file whose bytes feed the logo subreport; when null or empty, the subreport is
        /// bound to an empty list.
        /// </summary>
        public string rutaLogotipo { get; set; }

        public FrmVisorReporte()
        {
            InitializeComponent();
        }

        private void FrmVisorReporte_Load(object sender, EventArgs e)
        {
            if(!string.IsNullOrEmpty(this.nombreArchivoRpt))
            {
                // Passing true means the report goes to the viewer, so the PDF path is not used.
                this.generarPorNombreReporte(true, string.Empty);
            }
            else
            {
                /* CUANDO SE QUIERE PRESENTAR EL REPORTE INICIAL --> TABLERO! */
                this.generarReporteVentas();
            }
        }

        /// <summary>
        /// With presentarEnPantalla true the report is shown in the viewer; otherwise CrTicket.rpt
        /// goes to a printer chosen in a dialog and any other report is exported as PDF to
        /// rutaArchivoPDF.
        /// </summary>
        public void generarPorNombreReporte(bool presentarEnPantalla, string rutaArchivoPDF)
        {
            ReportDocument rptPrincipal = new ReportDocument();
            rptPrincipal.Load(Application.StartupPath + "\\resources\\reports\\" + this.carpetaRpt + "\\" + this.nombreArchivoRpt);

            UtilitarioControlador utilitarioControlador = new UtilitarioControlador();
            ReportesControlador reportesControlador = new ReportesControlador();

            //SUBREPORTE LOGOTIPO
            List<byte[]> vlistaBytesLogotipo = new List<byte[]>();
            // The ticket report never receives a logo, even when a logo path is set.
            if (!string.IsNullOrEmpty(this.rutaLogotipo) && !this.nombreArchivoRpt.Equals("CrTicket.rpt"))
            {
                vlistaBytesLogotipo.Add(File.ReadAllBytes(this.rutaLogotipo));
            }

            // The ticket has no logo or payment subreports opened here; the name match is exact
            // and case-sensitive.
            if (!this.nombreArchivoRpt.Equals("CrTicket.rpt"))
            {
                // An empty list is still bound, so the logo subreport gets a data source with no
                // rows instead of none.
                rptPrincipal.OpenSubreport("CrLogotipo.rpt")
                        .SetDataSource(utilitarioControlador.ConvertirA<byte[]>(vlistaBytesLogotipo));

                rptPrincipal.OpenSubreport("CrSubreporteFormaPagoFacturaElectronica.rpt")
                            .SetDataSource(reportesControlador.listarFormasPagoCePorIdTransaccion(this.id));
            }

            //REPORTE PRINCIPAL
            rptPrincipal.SetDataSource(reportesControlador.comprobanteElectronico(this.id));
            // Fixed formatting inputs: 2 decimals for quantities, 4 for unit prices, and empty
            // terms text.
            rptPrincipal.SetParameterValue("posicionesDecimalesCantidad", 2);
            rptPrincipal.SetParameterValue("posicionesDecimalesPU", 4);
            rptPrincipal.SetParameterValue("terminosCondicionesFactura", string.Empty);
            if (presentarEnPantalla == true)
            {
                /* PRESENTAR EL ARCHIVO EN LA PANTALLA! */
                this.crvReporte.ReportSource = null;
                this.crvReporte.ReportSource = rptPrincipal;
            }
            else
            {
                if (nombreArchivoRpt.Equals("CrTicket.rpt"))
                {
                    PrintDialog pdDialogoImpresion = new PrintDialog()
                    {
                        UseEXDialog = true
                    };

                    // Cancelling the dialog prints nothing and raises no error.
                    if (DialogResult.OK == pdDialogoImpresion.ShowDialog(this))
                    {
                        int copias = pdDialogoImpresion.PrinterSettings.Copies;
                        int desde = pdDialogoImpresion.PrinterSettings.FromPage;
                        int hasta = pdDialogoImpresion.PrinterSettings.ToPage;
                        bool agrupadas = pdDialogoImpresion.PrinterSettings.Collate;

                        rptPrincipal.PrintOptions.PrinterName = pdDialogoImpresion.PrinterSettings.PrinterName;
                        // Copies, collation and page range come straight from the dialog's printer
                        // settings.
                        rptPrincipal.PrintToPrinter(copias, agrupadas, desde, hasta);
                    }
                }
                else
                {
                    rptPrincipal.ExportToDisk(ExportFormatType.PortableDocFormat, rutaArchivoPDF);
                }
            }
        }

        public void generarReporteVentas()
        {
            DateTime vFechaInicio = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            // Range covers the current month from day 1 at 00:00 to the last day at 23:59; in a
            // 30-day month this ends on day 30 at 23:59, so times after 23:59:00 on that day fall
            // outside it.
            DateTime vFechaFinal = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(1).AddDays(-1).AddHours(23).AddMinutes(59);

            ReportDocument rptPrincipal = new ReportDocument();
            rptPrincipal.Load(Application.StartupPath + "\\resources\\reports\\Negocio\\CrResumenVenta.rpt");

            UtilitarioControlador utilitarioControlador = new UtilitarioControlador();
            ReportesControlador reportesControlador = new ReportesControlador();

            //SUBREPORTE LOGOTIPO
            List<byte[]> vlistaBytesLogotipo = new List<byte[]>();
            if (!string.IsNullOrEmpty(this.rutaLogotipo))
            {
                vlistaBytesLogotipo.Add(File.ReadAllBytes(this.rutaLogotipo));
            }

            //REPORTE PRINCIPAL
            rptPrincipal.OpenSubreport("CrSubReporteEstadisticaResumenCompraVenta.rpt")
                        .SetDataSource(reportesControlador.listarResumenVentas( vFechaInicio, vFechaFinal));

            rptPrincipal.SetDataSource(reportesControlador.listarVentas(vFechaInicio, vFechaFinal));
            // Builds a multi-line header with the company name, RUC, a title and the range
            // formatted as dd/MM/yyyy.
            rptPrincipal.SetParameterValue("nombre_comercial", (("Emprresa: " + ConstantesGlobales.RAZON_SOCIAL_EMPRESA)
                                        + ("\nRUC: " + ConstantesGlobales.RUC_EMPRESA)
                                        + ("\nResumen de Ventas")
                                        + ("\nDel " + vFechaInicio.ToString("dd/MM/yyyy")
                                        + (" al " + vFechaFinal.ToString("dd/MM/yyyy")))));

            // Prints the authenticated user's name on the report.
            rptPrincipal.SetParameterValue("usuario", ConstantesGlobales.USUARIO_AUTENTICADO);

            this.crvReporte.ReportSource = null;
            this.crvReporte.ReportSource = rptPrincipal;
        }
    }
}
