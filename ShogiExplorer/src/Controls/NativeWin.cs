/*
 * Pauses and resumes a control's painting by sending WM_SETREDRAW. Calls go in pairs, Begin before
 * a batch of changes and End after, and neither sends anything while the control has no window
 * handle.
 */
using System;
using System.Windows.Forms;
using ShogiExplorer.Infrastructure.Shell;

namespace ShogiExplorer.Controls
{
    /// <summary>
    /// 描画の一時停止(WM_SETREDRAW)
    /// </summary>
    public static class NativeWin
    {
        private const uint WM_SETREDRAW = 0x000B;

        public static void BeginControlUpdate(Control control)
        {
            if (control.IsHandleCreated)
            {
                NativeMethods.SendMessage(control.Handle, WM_SETREDRAW, 0, IntPtr.Zero);
            }
        }

        /// <summary>
        /// Turns drawing back on and repaints the control with its children.
        /// </summary>
        public static void EndControlUpdate(Control control)
        {
            if (control.IsHandleCreated)
            {
                NativeMethods.SendMessage(control.Handle, WM_SETREDRAW, 1, IntPtr.Zero);
            }
            // Runs even without a handle, so the next paint shows the changes.
            control.Invalidate(true);
        }
    }
}
