// Stand-in for the ribbon control library that Vista's FormBase uses: only the types and members
// it calls. The Ribbon is a Control docked at the top that draws the quick-access toolbar, the orb
// button, the tab strip and the selected tab's panels with their buttons; drop-downs and the orb
// menu open as ContextMenuStrip menus. Click is raised with the ribbon item as sender.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace System.Windows.Forms
{
    public enum RibbonElementSizeMode { None, Compact, Medium, Large }
    public enum RibbonButtonStyle { Normal, DropDown, SplitDropDown }
    public enum RibbonArrowDirection { Down, Left }

    public class RibbonItem
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public string ToolTip { get; set; }
        public object Tag { get; set; }
    }

    /// <summary>In a menu, a separator with text is shown as a header.</summary>
    public class RibbonSeparator : RibbonItem { }

    public class RibbonButton : RibbonItem
    {
        public Image SmallImage { get; set; }
        public Image LargeImage { get; set; }
        public RibbonButtonStyle Style { get; set; }
        /// <summary>
        /// Never read here; only MaxSizeMode picks the layout, and buttons do not shrink as the
        /// ribbon narrows.
        /// </summary>
        public RibbonElementSizeMode MinSizeMode { get; set; }
        /// <summary>Compact or Medium draw the button in a row of three (small image and text); Large as a tall button.</summary>
        public RibbonElementSizeMode MaxSizeMode { get; set; } = RibbonElementSizeMode.Large;
        /// <summary>
        /// Stored but never read: the drop-down arrow is always drawn pointing down.
        /// </summary>
        public RibbonArrowDirection DropDownArrowDirection { get; set; }
        public List<RibbonItem> DropDownItems { get; } = new List<RibbonItem>();
        public event EventHandler Click;

        internal void OnClick() => Click?.Invoke(this, EventArgs.Empty);
        /// <summary>
        /// With a non-Normal Style and at least one drop-down item, a click anywhere on the button
        /// only opens the menu. A SplitDropDown button therefore never raises Click from the ribbon
        /// itself, unlike the library's split button, whose main part raises Click. A DropDown
        /// button with no items raises Click instead.
        /// </summary>
        internal bool AbreMenu => Style != RibbonButtonStyle.Normal && DropDownItems.Count > 0;
    }

    public class RibbonOrbMenuItem : RibbonButton { }

    public class RibbonDescriptionMenuItem : RibbonButton
    {
        /// <summary>
        /// Shown only as the menu entry's tooltip here, not as text under the entry's caption.
        /// </summary>
        public string Description { get; set; }
    }

    public class RibbonPanel
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public List<RibbonItem> Items { get; } = new List<RibbonItem>();
    }

    public class RibbonTab
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public string ToolTip { get; set; }
        public List<RibbonPanel> Panels { get; } = new List<RibbonPanel>();
    }

    public class RibbonQuickAccessToolbar
    {
        public List<RibbonItem> Items { get; } = new List<RibbonItem>();
    }

    /// <summary>The orb menu: its MenuItems become menu entries each time it opens.</summary>
    public class RibbonOrbDropDown : ContextMenuStrip
    {
        /// <summary>
        /// Stored but never read; the orb menu is drawn as a plain ContextMenuStrip with square
        /// corners.
        /// </summary>
        public int BorderRoundness { get; set; }
        public List<RibbonItem> MenuItems { get; } = new List<RibbonItem>();
    }

    public class Ribbon : Control
    {
        public List<RibbonTab> Tabs { get; } = new List<RibbonTab>();
        public RibbonQuickAccessToolbar QuickAccessToolbar { get; } = new RibbonQuickAccessToolbar();
        public RibbonOrbDropDown OrbDropDown { get; } = new RibbonOrbDropDown();
        public string OrbText { get; set; }
        public Font RibbonTabFont { get; set; }
        /// <summary>Left: where the orb starts; Top: where the tab strip starts (the quick-access toolbar sits above).</summary>
        public Padding TabsMargin { get; set; } = new Padding(12, 26, 20, 0);
        /// <summary>Minimized shows only the tab strip.</summary>
        public bool Minimized { get; set; }

        private RibbonTab activa;
        private object sobre;
        private readonly List<KeyValuePair<Rectangle, object>> zonas = new List<KeyValuePair<Rectangle, object>>();
        private readonly ToolTip ayuda = new ToolTip();
        private ContextMenuStrip menu;
        private static readonly Color borde = Color.FromArgb(141, 178, 227), fondo = Color.FromArgb(223, 234, 247), resalte = Color.FromArgb(255, 226, 140);

        public Ribbon()
        {
            Dock = DockStyle.Top;
            Height = 150;
            DoubleBuffered = true;
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            zonas.Clear();
            g.Clear(fondo);
            Font ft = RibbonTabFont ?? Font;

            // Quick-access toolbar along the top edge.
            int x = TabsMargin.Left;
            foreach (RibbonItem i in QuickAccessToolbar.Items)
                x = Pequeno(g, i, new Rectangle(x, 2, AnchoPequeno(i), 22)).Right + 2;

            // Orb and tab strip.
            int y = TabsMargin.Top, alto = 24;
            Rectangle orb = new Rectangle(TabsMargin.Left, y, TextRenderer.MeasureText(OrbText ?? "", ft).Width + 24, alto);
            using (var b = new LinearGradientBrush(orb, Color.FromArgb(60, 120, 200), Color.FromArgb(20, 70, 150), 90f))
                g.FillRectangle(b, orb);
            TextRenderer.DrawText(g, OrbText, ft, orb, sobre == OrbDropDown ? resalte : Color.White, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            zonas.Add(new KeyValuePair<Rectangle, object>(orb, OrbDropDown));

            RibbonTab tab = Tabs.Contains(activa) ? activa : Tabs.Count > 0 ? Tabs[0] : null;
            Rectangle area = new Rectangle(0, y + alto, Width - 1, Height - y - alto - 1);
            x = orb.Right + 4;
            foreach (RibbonTab t in Tabs)
            {
                Rectangle r = new Rectangle(x, y, TextRenderer.MeasureText(t.Text ?? "", ft).Width + 20, alto + 1);
                if (t == tab || t == sobre)
                {
                    using (var b = new SolidBrush(t == tab ? Color.White : Color.FromArgb(240, 245, 252))) g.FillRectangle(b, r);
                    using (var p = new Pen(borde)) g.DrawLines(p, new[] { new Point(r.Left, r.Bottom), r.Location, new Point(r.Right, r.Top), new Point(r.Right, r.Bottom) });
                }
                TextRenderer.DrawText(g, t.Text, ft, r, Color.FromArgb(21, 66, 139), TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                zonas.Add(new KeyValuePair<Rectangle, object>(r, t));
                x = r.Right + 2;
            }
            if (Minimized || tab == null) return;

            // Panels of the selected tab: tall buttons, then small ones three to a column, caption below.
            using (var b = new LinearGradientBrush(area, Color.White, Color.FromArgb(231, 240, 250), 90f)) g.FillRectangle(b, area);
            using (var p = new Pen(borde)) g.DrawRectangle(p, area);
            int arriba = area.Top + 3, altoItems = area.Height - 22;
            x = 4;
            foreach (RibbonPanel panel in tab.Panels)
            {
                int inicio = x, fila = 0, anchoColumna = 0;
                foreach (RibbonItem i in panel.Items)
                {
                    RibbonButton bt = i as RibbonButton;
                    if (bt != null && bt.MaxSizeMode == RibbonElementSizeMode.Large)
                    {
                        if (fila > 0) { x += anchoColumna + 2; fila = 0; anchoColumna = 0; }
                        x = Grande(g, bt, new Rectangle(x, arriba, Math.Max(46, Math.Min(110, TextRenderer.MeasureText(bt.Text ?? "", Font).Width + 12)), altoItems)).Right + 2;
                        continue;
                    }
                    // An item that is not a large button, such as a RibbonSeparator, is laid out
                    // here as a small cell showing its text, not drawn as a dividing line.
                    anchoColumna = Math.Max(anchoColumna, AnchoPequeno(i));
                    Pequeno(g, i, new Rectangle(x, arriba + fila * 24, AnchoPequeno(i), 22));
                    if (++fila == 3) { x += anchoColumna + 2; fila = 0; anchoColumna = 0; }
                }
                x += anchoColumna;
                int ancho = Math.Max(x - inicio, TextRenderer.MeasureText(panel.Text ?? "", Font).Width + 10);
                Rectangle pie = new Rectangle(inicio, area.Bottom - 18, ancho, 17);
                using (var b = new SolidBrush(Color.FromArgb(200, 219, 242))) g.FillRectangle(b, pie);
                TextRenderer.DrawText(g, panel.Text, Font, pie, Color.FromArgb(21, 66, 139), TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                x = inicio + ancho + 3;
                using (var p = new Pen(borde)) g.DrawLine(p, x, area.Top + 3, x, area.Bottom - 3);
                x += 4;
            }
        }

        private int AnchoPequeno(RibbonItem i) => TextRenderer.MeasureText(i.Text ?? "", Font).Width + 26 + ((i as RibbonButton)?.AbreMenu == true ? 10 : 0);

        private Rectangle Pequeno(Graphics g, RibbonItem i, Rectangle r)
        {
            RibbonButton b = i as RibbonButton;
            Fondo(g, i, r);
            if (b?.SmallImage != null) g.DrawImage(b.SmallImage, new Rectangle(r.X + 3, r.Y + 3, 16, 16));
            TextRenderer.DrawText(g, i.Text, Font, new Rectangle(r.X + 22, r.Y, r.Width - 22, r.Height), ForeColor, TextFormatFlags.VerticalCenter);
            if (b != null && b.AbreMenu) Flecha(g, r.Right - 8, r.Y + 10);
            return r;
        }

        private Rectangle Grande(Graphics g, RibbonButton b, Rectangle r)
        {
            Fondo(g, b, r);
            Image img = b.LargeImage ?? b.SmallImage;
            if (img != null) g.DrawImage(img, new Rectangle(r.X + (r.Width - 32) / 2, r.Y + 4, 32, 32));
            TextRenderer.DrawText(g, b.Text, Font, new Rectangle(r.X + 2, r.Y + 40, r.Width - 4, r.Height - 52), ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.WordBreak);
            if (b.AbreMenu) Flecha(g, r.X + r.Width / 2, r.Bottom - 8);
            return r;
        }

        private void Fondo(Graphics g, RibbonItem i, Rectangle r)
        {
            zonas.Add(new KeyValuePair<Rectangle, object>(r, i));
            if (i != sobre || !(i is RibbonButton)) return;
            using (var b = new SolidBrush(resalte)) g.FillRectangle(b, r);
            using (var p = new Pen(Color.FromArgb(219, 179, 80))) g.DrawRectangle(p, r);
        }

        private void Flecha(Graphics g, int x, int y) => g.FillPolygon(Brushes.DimGray, new[] { new Point(x - 3, y - 2), new Point(x + 4, y - 2), new Point(x, y + 2) });

        private KeyValuePair<Rectangle, object> Zona(Point p) => zonas.Find(z => z.Key.Contains(p));

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            object o = Zona(e.Location).Value;
            if (o == sobre) return;
            sobre = o;
            Invalidate();
            ayuda.SetToolTip(this, (o as RibbonItem)?.ToolTip ?? (o as RibbonTab)?.ToolTip);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            sobre = null;
            Invalidate();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            var z = Zona(e.Location);
            Point abajo = new Point(z.Key.Left, z.Key.Bottom);
            // Selecting a tab only repaints; this stub has no public ActiveTab property and raises
            // no tab-change event.
            if (z.Value is RibbonTab t) { activa = t; Invalidate(); }
            else if (z.Value == OrbDropDown)
            {
                while (OrbDropDown.Items.Count > 0) OrbDropDown.Items[0].Dispose();
                OrbDropDown.ImageScalingSize = new Size(32, 32);
                Llenar(OrbDropDown.Items, OrbDropDown.MenuItems);
                OrbDropDown.Show(this, abajo);
            }
            else if (z.Value is RibbonButton b)
            {
                if (!b.AbreMenu) { b.OnClick(); return; }
                menu?.Dispose();
                menu = new ContextMenuStrip();
                Llenar(menu.Items, b.DropDownItems);
                menu.Show(this, abajo);
            }
        }

        private void Llenar(ToolStripItemCollection destino, List<RibbonItem> items)
        {
            foreach (RibbonItem i in items)
            {
                if (i is RibbonButton b)
                {
                    var m = new ToolStripMenuItem(b.Text, b.SmallImage ?? b.LargeImage) { ToolTipText = (b as RibbonDescriptionMenuItem)?.Description ?? b.ToolTip };
                    m.Click += (s, e) => b.OnClick();
                    Llenar(m.DropDownItems, b.DropDownItems);
                    destino.Add(m);
                }
                else if (string.IsNullOrEmpty(i.Text)) destino.Add(new ToolStripSeparator());
                else destino.Add(new ToolStripLabel(i.Text) { Font = new Font(Font, FontStyle.Bold), ForeColor = Color.FromArgb(21, 66, 139) });
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) { OrbDropDown.Dispose(); menu?.Dispose(); ayuda.Dispose(); }
            base.Dispose(disposing);
        }
    }
}
