/*
 * Extension methods over the IFileSystemItem tree used by the file manager. MakeFullPath rebuilds
 * a path by following Parent links up to the root. The Can... methods decide which commands an
 * item allows from its IsFolder, IsOpenFolder and IsFileSystem flags. SearchPath walks down from a
 * node one path segment at a time, loading each level's children before looking among them. Search
 * and Fine are linear lookups.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ShogiExplorer.Domain
{
    public static class FileSystemItemExtentions
    {
        /// <summary>
        /// フルパスの文字列を作る
        /// </summary>
        /// <param name="file">IFileSystemItem</param>
        public static string MakeFullPath(this IFileSystemItem file)
        {
            StringBuilder path = new StringBuilder();
            /// 再帰的に親へ戻る
            makefullpath(file, path);
            return path.ToString();
        }

        private static bool makefullpath(IFileSystemItem node, StringBuilder path)
        {
            // A null node ends the recursion and returns false, which tells the caller not to
            // write a separator. A null file therefore gives an empty string.
            if (node == null)
            {
                return false;
            }
            // The recursion reaches the root before anything is appended, so names come out root
            // first. A separator is added only when a parent wrote something, so the root has none
            // in front. DisplayName is used, not ParsingName. Example: root "C:", child "kifu" and
            // grandchild "a.kif" give C:\kifu\a.kif with the Windows separator.
            if (makefullpath(node.Parent, path))
            {
                path.Append(Path.DirectorySeparatorChar);
            }
            path.Append(node.DisplayName);
            return true;
        }

        /// <summary>
        /// 指定したアイテムはファイルマネージャーでエクスプローラを開けるか？
        /// </summary>
        /// <param name="item">IFileSystemItem</param>
        /// <returns>
        /// <param name="item">IFileSystemItem</param>の場合<see langword="true"/>
        /// </returns>
        public static bool CanShowExploer(this IFileSystemItem item)
        {
            if (item == null)
            {
                return false;
            }
            // Only openable folders qualify. Null gives false here, whereas the other Can...
            // checks expect a non-null item.
            return item.IsFolder && item.IsOpenFolder;
        }

        /// <summary>
        /// 指定したアイテムはファイルマネージャーで選択中の棋譜を開けるか？
        /// </summary>
        /// <param name="item">IFileSystemItem</param>
        /// <returns>
        /// <param name="item">IFileSystemItem</param>の場合<see langword="true"/>
        /// </returns>
        public static bool CanOpenDatabaseFile(this IFileSystemItem item)
        {
            bool flag = false;

            // A folder must be both openable and on the file system, while a file only needs to be
            // on the file system. Example: an openable folder that is not on the file system gives
            // false.
            if (item.IsFolder)
            {
                flag = item.IsOpenFolder && item.IsFileSystem;
            }
            else if (item.IsFileSystem)      // ファイルはファイルシステムだけOK
            {
                flag = true;
            }

            return flag;
        }

        /// <summary>
        /// 指定したアイテムがファイルマネージャーで一覧表示できる形式に変換する
        /// </summary>
        /// <param name="fitem"></param>
        /// <returns>フォルダ及びファイルならファイルシステム<para></para>
        /// それ以外はnull</returns>
        public static object GetListFormObject(this IFileSystemItem fitem)
        {
            // A file yields its Path string and an openable folder yields the item itself, so
            // callers must test the returned object's type. Null, anything not on the file system,
            // and a folder that cannot be opened all yield null.
            if (fitem == null || !fitem.IsFileSystem)
            {
                return null;
            }

            object tag = null;

            if (fitem.IsFile)
            {
                tag = fitem.Path;
            }
            else if (fitem.IsOpenFolder)
            {
                tag = fitem;
            }

            return tag;
        }

        /// <summary>
        /// 指定したアイテムはお気に入りに登録できるか？
        /// </summary>
        /// <param name="item">IFileSystemItem</param>
        /// <returns>
        /// <param name="item">IFileSystemItem</param>の場合<see langword="true"/>
        /// </returns>
        public static bool CanFavoriteAdd(this IFileSystemItem item)
        {
            bool flag = false;

            // Only openable file-system folders qualify, and files always give false. FavoriteAdd
            // checks this before adding.
            if (item.IsFolder)
            {
                flag = item.IsOpenFolder && item.IsFileSystem;
            }

            return flag;
        }

        public static IFileSystemItem SearchPath(this IFileSystemItem node, string path)
        {
            // Both slash kinds are accepted as separators. The first segment is taken to name node
            // itself and is not compared with it, so the walk starts at the second segment.
            // Example: "C:/kifu/a.kdb" gives segments C:, kifu and a.kdb. Step one looks under
            // node for C:\kifu or a child named kifu, and step two repeats under that for a.kdb.
            // An empty path or a single segment returns node unchanged.
            string[] folders = path.Split('/', '\\');
            IFileSystemItem fitem = node;
            string ParsingName = folders.Length == 0 ? string.Empty : folders[0];
            for (int i = 1; i < folders.Length; i++)
            {
                // Each level's subfolders and its files matching KifuBaseExts.DBExts are loaded
                // before that level is searched. The accumulated path always uses the platform
                // separator, whichever slash the input used.
                fitem.GetSubFolders();
                fitem.GetFiles(KifuBaseExts.DBExts);
                ParsingName += Path.DirectorySeparatorChar + folders[i];
                fitem = Search(fitem.SubFolders, folders[i], ParsingName);
                // Any segment that matches nothing ends the walk with null. No partial result is
                // returned.
                if (fitem == null)
                {
                    return null;
                }
            }
            return fitem;
        }
        private static IFileSystemItem Search(IEnumerable<IFileSystemItem> items, string name, string parsingName = "")
        {
            // Each item is tested for a full-path match first and then a display-name match, and
            // the first item passing either test wins. So an earlier item with the same display
            // name beats a later one whose path matches. An empty parsingName turns off the path
            // test.
            foreach (var item in items)
            {
                // まず、パスで検索
                if (!string.IsNullOrEmpty(parsingName) && item.Path == parsingName)
                {
                    return item;
                }
                // ファイル名で検索
                if (item.DisplayName == name)
                {
                    return item;
                }
            }

            return null;
        }

        public static IFileSystemItem Fine(this IEnumerable<IFileSystemItem> items, string path)
        {
            // Returns the first item whose Path equals path under ordinal string comparison,
            // scanning in order, or null when none does.
            foreach (var item in items)
            {
                if (item.Path == path)
                {
                    return item;
                }
            }

            return null;
        }

    }
}
