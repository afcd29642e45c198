/*
 * Design-time support for GroupPanel: once the base designer is initialized, it enables design
 * mode on the panel's InnerPanel so controls can be placed inside it. The component must be a
 * GroupPanel.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;

namespace ShogiExplorer.Controls
{
    /// <summary>
    /// GroupPanelデザイナ
    /// </summary>
    public class GroupPanelDesigner : ParentControlDesigner
    {
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            var panel = component as GroupPanel;
            EnableDesignMode(panel.InnerPanel, "InnerPanel");
        }
    }
}
