/*
 * Declares the common shape of an entry in the folder tree or file list, so real folders and files
 * and virtual nodes such as the root and the favorites can be shown by the same code. SubFolders
 * and Files expose the children loaded last, GetSubFolders and GetFiles load and return them, and
 * EnumerateFiles yields matching files without storing them.
 */
using System;
using System.Collections.Generic;

namespace ShogiExplorer.Domain
{
    /// <summary>
    /// フォルダツリー、ファイル一覧の項目
    /// </summary>
    public interface IFileSystemItem
    {
        string DisplayName { get; }
        string Path { get; }
        string ParsingName { get; }
        /// <summary>
        /// 最上位の項目はnull
        /// </summary>
        IFileSystemItem Parent { get; }
        bool IsFile { get; }
        bool IsFolder { get; }
        bool IsFileSystem { get; }
        bool IsOpenFolder { get; }
        bool IsReadOnly { get; }
        /// <summary>
        /// ツリーに出すフォルダかどうか
        /// </summary>
        bool IsFileSysancestor { get; }
        bool HasSubFolder { get; }
        int IconIndex { get; }
        DateTime Date { get; }
        long Size { get; }
        /// <summary>
        /// zip、kdbの棋譜数（不明は負）
        /// </summary>
        int Count { get; }
        string Description { get; }
        IList<IFileSystemItem> SubFolders { get; }
        IList<IFileSystemItem> Files { get; }
        IList<IFileSystemItem> GetSubFolders();
        IList<IFileSystemItem> GetFiles(string pattern);
        IEnumerable<IFileSystemItem> EnumerateFiles(string pattern);
    }
}
