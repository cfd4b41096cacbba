// Stand-in for the Crystal Reports engine that Vista's FrmVisorReporte uses: only the members it
// calls. A ReportDocument loads an existing .rpt path (the layouts are blank placeholder files),
// keeps its data table, its subreports' data tables and its parameters, and writes them out as
// text: to a PDF file it builds itself (PDF 1.4, Courier) or to a printer through PrintDocument.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using CrystalDecisions.Shared;

namespace CrystalDecisions.Shared
{
    public enum ExportFormatType { PortableDocFormat }
}

namespace CrystalDecisions.CrystalReports.Engine
{
    public class PrintOptions
    {
        public string PrinterName { get; set; }
    }

    public class ReportDocument
    {
        internal string nombre;
        internal DataTable datos;
        internal readonly List<ReportDocument> subinformes = new List<ReportDocument>();
        private readonly Dictionary<string, object> parametros = new Dictionary<string, object>();

        public PrintOptions PrintOptions { get; } = new PrintOptions();

        public void Load(string filename)
        {
            string ruta = filename.Replace('\\', Path.DirectorySeparatorChar);
            if (!File.Exists(ruta)) throw new FileNotFoundException("No se encuentra el informe " + filename, filename);
            nombre = Path.GetFileName(ruta);
        }

        public ReportDocument OpenSubreport(string subreportName)
        {
            ReportDocument sub = subinformes.FirstOrDefault(s => s.nombre == subreportName);
            if (sub == null) subinformes.Add(sub = new ReportDocument { nombre = subreportName });
            return sub;
        }

        public void SetDataSource(DataTable dataTable) => datos = dataTable;

        public void SetParameterValue(string name, object val) => parametros[name] = val;

        public void ExportToDisk(ExportFormatType formatType, string fileName) =>
            Pdf.Escribir(fileName.Replace('\\', Path.DirectorySeparatorChar), Pdf.Paginar(Lineas(), 100, 76));

        /// <summary>Pages are cut to the printer's margins; endPageN 0 prints to the last page.</summary>
        public void PrintToPrinter(int nCopies, bool collated, int startPageN, int endPageN)
        {
            List<string> lineas = Lineas();
            List<List<string>> paginas = null;
            int actual = Math.Max(1, startPageN), hasta = 0;
            using (var doc = new PrintDocument { DocumentName = nombre })
            using (var letra = new Font(FontFamily.GenericMonospace, 8f))
            {
                if (!string.IsNullOrEmpty(PrintOptions.PrinterName)) doc.PrinterSettings.PrinterName = PrintOptions.PrinterName;
                doc.PrinterSettings.Copies = (short)Math.Max(1, nCopies);
                doc.PrinterSettings.Collate = collated;
                doc.DefaultPageSettings.Margins = new Margins(20, 20, 20, 20);
                doc.PrintPage += (s, e) =>
                {
                    // Drawn in points (MarginBounds is in 1/100 inch): Mono sizes and places text right only in this unit.
                    e.Graphics.PageUnit = GraphicsUnit.Point;
                    RectangleF r = new RectangleF(e.MarginBounds.X * 0.72f, e.MarginBounds.Y * 0.72f, e.MarginBounds.Width * 0.72f, e.MarginBounds.Height * 0.72f);
                    float alto = letra.GetHeight(e.Graphics);
                    if (paginas == null)
                    {
                        float ancho = e.Graphics.MeasureString(new string('M', 100), letra).Width / 100;
                        paginas = Pdf.Paginar(lineas, Math.Max(10, (int)(r.Width / ancho)), Math.Max(1, (int)(r.Height / alto)));
                        hasta = endPageN <= 0 ? paginas.Count : Math.Min(endPageN, paginas.Count);
                    }
                    e.Graphics.FillRectangle(Brushes.White, r); // under Mono, text follows PageUnit only after a shape is drawn
                    float y = r.Top;
                    if (actual <= paginas.Count)
                        foreach (string linea in paginas[actual - 1]) { e.Graphics.DrawString(linea, letra, Brushes.Black, r.Left, y); y += alto; }
                    e.HasMorePages = ++actual <= hasta;
                };
                doc.Print();
            }
        }

