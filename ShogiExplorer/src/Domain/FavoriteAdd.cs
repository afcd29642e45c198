/*
 * Adds the folder currently selected in FileManage to the favorites, keeping two lists in step:
 * the path strings in the application settings and the favorite node tree. The settings list is
 * updated first, then the tree. A failure is reported by throwing ErrorException, never by
 * returning false.
 */
using ShogiExplorer.Domain.FileMng;

namespace ShogiExplorer.Domain
{
    public class FavoriteAdd
    {
        private FileManage fileMng;

        public FavoriteAdd(FileManage filemng)
        {
            this.fileMng = filemng;
        }

        /// <summary>
        /// 選択中のフォルダをお気に入りに追加する
        /// </summary>
        /// <returns>成功した場合<see langword="true"/></returns>
        public bool Execute()
        {
            if (!this.fileMng.CurrentNode.CanFavoriteAdd())
            {
                throw new ErrorException(ErrorNo.ErrorFavoriteAdd);
            }
            string path = this.fileMng.CurrentNode.ParsingName;
            if (Setting.Settings.AppSettings.Favorite.Contains(path))
            {
                throw new ErrorException(ErrorNo.ErrorFolderFound);
            }
            Setting.Settings.AppSettings.Favorite.Add(path);
            // お気に入りに追加する
            this.fileMng.FavoriteItem.AddFolder(path);
            return true;
        }
    }
}
