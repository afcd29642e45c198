using System;
using System.Drawing;
using System.Windows.Forms;
using ShogiExplorer.Controls;
using ShogiExplorer.Properties;

namespace ShogiExplorer.Dialogs
{
    /// <summary>
    /// 処理中ダイアログ: progress bar, count and a cancel button. ProcessEnd closes it with OK; any
    /// other way of closing (the cancel button, the window's close box) returns Cancel.
    /// </summary>
    public class ProcessingDialog : BaseDialog
    {
        private readonly ProgressBar progressBar = new ProgressBar { Bounds = new Rectangle(16, 16, 320, 24) };
        private readonly Label countLabel = new Label { AutoSize = true, Location = new Point(16, 52) };
        private readonly StyledButton cancelButton = new StyledButton { DialogResult = DialogResult.Cancel, Bounds = new Rectangle(256, 48, 80, 28) };
        private int numerator;
        private int total;
        private bool ended;

        public ProcessingDialog()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(352, 92);
            cancelButton.Text = Resources.cancel_Text;
            Controls.Add(progressBar);
            Controls.Add(countLabel);
            Controls.Add(cancelButton);
            CancelButton = cancelButton;
        }

        /// <summary>
        /// 表示前の初期化
        /// </summary>
        public void Init()
        {
            ended = false;
            numerator = 0;
            total = 0;
            progressBar.Value = 0;
            UpdateCount();
        }

        /// <summary>
        /// 進捗(0～100)
        /// </summary>
        public int Progress
        {
            set { progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, value)); }
        }

        public int Numerator
        {
            set
            {
                numerator = value;
                UpdateCount();
            }
        }

        public int Total
        {
            set
            {
                total = value;
                UpdateCount();
            }
        }

        /// <summary>
        /// 処理終了: closes with OK, also when the end comes before the dialog is shown.
        /// </summary>
        public void ProcessEnd()
        {
            ended = true;
            if (Visible)
            {
                DialogResult = DialogResult.OK;
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (ended)
            {
                DialogResult = DialogResult.OK;
            }
        }

        private void UpdateCount()
        {
            countLabel.Text = string.Format("{0} {1} / {2}", Resources.numberOf_Text, numerator, total);
        }
    }

    /// <summary>
    /// 処理結果ダイアログ: how many of the files were added, removed or exported.
    /// </summary>
    public class ProcessedDialog : BaseDialog
    {
        /// <summary>
        /// 処理の種類(MainFormProcessingType と同じ値)
        /// </summary>
        public enum DialogType
        {
            Add,
            Remove,
            Export,
        }

        private readonly Label messageLabel = new Label { AutoSize = true, Location = new Point(16, 16) };
        private readonly StyledButton okButton = new StyledButton { Text = "OK", DialogResult = DialogResult.OK };

        public ProcessedDialog()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Controls.Add(messageLabel);
            Controls.Add(okButton);
            AcceptButton = okButton;
            CancelButton = okButton;
        }

        public int ProcessedCount { get; set; }

        public int Total { get; set; }

        public DialogType Type { get; set; }

        /// <summary>
        /// The message says how many were done, and on a second line how many were not when some failed.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            string result = Resources.addresult_Text;
            string result2 = Resources.addresult2_Text;
            Text = Resources.addfile_Text;
            if (Type == DialogType.Remove)
            {
                result = Resources.removeResult_Text;
                result2 = Resources.removeResult2_Text;
                Text = Resources.removeFile_Text;
            }
            else if (Type == DialogType.Export)
            {
                result = Resources.exportResult_Text;
                result2 = Resources.exportResult2_Text;
                Text = Resources.exportFile_Text;
            }
            string message = string.Format(result, ProcessedCount);
            if (ProcessedCount < Total)
            {
                message += Environment.NewLine + string.Format(result2, Total - ProcessedCount);
            }
            messageLabel.Text = message;
            Size size = messageLabel.GetPreferredSize(Size.Empty);
            int width = Math.Max(size.Width + 32, 240);
            okButton.Bounds = new Rectangle(width - 96, size.Height + 32, 80, 28);
            ClientSize = new Size(width, okButton.Bottom + 12);
            base.OnLoad(e);
        }
    }
}
