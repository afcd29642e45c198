/*
 * Reorders a favorite by moving its path to a new index in the settings list and moving its node
 * in the favorite tree to the same index. It returns false without changing anything when the item
 * is null, is not a favorite, or the index is past the end of the list.
 */
using ShogiExplorer.Domain.FileMng;

namespace ShogiExplorer.Domain
{
    public class FavoriteMove
    {
        private FileManage fileMng;

        public FavoriteMove(FileManage filemng)
        {
            this.fileMng = filemng;
        }

        /// <summary>
        /// お気に入りのアイテムの移動
        /// </summary>
        /// <param name="fitem">移動対象のアイテム</param>
        /// <param name="index">リストの挿入先のインデックス</param>
        /// <returns></returns>
        public bool Execute(IFileSystemItem fitem, int index)
        {
            if (fitem == null)
            {
                return false;
            }
            if (!this.fileMng.IsFavorite(fitem))
            {
                return false;
            }
            if (index > Setting.Settings.AppSettings.Favorite.Count)
            {
                return false;
            }
            string path = fitem.Path;
            Setting.Settings.AppSettings.Favorite.Remove(path);
            // The removal shortens the list by one, so Min keeps an index equal to the old count
            // in range. Example: with three favorites and index 3, the path is removed and
            // reinserted at 2, the new end. The tree receives the unclamped index.
            Setting.Settings.AppSettings.Favorite.Insert(System.Math.Min(index, Setting.Settings.AppSettings.Favorite.Count), path);
            this.fileMng.FavoriteItem.MoveFolder(fitem, index);
            return true;
        }
    }
}
