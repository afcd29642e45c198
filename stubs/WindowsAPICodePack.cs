// Stand-in for Microsoft.WindowsAPICodePack's CommonOpenFileDialog, which NuGet does not serve: only the
// members that 002 calls (a folder picker), shown through WinForms' FolderBrowserDialog.
using System;
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        Ok = 1,
        Cancel = 2,
    }

    public class CommonOpenFileDialog : IDisposable
    {
        private readonly FolderBrowserDialog dialog = new FolderBrowserDialog();

        public CommonOpenFileDialog(string title)
        {
            dialog.Description = title;
        }

        public bool IsFolderPicker { get; set; }

        public string FileName
        {
            get { return dialog.SelectedPath; }
        }

        public CommonFileDialogResult ShowDialog(IntPtr ownerWindowHandle)
        {
            IWin32Window owner = Control.FromHandle(ownerWindowHandle);
            return dialog.ShowDialog(owner) == DialogResult.OK ? CommonFileDialogResult.Ok : CommonFileDialogResult.Cancel;
        }

        public void Dispose()
        {
            dialog.Dispose();
        }
    }
}
