// Stand-in for the Crystal Reports viewer control that Vista's FrmVisorReporte uses: only the
// members it calls. It shows the ReportDocument it is given: a tab with the report as text (the
// same text its PDF holds) and one read-only grid per data table (report and subreports).
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;

namespace CrystalDecisions.Windows.Forms
{
    public class CrystalReportViewer : UserControl
    {
        private object reportSource;
        private readonly TabControl pestanas = new TabControl { Dock = DockStyle.Fill };

        public int ActiveViewIndex { get; set; } = -1;

        public CrystalReportViewer()
        {
            Controls.Add(pestanas);
        }

        public object ReportSource
        {
            get => reportSource;
            set { reportSource = value; Mostrar(); }
        }

        private void Mostrar()
        {
            while (pestanas.TabPages.Count > 0) pestanas.TabPages[0].Dispose();
            if (!(reportSource is ReportDocument r)) return;
            Agregar(r.nombre, new TextBox
            {
                Multiline = true, ReadOnly = true, WordWrap = false, ScrollBars = ScrollBars.Both, BackColor = Color.White,
                Font = new Font(FontFamily.GenericMonospace, 9f), Text = string.Join("\r\n", r.Lineas())
            });
            Tabla("Datos", r.datos);
            foreach (ReportDocument s in r.subinformes) Tabla(s.nombre, s.datos);
        }

        private void Tabla(string titulo, DataTable t)
        {
            if (t == null) return;
            var g = new DataGridView { DataSource = t, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, BackgroundColor = Color.White,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells };
            g.DataError += (s, e) => e.ThrowException = false;
            Agregar(titulo + " (" + t.Rows.Count + ")", g);
        }

        private void Agregar(string titulo, Control c)
        {
            c.Dock = DockStyle.Fill;
            var p = new TabPage(titulo);
            p.Controls.Add(c);
            pestanas.TabPages.Add(p);
        }
    }
}
