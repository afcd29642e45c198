/*
 * Gathers the Win32 shell, user32, shlwapi and comctl32 entry points and message constants that
 * SystemImageList uses to fetch the system image list handles, attach them to tree and list views
 * with SendMessage, add or read icons, and free icons returned by SHGetFileInfo.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ShogiExplorer.Infrastructure.Shell
{
    /// <summary>
    /// Contains PInvoke signatures
    /// </summary>     
    public static class NativeMethods
    {
        /// <summary>
        /// Sent with SendMessage, wParam picking LVSIL_SMALL or LVSIL_NORMAL and lParam carrying
        /// the image list handle.
        /// </summary>
        public const UInt32 LVM_SETIMAGELIST = 0x1003;
        public const int LVSIL_SMALL = 1;
        public const int LVSIL_NORMAL = 0;
        public const UInt32 TVM_SETIMAGELIST = 0x1109;
        public const int TVSIL_NORMAL = 0;

        public const int MAX_PATH = 260;

        /// <summary>
        /// With SHGFI.SYSICONINDEX the return value is the system image list handle; when
        /// SHGFI.ICON is set the caller owns psfi.hIcon and must pass it to DestroyIcon.
        /// </summary>
        [DllImport("shell32.dll")]
        public static extern IntPtr SHGetFileInfo(
            string pszPath,
            uint dwFileAttributes,
            out SHFILEINFO psfi,
            uint cbSizeFileInfo,
            SHGFI uFlags);

        [DllImport("shell32.dll")]
        public static extern IntPtr SHGetFileInfo(
            IntPtr pIDL,
            uint dwFileAttributes,
            out SHFILEINFO psfi,
            uint cbFileInfo,
            SHGFI uFlags);

        [DllImport("shell32.dll")]
        public static extern HResult SHGetDesktopFolder(out IShellFolder ppshf);

        [DllImport("shell32.dll")]
        public static extern HResult SHGetSpecialFolderLocation(IntPtr hwndOwner, int nFolder, out IntPtr ppidl);

        /// <summary>
        /// Returns nonzero on success; strPath needs a capacity of at least MAX_PATH characters.
        /// </summary>
        [DllImport("shell32.dll")]
        public static extern int SHGetPathFromIDList(IntPtr pIDL, StringBuilder strPath);

        [DllImport("shell32.dll")]
        public static extern IntPtr ILCombine(IntPtr pIDLParent, IntPtr pIDLChild);

        [DllImport("shell32.dll")]
        public static extern int SHGetDataFromIDList(IShellFolder psf, IntPtr pidl, SHGDFIL nFormat, out WIN32_FIND_DATA pv, int cb);

        [DllImport("user32", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr SendMessage(IntPtr hwnd, uint msg, int wParam, IntPtr lParam);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// cchBuf is the capacity of pszBuf in characters; the int result is an HRESULT.
        /// </summary>
        [DllImport("shlwapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern int StrRetToBuf(IntPtr pstr, IntPtr pidl, StringBuilder pszBuf, int cchBuf);

        [DllImport("comctl32", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int ImageList_AddIcon(IntPtr himl, IntPtr hicon);

        [DllImport("comctl32", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr ImageList_GetIcon(IntPtr himl, int index, uint flag);

        public static Guid IID_IShellFolder = new Guid("{000214E6-0000-0000-C000-000000000046}");
    }
}
