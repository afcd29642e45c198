using System.Drawing;
using System.Windows.Forms;
using ShogiExplorer.Controls;
using ShogiExplorer.Domain;
using ShogiExplorer.Properties;

namespace ShogiExplorer.Dialogs
{
    /// <summary>
    /// ファイルの概要: path, kind, number of games and the database's options; the description can
    /// be edited for a .kdb.
    /// </summary>
    public class DescDialog : BaseDialog
    {
        private readonly Label infoLabel = new Label { AutoSize = true, Location = new Point(16, 16) };
        private readonly TextBox descTextBox = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Size = new Size(400, 80) };
        private readonly Label descLabel = new Label { Text = "説明", AutoSize = true };
        private readonly StyledButton okButton = new StyledButton { Text = "OK", DialogResult = DialogResult.OK, Size = new Size(80, 28) };
        private readonly StyledButton cancelButton = new StyledButton { DialogResult = DialogResult.Cancel, Size = new Size(80, 28) };

        public DescDialog()
        {
            Text = "概要";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            cancelButton.Text = Resources.cancel_Text;
            Controls.AddRange(new Control[] { infoLabel, descLabel, descTextBox, okButton, cancelButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        public string Description => descTextBox.Text;

        public void SetInfo(FilePropertyInfo info)
        {
            string kind = info.Kind == FilePropertyInfo.FileKind.KDBFile ? "データベース"
                : info.Kind == FilePropertyInfo.FileKind.ZipFile ? "ZIPファイル" : "フォルダー";
            string text = "パス: " + info.Path + "\n種類: " + kind + "\n" + Resources.files_Text + ": " + info.NumberOfFile;
            if (info.Kind == FilePropertyInfo.FileKind.KDBFile)
            {
                text += "\n元の棋譜を保存: " + (info.IncludeOriginalData ? "する" : "しない")
                    + "\n局面データ: " + (info.UsePositionData ? "あり" : "なし")
                    + "\n相対パス: " + (info.IsRelativePath ? "はい" : "いいえ");
            }
            infoLabel.Text = text;
            descTextBox.Text = info.Description;
            descTextBox.ReadOnly = info.Kind != FilePropertyInfo.FileKind.KDBFile;
            int top = infoLabel.GetPreferredSize(Size.Empty).Height + 28;
            descLabel.Location = new Point(16, top);
            descTextBox.Location = new Point(16, top + 20);
            okButton.Location = new Point(246, descTextBox.Bottom + 12);
            cancelButton.Location = new Point(336, descTextBox.Bottom + 12);
            ClientSize = new Size(432, cancelButton.Bottom + 12);
        }
    }
}
