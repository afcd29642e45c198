/*
 * A plain control painted in the system dark control colour and left out of tab order.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ShogiExplorer.Controls
{
    /// <summary>
    /// 分割線のドラッグ中に表示する線
    /// </summary>
    public class PanelSplitter : Control
    {
        public PanelSplitter()
        {
            BackColor = SystemColors.ControlDark;
            TabStop = false;
        }
    }
}
