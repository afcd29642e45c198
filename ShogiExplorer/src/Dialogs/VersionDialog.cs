using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using ShogiExplorer.Controls;
using ShogiExplorer.Properties;

namespace ShogiExplorer.Dialogs
{
    /// <summary>
    /// バージョン情報: the program's icon, name and version.
    /// </summary>
    public class VersionDialog : BaseDialog
    {
        public VersionDialog()
        {
            Text = "バージョン情報";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(320, 120);
            var okButton = new StyledButton { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(224, 80, 80, 28) };
            Controls.AddRange(new Control[] {
                new IconControl { Icon = Resources.ShogiExpIcon, Bounds = new Rectangle(16, 16, 48, 48) },
                new Label { Text = Resources.title_Text, AutoSize = true, Location = new Point(80, 20), Font = new Font(Font.FontFamily, 14f) },
                new Label { Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version, AutoSize = true, Location = new Point(80, 52) },
                okButton });
            AcceptButton = okButton;
            CancelButton = okButton;
        }
    }
}
