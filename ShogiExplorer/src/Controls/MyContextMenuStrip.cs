using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ShogiExplorer.Controls
{
    /// <summary>
    /// スタイル対応コンテキストメニュー. It is no child control, so the forms restyle it themselves.
    /// </summary>
    public class MyContextMenuStrip : ContextMenuStrip, IMyStyle
    {
        private MyStyle mystyle;

        public MyContextMenuStrip(IContainer container)
            : base(container)
        {
        }

        [Category("My Style")]
        [DefaultValue(MyStyle.Light)]
        public MyStyle Style
        {
            get { return mystyle; }
            set
            {
                if (mystyle != value)
                {
                    ApplyStyle(value, null);
                }
            }
        }

        /// <summary>
        /// Light gives back the system colours; other styles colour the menu and all its submenus
        /// from the colour table (and the theme's ListView section).
        /// </summary>
        public void ApplyStyle(MyStyle style, Theme theme)
        {
            mystyle = style;
            ThemeColorTable table = ThemeColor.GetColorTable(theme, style);
            Color fore = style == MyStyle.Light ? Color.Empty : table.ForeColor;
            Color back = style == MyStyle.Light ? Color.Empty : table.BackColor;
            if (theme != null)
            {
                fore = theme.ListView.GetColor("ForeColor", fore, theme);
                back = theme.ListView.GetColor("BackColor", back, theme);
            }
            SetColor(this, Items, fore, back);
        }

        private static void SetColor(ToolStrip strip, ToolStripItemCollection items, Color fore, Color back)
        {
            strip.ForeColor = fore;
            strip.BackColor = back;
            foreach (ToolStripItem item in items)
            {
                item.ForeColor = fore;
                item.BackColor = back;
                ToolStripDropDownItem dropDown = item as ToolStripDropDownItem;
                if (dropDown != null && dropDown.HasDropDownItems)
                {
                    SetColor(dropDown.DropDown, dropDown.DropDownItems, fore, back);
                }
            }
        }
    }
}
