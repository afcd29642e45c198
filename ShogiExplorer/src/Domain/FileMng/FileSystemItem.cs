/*
 * Wraps folders and files for the folder tree and file list behind one IFileSystemItem shape.
 * FileSystemItem reads the real disk through System.IO on each property get, while
 * VirtualFolderItem and its subclasses RootItem and FavoriteItem have no disk path and hold their
 * children in memory. Children are loaded on demand: GetSubFolders and GetFiles reread the disk,
 * replace the cached SubFolders and Files lists, and keep item objects already present for the
 * same path, so their cached icon index and description carry over. Favorite folders are real
 * FileSystemItems whose Parent is the FavoriteItem, and RootItem just lists the items it was
 * given.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using ShogiExplorer.Data.Database;
using ShogiExplorer.Infrastructure.Shell;

namespace ShogiExplorer.Domain.FileMng
{
    /// <summary>
    /// ファイルシステムのフォルダ、ファイル（System.IOによる）
    /// </summary>
    public class FileSystemItem : IFileSystemItem
    {
        /// <summary>
        /// Fixed at construction from the caller's flag; every folder/file branch below reads it
        /// instead of asking the disk.
        /// </summary>
        private readonly bool isFile;
        /// <summary>
        /// Cached children from the last GetSubFolders or GetFiles call; empty until one is made,
        /// and replaced as a whole list rather than edited in place.
        /// </summary>
        private IList<IFileSystemItem> subFolders = new List<IFileSystemItem>();
        private IList<IFileSystemItem> files = new List<IFileSystemItem>();
        /// <summary>
        /// -1 marks the icon index as not fetched yet; see IconIndex.
        /// </summary>
        private int iconIndex = -1;
        /// <summary>
        /// Set only as a side effect of reading Count on a .kdb file.
        /// </summary>
        private string description = string.Empty;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="path">フルパス</param>
        /// <param name="parent">親（最上位はnull）</param>
        /// <param name="isFile">ファイルならtrue</param>
        public FileSystemItem(string path, IFileSystemItem parent, bool isFile)
        {
            this.Path = path;
            this.Parent = parent;
            this.isFile = isFile;
            // The trailing separator is trimmed so a folder path still yields its last name, e.g.
            // "C:\Kifu\" gives "Kifu"; a drive root such as "C:\" has no file name left, so the
            // full path becomes the display name.
            string name = System.IO.Path.GetFileName(path.TrimEnd(System.IO.Path.DirectorySeparatorChar));
            this.DisplayName = string.IsNullOrEmpty(name) ? path : name;
        }

        public string DisplayName { get; }
        public string Path { get; }
        public string ParsingName { get { return Path; } }
        public IFileSystemItem Parent { get; }
        public bool IsFile { get { return isFile; } }
        public bool IsFolder { get { return !isFile; } }
        public bool IsFileSystem { get { return true; } }
        public bool IsOpenFolder { get { return !isFile; } }
        public bool IsFileSysancestor { get { return !isFile; } }

        public bool IsReadOnly
        {
            get
            {
                try
                {
                    // GetAttributes works for folders as well as files; any failure, such as a
                    // missing path or denied access, reports the item as read-only.
                    return File.GetAttributes(Path).HasFlag(FileAttributes.ReadOnly);
                }
                catch
                {
                    return true;
                }
            }
        }

        public bool HasSubFolder
        {
            get
            {
                try
                {
                    // Only one non-hidden folder has to be found, so Any stops enumerating early;
                    // a file, or a folder that is missing or unreadable, gives false.
                    return !isFile && new DirectoryInfo(Path).EnumerateDirectories().Any(d => !d.Attributes.HasFlag(FileAttributes.Hidden));
                }
                catch
                {
                    return false;
                }
            }
        }

        public int IconIndex
        {
            get
            {
                // The shell is asked once, and later reads return the cached index.
                if (iconIndex < 0)
                {
                    iconIndex = SystemImageList.GetIconIndex(Path);
                }
                return iconIndex;
            }
        }

        public DateTime Date
        {
            // Folders need Directory's call because File.GetLastWriteTime is meant for files.
            get { return isFile ? File.GetLastWriteTime(Path) : Directory.GetLastWriteTime(Path); }
        }

        public long Size
        {
            // Folders report 0 and are not summed.
            get { return isFile ? new System.IO.FileInfo(Path).Length : 0; }
        }

        /// <summary>
        /// zip、kdbの棋譜数（読むたびに数え直す、それ以外は-1）
        /// </summary>
        public int Count
        {
            get
            {
                // -1 stays for any other extension and for any exception while opening or
                // counting, which the empty catch swallows.
                int count = -1;
                try
                {
                    // Lowercased so that names like .KDB or .Zip match too.
                    string ext = System.IO.Path.GetExtension(Path).ToLower();
                    if (ext == ".kdb")
                    {
                        // The database is opened again on every read of Count, and the using block
                        // closes it even if NotationCount throws.
                        using (var db = new NotationDB())
                        {
                            db.Open(Path);
                            count = (int)db.NotationCount();
                            // Description only has a value after Count has been read at least once
                            // for a .kdb file.
                            description = db.Description;
                        }
                    }
                    else if (ext == ".zip")
                    {
                        count = CountZipEntries(Path);
                    }
                }
                catch
                {
                }
                return count;
            }
        }

        /// <summary>
        /// kdbの説明（Countを読んだ時に読み込む）
        /// </summary>
        public string Description { get { return description ?? string.Empty; } }

        public IList<IFileSystemItem> SubFolders { get { return subFolders; } }
        public IList<IFileSystemItem> Files { get { return files; } }

        /// <summary>
        /// サブフォルダを読み直す（前からある項目はそのまま使う）
        /// </summary>
        public IList<IFileSystemItem> GetSubFolders()
        {
            var list = new List<IFileSystemItem>();
            if (!isFile)
            {
                // Sorted by name without regard to case; hidden folders are skipped on the next
                // line.
                foreach (var dir in new DirectoryInfo(Path).EnumerateDirectories().OrderBy(d => d.Name, StringComparer.OrdinalIgnoreCase))
                {
                    if (!dir.Attributes.HasFlag(FileAttributes.Hidden))
                    {
                        // Whatever Fine finds in the previous list for this full path is reused; a
                        // new folder item with this as Parent is made only when it returns null.
                        list.Add(subFolders.Fine(dir.FullName) ?? new FileSystemItem(dir.FullName, this, false));
                    }
                }
            }
            // Replacing the list drops items for folders that are gone; for a file the new list is
            // empty.
            subFolders = list;
            return list;
        }

        /// <summary>
        /// パターンに合うファイルを読み直す（前からある項目はそのまま使う）
        /// </summary>
        public IList<IFileSystemItem> GetFiles(string pattern)
        {
            // ToList runs before the assignment, so the lambda looks paths up in the previous
            // files list; e.g. if a.kif was listed before and b.kif is new, the old a.kif object
            // is kept and b.kif gets the fresh one.
            files = EnumerateFiles(pattern).Select(f => files.Fine(f.Path) ?? f).ToList();
            return files;
        }

        /// <summary>
        /// パターン（"*.kif;*.csa"など、大文字小文字は区別しない）に合うファイルを列挙する
        /// </summary>
        public IEnumerable<IFileSystemItem> EnumerateFiles(string pattern)
        {
            if (isFile)
            {
                // A file has no children to list.
                return Enumerable.Empty<IFileSystemItem>();
            }
            // The regex is built once per call and shared by the deferred query; IgnoreCase is
            // what makes the pattern match without regard to case.
            var regex = new Regex(FileSystemUtility.ConvertRegexPattern(pattern), RegexOptions.IgnoreCase);
            // Deferred: the directory is read only when the result is enumerated, and each
            // enumeration builds new items whose Parent is this.
            return new DirectoryInfo(Path).EnumerateFiles()
                .Where(f => regex.IsMatch(f.Name))
                .OrderBy(f => f.Name, StringComparer.OrdinalIgnoreCase)
                .Select(f => (IFileSystemItem)new FileSystemItem(f.FullName, this, true));
        }

        /// <summary>
        /// zipの中の棋譜ファイルの数
        /// </summary>
        public static int CountZipEntries(string path)
        {
            using (var zip = ZipFile.OpenRead(path))
            {
                // An entry counts when its lowercased name ends with any extension in
                // KifuBaseExts.KifuExtArray; failures to open or read the zip propagate to the
                // caller, and Count catches them.
                return zip.Entries.Count(e => KifuBaseExts.KifuExtArray.Any(e.Name.ToLower().EndsWith));
            }
        }
    }

    /// <summary>
    /// ファイルシステムにない項目（ルート、お気に入り）
    /// </summary>
    public abstract class VirtualFolderItem : IFileSystemItem
    {
        /// <summary>
        /// Subclasses fill this list; HasSubFolder and GetSubFolders read it directly, so a child
        /// appears once it is added here.
        /// </summary>
        protected List<IFileSystemItem> subFolders = new List<IFileSystemItem>();

        public abstract string DisplayName { get; }
        /// <summary>
        /// There is no disk path, so Path and ParsingName reuse the display name.
        /// </summary>
        public string Path { get { return DisplayName; } }
        public string ParsingName { get { return DisplayName; } }
        public IFileSystemItem Parent { get { return null; } }
        public bool IsFile { get { return false; } }
        public bool IsFolder { get { return true; } }
        public bool IsFileSystem { get { return false; } }
        public bool IsOpenFolder { get { return false; } }
        public bool IsReadOnly { get { return true; } }
        public bool IsFileSysancestor { get { return true; } }
        public bool HasSubFolder { get { return subFolders.Count != 0; } }
        public abstract int IconIndex { get; }
        public DateTime Date { get { return default(DateTime); } }
        public long Size { get { return 0; } }
        public int Count { get { return -1; } }
        public string Description { get { return string.Empty; } }
        public IList<IFileSystemItem> SubFolders { get { return subFolders; } }
        /// <summary>
        /// No class here adds to this list, so both file queries below return it as it is and
        /// ignore the pattern.
        /// </summary>
        public IList<IFileSystemItem> Files { get; } = new List<IFileSystemItem>();

        /// <summary>
        /// Returns the in-memory list without rereading anything.
        /// </summary>
        public IList<IFileSystemItem> GetSubFolders()
        {
            return subFolders;
        }

        public IList<IFileSystemItem> GetFiles(string pattern)
        {
            return Files;
        }

        public IEnumerable<IFileSystemItem> EnumerateFiles(string pattern)
        {
            return Files;
        }
    }

    /// <summary>
    /// ツリーのルート（お気に入りとファイルシステムの最上位のフォルダ）
    /// </summary>
    public class RootItem : VirtualFolderItem
    {
        public RootItem(params IFileSystemItem[] items)
        {
            // Items keep their argument order; with no arguments the root has no subfolders and
            // HasSubFolder is false.
            subFolders.AddRange(items);
        }

        /// <summary>
        /// Empty, so the root's Path and ParsingName are empty strings too.
        /// </summary>
        public override string DisplayName { get { return string.Empty; } }
        public override int IconIndex { get { return 0; } }
    }

    /// <summary>
    /// お気に入り（Settings.AppSettings.Favoriteのフォルダ）
    /// </summary>
    public class FavoriteItem : VirtualFolderItem
    {
        public FavoriteItem(IEnumerable<string> paths)
        {
            foreach (var path in paths)
            {
                AddFolder(path);
            }
        }

        public override string DisplayName { get { return "お気に入り"; } }
        public override int IconIndex { get { return SystemImageList.FavoriteIconIndex; } }

        /// <summary>
        /// フォルダを最後に加える
        /// </summary>
        public void AddFolder(string path)
        {
            // Parent is this favorite item, so walking up from a favorite folder reaches the
            // FavoriteItem, not the folder's parent on disk.
            subFolders.Add(new FileSystemItem(path, this, false));
        }

        /// <summary>
        /// 同じパスのフォルダを外す
        /// </summary>
        /// <returns>外した項目（なければnull）</returns>
        public IFileSystemItem RemoveFolder(IFileSystemItem item)
        {
            // Matched by path, so a different object for the same folder still matches; when Fine
            // returns null, Remove(null) removes nothing and null is returned.
            var node = subFolders.Fine(item.Path);
            subFolders.Remove(node);
            return node;
        }

        /// <summary>
        /// 同じパスのフォルダをindexの位置に移す（Count以上は最後）
        /// </summary>
        public void MoveFolder(IFileSystemItem item, int index)
        {
            var node = RemoveFolder(item);
            if (node != null)
            {
                // The index is clamped after the removal: with three favorites, moving the first
                // to index 5 leaves two, so it is inserted at 2, the end.
                subFolders.Insert(Math.Min(index, subFolders.Count), node);
            }
        }
    }
}
