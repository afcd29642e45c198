/*
 * Status strip that recolors its status labels from a style and an optional theme, and at run time
 * lets mouse hit tests pass through it. Setting Style hands a changed value to UpdateStyle.
 * ApplyStyle first applies the style's shade and then lets the theme's StatusBar entries override
 * the strip and label colors.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace ShogiExplorer.Controls
{
    public class CustomStatusBar : StatusStrip, IMyStyle
    {
        /// <summary>
        /// Backing field for Style; ApplyStyle writes it directly, so that path skips the setter's
        /// UpdateStyle call.
        /// </summary>
        private MyStyle mystyle;

        public CustomStatusBar() {
        }

        [Category("My Style"), DefaultValue(MyStyle.Light)]
        public MyStyle Style {
            get {
                return mystyle;
            }
            set {
                if (mystyle != value) {
                    mystyle = value;
                    this.UpdateStyle(mystyle, null);
                }
            }
        }

        protected override void WndProc(ref Message message) {
            // The base handler runs first so a hit-test result exists; the code below only
            // replaces that result.
            base.WndProc(ref message);
            const int WM_NCHITTEST = 0x84;
            const int HTTRANSPARENT = -1;

            if (message.Msg != WM_NCHITTEST)
                return;

            // Answering WM_NCHITTEST with HTTRANSPARENT hides the strip from the mouse at run
            // time, so clicks reach the window beneath it in the same thread, while in the
            // designer it stays selectable.
            if (this.DesignMode == false) {
                message.Result = (IntPtr)(HTTRANSPARENT);
            }
        }
        public void ApplyStyle(MyStyle style, Theme theme) {
            mystyle = style;
            var table = ThemeColor.GetColorTable(theme, style);

            switch (style) {
                case MyStyle.Light:
                    UpdateItemsColor(Color.White, table.Shade4);
                    this.Invalidate();
                    break;
                case MyStyle.Dark:
                    UpdateItemsColor(Color.White, table.Shade4);
                    this.Invalidate();
                    break;
                // Custom leaves label colors untouched; every other style paints labels white on
                // the table's Shade4.
                case MyStyle.Custom:
                    break;
                default:
                    UpdateItemsColor(Color.White, table.Shade4);
                    this.Invalidate();
                    break;
            }

            // Theme colors fall back to the current values; labels are recolored again only when
            // ItemBackColor is defined, and then take the theme's fore color.
            if (theme != null) {
                this.ForeColor = theme.StatusBar.GetColor("ForeColor", this.ForeColor, theme);
                this.BackColor = theme.StatusBar.GetColor("BackColor", this.BackColor, theme);
                if (theme.StatusBar.ContainsKey("ItemBackColor")) {
                    var backcolor = theme.StatusBar.GetColor("ItemBackColor", this.BackColor, theme);
                    UpdateItemsColor(this.ForeColor, backcolor);
                }
                this.Invalidate();
            }
        }

        public void UpdateItemsColor(Color forecolor, Color backcolor) {
            foreach (var item in this.Items) {
                // Only status labels change; other strip items keep their colors.
                if (item is ToolStripStatusLabel) {
                    (item as ToolStripStatusLabel).ForeColor = forecolor;
                    (item as ToolStripStatusLabel).BackColor = backcolor;
                }
            }
        }
    }
}
