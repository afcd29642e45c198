/*
 * Adds left and right inner margins to a TextBox by sending EM_SETMARGINS with both margin flags.
 * Without a window handle, the padding setters only store the values. OnHandleCreated sends them
 * again, so a new or recreated handle gets the margins.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ShogiExplorer.Infrastructure.Shell;

namespace ShogiExplorer.Controls
{
    /// <summary>
    /// 左右の余白を指定できるテキストボックス(EM_SETMARGINS)
    /// </summary>
    public class TextBoxEx : TextBox
    {
        private const uint EM_SETMARGINS = 0xD3;
        private const int EC_LEFTMARGIN = 1;
        private const int EC_RIGHTMARGIN = 2;
        private int leftPadding;
        private int rightPadding;

        public TextBoxEx(IContainer container)
        {
            // The box joins the designer's component container and is disposed with it; a null
            // container throws NullReferenceException.
            container.Add(this);
        }

        [DefaultValue(0)]
        public int LeftPadding
        {
            get { return leftPadding; }
            set
            {
                leftPadding = value;
                SetMargins();
            }
        }

        [DefaultValue(0)]
        public int RightPadding
        {
            get { return rightPadding; }
            set
            {
                rightPadding = value;
                SetMargins();
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            SetMargins();
        }

        private void SetMargins()
        {
            if (IsHandleCreated)
            {
                // The left margin goes in the low word and the right margin in the high word.
                // Example: left 4 and right 8 give 0x00080004.
                NativeMethods.SendMessage(Handle, EM_SETMARGINS, EC_LEFTMARGIN | EC_RIGHTMARGIN, new IntPtr((rightPadding << 16) | (leftPadding & 0xFFFF)));
            }
        }
    }
}
