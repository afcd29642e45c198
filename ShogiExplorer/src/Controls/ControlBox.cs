/*
 * Draws and handles a strip of three caption buttons, minimise, maximise/restore and close, for
 * whatever form the control sits on. The width is split into thirds. Mouse moves record which
 * third is under the pointer so OnPaint can tint it, and a left click on a third changes the
 * form's window state or closes it. Glyphs are sized from the shorter side of each third and
 * centred in it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ShogiExplorer.Controls
{
    /// <summary>
    /// 最小化・最大化・閉じるボタン. The control is split into three equal buttons acting on the
    /// form it sits on; the glyphs are drawn as lines in ForeColor.
    /// </summary>
    public class ControlBox : Control
    {
        /// <summary>
        /// Index of the hovered third (0 minimise, 1 maximise, 2 close), or -1 when the pointer is
        /// outside.
        /// </summary>
        private int hover = -1;

        public ControlBox()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            TabStop = false;
        }

        private Rectangle ButtonBounds(int no)
        {
            // Integer division: with Width 100 each button is 33 wide, so the rightmost pixel
            // column falls outside all three rectangles.
            int w = Width / 3;
            return new Rectangle(no * w, 0, w, Height);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Form form = FindForm();
            for (int no = 0; no < 3; no++)
            {
                Rectangle r = ButtonBounds(no);
                if (no == hover)
                {
                    // Close is highlighted in solid red; the other two get a translucent grey with
                    // alpha 64.
                    using (var brush = new SolidBrush(no == 2 ? Color.Red : Color.FromArgb(64, Color.Gray)))
                    {
                        e.Graphics.FillRectangle(brush, r);
                    }
                }
                // The glyph square is a third of the button's shorter side; for a 33×24 button s
                // is 8, centred at offsets 12 and 8.
                int s = System.Math.Min(r.Width, r.Height) / 3;
                var g = new Rectangle(r.X + (r.Width - s) / 2, r.Y + (r.Height - s) / 2, s, s);
                using (var pen = new Pen(ForeColor))
                {
                    if (no == 0)
                    {
                        e.Graphics.DrawLine(pen, g.Left, g.Bottom, g.Right, g.Bottom);
                    }
                    else if (no == 1)
                    {
                        e.Graphics.DrawRectangle(pen, g);
                        if (form != null && form.WindowState == FormWindowState.Maximized)
                        {
                            // When maximised, a second square shifted 2 right and 2 up is drawn,
                            // which turns the glyph into the restore sign of two overlapping
                            // windows.
                            e.Graphics.DrawRectangle(pen, g.X + 2, g.Y - 2, s, s);
                        }
                    }
                    else
                    {
                        e.Graphics.DrawLine(pen, g.Left, g.Top, g.Right, g.Bottom);
                        e.Graphics.DrawLine(pen, g.Left, g.Bottom, g.Right, g.Top);
                    }
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Maps X to a third the same way OnMouseClick does. Max(Width, 1) avoids dividing by
            // zero on a zero-width control, and Min caps X at or past the right edge to 2.
            // Example: with Width 100, X 99 gives 297 / 100 = 2.
            int no = System.Math.Min(e.X * 3 / System.Math.Max(Width, 1), 2);
            if (no != hover)
            {
                hover = no;
                Invalidate();
            }
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            base.OnMouseLeave(e);
            hover = -1;
            Invalidate();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            Form form = FindForm();
            if (form == null || e.Button != MouseButtons.Left)
            {
                return;
            }
            // Uses the same column mapping as OnMouseMove, so the button that acts is the one
            // shown as hovered.
            switch (System.Math.Min(e.X * 3 / System.Math.Max(Width, 1), 2))
            {
                case 0:
                    form.WindowState = FormWindowState.Minimized;
                    break;
                case 1:
                    // Toggles between maximised and normal.
                    form.WindowState = form.WindowState == FormWindowState.Maximized ? FormWindowState.Normal : FormWindowState.Maximized;
                    break;
                default:
                    form.Close();
                    break;
            }
            // Repaints so the maximise glyph follows the new window state.
            Invalidate();
        }
    }
}
