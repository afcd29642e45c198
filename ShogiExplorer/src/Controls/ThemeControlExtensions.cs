using System.Windows.Forms;
using ShogiExplorer.Controls;

namespace ShogiExplorer
{
    /// <summary>
    /// コントロールのスタイル更新
    /// </summary>
    public static class ThemeControlExtensions
    {
        /// <summary>
        /// Applies the style to the control when it is an IMyStyle, then to every child control.
        /// </summary>
        public static void UpdateStyle(this Control control, MyStyle style, Theme theme = null)
        {
            IMyStyle myStyle = control as IMyStyle;
            if (myStyle != null)
            {
                myStyle.ApplyStyle(style, theme);
            }
            foreach (Control child in control.Controls)
            {
                child.UpdateStyle(style, theme);
            }
        }
    }
}
