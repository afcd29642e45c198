/*
 * Backs the game-list window for a folder, a zip or a .kdb database. Open creates an IKifuBase
 * through DatabaseMng, subscribes to its callbacks and selects every record, and the view then
 * reads KifuData, Count and Progress. Sort, Search, Refresh, ProcessCancel and the add, remove and
 * export operations use that IKifuBase without a null check, so Open must come first; the
 * read-only properties and GetPlayers/GetTags fall back to empty values instead. A separate
 * NotationMng holds the one game previewed with LoadNotation and relays its events to the view.
 * Destory closes the database and disposes the preview.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ShogiLib;
using ShogiExplorer.Domain;
using ShogiExplorer.Setting;

namespace ShogiExplorer.Presenters
{
    /// <summary>
    ///     棋譜一覧画面(フォルダ、zip、棋譜DB)用プレゼンター
    /// </summary>
    public class ListPresenter : PresenterBase<IListForm>, IDataAccessPresenter
    {
        /// <summary>
        /// Shared empty result for KifuData while no database is open, so callers of KifuData never
        /// receive null.
        /// </summary>
        private static readonly IReadOnlyList<IKifuData> emptyList = new List<IKifuData>();
        /// <summary>
        /// Null until Open runs; each call to Open replaces it.
        /// </summary>
        private IKifuBase kifuBase = null;
        /// <summary>
        /// Preview of the single selected game; the constructor forwards its events to the view.
        /// </summary>
        private NotationMng notaitonMng = new NotationMng();

        /// <summary>
        ///     コンストラクタ
        /// </summary>
        /// <param name="view">棋譜一覧画面</param>
        public ListPresenter(IListForm view) : base(view)
        {
            // Preview events reach the view with their event id, and play/stop changes arrive as a
            // separate notification.
            notaitonMng.NotationEvent += (sender, e) => this.view.NotifyUpdateNotation(e.EventId);
            notaitonMng.PlayStateChanged += (sender, e) => this.view.NotifyPlayStateChanged();
        }

        /// <summary>
        ///     このウィンドウのソート設定
        /// </summary>
        public ListFormSettings ListFormSettings { get; } = new ListFormSettings();

        /// <summary>
        /// Before Open, and whenever the database has no Data, this is the shared empty list; Count
        /// follows it.
        /// </summary>
        public IReadOnlyList<IKifuData> KifuData { get { return kifuBase?.Data ?? emptyList; } }
        public int Count { get { return KifuData.Count; } }
        /// <summary>
        /// Reports 100 while nothing is open, which IsProcessing treats as idle; any other value
        /// counts as busy.
        /// </summary>
        public int Progress { get { return kifuBase?.Progress ?? 100; } }
        /// <summary>
        ///     開いたファイル、フォルダのパス
        /// </summary>
        public string FileName { get; private set; } = string.Empty;
        public SNotation Notation { get { return notaitonMng.Notation; } }
        public bool Play { get { return notaitonMng.Play; } }
        /// <summary>
        /// Both flags are false until a database has been opened.
        /// </summary>
        public bool IsSearch { get { return kifuBase != null && kifuBase.IsSearch; } }
        public bool CanMark { get { return kifuBase != null && kifuBase.CanMark; } }

        public override void Initialize()
        {
        }

        public override void Resume()
        {
        }

        public override void Pause()
        {
        }

        public override void Destory()
        {
            // kifuBase is null if Open was never called; the preview manager is created with the
            // presenter and is disposed here.
            kifuBase?.Close();
            notaitonMng.Dispose();
        }

        /// <summary>
        ///     フォルダ(IFileSystemItem)、zip/kdb(パス)を開いて棋譜を読み込む
        /// </summary>
        public void Open(object file)
        {
            // A folder arrives as an IFileSystemItem and a zip or .kdb as a path string; any other
            // type fails the string cast with InvalidCastException.
            var item = file as IFileSystemItem;
            if (item != null)
            {
                FileName = item.Path;
                kifuBase = DatabaseMng.NewInstance(item);
            }
            else
            {
                FileName = (string)file;
                kifuBase = DatabaseMng.NewInstance(FileName);
            }
            // Cache use, the sort parameter and every handler are set before kifuBase.Open and
            // SelectAll run, so they are already in place for both calls.
            kifuBase.UseCache = Settings.AppSettings.UseCache;
            kifuBase.SetSortParam(SortParam());
            // List loading reports its progress straight to the list; add, remove and export share
            // ProcessCallback, tagged with their operation.
            kifuBase.SelectCallback += (sender, e) => view.UpdateKifuList(e.Progress);
            kifuBase.AddCallback += (sender, e) => ProcessCallback(MainFormProcessingType.Add, e);
            kifuBase.RemoveCallback += (sender, e) => ProcessCallback(MainFormProcessingType.Remove, e);
            kifuBase.ExportCallback += (sender, e) => ProcessCallback(MainFormProcessingType.Export, e);
            if (item != null)
            {
                kifuBase.Open(item);
            }
            else
            {
                kifuBase.Open(FileName);
            }
            // Selects every record for the list once the source is open.
            kifuBase.SelectAll();
        }

        /// <summary>
        ///     バックグラウンド処理の進捗と終了を画面に伝える（追加、削除の後は一覧も更新）
        /// </summary>
        private void ProcessCallback(MainFormProcessingType type, KifuBaseEventArgs e)
        {
            // Progress 100 is the completion signal; any other value only updates the progress
            // display and returns.
            if (e.Progress != 100)
            {
                view.NotifyProcessing(e.Progress, e.Now, e.Total);
                return;
            }
            // Export writes files without changing the records, so only add and remove make the
            // list reload before the end notice.
            if (type != MainFormProcessingType.Export)
            {
                view.NotifyChangeData();
            }
            view.NotifyProcessingEnd(type, e.Now, e.Total);
        }

        private KifuBaseSortParam SortParam()
        {
            // Combines the window's sort field and sort direction, held as two KifuSort values,
            // into the database's sort parameter.
            return KifuSortParamExtentions.CreateSortParam(ListFormSettings.KifuSort, ListFormSettings.KifuSortOrder);
        }

        public void Sort()
        {
            // Reads the current ListFormSettings, so the caller changes KifuSort or KifuSortOrder
            // first and then calls Sort.
            kifuBase.Sort(SortParam());
            view.NotifyChangeData();
        }

        public bool IsProcessing()
        {
            // True while a background operation has not yet reported 100.
            return Progress != 100;
        }

        public void Search(SearchParam param)
        {
            kifuBase.Search(param);
            view.NotifyChangeData();
        }

        public void Refresh()
        {
            kifuBase.Refresh();
            // After the data is reread, SelectAll selects every record again before the view
            // reloads.
            kifuBase.SelectAll();
            view.NotifyChangeData();
        }

        public void ProcessCancel()
        {
            kifuBase.Cancel();
        }

        /// <summary>
        ///     ファイル群(または一つのフォルダ)を追加する
        /// </summary>
        public void DatabaseAdd(IList<string> files)
        {
            // Each database operation goes through Run, so a failure while starting it becomes a
            // NotifyError instead of an exception; later progress arrives through the callbacks
            // wired in Open.
            Run(() => new DatabaseAdd(kifuBase).Excecute(files), MainFormProcessingType.Add);
        }

        public void KifuRemoves(IList<IKifuData> items)
        {
            Run(() => new DatabaseRemove(kifuBase).Excecute(items), MainFormProcessingType.Remove);
        }

        public void KifuExports(string folder, IList<IKifuData> items)
        {
            Run(() => new DatabaseExport(kifuBase).Excecute(folder, items), MainFormProcessingType.Export);
        }

        public void KifuExports(string filename, IKifuData kifudata)
        {
            // Single-game export passes no type, so no processing start is shown for it.
            Run(() => new DatabaseExport(kifuBase).Excecute(filename, kifudata), null);
        }

        /// <summary>
        ///     処理を実行し、エラーは画面に伝える（typeがあれば処理開始も伝える）
        /// </summary>
        private void Run(Action action, MainFormProcessingType? type)
        {
            // The start notice is sent only after action returns without throwing; errors are
            // reported by their message and not rethrown, so callers such as KifuCopy keep their
            // default result.
            try
            {
                action();
                if (type.HasValue)
                {
                    view.NotifyProcessingStart(type.Value);
                }
            }
            catch (Exception e)
            {
                view.NotifyError(this, new ErrorMessageEventArgs(e.Message));
            }
        }

        /// <summary>
        ///     棋譜を外部ソフトで開く
        /// </summary>
        public void KifuOpen(IKifuData data)
        {
            Run(() =>
            {
                int no = data.Number;
                // If this record is the one being previewed, the external program opens at the
                // preview's current move instead of the record's stored Number; e.g. a preview
                // stepped to move 35 opens there.
                if (notaitonMng.No == data.No)
                {
                    no = ((MoveDataEx)notaitonMng.Notation.MoveCurrent).Number;
                }
                ExternalProgram.ExceExternalGUI(DatabaseUtils.GetKifuPath(kifuBase, data), no);
            }, null);
        }

        /// <summary>
        ///     棋譜ファイルの内容を取得する
        /// </summary>
        public string KifuCopy(IKifuData data)
        {
            // Stays empty when reading the file fails, because Run reports the exception and does
            // not rethrow it.
            string ret = string.Empty;
            Run(() => ret = DatabaseUtils.GetKifuFile(kifuBase, data), null);
            return ret;
        }

        public void Mark(IKifuData data, bool mark)
        {
            Run(() =>
            {
                kifuBase.Mark(data, mark);
                // Redraws the list with the current progress so the new mark shows.
                view.UpdateKifuList(Progress);
            }, null);
        }

        /// <summary>
        ///     一覧のno番目の棋譜をプレビューに読み込む(-1は解放)
        /// </summary>
        public void LoadNotation(int no)
        {
            // -1 means no selection: the preview is reset and no row is read.
            if (no == -1)
            {
                notaitonMng.Initialize();
                return;
            }
            // no is a row of KifuData in its current order, so it must be within Count.
            var data = KifuData[no];
            notaitonMng.Load(data.UsiNotation, data.Number, data.No);
        }

        public void NotationEdit(NotationEditEventArgs e)
        {
            notaitonMng.NotationEdit(e);
        }

        public void PlayStartStop()
        {
            // Toggles: a running playback stops; otherwise playback starts at the configured
            // interval.
            if (notaitonMng.Play)
            {
                notaitonMng.PlayStop();
                return;
            }
            notaitonMng.PlayStart(Settings.AppSettings.PlayInterval);
        }

        public string KifCopy()
        {
            // KIF and KI2 go through KifuWriter and USI through UsiNotation as game records, while
            // BOD and SFEN below give only the current position.
            return notaitonMng.ToNotationString(new KifuWriter(new Kifu(false)));
        }

        public string Ki2Copy()
        {
            return notaitonMng.ToNotationString(new KifuWriter(new Ki2()));
        }

        public string UsiCopy()
        {
            return notaitonMng.ToNotationString(new UsiNotation());
        }

        public string BodCopy()
        {
            return notaitonMng.ToPositionString(new BODPosition(new Kifu(false)));
        }

        public string SfenCopy()
        {
            return notaitonMng.ToPositionString(new SfenPosition());
        }

        public IEnumerable<IPlayerData> GetPlayers()
        {
            // Empty sequences while no database is open.
            return kifuBase?.GetPlayers() ?? Enumerable.Empty<IPlayerData>();
        }

        public IEnumerable<ITagData> GetTags()
        {
            return kifuBase?.GetTags() ?? Enumerable.Empty<ITagData>();
        }
    }
}
