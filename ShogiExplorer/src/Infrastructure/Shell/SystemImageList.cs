using ShogiExplorer.Properties;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ShogiExplorer.Infrastructure.Shell
{
    /// <summary>
    /// Provides access to the System Image List.
    /// </summary>
    public static class SystemImageList
    {
        /// <summary>
        /// Both handles refer to the shell's own image lists, so indices from SHGetFileInfo are
        /// valid in them.
        /// </summary>
        private static IntPtr smallImageListHandle = IntPtr.Zero;
        private static IntPtr largeImageListHandle = IntPtr.Zero;
        private static int favoriteIconIndex;
        public static int FavoriteIconIndex { get { return favoriteIconIndex; } }

        /// <summary>
        /// Gets the small system ImageList and makes a static copy to use within the application.
        /// </summary>
        static SystemImageList()
        {
            SHFILEINFO shFileInfo = new SHFILEINFO();
            SHGFI flags;
            flags = SHGFI.SYSICONINDEX | SHGFI.SMALLICON;
            smallImageListHandle = NativeMethods.SHGetFileInfo(string.Empty, 0u, out shFileInfo, (uint)Marshal.SizeOf(shFileInfo), flags);
            flags = SHGFI.SYSICONINDEX;
            largeImageListHandle = NativeMethods.SHGetFileInfo(string.Empty, 0u, out shFileInfo, (uint)Marshal.SizeOf(shFileInfo), flags);
            // Must run after the small handle is set, because AddSmallIcon writes into that list.
            favoriteIconIndex = AddSmallIcon(Resources.favorite);
        }

        /// <summary>
        /// Sets the specified TreeView's ImageList property using the small system ImageList 
        /// contained in the internal smallImageList property.
        /// </summary>
        /// <param name="treeview">The TreeView to whose ImageList property the smallImageListHandle is to be applied.</param>
        public static void SetImageList(TreeView treeview)
        {
            // Reading Handle creates the control's window if it does not exist yet.
            NativeMethods.SendMessage(treeview.Handle, NativeMethods.TVM_SETIMAGELIST, NativeMethods.TVSIL_NORMAL, smallImageListHandle);
        }

        public static void SetSmallImageList(ListView listview)
        {
            NativeMethods.SendMessage(listview.Handle, NativeMethods.LVM_SETIMAGELIST, NativeMethods.LVSIL_SMALL, smallImageListHandle);
        }

        public static void SetLargeImageList(ListView listview)
        {
            NativeMethods.SendMessage(listview.Handle, NativeMethods.LVM_SETIMAGELIST, NativeMethods.LVSIL_NORMAL, largeImageListHandle);
        }

        public static int GetIconIndex(string path)
        {
            SHFILEINFO shFileInfo = new SHFILEINFO();
            // With OVERLAYINDEX the overlay index sits in the top 8 bits of iIcon; ICON makes the
            // shell create an icon that must be destroyed.
            NativeMethods.SHGetFileInfo(path, 0u, out shFileInfo, (uint)Marshal.SizeOf(shFileInfo), SHGFI.SYSICONINDEX | SHGFI.LARGEICON | SHGFI.ICON | SHGFI.OVERLAYINDEX);
            // For example, 0x02000005 keeps image index 5.
            int icon = shFileInfo.iIcon & 0xFFFFFF;
            if (shFileInfo.hIcon != IntPtr.Zero)
            {
                NativeMethods.DestroyIcon(shFileInfo.hIcon);
            }
            return icon;
        }

        public static int AddSmallIcon(Icon icon)
        {
            // Appends to the shared small list and returns the new index, or -1 on failure.
            return NativeMethods.ImageList_AddIcon(smallImageListHandle, icon.Handle);
        }

        public static IntPtr GetSmallIcon(int index)
        {
            // The returned icon is a new handle that the caller must release with DestroyIcon.
            return NativeMethods.ImageList_GetIcon(smallImageListHandle, index, 0u);
        }
    }
}
