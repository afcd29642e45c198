/*
 * Declares the Win32 shell structures, flags and COM interface used through P/Invoke: SHFILEINFO
 * and the SHGFI flags for SHGetFileInfo, WIN32_FIND_DATA with SHGDFIL.FINDDATA for
 * SHGetDataFromIDList, and the S_OK result code. The structs use sequential layout with an
 * automatic character set, so the marshaller keeps the native field order and matches the Unicode
 * or ANSI variant of the function.
 */
using System;
using System.Runtime.InteropServices;

namespace ShogiExplorer.Infrastructure.Shell
{
    /// <summary>
    /// SHGetFileInfo の結果
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct SHFILEINFO
    {
        public IntPtr hIcon;
        public int iIcon;
        public uint dwAttributes;
        /// <summary>
        /// ByValTStr makes the string an inline buffer of NativeMethods.MAX_PATH characters inside
        /// the struct, as in the native layout, rather than a pointer.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NativeMethods.MAX_PATH)]
        public string szDisplayName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string szTypeName;
    }

    /// <summary>
    /// SHGetFileInfo のフラグ
    /// </summary>
    [Flags]
    public enum SHGFI : uint
    {
        /// <summary>
        /// LARGEICON is zero, so it is what you get by leaving SMALLICON out, and testing it with
        /// HasFlag is always true.
        /// </summary>
        LARGEICON = 0x000000000,
        SMALLICON = 0x000000001,
        PIDL = 0x000000008,
        OVERLAYINDEX = 0x000000040,
        ICON = 0x000000100,
        SYSICONINDEX = 0x000004000,
    }

    /// <summary>
    /// HRESULT
    /// </summary>
    public enum HResult
    {
        S_OK = 0,
    }

    /// <summary>
    /// SHGetDataFromIDList の形式
    /// </summary>
    public enum SHGDFIL
    {
        FINDDATA = 1,
    }

    /// <summary>
    /// シェルフォルダ(COM). No member is called.
    /// </summary>
    [ComImport]
    [Guid("000214E6-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IShellFolder
    {
    }

    /// <summary>
    /// ファイル検索データ
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct WIN32_FIND_DATA
    {
        public uint dwFileAttributes;
        public System.Runtime.InteropServices.ComTypes.FILETIME ftCreationTime;
        public System.Runtime.InteropServices.ComTypes.FILETIME ftLastAccessTime;
        public System.Runtime.InteropServices.ComTypes.FILETIME ftLastWriteTime;
        /// <summary>
        /// The 64-bit size is split in two: size = ((long)nFileSizeHigh &lt;&lt; 32) |
        /// nFileSizeLow, e.g. high 1 and low 0 give 4294967296 bytes.
        /// </summary>
        public uint nFileSizeHigh;
        public uint nFileSizeLow;
        public uint dwReserved0;
        public uint dwReserved1;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NativeMethods.MAX_PATH)]
        public string cFileName;
        /// <summary>
        /// Fourteen characters hold the short 8.3 name with its terminating null.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
        public string cAlternateFileName;
    }
}