        /// <summary>The report as text: name, parameters, then the rows of its data and of each subreport.</summary>
        internal List<string> Lineas()
        {
            var l = new List<string> { "Informe " + nombre };
            if (parametros.Count > 0) l.AddRange(new[] { "", "Parámetros:" });
            foreach (var p in parametros)
            {
                string[] valor = Convert.ToString(p.Value).Replace("\r", "").Split('\n');
                l.Add("  " + p.Key + ": " + valor[0]);
                l.AddRange(valor.Skip(1).Select(v => "    " + v));
            }
            Tabla(l, "Datos", datos);
            foreach (ReportDocument s in subinformes) Tabla(l, "Subinforme " + s.nombre, s.datos);
            return l;
        }

        private static void Tabla(List<string> l, string titulo, DataTable t)
        {
            l.AddRange(new[] { "", titulo + " (" + (t == null ? 0 : t.Rows.Count) + " filas):" });
            if (t == null) return;
            foreach (DataRow f in t.Rows)
                l.Add("  " + string.Join(" | ", t.Columns.Cast<DataColumn>().Select(c => c.ColumnName + ": " + Texto(f[c]))));
        }

        internal static string Texto(object v) => v is byte[] b ? "(" + b.Length + " bytes)" : Convert.ToString(v).Replace("\r", "").Replace('\n', ' ');
    }

    /// <summary>A minimal PDF 1.4 writer: A4 pages of Courier 8 pt text lines.</summary>
    internal static class Pdf
    {
        /// <summary>Wraps lines longer than columnas and groups them in pages of filas lines.</summary>
        internal static List<List<string>> Paginar(List<string> lineas, int columnas, int filas)
        {
            var paginas = new List<List<string>>();
            List<string> pagina = null;
            foreach (string linea in lineas)
            {
                string resto = linea;
                do
                {
                    // Cut after the last space that fits, or at the column limit if there is none in the second half.
                    int espacio = resto.Length <= columnas ? -1 : resto.LastIndexOf(' ', columnas - 1);
                    int corte = resto.Length <= columnas ? resto.Length : espacio > columnas / 2 ? espacio + 1 : columnas;
                    if (pagina == null || pagina.Count == filas) paginas.Add(pagina = new List<string>());
                    pagina.Add(resto.Substring(0, corte));
                    resto = resto.Substring(corte);
                } while (resto.Length > 0);
            }
            return paginas;
        }

        internal static void Escribir(string archivo, List<List<string>> paginas)
        {
            // Every character is one byte in WinAnsi (cp1252), so string lengths are byte offsets.
            var objetos = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [" + string.Join(" ", paginas.Select((p, i) => (4 + 2 * i) + " 0 R")) + "] /Count " + paginas.Count + " >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Courier /Encoding /WinAnsiEncoding >>"
            };
            for (int i = 0; i < paginas.Count; i++)
            {
                var c = new StringBuilder("BT /F1 8 Tf 10 TL 36 806 Td\n");
                foreach (string linea in paginas[i])
                    c.Append('(').Append(new string(linea.Select(ch => ch < ' ' ? ' ' : ch).ToArray()).Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") Tj T*\n");
                c.Append("ET");
                objetos.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + 2 * i) + " 0 R >>");
                objetos.Add("<< /Length " + c.Length + " >>\nstream\n" + c + "\nendstream");
            }
            var pdf = new StringBuilder("%PDF-1.4\n");
            var posiciones = new List<int>();
            for (int i = 0; i < objetos.Count; i++)
            {
                posiciones.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objetos[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objetos.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (int p in posiciones) pdf.Append(p.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objetos.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            File.WriteAllBytes(archivo, Encoding.GetEncoding(1252).GetBytes(pdf.ToString()));
        }
    }
}
