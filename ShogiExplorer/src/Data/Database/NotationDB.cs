/*
 * Keeps a SQLite database of shogi game records and the in-memory list of joined rows that callers
 * display. Each imported file is parsed and turned into a USI move string, which is hashed with
 * CRC-32C and compared with existing rows so that duplicates merge into one Notation row. Player,
 * opening, tag, original-file and optional per-position rows are attached to that row. Bulk add,
 * remove, export and position search run one at a time on a worker thread, gated by the state
 * field, and their progress and completion are posted back through the captured
 * SynchronizationContext. Create or Open must come before any call that uses the connection.
 */
using Classify;
using Force.Crc32;
using ShogiExplorer.Domain;
using ShogiLib;
using SQLite;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace ShogiExplorer.Data.Database
{
    /// <summary>
    /// 将棋の棋譜データベース
    /// </summary>
    /// <remarks>
    /// 棋譜ファイルをデータベース化して管理する。
    /// 重複した棋譜をまとめて管理し、データ容量を減らす。
    /// 高速に表示、検索することを可能にする。
    /// また、ファイルの保存場所から移動できるような作りになっている。
    /// </remarks>
    public class NotationDB : IDisposable, IKifuBase
    {
        /// <summary>
        /// Measured in DateTime ticks of 100 ns each, so 5,000,000 ticks is the half second
        /// compared against DateTime.Now.Ticks differences in search_tread.
        /// </summary>
        private const int NotifyTime = 5000000; // 0.5秒 notify時間
        /// <summary>
        /// search_tread posts a SelectCallback once more than this many new matches have piled up
        /// since the last notification, even if less than NotifyTime has passed.
        /// </summary>
        private const int NotifyCount = 500;    // notify秒 notify数
        /// <summary>
        /// Written into the MetaData row of a database made by Create; Open replaces metaData with
        /// the stored row when one exists, so this value then no longer applies.
        /// </summary>
        private const int Version = 1;

        /// <summary>
        /// Set by Create and Open; its directory is the base for the stored FileName values used by
        /// CanDirectOpen, Load and Export.
        /// </summary>
        private string path;                    // DBパス
        /// <summary>
        /// Set only by Open from the file's ReadOnly attribute; the IsReadOnly setter throws
        /// instead of changing it.
        /// </summary>
        private bool readOnly = false;          // DB読み取り専用
        /// <summary>
        /// Null means no database is open; Create and Open return early while it is non-null, so
        /// opening another file needs Close first.
        /// </summary>
        private SQLite.SQLiteConnection connection = null;
                                                // SQLite接続
        private MetaData metaData = new MetaData(); // メタデータ
        /// <summary>
        /// Backs Data. select_all_inner and Search replace it with a new list object, while select,
        /// Remove, Mark and search_tread change it in place, the last from the worker thread.
        /// </summary>
        private List<Notation2> kifudataList = null;
                                                // 棋譜リスト
        private NotationDBFlags dbflags = NotationDBFlags.None;
                                                // フラグ
        private Thread workder_tread = null;    // ワーカスレッド
        /// <summary>
        /// Starts as the default NONE, becomes IDLE after Create or a successful Open, holds ADD,
        /// REMOVE, EXPORT or SELECT while a worker runs, and returns to NONE after Dispose or a
        /// failed open.
        /// </summary>
        private KifuBaseState state;            // DBステート
        /// <summary>
        /// Created on first use by Classifying and then kept for the life of this instance.
        /// </summary>
        private ShogiClassify classify;         // 将棋分類
        /// <summary>
        /// Read by select_all_inner and search_inner; select ignores it and builds a fresh default
        /// instead.
        /// </summary>
        private KifuBaseSortParam sortParam;    // ソート条件
        /// <summary>
        /// Percentage 0 to 100 computed by the workers and passed in event arguments; the Progress
        /// property does not read it.
        /// </summary>
        private int progress = 0;               // 進捗値
        /// <summary>
        /// Polled by the worker loops before each item and checked again inside posted callbacks,
        /// so notifications queued before a cancel are dropped.
        /// </summary>
        private bool is_cancel = false;         // キャンセル
        /// <summary>
        /// Captured when the instance is constructed, so the workers' posted callbacks run on the
        /// thread whose context was current at that time.
        /// </summary>
        private SynchronizationContext syncContext = SynchronizationContext.Current;
                                                // GUIスレッド同期

        /// <summary>
        /// NotationDB クラスのコンストラクタ
        /// </summary>
        /// <param name="flag">データベースフラグ</param>
        public NotationDB(NotationDBFlags flag = NotationDBFlags.None)
        {
            // These flags only decide which optional tables Create builds; Open overwrites
            // metaData with the stored row, whose flags then drive every HasFlags check.
            dbflags = flag;
            metaData.Id = MetaData.MetaId;
            metaData.Version = Version;
            metaData.Description = string.Empty;
            metaData.Flags = (int)dbflags;
        }

        #region IKifuBase Property

        /// <summary>
        /// 状態取得
        /// </summary>
        public KifuBaseState State { get { return state; } }

        /// <summary>
        /// 読み取り専用設定/取得
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return readOnly;
            }

            // Read-only status comes only from the file attribute read in Open.
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// 棋譜データ取得
        /// </summary>
        public IReadOnlyList<IKifuData> Data
        {
            get
            {
                // The live list is returned, not a copy; during a position search the worker keeps
                // appending to the very list a caller received.
                return kifudataList;
            }
        }

        /// <summary>
        /// 進捗取得
        /// </summary>
        public int Progress
        {
            get
            {
                // A constant 100 regardless of the progress field; callers follow progress through
                // the event arguments instead.
                return 100;
            }
        }

        /// <summary>
        /// DBパス取得
        /// </summary>
        public string FilePath
        {
            get
            {
                return path;
            }
        }

        /// <summary>
        /// 説明
        /// </summary>
        public string Description
        {
            get
            {
                return metaData.Description;
            }

            set
            {
                // UpdateMetaData writes nothing while no connection is open, but the value stays
                // in metaData, so a later Create stores it with InsertOrReplace.
                metaData.Description = value;
                UpdateMetaData();
            }
        }

        /// <summary>
        /// お気に入り編集可能
        /// </summary>
        public bool CanMark { get { return true; } }

        /// <summary>
        /// キャッシュを使用
        /// </summary>
        public bool UseCache { get { return false; } set { } } // 内部に保持しているので不要

        /// <summary>
        /// 保持しているデータが検索結果
        /// </summary>
        public bool IsSearch { get; private set; } = false;

        #endregion

        #region Internal Property
        /// <summary>
        /// These read the flags of metaData, which after Open are the stored flags rather than the
        /// ones passed to the constructor.
        /// </summary>
        public bool IncludeOriginalData { get { return metaData.HasFlags(NotationDBFlags.IncludeOriginal); } }
        public bool UsePositionData { get { return metaData.HasFlags(NotationDBFlags.UsePosition); } }
        public bool IsRelativePath { get { return metaData.HasFlags(NotationDBFlags.IsRelativePath); } }
        #endregion

        #region Event

        /// <summary>
        /// 追加コールバック
        /// </summary>
        public event EventHandler<KifuBaseEventArgs> AddCallback;

        /// <summary>
        /// 削除コールバック
        /// </summary>
        public event EventHandler<KifuBaseEventArgs> RemoveCallback;

        /// <summary>
        /// 選択コールバック
        /// </summary>
        public event EventHandler<KifuBaseSelectEventArgs> SelectCallback;

        /// <summary>
        /// エクスポートコールバック(選択したデータを出力フォルダに出力)
        /// </summary>
        public event EventHandler<KifuBaseEventArgs> ExportCallback;

        #endregion

        #region IKifuBase Method

        /// <summary>
        /// データに対して直接ファイルを開くことができるか
        /// </summary>
        /// <param name="data">データ</param>
        /// <returns>true/false</returns>
        public bool CanDirectOpen(ShogiExplorer.Domain.IKifuData data)
        {
            // FileName holds a path relative to the database when IsRelativePath is set, otherwise
            // just a file name, so in that case the file must sit in the database's folder.
            var path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(FilePath), data.FileName);
            return File.Exists(path);
        }

        /// <summary>
        /// DBを作成する
        /// </summary>
        /// <param name="filename">ファイル名</param>
        public void Create(string filename)
        {
            // A second Create on an open instance is ignored without touching the existing
            // connection.
            if (connection != null)
            {
                return;
            }

            path = filename;

            kifudataList = new List<Notation2>();
            // The third argument turns on sqlite-net's storeDateTimeAsTicks, which is why
            // searchParamToQuery compares n.Date against Ticks values.
            connection = new SQLiteConnection(filename, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, true);
            // A locked database makes statements wait up to one minute before failing, which
            // matters while a worker and the GUI thread share this connection.
            connection.BusyTimeout = TimeSpan.FromMinutes(1);

            // テーブルの作成
            connection.CreateTable<MetaData>();
            // sqlite-net creates each table if it is missing, so calling Create on an existing
            // file keeps its rows.
            connection.CreateTable<Notation>();
            connection.CreateTable<Player>();
            connection.CreateTable<Opening>();
            connection.CreateTable<TagMap>();
            connection.CreateTable<TagData>();
            // Whether the position and original-data tables exist depends on the flags, and every
            // later HasFlags check assumes those tables are present.
            if (metaData.HasFlags(NotationDBFlags.UsePosition))
            {
                connection.CreateTable<Position>();
                connection.CreateTable<NotationFromPosition>();
            }
            if (metaData.HasFlags(NotationDBFlags.IncludeOriginal)) { connection.CreateTable<OriginalData>(); }

            // メタデータセット
            connection.InsertOrReplace(metaData);
            // Only after the schema and the metadata row exist does the instance accept bulk
            // operations, which all require IDLE.
            this.state = KifuBaseState.IDLE;
        }

        /// <summary>
        /// DBを読み込む
        /// </summary>
        /// <param name="filename">ファイル名</param>
        public void Open(string filename)
        {
            if (connection != null)
            {
                return;
            }

            path = filename;

            // File.GetAttributes throws before a connection is made when the path does not exist,
            // so that case reaches the caller instead of setting NONE.
            var attributes = File.GetAttributes(path);
            readOnly = attributes.HasFlag(FileAttributes.ReadOnly);
            // Uses the same ticks storage for dates as Create so Date columns read back correctly.
            connection = new SQLiteConnection(filename, true);
            connection.BusyTimeout = TimeSpan.FromMinutes(1);
            kifudataList = new List<Notation2>();
            try
            {
                // メタデータ取得
                var list = connection.Query<MetaData>("select * from MetaData where Id = ?", MetaData.MetaId);
                // With no stored metadata row, the constructor-built metaData, including its
                // flags, stays in effect.
                if (list.Count != 0)
                {
                    this.metaData = list[0];
                }
                this.state = KifuBaseState.IDLE;
            }
            catch
            {
                // A file that is not a readable database, or lacks the MetaData table, leaves the
                // instance closed in state NONE without throwing.
                connection.Close();
                connection = null;
                this.state = KifuBaseState.NONE;
            }
        }

        /// <summary>
        /// DBを開く
        /// </summary>
        /// <param name="fileItem">ファイル項目</param>
        public void Open(IFileSystemItem fileItem)
        {
            Open(fileItem.Path);
        }

        /// <summary>
        /// Close
        /// </summary>
        public void Close()
        {
            if (connection != null)
            {
                // Dispose also stops and joins any running worker before closing the connection.
                Dispose();
            }
        }

        /// <summary>
        /// 棋譜を追加
        /// </summary>
        /// <param name="filename">ファイル名</param>
        public void Add(string filename)
        {
            // Runs on the calling thread and does not check state; select then adds the row to
            // kifudataList or refreshes it in place.
            var record = add_inner(filename);
            if(record != null)
            {
                select(record.Id);
            }
        }

        /// <summary>
        /// Parses one file, stores or merges its Notation row, then adds the optional original
        /// bytes and positions for the resulting Id.
        /// </summary>
        private Notation add_inner(string filename)
        {
            SNotation notation = new SNotation();
            try
            {
                // A file that fails to parse is still registered, using whatever the SNotation
                // holds after the failed load.
                KifuLoader.Load(notation, filename, true);
            }
            catch
            {
                // 読み込めなかったファイル
                // 一応登録しておく
            }

            // For a duplicate game this is the existing merged row, so its original data is
            // updated and its position links are written again under that same Id.
            var record = InsertNotation(filename, notation);
            if (record != null)
            {
                // 元データ保持
                if (metaData.HasFlags(NotationDBFlags.IncludeOriginal))
                {
                    InsertOriginalData(filename, record.Id);
                }

                // 局面データ
                if (metaData.HasFlags(NotationDBFlags.UsePosition))
                {
                    InsertPosition(notation, record.Id);
                }
            }

            return record;
        }

        /// <summary>
        /// 棋譜を複数追加
        /// </summary>
        /// <param name="files">ファイルリスト</param>
        public void Add(IList<string> files)
        {
            // Returns silently when another operation is running. The worker reads the caller's
            // list directly, so it should not be changed until AddCallback reports completion.
            if (state != KifuBaseState.IDLE) { return; }

            progress = 0;
            is_cancel = false;
            state = KifuBaseState.ADD;

            workder_tread = new Thread(new ParameterizedThreadStart(add_thread));
            workder_tread.Start(files);
        }

        /// <summary>
        /// 指定したフォルダ内のファイルをまとめて追加する
        /// </summary>
        /// <param name="folder">フォルダ名</param>
        public void AddFromFolder(string folder)
        {
            if (state != KifuBaseState.IDLE) { return; }

            progress = 0;
            is_cancel = false;
            state = KifuBaseState.ADD;

            List<string> files = new List<string>();
            // Directory.GetFiles without a search option lists only the top folder, and extensions
            // are compared in lower case against KifuExtArray.
            foreach (var file in Directory.GetFiles(folder))
            {
                if (KifuBaseExts.KifuExtArray.Any(n => file.ToLower().EndsWith(n)))
                {
                    files.Add(file);
                }
            }

            workder_tread = new Thread(new ParameterizedThreadStart(add_thread));
            workder_tread.Start(files);
        }

        /// <summary>
        /// 棋譜を削除
        /// </summary>
        /// <param name="no">棋譜Id</param>
        public void Remove(int no)
        {
            // Throws FileNotFoundException when the Id has no row in the database.
            var record = NotationFromId(no);
            if (record == null)
            {
                throw new FileNotFoundException();
            }

            // レコード削除
            connection.Delete<Notation>(no);
            if (metaData.HasFlags(NotationDBFlags.IncludeOriginal))
            {
                connection.Delete<OriginalData>(no);
            }
            if(metaData.HasFlags(NotationDBFlags.UsePosition))
            {
                // Only the links are deleted; the Position rows themselves stay because other
                // games may share them.
                connection.Table<NotationFromPosition>().Delete(x => x.NotationId == no);
            }

            // On the worker the list change is posted to the GUI context, so it happens after this
            // method returns; elsewhere the list is changed at once.
            if (Thread.CurrentThread == workder_tread)
            {
                syncContext.Post(s => kifudataList.RemoveAll(x => x.No == no), null);
            }
            else
            {
                kifudataList.RemoveAll(x => x.No == no);
            }

            // タグ削除
            connection.Table<TagMap>().Delete(x => x.NotationId == no);
        }

        /// <summary>
        /// 棋譜を削除
        /// </summary>
        /// <param name="filename">ファイル名</param>
        public void Remove(string filename)
        {
            // Looks only in the current in-memory list, compares the stored FileName, and removes
            // just the first match when several games share a name.
            var records = kifudataList.Where(x => x.FileName == filename);
            if (records.Count() == 0)
            {
                throw new FileNotFoundException();
            }
            Remove(records.First().No);
        }

        /// <summary>
        /// 棋譜を削除
        /// </summary>
        /// <param name="kifudata"></param>
        public void Remove(ShogiExplorer.Domain.IKifuData kifudata)
        {
            Remove(kifudata.No);
        }

        /// <summary>
        /// 棋譜を複数削除
        /// </summary>
        /// <param name="data">データリスト</param>
        public void Remove(IEnumerable<ShogiExplorer.Domain.IKifuData> data)
        {
            // The Ids are copied up front, so the worker never enumerates the caller's collection.
            if (state != KifuBaseState.IDLE) { return; }

            progress = 0;
            is_cancel = false;
            state = KifuBaseState.REMOVE;

            var list = new List<int>();
            foreach (var record in data)
            {
                list.Add(record.No);
            }
            workder_tread = new Thread(new ParameterizedThreadStart(remove_thread));
            workder_tread.Start(list);
        }

        /// <summary>
        /// 棋譜ロード
        /// </summary>
        /// <param name="notation">SNotationオブジェクト</param>
        /// <param name="no">棋譜No</param>
        /// <param name="quick">簡易ロードフラグ</param>
        public void Load(SNotation notation, int no, bool quick = false)
        {
            // With IncludeOriginal the stored file bytes are parsed and the USI text is used only
            // when no original row exists. Without it the file is read next to the database, with
            // the stored USI as fallback.
            var record = NotationFromId(no);
            if (record == null)
            {
                throw new FileNotFoundException();
            }

            // データロード
            if (metaData.HasFlags(NotationDBFlags.IncludeOriginal))
            {
                var data = OriginalDataFromId(no);
                if (data == null)
                {
                    // The stored USI string rebuilds the game when no original bytes were kept,
                    // for example because Store failed during import.
                    Sfen.Load(notation, record.UsiNotation);
                    return;
                }
                using (var stream = data.OpenStream())
                {
                    try
                    {
                        // A parse failure here returns with the notation left as the failed load
                        // left it, without falling back to the USI text.
                        KifuLoader.Load(notation, stream, record.FileName, quick);
                        return;
                    }
                    catch
                    {
                        // 失敗したらとりあえず何もしないで返しておく
                        return;
                    }
                }
            }
            else
            {
                // GetFullPath resolves ".." segments in a relative FileName against the database
                // folder.
                var filename = System.IO.Path.GetFullPath(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path), record.FileName));
                try
                {
                    KifuLoader.Load(notation, filename, quick);
                }
                catch
                {
                    Sfen.LoadNotation(notation, record.UsiNotation);
                }
            }
        }

        /// <summary>
        /// 棋譜ロード
        /// </summary>
        /// <param name="notation">SNotationオブジェクト</param>
        /// <param name="filename">ファイル名</param>
        /// <param name="quick">簡易ロードフラグ</param>
        public void Load(SNotation notation, string filename, bool quick = false)
        {
            // Only games in the current list, such as the last search result, can be found by
            // name, even if the database holds others.
            var records = kifudataList.Where(x => x.FileName == filename);
            if (records.Count() == 0)
            {
                throw new FileNotFoundException();
            }
            Load(notation, records.First(), quick);
        }

        /// <summary>
        /// 棋譜ロード
        /// </summary>
        /// <param name="notation">SNotationオブジェクト</param>
        /// <param name="kifuData">棋譜データ</param>
        /// <param name="quick">簡易ロードフラグ</param>
        public void Load(SNotation notation, IKifuData kifuData, bool quick = false)
        {
            Load(notation, kifuData.No, quick);
        }

        /// <summary>
        /// 棋譜を読み込む
        /// </summary>
        /// <param name="kifuData">棋譜データ</param>
        /// <returns>棋譜文字列</returns>
        public string Load(IKifuData kifuData)
        {
            // The result starts as the stored USI string and is replaced by the file's text only
            // when the original bytes or the file can be read.
            var record = NotationFromId(kifuData.No);
            if (record == null)
            {
                throw new FileNotFoundException();
            }

            string text = record.UsiNotation;
            if (metaData.HasFlags(NotationDBFlags.IncludeOriginal))
            {
                var data = OriginalDataFromId(kifuData.No);
                if (data != null)
                {
                    using (var stream = data.OpenStream())
                    {
                        try
                        {
                            text = KifuLoader.Load(stream, record.FileName);
                        }
                        catch
                        {
                            // 失敗したらとりあえず何もしないで返しておく
                        }
                    }
                }
            }
            else
            {
                var filename = System.IO.Path.GetFullPath(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path), record.FileName));
                try
                {
                    text = KifuLoader.Load(filename);
                }
                catch
                {
                }
            }

            return text;
        }

        /// <summary>
        /// 棋譜エクスポート
        /// </summary>
        /// <param name="destfilename">出力ファイル名</param>
        /// <param name="no">棋譜No</param>
        public void Export(string destfilename, int no)
        {
            // With IncludeOriginal the stored bytes are written out and File.Create overwrites an
            // existing destination; otherwise the file beside the database is copied.
            if (metaData.HasFlags(NotationDBFlags.IncludeOriginal))
            {
                var data = OriginalDataFromId(no);
                if (data == null)
                {
                    throw new FileNotFoundException();
                }
                using (var output = File.Create(destfilename))
                using (var stream = data.OpenStream())
                {
                    stream.CopyTo(output);
                }
            }
            else
            {
                var record = NotationFromId(no);
                // File.Copy without an overwrite argument throws when the destination exists;
                // export_thread swallows that per item.
                File.Copy(System.IO.Path.GetFullPath(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path), record.FileName)), destfilename);
            }
        }

        /// <summary>
        /// 棋譜エクスポート
        /// </summary>
        /// <param name="destfilename">出力ファイル名</param>
        /// <param name="srcfilename">入力ファイル名</param>
        public void Export(string destfilename, string srcfilename)
        {
            // Exporting by source file name is not supported here.
            throw new NotSupportedException();
        }

        /// <summary>
        /// 棋譜エクスポート
        /// </summary>
        /// <param name="destfilename">出力ファイル名</param>
        /// <param name="kifudata">棋譜データ</param>
        public void Export(string destfilename, ShogiExplorer.Domain.IKifuData kifudata)
        {
            Export(destfilename, kifudata.No);
        }

        /// <summary>
        /// 指定した棋譜をまとめて出力フォルダにエクスポート
        /// </summary>
        /// <param name="folder">エクスポートフォルダ名</param>
        /// <param name="data">棋譜データ</param>
        public void Export(string folder, IEnumerable<ShogiExplorer.Domain.IKifuData> data)
        {
            if (state != KifuBaseState.IDLE) { return; }

            progress = 0;
            is_cancel = false;
            state = KifuBaseState.EXPORT;

            // The data is copied into a list so the worker walks a snapshot the caller cannot
            // change.
            List<ShogiExplorer.Domain.IKifuData> dataList = new List<IKifuData>();
            dataList.AddRange(data);
            ExportParam export_param = new ExportParam(folder, dataList);

            workder_tread = new Thread(new ParameterizedThreadStart(export_thread));
            workder_tread.Start(export_param);
        }

        /// <summary>
        /// 登録しているすべての棋譜を指定したフォルダにエクスポート
        /// </summary>
        /// <param name="folder">エクスポートフォルダ名</param>
        public void ExportAll(string folder)
        {
            if (state != KifuBaseState.IDLE) { return; }

            progress = 0;
            is_cancel = false;
            state = KifuBaseState.EXPORT;

            // Passes the current list object itself; a later SelectAll swaps in a new list, which
            // leaves the worker's reference unchanged.
            ExportParam param = new ExportParam(folder, kifudataList);

            workder_tread = new Thread(new ParameterizedThreadStart(export_thread));
            workder_tread.Start(param);
        }

        /// <summary>
        /// 処理をキャンセルする
        /// </summary>
        public void Cancel()
        {
            // Blocks until the worker stops. Posted callbacks then see is_cancel and skip, so the
            // return to IDLE happens here unless Dispose already set NONE.
            if (workder_tread != null)
            {
                is_cancel = true;
                workder_tread.Join();
                workder_tread = null;
                if (state != KifuBaseState.NONE)
                {
                    state = KifuBaseState.IDLE;
                }
            }
        }

        /// <summary>
        /// リフレッシュする
        /// </summary>
        public void Refresh()
        {
        }

        /// <summary>
        /// ソートパラメータセット
        /// </summary>
        public void SetSortParam(KifuBaseSortParam param)
        {
            // Only stores the parameter; the rows are re-sorted at the next SelectAll, Sort or
            // Search.
            sortParam = param;
        }

        /// <summary>
        /// ソートする
        /// </summary>
        public IReadOnlyList<IKifuData> Sort(KifuBaseSortParam param)
        {
            // Re-queries the whole table and clears IsSearch, so an active search result is
            // replaced by the full, sorted list.
            sortParam = param;
            select_all_inner();
            return kifudataList;
        }

        /// <summary>
        /// お気に入りをセット
        /// </summary>
        public void Mark(ShogiExplorer.Domain.IKifuData data, bool mark)
        {
            var record = NotationFromId(data.No);
            if (record == null)
            {
                // A missing row throws before anything changes; the database row is updated first,
                // then the matching entry in the list, if it is present.
                throw new Exception();
            }

            record.Mark = mark;
            connection.Update(record);

            var item = kifudataList.Find(n => n.No == data.No);
            if (item != null)
            {
                item.Mark = mark;
            }
        }

        /// <summary>
        /// プレイヤー一覧を取得する
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IPlayerData> GetPlayers()
        {
            // Returns null, not an empty sequence, while an operation is running or the database
            // is closed.
            if (State != KifuBaseState.IDLE ) { return null; }
            return PlayerList();
        }

        /// <summary>
        /// タグ一覧を取得する
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ITagData> GetTags()
        {
            if (State != KifuBaseState.IDLE) { return null; }
            // Tag rows whose Text is null are left out.
            return connection.Query<TagData>("SELECT * FROM TagData WHERE Text IS NOT NULL");
        }

        /// <summary>
        /// 全選択
        /// </summary>
        /// <returns></returns>
        public IReadOnlyList<IKifuData> SelectAll()
        {
            // While busy the current list is returned without querying, so callers do not read
            // rows a worker is still writing.
            if (State != KifuBaseState.IDLE) { return kifudataList; }
            try
            {
                // 選択
                select_all_inner();
            }
            catch
            {
                // おそらくSQLite3の作成途中に取得しようとして失敗、
                // もしくは正しくないファイル
                connection.Close();
                connection = null;
                this.state = KifuBaseState.NONE;
            }
            return kifudataList;
        }

        /// <summary>
        /// データベースの検索
        /// </summary>
        /// <param name="param">検索パラメータ</param>
        /// <returns></returns>
        public IReadOnlyList<IKifuData> Search(ShogiExplorer.Domain.SearchParam param)
        {
            // Returns the new, still empty list at once; the worker fills it and SelectCallback
            // events report the index ranges as they become valid.
            if (State != KifuBaseState.IDLE) { return kifudataList; }

            // スレッドを走らせて取得
            progress = 0;
            is_cancel = false;
            state = KifuBaseState.SELECT;
            IsSearch = true;
            // The list is replaced before the thread starts, so the reference returned below is
            // the one the worker fills.
            kifudataList = new List<Notation2>();
            workder_tread = new Thread(new ParameterizedThreadStart(search_tread));
            workder_tread.Start(param);

            return kifudataList;
        }

        #endregion

        private void search_tread(object param)
        {
            // Runs the SQL filter first; a position condition is then tested on each of those rows
            // in memory.
            ShogiExplorer.Domain.SearchParam search_param = (ShogiExplorer.Domain.SearchParam)param;
            var temp_list = search_inner(search_param);
            int total = temp_list.Count;
            int startNo = 0;
            int endNo = total;

            if (string.IsNullOrEmpty(search_param.Position))
            {
                // なら一括で追加
                kifudataList.AddRange(temp_list);
            }
            else
            {
                // Position search: endNo counts the rows actually added, so each notified range
                // covers only matches.
                endNo = startNo;
                var lasttime = DateTime.Now.Ticks;
                var position_search_param = search_param.GetPositionSearchParam();
                // Cancellation is checked once per examined record.
                for (int i = 0; i < total && is_cancel == false; i++)
                {
                    var record = temp_list[i];
                    try
                    {
                        // A non-negative result counts as a match and is kept in record.Number; a
                        // negative one drops the record.
                        int res = PositionSearch.Search(record.UsiNotation, position_search_param);
                        if (res >= 0)
                        {
                            record.Number = res;
                            kifudataList.Add(record);
                            endNo++;
                        }

                        // 通知
                        if (endNo - startNo > NotifyCount || DateTime.Now.Ticks - lasttime > NotifyTime)
                        {
                            // Progress counts records examined rather than matches: at i 250 of
                            // 1000 it is 25.
                            progress = i * 100 / total;
                            var arg = new KifuBaseSelectEventArgs(startNo, endNo - 1, progress);
                            syncContext.Post(state => { if (is_cancel == false) { OnSelectCallback(state as KifuBaseSelectEventArgs); } }, arg);
                            // The next notification starts where this one ended, so the posted
                            // ranges never overlap.
                            startNo = endNo;
                            lasttime = DateTime.Now.Ticks;
                        }
                    }
                    catch
                    {
                        // Sfenに変換できないときは検索対象に入れない
                    }
                }
            }

            // 終わったとき
            syncContext.Post(state =>
            {
                // Reports only the matches since the last posted range; when there are none, the
                // range is endNo to endNo-1, which is empty.
                if (is_cancel == false)
                {
                    this.state = KifuBaseState.IDLE;
                    progress = 100;
                    OnSelectCallback(new KifuBaseSelectEventArgs(startNo, endNo - 1, 100));
                }
            }, null);
        }

        /// <summary>
        /// Groups the joined rows by n.Id, so each game yields one row with its tag texts, types
        /// and player Ids joined by GROUP_CONCAT, and the aliases fill Notation2's No, BName and
        /// WName.
        /// </summary>
        private string select_query(string where, ShogiExplorer.Domain.KifuBaseSortParam sort)
        {
            // The WHERE text applies to joined rows before grouping, so a tag condition also
            // limits which tags appear in TagTexts of a search result.
            string queryString = "SELECT *, o.Text AS Opening, n.Id AS No, pb.Name AS BName, pw.Name AS WName, GROUP_CONCAT(d.Text) AS TagTexts, GROUP_CONCAT(d.Type) AS TagTypes, GROUP_CONCAT(t.PlayerId) AS PlayerIds FROM Notation n LEFT JOIN Opening o ON n.OpeningId = o.Id LEFT JOIN TagMap t ON n.Id = t.NotationId LEFT JOIN TagData d ON t.TagId = d.Id LEFT JOIN Player pb on n.BlackPlayerId = pb.Id LEFT JOIN Player pw on n.WhitePlayerId = pw.Id " + where + " GROUP BY n.Id";
            // Without sorting no ORDER BY is added and SQLite returns rows in whatever order it
            // chooses.
            if (sort.IsSort() == true)
            {
                queryString += " " + Order(sort);
            }
            return queryString;
        }

        private void select_all_inner()
        {
            IsSearch = false;
            // A new list object replaces the old one, so lists handed out earlier through Data or
            // SelectAll no longer change.
            kifudataList = connection.Query<Notation2>(select_query(string.Empty, sortParam));
        }

        private void select(int id)
        {
            // Replacing an existing entry at its index keeps its position, so importing a
            // duplicate game refreshes that row instead of listing it twice.
            var queryString = select_query("WHERE n.Id = ?", new ShogiExplorer.Domain.KifuBaseSortParam());
            foreach (var item in connection.Query<Notation2>(queryString, id))
            {
                int index = kifudataList.FindIndex(n => n.No == item.No);
                if (index < 0)
                {
                    kifudataList.Add(item);
                }
                else
                {
                    kifudataList.RemoveAt(index);
                    kifudataList.Insert(index, item);
                }
            }
        }

        /// <summary>
        /// Runs one TagMap query per game and fills its TagList with each link joined to its tag
        /// text.
        /// </summary>
        private void select_tags(IEnumerable<Notation2> data)
        {
            foreach (var notation in data)
            {
                var query = "SELECT *, d.Text AS Text FROM TagMap t LEFT JOIN TagData d ON t.TagId = d.Id WHERE t.NotationId = ?";
                notation.TagList = connection.Query<TagMap2>(query, notation.No);
            }
        }

        /// <summary>
        /// 棋譜検索
        /// </summary>
        /// <param name="param">検索パラメータ</param>
        /// <returns>結果</returns>
        private List<Notation2> search_inner(ShogiExplorer.Domain.SearchParam param)
        {
            string where = string.Empty;
            // The arguments are appended in the order their placeholders appear in the WHERE text,
            // and that order must be kept for the ? values to line up.
            var args = new List<object>();
            where = searchParamToQuery(param, args);
            if (where != string.Empty) { where = "WHERE " + where; }

            return connection.Query<Notation2>(select_query(where, sortParam), args.ToArray());
        }

        /// <summary>
        /// Builds the WHERE body without the keyword, joining each parenthesized condition with AND
        /// through where_add. Numeric Ids and dates are written into the text, while free text goes
        /// through ? arguments.
        /// </summary>
        private string searchParamToQuery(ShogiExplorer.Domain.SearchParam param, List<object> args)
        {
            string ret = string.Empty;

            // プレイヤー 対局者
            string playerQuery = string.Empty;
            // Names are normalized by StripName inside PlayerIdFromName; an unknown name yields
            // Player.InvalidPlayerID, and the conditions then compare against that value.
            var blackId = string.IsNullOrEmpty(param.BlackName) ? Player.InvalidPlayerID : PlayerIdFromName(param.BlackName);
            var whiteId = string.IsNullOrEmpty(param.WhiteName) ? Player.InvalidPlayerID : PlayerIdFromName(param.WhiteName);
            // With IgnoreColor two names match either colour assignment, and one name matches that
            // player on either side.
            if (param.IgnoreColor)
            {
                if (string.IsNullOrEmpty(param.BlackName) == false && string.IsNullOrEmpty(param.WhiteName) == false)
                {
                    playerQuery = string.Format("(n.BlackPlayerId = {0} AND n.WhitePlayerId = {1}) OR (n.BlackPlayerId = {2} AND n.WhitePlayerId = {3})", blackId, whiteId, whiteId, blackId);
                }
                else if (string.IsNullOrEmpty(param.BlackName) == false)
                {
                    playerQuery = string.Format("(n.BlackPlayerId = {0}) OR (n.WhitePlayerId = {1})", blackId, blackId);
                }
                else if (string.IsNullOrEmpty(param.WhiteName) == false)
                {
                    playerQuery = string.Format("(n.BlackPlayerId = {0}) OR (n.WhitePlayerId = {1})", whiteId, whiteId);
                }
            }
            else
            {
                if (string.IsNullOrEmpty(param.BlackName) == false)
                {
                    playerQuery += string.Format("n.BlackPlayerId = \"{0}\"", blackId);
                }
                if (string.IsNullOrEmpty(param.WhiteName) == false)
                {
                    if (string.IsNullOrEmpty(playerQuery) == false)
                    {
                        playerQuery += " AND ";
                    }
                    playerQuery += string.Format("n.WhitePlayerId = \"{0}\"", whiteId);
                }
            }
            ret = where_add(ret, playerQuery);

            // 対局日
            if (param.EnableDate)
            {
                string dateQuery = string.Empty;
                var start = param.StartDate.Date;
                var end = param.EndDate.Date;
                // Adding a month to December 9999 would pass DateTime.MaxValue and throw, so the
                // end of time is used instead.
                if (end.Year == 9999 && end.Month == 12)
                {
                    end = DateTime.MaxValue;
                }
                else
                {
                    // Example: an EndDate of 1 March becomes 1 April minus one day, 31 March at
                    // midnight; for a mid-month EndDate such as 15 March it becomes 14 April.
                    end = end.AddMonths(1).AddDays(-1);
                }
                // Dates are stored as ticks by the connection, so both bounds are written as tick
                // counts.
                dateQuery = string.Format("n.Date >= \"{0}\" AND n.Date <= \"{1}\"", start.Ticks, end.Ticks);
                ret = where_add(ret, dateQuery);
            }

            // 棋戦
            if (string.IsNullOrEmpty(param.Tournament) == false)
            {
                var tournamentQuery = "n.Tournament LIKE ?";
                // The % on both sides turns this into a substring match on the tournament name.
                args.Add("%" + param.Tournament + "%");
                ret = where_add(ret, tournamentQuery);
            }

            // 戦型
            if (string.IsNullOrEmpty(param.Opening) == false)
            {
                // Opening text must match exactly through the joined Opening row.
                var openingQuery = "o.Text = ?";
                args.Add(param.Opening);
                ret = where_add(ret, openingQuery);
            }

            // お気に入り
            if (param.Favorit == true)
            {
                // The condition is added only when Favorit is true, so the value written is always
                // "1".
                var favoritQuery = string.Format("n.Mark = \"{0}\"", param.Favorit ? "1" : "0");
                ret = where_add(ret, favoritQuery);
            }

            // タグ
            if (param.Tags != null)
            {
                // Each non-empty tag adds one clause, and all of them are joined with AND inside
                // one parenthesized group before joining the rest.
                string tagQuery = string.Empty;
                for (int i = 0; i < param.Tags.Count; i++)
                {
                    var tag = param.GetTag(i);
                    var cond = param.GetTagContidion(i);
                    if (string.IsNullOrEmpty(tag) == false)
                    {
                        var query = string.Empty;
                        switch (cond)
                        {
                            case ShogiExplorer.Domain.TagCondition.All:
                            default:
                                // Matches the tag regardless of which side, if any, it was
                                // recorded for.
                                query = "d.Text = ?";
                                args.Add(tag);
                                break;
                            case ShogiExplorer.Domain.TagCondition.Black:
                                // Matches a tag that InsertTag linked to the game's black player.
                                query = "d.Text = ? AND n.BlackPlayerId = t.PlayerId";
                                args.Add(tag);
                                break;
                            case ShogiExplorer.Domain.TagCondition.White:
                                query = "d.Text = ? AND n.WhitePlayerId = t.PlayerId";
                                args.Add(tag);
                                break;
                            case ShogiExplorer.Domain.TagCondition.BlackPlayer:
                                // PlayerId -1 is the value InsertTag stores for Strategy tags not
                                // tied to a side, so those match as well.
                                query = string.Format("d.Text = ? AND (t.PlayerId = {0} OR t.PlayerId = -1)", blackId);
                                args.Add(tag);
                                break;
                            case ShogiExplorer.Domain.TagCondition.WhitePlayer:
                                query = string.Format("d.Text = ? AND (t.PlayerId = {0} OR t.PlayerId = -1)", whiteId);
                                args.Add(tag);
                                break;
                        }
                        if (string.IsNullOrEmpty(query) == false)
                        {
                            tagQuery = where_add(tagQuery, query);
                        }
                    }
                }
                ret = where_add(ret, tagQuery);
            }

            // 手合割
            if (param.HandicapId >= 0)
            {
                // A negative HandicapId means any handicap and adds no condition.
                var handicapQuery = string.Format("n.HandicapId = \"{0}\"", param.HandicapId);
                ret = where_add(ret, handicapQuery);
            }

            // 対局結果
            if (param.ResultCond != ResultCondition.None)
            {
                var query = string.Empty;
                switch (param.ResultCond)
                {
                    // The ResultId values follow notation.WinColor as the import stores it: 0 black
                    // win, 1 white win, 2 draw.
                    case ResultCondition.BlackWin: query = "n.ResultId = 0"; break;
                    case ResultCondition.WhiteWin: query = "n.ResultId = 1"; break;
                    case ResultCondition.Draw: query = "n.ResultId = 2"; break;

                    case ResultCondition.BlackPlayer:
                        if (param.IgnoreColor)
                        {
                            // With IgnoreColor this matches games the named player won from either
                            // side: black with ResultId 0, or white with ResultId 1.
                            query = string.Format("(n.ResultId = 0 AND n.BlackPlayerId = {0}) OR (n.ResultId = 1 AND n.WhitePlayerId = {1})", blackId, blackId);
                        }
                        else
                        {
                            query = string.Format("n.ResultId = 0 AND n.BlackPlayerId = {0}", blackId);
                        }
                        break;

                    case ResultCondition.BlackPlayerLoss:
                        if (param.IgnoreColor)
                        {
                            // The mirror of the case above: games the named player lost, as black
                            // with ResultId 1 or as white with ResultId 0.
                            query = string.Format("(n.ResultId = 1 AND n.BlackPlayerId = {0}) OR (n.ResultId = 0 AND n.WhitePlayerId = {1})", blackId, blackId);
                        }
                        else
                        {
                            query = string.Format("n.ResultId = 1 AND n.BlackPlayerId = {0}", blackId);
                        }
                        break;

                    case ResultCondition.WhitePlayer:
                        if (param.IgnoreColor)
                        {
                            // Uses the white name's Id but the same either-side win test as
                            // BlackPlayer.
                            query = string.Format("(n.ResultId = 0 AND n.BlackPlayerId = {0}) OR (n.ResultId = 1 AND n.WhitePlayerId = {1})", whiteId, whiteId);
                        }
                        else
                        {
                            query = string.Format("n.ResultId = 1 AND n.WhitePlayerId = {0}", whiteId);
                        }
                        break;
                    case ResultCondition.WhitePlayerLoss:
                        if (param.IgnoreColor)
                        {
                            query = string.Format("(n.ResultId = 1 AND n.BlackPlayerId = {0}) OR (n.ResultId = 0 AND n.WhitePlayerId = {1})", whiteId, whiteId);
                        }
                        else
                        {
                            query = string.Format("n.ResultId = 0 AND n.WhitePlayerId = {0}", whiteId);
                        }
                        break;
                }
                // An unmatched result condition leaves query empty, and where_add then returns ret
                // unchanged.
                ret = where_add(ret, query);
            }

            // 勝敗
            if (string.IsNullOrEmpty(param.Result) == false)
            {
                // Exact match on the result text that KifubaseUtil.Result produced at import.
                var resultQuery = "n.Result = ?";
                args.Add(param.Result);
                ret = where_add(ret, resultQuery);
            }

            return ret;
        }

        /// <summary>
        /// Example: where_add("", "x=1") gives "(x=1)", then where_add("(x=1)", "y=2") gives "(x=1)
        /// AND (y=2)"; an empty b returns a unchanged.
        /// </summary>
        private string where_add(string a, string b)
        {
            if (string.IsNullOrEmpty(b)) { return a; }
            if (string.IsNullOrEmpty(a)) { return "(" + b + ")"; }
            return a + " AND " + "(" + b + ")";
        }

        // 棋譜データ追加
        private void add_thread(object param)
        {
            // Each file is imported without an explicit transaction, so every insert is committed
            // as it happens and an error skips just that file.
            var files = param as IList<string>;
            int count = 0;
            int total = files.Count;

            foreach (var file in files)
            {
                if (is_cancel) { break; }
                try
                {
                    add_inner(file);

                    // SQLLite3資料に書いてあるが
                    // Notify処理は専用スレッドで処理されるので
                    // ここから呼び出しても問題ないと思う。
                    progress = count * 100 / files.Count;
                    var arg = new KifuBaseEventArgs(progress, count, total);
                    syncContext.Post(state => { if (is_cancel == false) { OnAddCallback(state as KifuBaseEventArgs); } }, arg);
                }
                catch
                {
                    // ここに来るのはよほど致命的なエラー
                }
                count++;
            }

            // おわり
            select_all_inner();
            syncContext.Post(state =>
            {
                if (is_cancel == false)
                {
                    this.state = KifuBaseState.IDLE;
                    progress = 100;
                    // The final count is the number of files attempted, which equals the list size
                    // unless cancelled.
                    OnAddCallback(new KifuBaseEventArgs(progress, count, total));
                }
            }, null);
        }

        // 棋譜データ出力
        private void export_thread(object param)
        {
            var export_param = param as ExportParam;
            int count = 0;
            int total = export_param.Data.Count;
            int processed = 0;

            foreach (var data in export_param.Data)
            {
                if (is_cancel) { break; }

                try
                {
                    // Example: folder C:\out, No 42 and FileName k\x.kif give C:\out\00042_x.kif;
                    // the zero-padded Id keeps equal base names apart.
                    string file = string.Format("{0}{1}{2:00000}_{3}", export_param.Folder, Path.DirectorySeparatorChar, data.No, Path.GetFileName(data.FileName));
                    // A failing export, such as an existing destination without IncludeOriginal,
                    // is skipped, and only successful files raise processed.
                    Export(file, data.No);

                    // ここから呼び出しても問題ないと思う。
                    progress = count * 100 / total;
                    processed++;
                    var arg = new KifuBaseEventArgs(progress, count, total);
                    syncContext.Post(state => { if (is_cancel == false) { OnExportCallback(state as KifuBaseEventArgs); } }, arg);
                }
                catch
                {
                    // ここに来るのはよほど致命的なエラー
                }
                count++;
            }

            // おわり
            syncContext.Post(state =>
            {
                this.state = KifuBaseState.IDLE;
                progress = 100;
                OnExportCallback(new KifuBaseEventArgs(progress, processed, total));
            }, null);
        }

        /// <summary>
        /// 棋譜データの削除
        /// </summary>
        /// <param name="param">棋譜Idのリスト</param>
        private void remove_thread(object param)
        {
            // Remove called from here sees that it runs on the worker and posts each list removal
            // to the GUI context.
            var list = param as IList<int>;
            int count = 0;
            int total = list.Count;
            // All deletes run in one transaction. Only the Commit below ends it, so an exception
            // outside the per-item try would leave it open.
            connection.BeginTransaction();

            foreach (var id in list)
            {
                if (is_cancel) { break; }

                try
                {
                    Remove(id);

                    // SQLLite3資料に書いてあるが
                    // Notify処理は専用スレッドで処理されるので
                    // ここから呼び出しても問題ないと思う。
                    progress = count * 100 / list.Count;
                    var arg = new KifuBaseEventArgs(progress, count, total);
                    syncContext.Post(state => { if (is_cancel == false) { OnRemoveCallback(state as KifuBaseEventArgs); } }, arg);
                }
                catch
                {
                    // ここに来るのはよほど致命的なエラー
                }
                count++;
            }

            // Reached after a cancel too, so the deletions done before it are kept.
            connection.Commit();

            // おわり
            syncContext.Post(state =>
            {
                if (is_cancel == false)
                {
                    this.state = KifuBaseState.IDLE;
                    progress = 100;
                    OnRemoveCallback(new KifuBaseEventArgs(progress, count, total));
                }
            }, null);
        }

        /// <summary>
        /// DBをクローズする
        /// </summary>
        public void Dispose()
        {
            if (workder_tread != null)
            {
                // The worker is stopped and joined first so it cannot touch the connection after
                // it is disposed.
                is_cancel = true;
                workder_tread.Join();
                workder_tread = null;
            }

            if (connection != null)
            {
                connection.Dispose();
                connection = null;
            }

            // Posted callbacks from a worker stopped here see is_cancel and do not set the state
            // back to IDLE.
            state = KifuBaseState.NONE;
        }

        private DateTime DateTimeFromStr(string str)
        {
            // A null or unparsable string gives default(DateTime), which NotationIsEqual and the
            // merge code treat as an unknown date; DateTime.TryParse uses the current culture.
            DateTime time = new DateTime();
            if (str != null)
            {
                DateTime.TryParse(str, out time);
            }
            return time;
        }

        /// <summary>
        /// Looks up the StripName-normalized name. With add it inserts a new Player and returns the
        /// Id that sqlite-net fills in on insert; without add an unknown name gives
        /// InvalidPlayerID.
        /// </summary>
        private int PlayerIdFromName(string name, bool add = false)
        {
            int id;
            name = KifubaseUtil.StripName(name);
            var q = connection.Query<Player>("SELECT * FROM Player WHERE Name = ?", name);
            if (q == null || q.Count() == 0)
            {
                if (add == true)
                {
                    Player record = new Player();
                    record.Name = name;
                    connection.Insert(record);
                    id = record.Id;
                }
                else
                {
                    return Player.InvalidPlayerID;
                }
            }
            else
            {
                id = q.ElementAt(0).Id;
            }
            return id;
        }

        private IEnumerable<Player> PlayerList()
        {
            // Players with a null Name are left out of the list.
            var q = connection.Query<Player>("SELECT * FROM Player WHERE Name IS NOT NULL");
            return q;
        }

        private int OpeningIdFromName(string text)
        {
            // -1 means "no opening"; merging into an existing record refills only a negative Id.
            if (string.IsNullOrEmpty(text)) { return -1; }
            // Finds the opening by exact text and inserts a new row when it is missing, so every
            // distinct text gets one Id.
            int id;
            var q = connection.Query<Opening>("SELECT * FROM Opening WHERE Text = ?", text);
            if (q == null || q.Count() == 0)
            {
                Opening record = new Opening();
                record.Text = text;
                connection.Insert(record);
                id = record.Id;
            }
            else
            {
                id = q[0].Id;
            }
            return id;
        }

        /// <summary>
        /// キーから棋譜レコード取得
        /// </summary>
        /// <param name="notation">棋譜データ</param>
        /// <param name="key">キー</param>
        /// <returns>同じレコード</returns>
        private Notation NotationFromKey(SNotation notation, string usiNotaion, uint key)
        {
            // The CRC key only narrows the candidates; the full USI comparison decides, so two
            // games with colliding keys stay apart.
            var list = connection.Query<Notation>("SELECT * FROM Notation WHERE NotationKey = ?", key);
            if (list == null || list.Count() == 0)
            {
                return null;
            }
            foreach (var data in list)
            {
                if (data.UsiNotation == usiNotaion) { return data; }
            }
            return null;
        }

        /// <summary>
        /// Idから棋譜レコード取得
        /// </summary>
        /// <param name="id">Id</param>
        /// <returns>レコード</returns>
        private Notation NotationFromId(int id)
        {
            // Returns null when the Id has no row, which callers turn into their own exceptions.
            var list = connection.Query<Notation>("SELECT * FROM Notation WHERE Id = ?", id);
            if (list == null || list.Count() == 0)
            {
                return null;
            }
            return list[0];
        }

        /// <summary>
        /// 棋譜が等しいかどうか判定する
        /// </summary>
        /// <param name="notation">棋譜データ</param>
        /// <param name="record">棋譜レコード</param>
        /// <returns>true/false</returns>
        private bool NotationIsEqual(SNotation notation, Notation record)
        {
            // Only start dates are compared, and only when both are known. A file without 開始日時
            // therefore merges with any game having the same moves, while two known, different
            // dates keep separate rows.
            if (record == null) { return false; }

            // 開始時間チェック
            var date = DateTimeFromStr(notation.GetInfo("開始日時"));
            var d = new DateTime();
            if (date != d && record.Date != d)
            {
                if (record.Date.Equals(date) == false) { return false; }
            }

            return true;
        }

        /// <summary>
        /// 棋譜レコード追加
        /// </summary>
        /// <param name="filename">ファイル名</param>
        /// <param name="notation">棋譜データ</param>
        private Notation InsertNotation(string filename, SNotation notation)
        {
            if (connection == null) return null;

            // IDが取れなければ追加して取る
            UTF8Encoding enc = new UTF8Encoding();
            // The whole game as one USI string is the identity of a record, and the CRC-32C of its
            // UTF-8 bytes is the indexed NotationKey.
            string usi = Sfen.NotationToString(notation);
            uint key = Crc32CAlgorithm.Compute(enc.GetBytes(usi));
            var record = NotationFromKey(notation, usi, key);

            // Classification runs even for duplicates, since its opening may refill a missing
            // OpeningId during a merge.
            var data = Classifying(usi);
            // A 戦型 header in the file takes precedence over the classifier's opening.
            var strategy = notation.GetInfo("戦型");
            if (string.IsNullOrEmpty(strategy))
            {
                strategy = data.Opening;
            }

            // A new row is made when no row has the same moves or when NotationIsEqual finds
            // different start dates.
            if (record == null || NotationIsEqual(notation, record) == false)
            {
                // データベース登録
                record = new Notation();

                record.UsiNotation = usi;
                record.NotationKey = key;

                record.HandicapId = (int)notation.Handicap;
                record.Date = DateTimeFromStr(notation.GetInfo("開始日時"));
                record.EndDate = DateTimeFromStr(notation.GetInfo("終了日時"));
                record.Tournament = notation.GetInfo("棋戦");
                record.Site = notation.GetInfo("場所");
                record.AvailableTime = notation.GetInfo("持ち時間");
                record.OpeningId = OpeningIdFromName(strategy);
                record.NumberOfMoves = notation.Count;
                record.Result = KifubaseUtil.Result(notation);
                record.ResultId = (int)notation.WinColor;
                // Passing true creates missing players, so every imported name gets a Player row;
                // the raw names are also kept on the record.
                record.BlackPlayerId = PlayerIdFromName(notation.BlackName, true);
                record.WhitePlayerId = PlayerIdFromName(notation.WhiteName, true);
                record.BlackName = notation.BlackName;
                record.WhiteName = notation.WhiteName;
                if (metaData.HasFlags(NotationDBFlags.IsRelativePath))
                {
                    System.Uri uri1 = new Uri(this.FilePath);
                    System.Uri uri2 = new Uri(filename);
                    // The stored path is relative to the DB file. For example, DB C:\a\db.kdb and
                    // file C:\a\k\x.kif give "k\x.kif". Uri escaping such as %20 is undone.
                    var relative = Uri.UnescapeDataString(uri1.MakeRelativeUri(uri2).ToString()).Replace('/', '\\');
                    record.FileName = relative;
                }
                else
                {
                    // Without IsRelativePath only the bare file name is kept, so the file must lie
                    // in the database's folder to be loaded or exported again.
                    record.FileName = Path.GetFileName(filename);
                }

                // Insert fills record.Id, which InsertTag needs for its TagMap rows.
                connection.Insert(record);
                // Tags are written only for new rows; a merged duplicate keeps the tags of its
                // first import.
                InsertTag(record, data);
            }
            else
            {
                // 不足しているものを補填する
                if (record.Date == default(DateTime)) { record.Date = DateTimeFromStr(notation.GetInfo("開始日時")); }
                if (record.EndDate == default(DateTime)) { record.EndDate = DateTimeFromStr(notation.GetInfo("終了日時")); }
                if (string.IsNullOrEmpty(record.Tournament)) { record.Tournament = notation.GetInfo("棋戦"); }
                if (string.IsNullOrEmpty(record.AvailableTime)) { record.AvailableTime = notation.GetInfo("持ち時間"); }
                if (record.OpeningId < 0) { record.OpeningId = OpeningIdFromName(strategy); }
                // The longer name wins: a stored 4-character name is replaced by an incoming
                // 7-character one, together with its player Id.
                if (record.BlackName.Length < notation.BlackName.Length) { record.BlackPlayerId = PlayerIdFromName(notation.BlackName, true); record.BlackName = notation.BlackName; }
                if (record.WhiteName.Length < notation.WhiteName.Length) { record.WhitePlayerId = PlayerIdFromName(notation.WhiteName, true); record.WhiteName = notation.WhiteName; }

                // The row is written back even when nothing was filled in.
                connection.Update(record);
            }

            return record;
        }

        // 局面IDから棋譜リスト取得
        private Position PositionFromKey(long key, ShogiLib.Board256 board)
        {
            // The hash key narrows the candidates and the full board array comparison decides, so
            // hash collisions do not merge positions.
            Position record = null;
            var list = connection.Query<Position>("SELECT * FROM Position WHERE PositionKey = ?", key);
            if (list != null && list.Count() != 0)
            {
                foreach (var data in list)
                {
                    if (data.pos.SequenceEqual(board.ToArray()))
                    {
                        record = data;
                        break;
                    }
                }
            }
            return record;
        }

        /// <summary>
        /// 元データ管理から棋譜ロード
        /// </summary>
        /// <param name="id">棋譜Id</param>
        /// <returns>棋譜データ</returns>
        private OriginalData OriginalDataFromId(int id)
        {
            var list = connection.Query<OriginalData>("SELECT * FROM OriginalData WHERE Id = ?", id);
            if (list == null || list.Count() == 0)
            {
                return null;
            }
            return list[0];
        }

        /// <summary>
        /// タグデータを取得する
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public TagData TagDataFromKey(string key, ShogiExplorer.Domain.TagType type)
        {
            // The same text may exist as separate TagData rows for different tag types, so the
            // type must match too.
            TagData record = null;
            var list = connection.Query<TagData>("SELECT * FROM TagData WHERE Text = ?", key);
            if (list != null && list.Count() != 0)
            {
                foreach (var data in list)
                {
                    if (data.Type == (int)type)
                    {
                        record = data;
                        break;
                    }
                }
            }
            return record;
        }

        /// <summary>
        /// オリジナルデータ登録
        /// </summary>
        /// <param name="filename">棋譜ファイル名</param>
        /// <param name="notationId">棋譜Id</param>
        public void InsertOriginalData(string filename, int notationId)
        {
            // A duplicate game's existing row is updated with the new file's bytes; if Store
            // throws, no insert or update is made and the error is swallowed.
            OriginalData data;
            bool IsInsert = false;
            data = OriginalDataFromId(notationId);
            if (data == null)
            {
                data = new OriginalData();
                data.Id = notationId;
                IsInsert = true;
            }

            try
            {
                data.Store(filename);

                if (IsInsert)
                {
                    connection.Insert(data);
                }
                else
                {
                    connection.Update(data);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 局面データ登録
        /// </summary>
        /// <param name="notation">棋譜データ</param>
        /// <param name="notationId">棋譜ID</param>
        public void InsertPosition(SNotation notation, int notationId)
        {
            // One Position row is shared by every game reaching that board, and each game adds a
            // link row carrying the move number.
            var board = new ShogiLib.Board256();
            // 初手から
            notation.ChangeCurrent(0);
            do
            {
                board.SetPosition(notation.Position);
                var position = PositionFromKey((long)notation.Position.HashKey.Key(), board);
                if (position == null)
                {
                    position = new Position();
                    position.PositionKey = (long)notation.Position.HashKey.Key();
                    position.pos = board.ToArray();
                    connection.Insert(position);
                }

                var notationFromPosition = new NotationFromPosition();
                notationFromPosition.NotationId = notationId;
                notationFromPosition.PositionId = position.Id;
                // The cast throws when the current move is not a MoveDataEx; that exception leaves
                // InsertPosition and then add_inner.
                notationFromPosition.Number = ((ShogiLib.MoveDataEx)notation.MoveCurrent).Number;
                // InsertOrReplace replaces a row with the same primary key instead of failing,
                // which matters when a duplicate game's positions are written again.
                connection.InsertOrReplace(notationFromPosition);
            } while (notation.Next(1));
        }

        /// <summary>
        /// データベースにタグデータを登録する
        /// </summary>
        /// <param name="key">タグ名</param>
        /// <param name="type">タグ種別</param>
        public TagData InsertTagData(string key, ShogiExplorer.Domain.TagType type)
        {
            // Always inserts a new row; callers look up an existing one first through
            // TagDataFromKey.
            TagData info = new TagData();
            info.Text = key;
            info.Type = (int)type;

            connection.Insert(info);
            return info;
        }

        /// <summary>
        /// データベースにタグデータを登録する
        /// </summary>
        /// <param name="record">棋譜レコード</param>
        /// <param name="name">タグ名</param>
        public void InsertTagMap(Notation record, string name, ShogiExplorer.Domain.TagType type, int playerId)
        {
            // Finds or creates the tag by text and type, then links it to the game with the given
            // player Id.
            var info = TagDataFromKey(name, type);
            if (info == null)
            {
                info = InsertTagData(name, type);
            }

            TagMap map = new TagMap();
            map.NotationId = record.Id;
            map.PlayerId = playerId;
            map.TagId = info.Id;

            connection.Insert(map);
        }

        /// <summary>
        /// General strategies get PlayerId -1, while side-specific tags carry that side's player
        /// Id, which the tag conditions in searchParamToQuery compare against the black and white
        /// player Ids.
        /// </summary>
        public void InsertTag(Notation record, ClassificationData data)
        {
            foreach (var s in data.Strategy)
            {
                InsertTagMap(record, s, ShogiExplorer.Domain.TagType.Strategy, -1);
            }

            // 先手があったらいれておく
            if (string.IsNullOrEmpty(data.BlackOpening) == false)
            {
                InsertTagMap(record, data.BlackOpening, ShogiExplorer.Domain.TagType.Opening, record.BlackPlayerId);
            }

            // 後手があったらいれておく
            if (string.IsNullOrEmpty(data.WhiteOpening) == false)
            {
                InsertTagMap(record, data.WhiteOpening, ShogiExplorer.Domain.TagType.Opening, record.WhitePlayerId);
            }

            // 積極的にいれておく
            foreach (var s in data.BlackStrategy)
            {
                InsertTagMap(record, s, ShogiExplorer.Domain.TagType.Strategy, record.BlackPlayerId);
            }

            foreach (var s in data.WhiteStrategy)
            {
                InsertTagMap(record, s, ShogiExplorer.Domain.TagType.Strategy, record.WhitePlayerId);
            }

            foreach (var s in data.BlackCastle)
            {
                InsertTagMap(record, s, ShogiExplorer.Domain.TagType.Castle, record.BlackPlayerId);
            }

            foreach (var s in data.WhiteCastle)
            {
                InsertTagMap(record, s, ShogiExplorer.Domain.TagType.Castle, record.WhitePlayerId);
            }
        }

        public void UpdateMetaData()
        {
            if (connection == null) { return; }
            // sqlite-net updates by primary key, so this rewrites the single metadata row keyed by
            // MetaId.
            connection.Update(this.metaData);
        }

        #region 独自追加
        /// <summary>
        /// 局面検索
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public IEnumerable<Position> QueryPosition(long key)
        {
            // Open returns at once when a connection already exists, so the query then runs
            // against the database already open; otherwise this fixed file name is resolved
            // against the working directory.
            Open("bbb.kdb");
            var positions = connection.Query<Position>("SELECT * FROM Position WHERE PositionKey = ?", key);
            return positions;
        }

        public long NotationCount()
        {
            // -1 signals that no database is open; the other count methods assume an open
            // connection.
            if (connection == null) { return -1; }

            return connection.ExecuteScalar<long>("SELECT count(*) FROM Notation");
        }

        public int PositionCount()
        {
            return connection.ExecuteScalar<int>("SELECT count(*) FROM Position");
        }

        public int NotationFromPositionCount()
        {
            return connection.ExecuteScalar<int>("SELECT count(*) FROM NotationFromPosition");
        }

        #endregion
        /// <summary>
        /// The workers call these through posted delegates, so handlers run in the captured
        /// context; nothing happens when no handler is attached.
        /// </summary>
        private void OnSelectCallback(KifuBaseSelectEventArgs arg)
        {
            if (SelectCallback != null)
            {
                SelectCallback(this, arg);
            }
        }

        private void OnAddCallback(KifuBaseEventArgs arg)
        {
            if (AddCallback != null)
            {
                AddCallback(this, arg);
            }
        }

        private void OnRemoveCallback(KifuBaseEventArgs arg)
        {
            if (RemoveCallback != null)
            {
                RemoveCallback(this, arg);
            }
        }

        private void OnExportCallback(KifuBaseEventArgs arg)
        {
            if (ExportCallback != null)
            {
                ExportCallback(this, arg);
            }
        }

        /// <summary>
        /// Bundles the folder and the list because ParameterizedThreadStart passes exactly one
        /// object to export_thread.
        /// </summary>
        internal class ExportParam
        {
            public ExportParam(string folder, IReadOnlyList<IKifuData> data)
            {
                this.Folder = folder;
                this.Data = data;
            }

            public string Folder { get; set; }

            public IReadOnlyList<IKifuData> Data { get; set; }
        }

        /// <summary>
        /// ソートパラメータからクエリ取得
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static string Order(KifuBaseSortParam param)
        {
            // Example: type Date with Descending gives "ORDER BY Date DESC"; the enum name must
            // match a column of the select_query result.
            return string.Format("ORDER BY {0} {1}", SortTypeToString(param.Type), SortOrderToString(param.Order));
        }

        /// <summary>
        /// ソートオーダーから文字列コード取得
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        public static string SortOrderToString(KifuBaseSortOrder order)
        {
            // Any order other than Ascending becomes DESC.
            return order == KifuBaseSortOrder.Ascending ? "ASC" : "DESC";
        }

        /// <summary>
        /// ソートタイプから文字列コード取得
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string SortTypeToString(KifuBaseSortType type)
        {
            return type.ToString();
        }

        /// <summary>
        /// 分類
        /// </summary>
        /// <param name="usi"></param>
        /// <returns></returns>
        private ClassificationData Classifying(string usi)
        {
            // The classifier data is loaded once per instance, so UserDataFolder must be set
            // before the first game is added.
            if (this.classify == null)
            {
                this.classify = new ShogiClassify();
                this.classify.LoadData(string.Empty, UserDataFolder);
            }
            return this.classify.Classifying(usi);
        }

        /// <summary>
        /// ユーザーデータフォルダ設定/取得
        /// </summary>
        public static string UserDataFolder { get; set; } = string.Empty;
    }
}
