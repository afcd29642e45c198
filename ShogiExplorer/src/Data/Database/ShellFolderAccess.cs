/*
 * Adapts an IFileSystemItem to folder access, answering read-only checks and file listing from the
 * item rather than from a folder path. Every other member comes from FolderAccess and still uses
 * the path set by Open.
 */
using ShogiExplorer.Domain;
using System.Collections.Generic;

namespace ShogiExplorer.Data.Database
{
    /// <summary>
    /// フォルダアクセス
    /// </summary>
    public class ShellFolderAccess : FolderAccess
    {
        IFileSystemItem fileSystemItem;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="shell"></param>
        public ShellFolderAccess(IFileSystemItem shell)
        {
            fileSystemItem = shell;
        }

        /// <summary>
        /// 読み込み専用判定
        /// </summary>
        public override bool IsReadOnly
        {
            get
            {
                if (!fileSystemItem.IsFileSystem)
                {
                    // Items outside the file system are reported as writable.
                    return false;
                }

                return fileSystemItem.IsReadOnly;
            }
        }

        /// <summary>
        /// 列挙
        /// </summary>
        /// <param name="pattern"></param>
        /// <returns></returns>
        public override IEnumerable<FileInfo> GetFiles(string pattern)
        {
            foreach (var file in fileSystemItem.EnumerateFiles(pattern))
            {
                // Filename is the item's Path as given, not the bare name that the base class
                // reports.
                yield return new FileInfo(file.Path, file.Date);
            }
        }
    }
}
