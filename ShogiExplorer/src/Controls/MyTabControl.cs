/*
 * Styles a TabControl and scales its tab headers. Setting Style runs the UpdateStyle extension
 * over the control and its children, which calls back into ApplyStyle to colour each tab page.
 * That path passes no theme, so Custom then falls back to the light table. UpdateScale resizes the
 * headers for the screen DPI, taking the size first seen as the 96 DPI baseline.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ShogiExplorer.Controls
{
    /// <summary>
    /// スタイル対応タブ
    /// </summary>
    public class MyTabControl : TabControl, IMyStyle
    {
        private MyStyle mystyle;
        private Size baseItemSize;

        [Category("My Style")]
        [DefaultValue(MyStyle.Light)]
        public MyStyle Style
        {
            get { return mystyle; }
            set
            {
                if (mystyle != value)
                {
                    mystyle = value;
                    this.UpdateStyle(mystyle);
                }
            }
        }

        /// <summary>
        /// タブの大きさを画面の DPI に合わせる(設計時の 96 DPI の大きさが基準)
        /// </summary>
        public void UpdateScale()
        {
            // The first call records the designed size and later calls scale from it, so repeated
            // calls don't compound. Example: 100x20 at 144 DPI gives 150x30.
            if (baseItemSize.IsEmpty)
            {
                baseItemSize = ItemSize;
            }
            using (Graphics g = CreateGraphics())
            {
                ItemSize = new Size((int)(baseItemSize.Width * g.DpiX / 96f), (int)(baseItemSize.Height * g.DpiY / 96f));
            }
        }

        /// <summary>
        /// Light leaves the pages in the system colours; other styles colour them from the table.
        /// </summary>
        public void ApplyStyle(MyStyle style, Theme theme)
        {
            mystyle = style;
            ThemeColorTable table = ThemeColor.GetColorTable(theme, style);
            foreach (TabPage page in TabPages)
            {
                if (style == MyStyle.Light)
                {
                    // Resetting clears earlier dark or custom colours, so switching back to Light
                    // restores the system look.
                    page.ResetBackColor();
                    page.ResetForeColor();
                    page.UseVisualStyleBackColor = true;
                }
                else
                {
                    page.BackColor = table.BackColor;
                    page.ForeColor = table.ForeColor;
                }
                if (theme != null)
                {
                    page.BackColor = theme.Dialog.GetColor("BackColor", page.BackColor, theme);
                    page.ForeColor = theme.Dialog.GetColor("ForeColor", page.ForeColor, theme);
                }
            }
        }
    }
}
