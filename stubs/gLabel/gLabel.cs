// Stand-in for the gLabel label control that Vista's FormBase uses (namespace gLabel): only the
// members it calls. It draws its text as a path with an offset shadow, a glow around the letters
// and a gradient fill from ForeColorBlend; with the mouse over it the text takes MouseOverColor
// and, with Pulse, the glow pulses.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace gLabel
{
    /// <summary>Colours and their positions (0..1) of the text's vertical gradient.</summary>
    public class cBlendItems
    {
        public Color[] iColor { get; set; } = new Color[0];
        public float[] iPoint { get; set; } = new float[0];
    }

    public class gLabel : Label
    {
        public cBlendItems ForeColorBlend { get; set; } = new cBlendItems();
        public Color ShadowColor { get; set; } = Color.Black;
        public Point ShadowOffset { get; set; } = new Point(2, 2);
        /// <summary>Width in pixels of the glow around the letters.</summary>
        public int Glow { get; set; } = 8;
        public Color GlowColor { get; set; } = Color.White;
        /// <summary>With FeatherState, Feather (0..255) is the glow's opacity.</summary>
        public int Feather { get; set; } = 255;
        public bool FeatherState { get; set; }
        public Color MouseOverColor { get; set; } = Color.Gray;
        public bool Pulse { get; set; }
        /// <summary>Milliseconds between pulse steps.</summary>
        public int PulseSpeed { get; set; } = 50;

        private bool encima;
        private int paso;
        private readonly Timer pulso = new Timer();

        public gLabel()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.SupportsTransparentBackColor, true);
            pulso.Tick += (s, e) => { paso++; Invalidate(); };
        }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            base.OnMouseEnter(e);
            encima = true;
            pulso.Interval = System.Math.Max(10, PulseSpeed);
            pulso.Enabled = Pulse;
            Invalidate();
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            base.OnMouseLeave(e);
            encima = false;
            pulso.Enabled = false;
            paso = 0;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (string.IsNullOrEmpty(Text)) return;
            float brillo = pulso.Enabled ? (float)(0.5 + 0.5 * System.Math.Cos(paso * 0.3)) : 1f;
            Dibujo.Texto(e.Graphics, Text, Font, ClientRectangle, TextAlign, ShadowColor, ShadowOffset,
                GlowColor, (int)(Glow * brillo), FeatherState ? Feather : 255, encima ? null : ForeColorBlend, encima ? MouseOverColor : ForeColor);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) pulso.Dispose();
            base.Dispose(disposing);
        }
    }

    internal static class Dibujo
    {
        /// <summary>Draws text as a path: shadow, glow (opacity 0..255 spread over its width), then the gradient fill (or plain colour).</summary>
        public static void Texto(Graphics g, string texto, Font fuente, Rectangle r, ContentAlignment alineacion, Color sombra, Point desplazamiento,
            Color brillo, int anchoBrillo, int opacidad, cBlendItems mezcla, Color color)
        {
            int a = (int)alineacion;
            var formato = new StringFormat
            {
                Alignment = (a & 0x444) != 0 ? StringAlignment.Far : (a & 0x222) != 0 ? StringAlignment.Center : StringAlignment.Near,
                LineAlignment = a >= 0x100 ? StringAlignment.Far : a >= 0x10 ? StringAlignment.Center : StringAlignment.Near
            };
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (formato)
            using (var ruta = new GraphicsPath())
            {
                ruta.AddString(texto, fuente.FontFamily, (int)fuente.Style, fuente.SizeInPoints * g.DpiY / 72f, r, formato);
                RectangleF limites = ruta.GetBounds();
                if (limites.Height <= 0) return;

                using (var m = new Matrix())
                using (var b = new SolidBrush(Color.FromArgb(128, sombra)))
                {
                    m.Translate(desplazamiento.X, desplazamiento.Y);
                    ruta.Transform(m);
                    g.FillPath(b, ruta);
                    m.Invert();
                    ruta.Transform(m);
                }

                for (int i = anchoBrillo; i > 0; i--)
                    using (var p = new Pen(Color.FromArgb(System.Math.Max(1, opacidad / (anchoBrillo + 1)), brillo), i * 2) { LineJoin = LineJoin.Round })
                        g.DrawPath(p, ruta);

                if (mezcla != null && mezcla.iColor.Length > 1 && mezcla.iColor.Length == mezcla.iPoint.Length)
                    using (var b = new LinearGradientBrush(limites, Color.Black, Color.Black, 90f))
                    {
                        b.InterpolationColors = new ColorBlend { Colors = mezcla.iColor, Positions = mezcla.iPoint };
                        g.FillPath(b, ruta);
                    }
                else
                    using (var b = new SolidBrush(color)) g.FillPath(b, ruta);
            }
        }
    }
}
