using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ShogiExplorer.Data.Database;
using ShogiExplorer.Setting;

namespace ShogiExplorer.Domain.FileMng
{
    /// <summary>
    /// 画面から読むだけのファイル管理
    /// </summary>
    public interface IFileMngReadonly
    {
        IFileSystemItem RootNode { get; }
        IFileSystemItem Favorite { get; }
        IFileSystemItem CurrentNode { get; }
        string CurrentPath { get; }
        IReadOnlyList<IKifuData> KifuList { get; }
        bool IsSearch { get; }
        int Progress { get; }
    }

    /// <summary>
    /// ファイル管理（カレントフォルダ、選択中のzip/kdb、開いている棋譜の集まり、お気に入り）
    /// </summary>
    public class FileManage : IFileMngReadonly
    {
        private static readonly IReadOnlyList<IKifuData> emptyList = new List<IKifuData>();
        private IKifuBase kifuBase = null;
        private IFileSystemItem currentFile = null;
        private IFileSystemItem fileSystemTop = null;
        private bool useCache = true;

        public event EventHandler<KifuBaseSelectEventArgs> UpdateKifuList;
        public event EventHandler<KifuBaseEventArgs> AddCallback;
        public event EventHandler<KifuBaseEventArgs> RemoveCallback;
        public event EventHandler<KifuBaseEventArgs> ExportCallback;
        public event EventHandler<EventArgs> UpdateFileInfo;

        public IFileSystemItem RootNode { get; private set; }
        public FavoriteItem FavoriteItem { get; private set; }
        public IFileSystemItem Favorite { get { return FavoriteItem; } }
        public IFileSystemItem CurrentNode { get; private set; }

        /// <summary>
        /// 選択中のzip/kdbのパス、なければカレントフォルダのパス
        /// </summary>
        public string CurrentPath
        {
            get { return currentFile != null ? currentFile.Path : (CurrentNode?.Path ?? string.Empty); }
        }

        public IReadOnlyList<IKifuData> KifuList { get { return kifuBase?.Data ?? emptyList; } }
        public bool IsSearch { get { return kifuBase != null && kifuBase.IsSearch; } }
        public int Progress { get { return kifuBase?.Progress ?? 100; } }
        public bool CanMark { get { return kifuBase != null && kifuBase.CanMark; } }

        public bool UseCache
        {
            set
            {
                useCache = value;
                if (kifuBase != null)
                {
                    kifuBase.UseCache = value;
                }
            }
        }

        /// <summary>
        /// ツリーを作り、ホームフォルダをカレントにしてその棋譜を読み始める（設定を読んだ後に呼ぶ）
        /// </summary>
        public void Initialize()
        {
            string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            FavoriteItem = new FavoriteItem(Settings.AppSettings.Favorite);
            var homeItem = new FileSystemItem(home, null, false);
            fileSystemTop = new FileSystemItem(Path.GetPathRoot(home), null, false);
            RootNode = new RootItem(FavoriteItem, homeItem, fileSystemTop);
            SetCurrent(homeItem);
            KifuBaseOpen();
            KifuBaseSelectAll();
        }

        public void Destory()
        {
            CloseKifuBase();
        }

