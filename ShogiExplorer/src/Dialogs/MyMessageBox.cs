using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ShogiExplorer.Controls;
using ShogiExplorer.Properties;

namespace ShogiExplorer.Dialogs
{
    /// <summary>
    /// スタイル対応メッセージボックス: the icon, the text and a row of buttons on the right.
    /// </summary>
    public class MyMessageBox : BaseDialog
    {
        private readonly Dictionary<DialogResult, Button> buttons = new Dictionary<DialogResult, Button>();

        public MyMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            AutoScaleMode = AutoScaleMode.Font;

            Icon sysIcon = GetIcon(icon);
            int left = 16;
            if (sysIcon != null)
            {
                Controls.Add(new IconControl { Icon = sysIcon, Bounds = new Rectangle(16, 16, 32, 32) });
                left = 64;
            }
            var label = new Label { Text = text, AutoSize = true, MaximumSize = new Size(480, 0), Location = new Point(left, 20) };
            Controls.Add(label);
            Size textSize = label.GetPreferredSize(new Size(480, 0));

            // Only OK and OKCancel are used; any other kind shows OK alone.
            var results = new List<DialogResult> { DialogResult.OK };
            if (buttons == MessageBoxButtons.OKCancel)
            {
                results.Add(DialogResult.Cancel);
            }
            int top = System.Math.Max(left == 64 ? 48 : 0, 20 + textSize.Height) + 20;
            int width = System.Math.Max(left + textSize.Width + 16, results.Count * 90 + 16);
            int x = width - results.Count * 90;
            foreach (DialogResult result in results)
            {
                var button = new StyledButton { DialogResult = result, Text = ButtonText(result), Bounds = new Rectangle(x, top, 80, 28) };
                this.buttons.Add(result, button);
                Controls.Add(button);
                x += 90;
            }
            ClientSize = new Size(width, top + 40);
            AcceptButton = this.buttons[results[0]];
            CancelButton = this.buttons[results[results.Count - 1]];
        }

        /// <summary>
        /// OK ボタンの文字
        /// </summary>
        public string OkButtonText
        {
            set { buttons[DialogResult.OK].Text = value; }
        }

        /// <summary>
        /// メッセージボックスを表示する. It takes the owner's style and theme when the owner is a BaseForm.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            using (var dlg = new MyMessageBox(text, caption, buttons, icon))
            {
                BaseForm form = owner as BaseForm;
                if (form != null)
                {
                    dlg.UpdateStyle(form.Style, form.ThemeComponent);
                }
                return dlg.ShowDialog(owner);
            }
        }


        private static string ButtonText(DialogResult result)
        {
            return result == DialogResult.Cancel ? Resources.cancel_Text : "OK";
        }

        private static Icon GetIcon(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Warning:
                    return SystemIcons.Warning;
                case MessageBoxIcon.Error:
                    return SystemIcons.Error;
                case MessageBoxIcon.Question:
                    return SystemIcons.Question;
                default:
                    return null;
            }
        }
    }
}
