using System.Drawing;
using System.Windows.Forms;
using ShogiExplorer.Controls;
using ShogiExplorer.Properties;

namespace ShogiExplorer.Dialogs
{
    /// <summary>
    /// データベース新規作成の設定: what the new .kdb keeps, and its description.
    /// </summary>
    public class NewDatabaseFileDialog : BaseDialog
    {
        private readonly CheckBox originalCheckBox = new CheckBox { Text = "元の棋譜ファイルを保存する", AutoSize = true, Location = new Point(16, 16), Checked = true };
        private readonly CheckBox positionCheckBox = new CheckBox { Text = "局面検索用のデータを保存する", AutoSize = true, Location = new Point(16, 44) };
        private readonly CheckBox relativeCheckBox = new CheckBox { Text = "ファイル名を相対パスで保存する", AutoSize = true, Location = new Point(16, 72) };
        private readonly TextBox descTextBox = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Bounds = new Rectangle(16, 124, 360, 80) };

        public NewDatabaseFileDialog()
        {
            Text = "データベースの新規作成";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(392, 256);
            var okButton = new StyledButton { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(206, 216, 80, 28) };
            var cancelButton = new StyledButton { Text = Resources.cancel_Text, DialogResult = DialogResult.Cancel, Bounds = new Rectangle(296, 216, 80, 28) };
            Controls.AddRange(new Control[] { originalCheckBox, positionCheckBox, relativeCheckBox,
                new Label { Text = "説明", AutoSize = true, Location = new Point(16, 104) }, descTextBox, okButton, cancelButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        public bool SaveOriginalData => originalCheckBox.Checked;

        public bool SavePosition => positionCheckBox.Checked;

        public bool RelativeFilename => relativeCheckBox.Checked;

        public string Description => descTextBox.Text;
    }
}
