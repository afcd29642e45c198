/*
 * Draws a round toggle button with a chevron that points up when expanded and down when collapsed.
 * The button gets a highlight outline while it is enabled and either has focus or is marked
 * highlighted. Setting Expanded or Hilighted, and gaining or losing focus, each invalidate the
 * control, so the Paint handler redraws from the current fields. The Style setter passes changes
 * to UpdateStyle. ApplyStyle sets fore and back colors for Dark and Light and leaves them as they
 * are for Custom.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ShogiExplorer.Controls
{
    [ToolboxItem(false)]
    public class ExpandCheck : Control , IMyStyle
    {
        private bool expanded = true;
        private bool hilighted = false;
        private MyStyle mystyle;
        private IContainer components = null;

        public ExpandCheck()
        {
            InitializeComponent();
            // Double buffering avoids flicker from the repaints that hover and focus changes
            // trigger.
            DoubleBuffered = true;
        }


        /// <summary>
        /// Chevron color used instead of ForeColor while the control is disabled.
        /// </summary>
        [Category("My Style")]
        public Color DisableForeColor { get; set; } = Color.Gray;

        [Browsable(false)]
        [DefaultValue(true)]
        public bool Expanded
        {
            get => expanded;
            set
            {
                // Every assignment repaints, even when the value is unchanged.
                expanded = value;
                Invalidate();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Hilighted
        {
            get => hilighted;
            set
            {
                // The owning Expander sets this while the pointer hovers its header. True draws
                // the highlight outline even without focus.
                hilighted = value;
                Invalidate();
            }
        }

        [Category("My Style")]
        [DefaultValue(MyStyle.Light)]
        public MyStyle Style
        {
            get => mystyle;
            set
            {
                // Only a real change reaches UpdateStyle, so assigning the current style does
                // nothing.
                if (mystyle != value)
                {
                    mystyle = value;
                    this.UpdateStyle(mystyle);
                }
            }
        }
        public void ApplyStyle(MyStyle style, Theme themeComp)
        {
            switch (style)
            {
                case MyStyle.Dark:
                    this.ForeColor = Color.FromArgb(170, 170, 170);
                    this.BackColor = Color.FromArgb(30, 30, 30);
                    this.Invalidate();
                    break;
                // Custom keeps whatever colors are already set and does not repaint.
                case MyStyle.Custom:
                    break;
                case MyStyle.Light:
                default:
                    this.ForeColor = Color.Black;
                    this.BackColor = Color.White;
                    this.Invalidate();
                    break;
            }
        }

        private void ExpandCheck_Paint(object sender, PaintEventArgs e)
        {
            // The circle is the largest square that fits, one pixel smaller than the shorter side
            // so the outline stroke, which reaches x + checkSize, stays inside the client area.
            // The square is then centred. Example: a 40x22 control gives checkSize 21, x 9, y 0.
            int checkSize = Math.Min(Width - 1, Height - 1);
            int x = (Width - checkSize) / 2;
            int y = (Height - checkSize) / 2;
            var checkRect = new Rectangle(x, y, checkSize, checkSize);

            // The fill is drawn before anti-aliasing is switched on, so only the outline and
            // chevron are smoothed.
            using (var brush = new SolidBrush(BackColor))
            {
                e.Graphics.FillEllipse(brush, checkRect);
            }

            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            // The highlight outline appears only when the control is enabled and focused or
            // hovered. A disabled control always gets the dark gray outline.
            if (Enabled && (Focused || hilighted))
            {
                using (var pen = new Pen(SystemColors.Highlight))
                {
                    e.Graphics.DrawEllipse(pen, new Rectangle(x, y, checkSize, checkSize));
                }
            }
            else
            {
                e.Graphics.DrawEllipse(Pens.DarkGray, new Rectangle(x, y, checkSize, checkSize));
            }

            using (var pen = new Pen(Enabled ? ForeColor : DisableForeColor))
            {
                Point p1, p2, p3;
                // Expanded draws an upward chevron, with the ends at 5/8 of the height and the
                // apex at 3/8. For checkSize 21 at the origin: p1 (5,13), p2 (15,13), p3 (10,7).
                if (expanded)
                {
                    p1 = new Point(x + checkSize / 4, y + checkSize * 5 / 8);
                    p2 = new Point(x + checkSize * 3 / 4, y + checkSize * 5 / 8);
                    p3 = new Point(x + checkSize / 2, y + checkSize * 3 / 8);
                    e.Graphics.DrawLine(pen, p1, p3);
                    e.Graphics.DrawLine(pen, p2, p3);
                    // Each chevron is drawn twice, the second time one pixel lower, to give a
                    // two-pixel thick stroke.
                    p1.Y += 1;
                    p2.Y += 1;
                    p3.Y += 1;
                    e.Graphics.DrawLine(pen, p1, p3);
                    e.Graphics.DrawLine(pen, p2, p3);
                }
                else
                {
                    // Collapsed mirrors it: the ends sit at 3/8 of the height and the apex at 5/8,
                    // giving a downward chevron.
                    p1 = new Point(x + checkSize / 4, y + checkSize * 3 / 8);
                    p2 = new Point(x + checkSize * 3 / 4, y + checkSize * 3 / 8);
                    p3 = new Point(x + checkSize / 2, y + checkSize * 5 / 8);
                    e.Graphics.DrawLine(pen, p1, p3);
                    e.Graphics.DrawLine(pen, p2, p3);
                    p1.Y += 1;
                    p2.Y += 1;
                    p3.Y += 1;
                    e.Graphics.DrawLine(pen, p1, p3);
                    e.Graphics.DrawLine(pen, p2, p3);
                }
            }
            e.Graphics.SmoothingMode = SmoothingMode.Default;
        }

        /// <summary>
        /// Repaints on focus enter and leave so the highlight outline follows focus.
        /// </summary>
        private void ExpandCheck_Enter(object sender, EventArgs e)
        {
            Invalidate();
        }

        private void ExpandCheck_Leave(object sender, EventArgs e)
        {
            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Paint += new PaintEventHandler(this.ExpandCheck_Paint);
            this.Enter += new EventHandler(this.ExpandCheck_Enter);
            this.Leave += new EventHandler(this.ExpandCheck_Leave);
            this.ResumeLayout(false);
        }
    }
}
