/*
 * Removes one favorite from both the settings path list and the favorite tree. If the removed node
 * was the folder being shown, it moves to the parent and reloads and selects the kifu list there,
 * in that order, so the reload targets the folder that remains. A false result means nothing was
 * removed.
 */
using ShogiExplorer.Domain.FileMng;

namespace ShogiExplorer.Domain
{
    public class FavoriteDelete
    {
        private FileManage fileMng;

        public FavoriteDelete(FileManage filemng)
        {
            this.fileMng = filemng;
        }

        /// <summary>
        /// お気に入り削除
        /// </summary>
        /// <returns></returns>
        public bool Execute(IFileSystemItem fitem)
        {
            if (!this.fileMng.IsFavorite(fitem))
            {
                return false;
            }
            string path = fitem.Path;
            // The settings list is changed before the tree. If the path is not in the settings
            // list, the tree is left untouched.
            if (!Setting.Settings.AppSettings.Favorite.Remove(path))
            {
                return false;
            }

            IFileSystemItem node = this.fileMng.FavoriteItem.RemoveFolder(fitem);

            // 削除対象がカレントフォルダの場合は再検索
            if (node == this.fileMng.CurrentNode)
            {
                this.fileMng.MoveParentFolder();
                this.fileMng.KifuBaseOpen();
                this.fileMng.KifuBaseSelectAll();
            }
            return true;
        }
    }
}
