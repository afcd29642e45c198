/*
 * Designer for MyGroupBox that exposes its inner GroupBox as a child control under the name
 * "GroupBox", so it can be edited at design time.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ShogiExplorer.Controls
{
    public class MyGroupBoxDesiner : ParentControlDesigner
    {
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            MyGroupBox gb = component as MyGroupBox;
            if (gb != null)
            {
                this.EnableDesignMode(gb.GroupBox, "GroupBox");
            }
        }
    }
}
