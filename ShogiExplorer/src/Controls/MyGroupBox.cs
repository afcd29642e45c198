/*
 * A group box whose caption is a check box. The check box sits over the top edge of a docked
 * GroupBox, and its state enables or disables everything inside the box. Checked and Text pass
 * straight through to the check box, and the inner GroupBox is exposed so the designer can save
 * the controls placed in it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ShogiExplorer.Controls
{
    /// <summary>
    /// チェックボックス付きグループボックス: the check box in the caption enables the group's content.
    /// </summary>
    [Designer(typeof(MyGroupBoxDesiner))]
    public class MyGroupBox : UserControl
    {
        /// <summary>
        /// Placed at X 8 on the top edge, over the GroupBox's caption area.
        /// </summary>
        private readonly CheckBox checkBox = new CheckBox { AutoSize = true, Location = new Point(8, 0) };
        private readonly GroupBox groupBox = new GroupBox { Dock = DockStyle.Fill, Name = "GroupBox" };

        public MyGroupBox()
        {
            // Added first so it stays in front of the docked GroupBox in z-order.
            Controls.Add(checkBox);
            Controls.Add(groupBox);
            checkBox.CheckedChanged += (s, e) => groupBox.Enabled = checkBox.Checked;
            // Starts disabled to match the unchecked box, since CheckedChanged does not fire for
            // the initial state.
            groupBox.Enabled = false;
        }

        /// <summary>
        /// Content serialisation lets the designer save the child controls of the inner GroupBox.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GroupBox GroupBox => groupBox;

        [DefaultValue(false)]
        public bool Checked
        {
            get { return checkBox.Checked; }
            set { checkBox.Checked = value; }
        }

        /// <summary>
        /// キャプション(チェックボックスの文字)
        /// </summary>
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return checkBox.Text; }
            set { checkBox.Text = value; }
        }
    }
}