        /// <summary>
        /// サブフォルダとzip/kdbを読み込む
        /// </summary>
        /// <returns>読めなければfalse</returns>
        public bool LoadSubFoler(IFileSystemItem node)
        {
            try
            {
                node.GetSubFolders();
                node.GetFiles(KifuBaseExts.DBExts);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// カレントフォルダを変える（選択中のファイルはなくなる）
        /// </summary>
        public void SetCurrent(IFileSystemItem node)
        {
            CurrentNode = node;
            currentFile = null;
            LoadSubFoler(node);
        }

        /// <summary>
        /// zip/kdbを選択する（それ以外とnullは選択なし）
        /// </summary>
        /// <returns>変わったらtrue</returns>
        public bool SetCurrentFile(IFileSystemItem file)
        {
            if (file != null && !file.IsFile)
            {
                file = null;
            }
            if (file == currentFile)
            {
                return false;
            }
            currentFile = file;
            return true;
        }

        public bool MoveParentFolder()
        {
            if (CurrentNode?.Parent == null)
            {
                return false;
            }
            SetCurrent(CurrentNode.Parent);
            return true;
        }

        /// <summary>
        /// 入力されたパスのフォルダをカレントにする
        /// </summary>
        public void SetAddress(string address)
        {
            var item = RootNode.SubFolders.Fine(address);
            if (item == null)
            {
                string path = Path.GetFullPath(address);
                if (path != fileSystemTop.Path)
                {
                    path = path.TrimEnd(Path.DirectorySeparatorChar);
                }
                item = fileSystemTop.SearchPath(path);
            }
            if (item == null || !item.IsFolder)
            {
                throw new DirectoryNotFoundException(address);
            }
            SetCurrent(item);
        }

        /// <summary>
        /// 選択中のzip/kdb、なければカレントフォルダの棋譜を開く
        /// </summary>
        public void KifuBaseOpen()
        {
            CloseKifuBase();
            if (currentFile != null)
            {
                kifuBase = DatabaseMng.NewInstance(currentFile.Path);
            }
            else if (CurrentNode != null && CurrentNode.IsFileSystem && CurrentNode.IsOpenFolder)
            {
                kifuBase = DatabaseMng.NewInstance(CurrentNode);
            }
            else
            {
                return;
            }

            kifuBase.UseCache = useCache;
            kifuBase.SetSortParam(KifuSortParamExtentions.CreateSortParam(Settings.AppSettings.KifuSort, Settings.AppSettings.KifuSortOrder));
            kifuBase.SelectCallback += KifuBase_SelectCallback;
            kifuBase.AddCallback += KifuBase_AddCallback;
            kifuBase.RemoveCallback += KifuBase_RemoveCallback;
            kifuBase.ExportCallback += KifuBase_ExportCallback;
            if (currentFile != null)
            {
                kifuBase.Open(currentFile.Path);
            }
            else
            {
                kifuBase.Open(CurrentNode);
            }
        }

        public void KifuBaseSelectAll()
        {
            kifuBase?.SelectAll();
        }

        public void KifuBaseSort()
        {
            kifuBase?.Sort(KifuSortParamExtentions.CreateSortParam(Settings.AppSettings.KifuSort, Settings.AppSettings.KifuSortOrder));
        }

        public void KifuBaseSearch(SearchParam param)
        {
            kifuBase?.Search(param);
        }

        /// <summary>
        /// カレントフォルダのサブフォルダとzip/kdbを読み直し、棋譜を読み直す
        /// </summary>
        public void Refresh()
        {
            if (CurrentNode != null)
            {
                LoadSubFoler(CurrentNode);
            }
            if (kifuBase != null)
            {
                kifuBase.Refresh();
                kifuBase.SelectAll();
            }
        }

        public void ProcessingCancel()
        {
            kifuBase?.Cancel();
        }

        public void DatabaseNew(DatabaseNewParam param)
        {
            new DatabaseNew().Excecute(param);
        }

        public void DatabaseAdd(IList<string> files)
        {
            new DatabaseAdd(OpenedBase()).Excecute(files);
        }

        public void DatabaseRemove(IList<IKifuData> items)
        {
            new DatabaseRemove(OpenedBase()).Excecute(items);
        }

        public void DatabaseExport(string folder, IList<IKifuData> items)
        {
            new DatabaseExport(OpenedBase()).Excecute(folder, items);
        }

        public void DatabaseExport(string filename, IKifuData data)
        {
            new DatabaseExport(OpenedBase()).Excecute(filename, data);
        }

        public string GetKifuPath(IKifuData data)
        {
            return DatabaseUtils.GetKifuPath(OpenedBase(), data);
        }

        public string GetKifuFile(IKifuData data)
        {
            return DatabaseUtils.GetKifuFile(OpenedBase(), data);
        }

        public void Mark(IKifuData data, bool mark)
        {
            OpenedBase().Mark(data, mark);
        }

        /// <summary>
        /// お気に入りに同じパスのフォルダがあるか
        /// </summary>
        public bool IsFavorite(IFileSystemItem item)
        {
            return item != null && FavoriteItem.SubFolders.Fine(item.Path) != null;
        }

        /// <summary>
        /// ファイル（IFileSystemItemかパス）の情報を得る
        /// </summary>
        public FilePropertyInfo GetFileProperty(object file)
        {
            var info = new FilePropertyInfo();
            info.Path = (file as IFileSystemItem)?.Path ?? (string)file;
            string ext = Path.GetExtension(info.Path).ToLower();
            if (ext == ".kdb")
            {
                info.Kind = FilePropertyInfo.FileKind.KDBFile;
                using (var db = new NotationDB())
                {
                    db.Open(info.Path);
                    info.Description = db.Description;
                    info.IncludeOriginalData = db.IncludeOriginalData;
                    info.UsePositionData = db.UsePositionData;
                    info.IsRelativePath = db.IsRelativePath;
                    info.NumberOfFile = db.NotationCount();
                }
            }
            else if (ext == ".zip")
            {
                info.Kind = FilePropertyInfo.FileKind.ZipFile;
                // 開いているzipは更新モードで開いたままでほかから開けないので、共有している棋譜の集まりに聞く（検索中でも全件）
                ICacheBase opened = DatabaseMng.Find(info.Path);
                if (opened != null)
                {
                    info.NumberOfFile = opened.Data.Count;
                }
                else
                {
                    // 数えられなければCountと同じく-1
                    try
                    {
                        info.NumberOfFile = FileSystemItem.CountZipEntries(info.Path);
                    }
                    catch (IOException)
                    {
                        info.NumberOfFile = -1;
                    }
                }
            }
            else if (Directory.Exists(info.Path))
            {
                info.Kind = FilePropertyInfo.FileKind.Folder;
                info.NumberOfFile = new FileSystemItem(info.Path, null, false).EnumerateFiles(KifuBaseExts.KifuExts).Count();
            }
            return info;
        }

        /// <summary>
        /// kdbの説明を書き換える
        /// </summary>
        public void UpdateDescription(object file, string desc)
        {
            string path = (file as IFileSystemItem)?.Path ?? (string)file;
            // フォルダ、zipには説明がない
            if (Path.GetExtension(path).ToLower() != ".kdb")
            {
                return;
            }
            using (var db = new NotationDB())
            {
                db.Open(path);
                db.Description = desc;
            }
            UpdateFileInfo?.Invoke(this, EventArgs.Empty);
        }

        public IEnumerable<IPlayerData> GetPlayers()
        {
            return kifuBase?.GetPlayers() ?? Enumerable.Empty<IPlayerData>();
        }

        public IEnumerable<ITagData> GetTags()
        {
            return kifuBase?.GetTags() ?? Enumerable.Empty<ITagData>();
        }

        /// <summary>
        /// 開いている棋譜の集まり（なければ状態エラー）
        /// </summary>
        private IKifuBase OpenedBase()
        {
            if (kifuBase == null)
            {
                throw new ErrorException(ErrorNo.ErrorState);
            }
            return kifuBase;
        }

        private void CloseKifuBase()
        {
            if (kifuBase != null)
            {
                kifuBase.SelectCallback -= KifuBase_SelectCallback;
                kifuBase.AddCallback -= KifuBase_AddCallback;
                kifuBase.RemoveCallback -= KifuBase_RemoveCallback;
                kifuBase.ExportCallback -= KifuBase_ExportCallback;
                kifuBase.Close();
                kifuBase = null;
            }
        }

        private void KifuBase_SelectCallback(object sender, KifuBaseSelectEventArgs e)
        {
            UpdateKifuList?.Invoke(this, e);
        }

        private void KifuBase_AddCallback(object sender, KifuBaseEventArgs e)
        {
            AddCallback?.Invoke(this, e);
        }

        private void KifuBase_RemoveCallback(object sender, KifuBaseEventArgs e)
        {
            RemoveCallback?.Invoke(this, e);
        }

        private void KifuBase_ExportCallback(object sender, KifuBaseEventArgs e)
        {
            ExportCallback?.Invoke(this, e);
        }
    }
}
