/*
 * Presents the shogi game-record files of one folder as a list of KifuData entries, reaching the
 * files through an IFolderAccess. Open or Create must run first and moves the state from NONE to
 * IDLE. An optional protobuf cache of entry metadata lets Open skip a full scan and only reconcile
 * the list against the folder. Add, remove, export and select-all each require IDLE, switch the
 * state and run on one worker thread. That thread reports progress by posting to the
 * synchronization context captured at construction, and its final post normally returns the state
 * to IDLE.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

using Classify;

using ShogiLib;
using ShogiExplorer.Domain;

using ProtoBuf;

namespace ShogiExplorer.Data.Database
{
    /// <summary>
    /// 指定したフォルダの棋譜ファイルを提供する◇
    /// </summary>
    public class FolderBase : ICacheBase
    {
        /// <summary>
        /// Half a second in ticks: 0.5 × 10,000,000 = 5,000,000, compared against differences of
        /// DateTime.Now.Ticks in select_tread.
        /// </summary>
        private const int NotifyTime = (int)(0.5f * TimeSpan.TicksPerSecond);
        /// <summary>
        /// select_tread also notifies once more than this many entries have been processed since
        /// the last notification, whichever limit trips first.
        /// </summary>
        private const int NotifyCount = 500;
        /// <summary>
        /// Set on the caller's thread by Cancel and Dispose and polled by the worker loops and by
        /// the posted progress callbacks, which skip their work once it is set.
        /// </summary>
        protected bool is_cancel = false;
        protected string filepath = null;
        /// <summary>
        /// Next value for KifuData.No; every new entry takes it and increments it, so numbers are
        /// not reused after removals within an open session.
        /// </summary>
        protected int dataCount = 0;
        /// <summary>
        /// Only one worker is tracked; the IDLE checks in each starter keep a second one from
        /// launching while one runs.
        /// </summary>
        private Thread workder_tread = null;
        protected IFolderAccess folderAccess = null;
        /// <summary>
        /// Percentage from 0 to 100, written by the worker thread and read through Progress.
        /// </summary>
        protected int progress = 0;
        protected KifuBaseState state = KifuBaseState.NONE;
        /// <summary>
        /// Becomes true only when a select-all pass finishes uncancelled; Refresh clears it so the
        /// next SelectAll reloads changed entries.
        /// </summary>
        protected bool selectallFlag = false;
        protected List<KifuData> kifuDataList = new List<KifuData>();
        /// <summary>
        /// Built on first use by Classifying and reused afterwards.
        /// </summary>
        private ShogiClassify classify = null;
        /// <summary>
        /// Captured when the instance is constructed, so the object belongs on the thread that is
        /// to receive the posted callbacks and list updates.
        /// </summary>
        private SynchronizationContext syncContext = SynchronizationContext.Current;

        /// <summary>
        /// Passed to the classifier when it is first built, so it must be set before the first
        /// entry is classified.
        /// </summary>
        public static string UserDataFolder { get; set; } = string.Empty;

        /// <summary>
        /// キャッシュを使うかどうか
        /// </summary>
        public bool UseCache { get; set; } = true;

        /// <summary>
        /// Only stores the access object; nothing is read until Open or Create.
        /// </summary>
        public FolderBase(IFolderAccess access)
        {
            state = KifuBaseState.NONE;
            folderAccess = access;
        }

        /// <summary>
        /// データの状態
        /// </summary>
        public KifuBaseState State { get { return state; } }

        /// <summary>
        /// 読み取り専用かどうか
        /// </summary>
        public bool IsReadOnly { get { return folderAccess.IsReadOnly; } set { throw new NotSupportedException(); } }

        /// <summary>
        /// データ
        /// </summary>
        public IReadOnlyList<IKifuData> Data { get { return kifuDataList; } }

        /// <summary>
        /// 進捗
        /// </summary>
        public int Progress { get { if (!state.IsProcessing()) return 100; return progress; } }

        /// <summary>
        /// ファイルパス(フォルダ名)
        /// </summary>
        public string FilePath { get { return filepath;} }

        /// <summary>
        /// mark管理できるか
        /// </summary>
        /// <returns></returns>
        public bool CanMark { get { return false; } }

        /// <summary>
        /// 全データ取得したかどうか
        /// </summary>
        public bool Acquired { get { return selectallFlag; } }

        public bool IsSearch { get { return false; } }

        /// <summary>
        /// 追加時コールバック
        /// </summary>
        public event EventHandler<KifuBaseEventArgs> AddCallback;

        /// <summary>
        /// 削除時コールバック
        /// </summary>
        public event EventHandler<KifuBaseEventArgs> RemoveCallback;

        /// <summary>
        /// 選択時コールバック
        /// </summary>
        public event EventHandler<KifuBaseSelectEventArgs> SelectCallback;

        /// <summary>
        /// エクスポート時コールバック
        /// </summary>
        public event EventHandler<KifuBaseEventArgs> ExportCallback;

        /// <summary>
        /// キャッシュファイル名
        /// </summary>
        public string CacheFileName { get { return folderAccess.GetCacheFileName(filepath); } }

        /// <summary>
        /// キャッシュを使う最低件数
        /// </summary>
        public int MinCacheCount { get { return 100; } }

        /// <summary>
        /// The answer comes from the folder access alone; the entry passed in is not examined.
        /// </summary>
        public bool CanDirectOpen(IKifuData data)
        {
            return folderAccess.CanDirectOpen;
        }

        /// <summary>
        /// 新規作成
        /// </summary>
        /// <param name="filename"></param>
        public void Create(string filename)
        {
            // Works only on a fresh or closed instance; a call in any other state is ignored
            // silently.
            if (state != KifuBaseState.NONE)
                return;

            filepath = filename;
            kifuDataList.Clear();
            dataCount = 0;

            // A failure in folderAccess.Create leaves the state at NONE, and no exception reaches
            // the caller.
            try
            {
                folderAccess.Create(filename);
                state = KifuBaseState.IDLE;
            }
            catch
            {
                state = KifuBaseState.NONE;
            }
        }

        /// <summary>
        /// ファイル取得
        /// </summary>
        /// <param name="path"></param>
        public void Open(string path)
        {
            if (state != KifuBaseState.NONE)
                return;

            filepath = path;

            dataCount = 0;
            kifuDataList.Clear();

            try
            {
                // Any exception from here on, including one from the folder scan, is swallowed and
                // leaves the state at NONE.
                folderAccess.Open(path);

                // キャッシュデータがあるか?
                if (UseCache)
                {
                    // Null means the cache file is missing, unreadable or of another version; the
                    // list then stays empty and the folder is scanned fully below.
                    var data = LoadCache();

                    if (data != null)
                        kifuDataList = data;
                }


                // A non-empty cache is the starting point and is reconciled with the folder; an
                // empty cache is treated like no cache at all.
                if (kifuDataList.Count != 0)
                {
                    // New files are numbered after the cached ones.
                    dataCount = kifuDataList.Max(x => x.No) + 1;
                    // With cached numbers 0, 3 and 7, dataCount is 8 here, so files that
                    // reGetFiles finds new get 8, 9 and so on. reGetFiles drops vanished files,
                    // appends new ones and marks changed ones for reload.
                    reGetFiles();
                }
                else
                {
                    // Entries start unloaded with only a name and a date; their game data is read
                    // later by SelectAll. reGetFiles uses the same extension pattern.
                    foreach (var info in folderAccess.GetFiles("*.kif;*.kifu;*.ki2;*.ki2u;*.csa"))
                    {
                        kifuDataList.Add(new KifuData(dataCount++, info.Filename, info.Date));
                    }
                }

                state = KifuBaseState.IDLE;
            }
            catch
            {
                state = KifuBaseState.NONE;
            }
        }

        /// <summary>
        /// ファイルを開く
        /// </summary>
        /// <param name="fileItem"></param>
        public void Open(IFileSystemItem fileItem)
        {
            // The item's ParsingName is used as the folder path.
            Open(fileItem.ParsingName);
        }

        /// <summary>
        /// 閉じる
        /// </summary>
        public void Close()
        {
            // Closing an instance that was never opened does nothing.
            if (state != KifuBaseState.NONE)
            {
                Dispose();
            }
        }

        /// <summary>
        /// ソートパラメータ設定(非対応)
        /// </summary>
        /// <param name="param"></param>
        public void SetSortParam(KifuBaseSortParam param)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// ソート(非対応)
        /// </summary>
        /// <param name="sort"></param>
        /// <returns></returns>
        public IReadOnlyList<IKifuData> Sort(KifuBaseSortParam sort) { throw new NotSupportedException(); }

        /// <summary>
        /// 追加
        /// </summary>
        /// <param name="filename">ファイル名</param>
        public void Add(string filename)
        {
            // The file enters the folder first; the metadata below is read from the source path
            // given, not from the folder's copy.
            folderAccess.AddEntry(filename);

            // 新しくリストに追加
            ShogiLib.SNotation notation = new ShogiLib.SNotation();
            // Only the bare file name is stored in the entry.
            KifuData kifu = new KifuData(dataCount++, Path.GetFileName(filename));
            try
            {
                // A load failure is ignored, so SetInfo and classification run on whatever the
                // notation holds, possibly an empty game, and the entry is still added.
                KifuLoader.Load(notation, filename, true);
            }
            catch { }

            // SetInfo marks the entry Loaded, so SelectAll will not read this file again unless
            // reGetFiles sees its date change.
            kifu.SetInfo(notation);

            var tags = Classifying(Sfen.NotationToString(notation));
            kifu.SetTags(tags);

            // There is no state check here. This overload runs both when called directly and from
            // add_thread, so it appends to kifuDataList from the worker thread as well.
            kifuDataList.Add(kifu);
        }

        /// <summary>
        /// 追加
        /// </summary>
        /// <param name="files">ファイルのリスト</param>
        public void Add(IList<string> files)
        {
            // Ignored unless IDLE.
            if (state != KifuBaseState.IDLE)
                return;

            progress = 0;
            is_cancel = false;
            state = KifuBaseState.ADD;

            // The caller's list is copied, so later changes to it do not reach the worker.
            List<string> files_ = new List<string>(files);
            workder_tread = new Thread(add_thread);
            workder_tread.Start(files_);
        }

        /// <summary>
        /// フォルダ下のファイルを追加
        /// </summary>
        /// <param name="folder">フォルダ名</param>
        public void AddFromFolder(string folder)
        {
            if (state != KifuBaseState.IDLE)
                return;

            progress = 0;
            is_cancel = false;

            var list = new List<string>();
            var exts = KifuBaseExts.KifuExtArray;
            // Only the top level of the folder is scanned, and the path is lowercased for the
            // extension test, so upper-case extensions match too.
            foreach (string f in Directory.GetFiles(folder))
            {
                if (exts.Any(f.ToLower().EndsWith))
                {
                    list.Add(f);
                }
            }

            // The state changes only after the scan, so an exception from Directory.GetFiles
            // reaches the caller with the state still IDLE.
            state = KifuBaseState.ADD;
            workder_tread = new Thread(add_thread);
            workder_tread.Start(list);
        }

        /// <summary>
        /// 削除
        /// </summary>
        /// <param name="no">棋譜番号</param>
        public void Remove(int no)
        {
            // no is matched against KifuData.No rather than used as a list index, unlike
            // Load(notation, int) and Export(string, int).
            var i = kifuDataList.FindIndex(x => x.No == no);
            if (i >= 0)
            {
                // The file is removed before the list entry; if RemoveEntry throws, the entry
                // stays.
                folderAccess.RemoveEntry(kifuDataList[i].FileName);
                kifuDataList.RemoveAt(i);
            }
        }

        /// <summary>
        /// 削除
        /// </summary>
        /// <param name="filename">ファイル名</param>
        public void Remove(string filename)
        {
            folderAccess.RemoveEntry(filename);
            // Every entry with that name is dropped; no match is not an error.
            kifuDataList.RemoveAll(x => x.FileName == filename);
        }

        /// <summary>
        /// 削除
        /// </summary>
        /// <param name="kifuData"></param>
        public void Remove(IKifuData kifuData)
        {
            Remove(kifuData.FileName);
        }

        /// <summary>
        /// 削除
        /// </summary>
        /// <param name="data">棋譜データリスト</param>
        public void Remove(IEnumerable<IKifuData> data)
        {
            if (state != KifuBaseState.IDLE)
                return;

            progress = 0;
            is_cancel = false;
            state = KifuBaseState.REMOVE;

            // The sequence is snapshotted before the worker starts, so the worker never enumerates
            // the caller's sequence.
            List<IKifuData> list = new List<IKifuData>();
            list.AddRange(data);
            workder_tread = new Thread(remove_thread);
            workder_tread.Start(list);
        }

        /// <summary>
        /// 読み込む
        /// </summary>
        /// <param name="notation"></param>
        /// <param name="no"></param>
        public void Load(ShogiLib.SNotation notation, int no, bool quick = false)
        {
            // Here no is a position in kifuDataList, not a KifuData.No; an out-of-range value
            // throws ArgumentOutOfRangeException.
            Load(notation, kifuDataList[no].FileName, quick);
        }

        /// <summary>
        /// 読み込む
        /// </summary>
        /// <param name="kifu"></param>
        /// <param name="filename"></param>
        public void Load(ShogiLib.SNotation notation, string filename, bool quick = false)
        {
            // The entry stream is disposed after loading. Parse errors are swallowed and leave the
            // notation as the loader left it, but a failure to open the entry propagates.
            using (var stream = folderAccess.OpenEntry(filename))
            {
                try
                {
                    KifuLoader.Load(notation, stream, filename, quick);
                }
                catch { }
            }
        }

        /// <summary>
        /// 読み込む
        /// </summary>
        /// <param name="notation"></param>
        /// <param name="index"></param>
        public void Load(ShogiLib.SNotation notation, IKifuData kifuData, bool quick = false)
        {
            Load(notation, kifuData.FileName, quick);
        }
        
        /// <summary>
        /// 読み込む
        /// </summary>
        /// <param name="kifuData">棋譜データ</param>
        /// <returns>テキストデータ</returns>
        public string Load(IKifuData kifuData)
        {
            // Stays empty when the text cannot be parsed; a failure to open the entry still
            // throws.
            var text = string.Empty;

            var filename = kifuData.FileName;
            using (var stream = folderAccess.OpenEntry(filename))
            {
                try
                {
                    text = KifuLoader.Load(stream, filename);
                }
                catch { }
            }

            return text;
        }

        /// <summary>
        /// 修正がかかっていたら読み直す
        /// </summary>
        /// <param name="notation"></param>
        /// <param name="kifudata"></param>
        private bool LoadModify(ShogiLib.SNotation notation, KifuData kifudata)
        {
            var modify = false;
            // Only entries not yet loaded are read. True tells select_tread that the notation was
            // filled, possibly empty after a swallowed error, and must be copied into the entry.
            if (!kifudata.Loaded)
            {
                using (var stream = folderAccess.OpenEntry(kifudata.FileName))
                {
                    try
                    {
                        KifuLoader.Load(notation, stream, kifudata.FileName, true);
                    }
                    catch { }
                }
                modify = true;
            }

            return modify;
        }

        /// <summary>
        /// エクスポート
        /// </summary>
        /// <param name="destfilename"></param>
        /// <param name="no"></param>
        public void Export(string destfilename, int no)
        {
            // no is a list position here, as in Load.
            Export(destfilename, kifuDataList[no].FileName);
        }

        /// <summary>
        /// エクスポート
        /// </summary>
        /// <param name="destfilename"></param>
        /// <param name="srcfilename"></param>
        public void Export(string destfilename, string srcfilename)
        {
            folderAccess.Export(destfilename, srcfilename);
        }

        /// <summary>
        /// エクスポート
        /// </summary>
        /// <param name="destfilename"></param>
        /// <param name="srcfilename"></param>
        public void Export(string destfilename, IKifuData kifudata)
        {
            Export(destfilename, kifudata.FileName);
        }

        /// <summary>
        /// エクスポート
        /// </summary>
        /// <param name="destfilename"></param>
        /// <param name="srcfilename"></param>
        public void Export(string folder, IEnumerable<IKifuData> data)
        {
            // Ignored unless IDLE; the sequence is copied below before the worker starts.
            if (state != KifuBaseState.IDLE)
                return;

            progress = 0;
            is_cancel = false;
            state = KifuBaseState.EXPORT;

            List<IKifuData> list = new List<IKifuData>();
            list.AddRange(data);
            ExportParam param = new ExportParam(folder, list);
            workder_tread = new Thread(export_thread);
            workder_tread.Start(param);
        }

        /// <summary>
        /// すべてエクスポート
        /// </summary>
        /// <param name="folder"></param>
        public void ExportAll(string folder)
        {
            if (state != KifuBaseState.IDLE)
                return;

            progress = 0;
            is_cancel = false;
            state = KifuBaseState.EXPORT;

            // The live kifuDataList is handed over rather than a copy, so the worker enumerates
            // the same list instance.
            ExportParam param = new ExportParam(folder, kifuDataList);
            workder_tread = new Thread(export_thread);
            workder_tread.Start(param);
        }

        /// <summary>
        /// 削除するマークをつける
        /// </summary>
        /// <param name="no"></param>
        public void Mark(IKifuData data, bool mark)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// プレーヤーリストを取得する
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IPlayerData> GetPlayers() { throw new NotSupportedException(); }

        /// <summary>
        /// タグリストを取得する
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ITagData> GetTags() { throw new NotSupportedException(); }

        /// <summary>
        /// 全取得
        /// </summary>
        /// <returns></returns>
        public IReadOnlyList<IKifuData> SelectAll()
        {
            // 全取得済みならそのまま返す
            if (selectallFlag)
                return kifuDataList;

            // While another operation runs, the list is returned as it is and nothing starts.
            if (state != KifuBaseState.IDLE)
                return kifuDataList;

            progress = 0;
            is_cancel = false;
            state = KifuBaseState.SELECT;
            // Returns at once; entries fill in asynchronously and SelectCallback reports which
            // index ranges changed.
            workder_tread = new Thread(select_tread);
            workder_tread.Start();

            return kifuDataList;
        }

        /// <summary>
        /// The parameters are not used: the whole list comes back in every state.
        /// </summary>
        public IReadOnlyList<IKifuData> Search(SearchParam param)
        {
            if (state != KifuBaseState.IDLE)
                return kifuDataList;

            return kifuDataList;
        }

        /// <summary>
        /// 処理をキャンセルする
        /// </summary>
        public void Cancel()
        {
            // With no worker there is nothing to stop, and the state is left unchanged.
            if (workder_tread != null)
            {
                is_cancel = true;
                // Blocks the caller until the worker loop sees the flag; queued progress callbacks
                // that check the flag stay silent.
                workder_tread.Join();
                workder_tread = null;

                if (state != KifuBaseState.NONE)
                {
                    // The add and select workers skip their completion post when cancelled, so the
                    // state is restored here instead.
                    state = KifuBaseState.IDLE;
                }
            }
        }

        /// <summary>
        /// データを再読み込みする
        /// </summary>
        public void Refresh()
        {
            if (state != KifuBaseState.IDLE)
                return;

            // Clearing the flag lets the next SelectAll re-read entries that reGetFiles marked as
            // modified or new.
            selectallFlag = false;

            // Runs synchronously on the caller's thread.
            reGetFiles();
        }

        /// <summary>
        /// リソース解放
        /// </summary>
        public void Dispose()
        {
            // The worker is stopped before the folder access is disposed, since the worker may
            // still be reading through it.
            if (workder_tread != null)
            {
                is_cancel = true;
                workder_tread.Join();
                workder_tread = null;
            }

            if (folderAccess != null)
            {
                folderAccess.Dispose();
                folderAccess = null;
            }

            state = KifuBaseState.NONE;
        }

        /// <summary>
        /// 選択
        /// </summary>
        private void select_tread()
        {
            // startNo and endNo bound the range reported by the next SelectCallback; noCounter is
            // the index being processed.
            int startNo = 0;
            int endNo = 0;
            int noCounter = 0;
            // The count is fixed at the start, so entries appended later are not visited in this
            // pass.
            int allCount = kifuDataList.Count;

            long notifyTicks = DateTime.Now.Ticks;

            while (!is_cancel && noCounter < allCount)
            {
                ShogiLib.SNotation notation = new ShogiLib.SNotation();
                try
                {
                    KifuData kifudata = kifuDataList[noCounter];
                    // The file is read here on the worker, but the entry is updated inside a post,
                    // so KifuData changes happen on the context thread.
                    if (LoadModify(notation, kifudata))
                    {
                        syncContext.Post((object state) =>
                        {
                            if (!is_cancel)
                            {
                                kifudata.SetInfo(notation);
                                var tags = Classifying(ShogiLib.Sfen.NotationToString(notation));
                                kifudata.SetTags(tags);
                            }
                        }, null);
                    }
                }
                catch
                {
                }

                endNo = endNo + 1;
                noCounter = noCounter + 1;

                // 進捗通知
                if (endNo - startNo > NotifyCount ||
                    DateTime.Now.Ticks - notifyTicks > NotifyTime)
                {
                    // With 2,000 entries loading quickly, the count limit trips when endNo −
                    // startNo reaches 501, after index 500. Progress is then 501 × 100 / 2000 =
                    // 25, the callback covers entries 0 to 500, and startNo becomes 501.
                    progress = noCounter * 100 / allCount;

                    KifuBaseSelectEventArgs arg = new KifuBaseSelectEventArgs(startNo, endNo - 1, progress);
                    syncContext.Post((object state) =>
                    {
                        if (!is_cancel)
                        {
                            OnSelectCallback(state as KifuBaseSelectEventArgs);
                        }
                    }, arg);

                    startNo = endNo;
                    notifyTicks = DateTime.Now.Ticks;
                }
            }

            // The cache is written from the worker after the loop, even after a cancel, and only
            // for lists of at least MinCacheCount (100) entries.
            if (UseCache && kifuDataList.Count >= MinCacheCount)
            {
                SaveCache();
            }

            // 処理終了
            syncContext.Post((object state) =>
            {
                // A cancelled pass never sets selectallFlag, so the next SelectAll starts over.
                // The final callback covers the entries since the last notification with progress
                // 100.
                if (!is_cancel)
                {
                    selectallFlag = true;
                    this.state = KifuBaseState.IDLE;
                    progress = 100;
                    OnSelectCallback(new KifuBaseSelectEventArgs(startNo, endNo - 1, 100));
                }
            }, null);
        }

        /// <summary>
        /// 棋譜加工スレッド
        /// </summary>
        /// <param name="param"></param>
        private void remove_thread(Object param)
        {
            List<IKifuData> files = (List<IKifuData>)param;
            int i = 0;
            int total = files.Count;
            int processed = 0;
            foreach (var kifu in files)
            {
                if (is_cancel)
                {
                    break;
                }

                try
                {
                    // The file is deleted on this worker thread, and the record is removed from
                    // kifuDataList on the UI thread.
                    folderAccess.RemoveEntry(kifu.FileName);
                    // The name is copied to a local so the posted lambda removes this item's entry
                    // after the loop has moved on.
                    var removeName = kifu.FileName;
                    syncContext.Post((object state) =>
                    {
                        kifuDataList.RemoveAll(x => x.FileName == removeName);
                    }, null);

                    // i is taken before it is incremented, so the first item reports 0 % and the
                    // last (n − 1) × 100 / n; the completion post reports 100.
                    progress = i * 100 / files.Count;

                    // Counts only items whose removal did not throw; failed items are skipped
                    // silently.
                    processed++;

                    var arg = new KifuBaseEventArgs(progress, i, total);
                    syncContext.Post((object state) =>
                    {
                        if (!is_cancel)
                        {
                            OnRemoveCallback(state as KifuBaseEventArgs);
                        }
                    }, arg);
                }
                catch { }

                ++i;
            }

            // キャッシュデータの保存
            if (UseCache && kifuDataList.Count >= MinCacheCount)
            {
                SaveCache();
            }

            // 処理終了
            syncContext.Post((object state) =>
            {
                // Unlike the add and select workers, this completion also runs after a cancel. It
                // is skipped only when Dispose has set NONE, and it reports how many of total were
                // removed.
                if (this.state == KifuBaseState.NONE)
                    return;
                this.state = KifuBaseState.IDLE;
                progress = 100;

                OnRemoveCallback(new KifuBaseEventArgs(progress, processed, total));
            }, null);
        }

        /// <summary>
        /// 棋譜加工スレッド
        /// </summary>
        /// <param name="param"></param>
        private void add_thread(Object param)
        {
            IList<string> files = (IList<string>)param;
            int i = 0;
            int total = files.Count;
            foreach (var file in files)
            {
                if (is_cancel)
                {
                    break;
                }

                try
                {
                    // Each file goes through Add(string): it is copied into the folder, parsed,
                    // classified and appended. A throw skips that file without ending the loop.
                    Add(file);


                    progress = i * 100 / total;

                    var arg = new KifuBaseEventArgs(progress, i, total);
                    syncContext.Post((object state) =>
                    {
                        if (!is_cancel)
                        {
                            OnAddCallback(state as KifuBaseEventArgs);
                        }
                    }, arg);
                }
                catch { }

                ++i;
            }

            // キャッシュデータの保存
            if (UseCache && kifuDataList.Count >= MinCacheCount)
            {
                SaveCache();
            }

            // 処理終了
            syncContext.Post((object state) =>
            {
                // After a cancel nothing is reported here, and Cancel restores IDLE itself. The
                // final event carries only the progress value.
                if (!is_cancel)
                {
                    this.state = KifuBaseState.IDLE;
                    progress = 100;
                    OnAddCallback(new KifuBaseEventArgs(progress));
                }
            }, null);
        }

        /// <summary>
        /// 棋譜加工スレッド
        /// </summary>
        /// <param name="param"></param>
        private void export_thread(Object param)
        {
            ExportParam info = (ExportParam)param;

            int i = 0;
            int total = info.Data.Count;
            int processed = 0;
            foreach (var kifu in info.Data)
            {
                if (is_cancel)
                {
                    break;
                }

                try
                {
                    // Only the source's file name is kept: with folder "out" and an entry named
                    // "sub\game.kif" on Windows, the copy goes to "out\game.kif".
                    Export(info.Folder + Path.DirectorySeparatorChar + Path.GetFileName(kifu.FileName), kifu.FileName);

                    progress = i * 100 / total;

                    var arg = new KifuBaseEventArgs(progress, i, total);

                    processed++;

                    syncContext.Post((object state) =>
                    {
                        if (!is_cancel)
                        {
                            OnExportCallback(state as KifuBaseEventArgs);
                        }
                    }, arg);
                }
                catch { }

                ++i;
            }

            // 処理終了
            syncContext.Post((object state) =>
            {
                // As in remove_thread, this runs even after a cancel unless Dispose has set NONE,
                // and it reports processed out of total.
                if (this.state == KifuBaseState.NONE)
                    return;
                this.state = KifuBaseState.IDLE;
                progress = 100;

                OnExportCallback(new KifuBaseEventArgs(progress, processed, total));
            }, null);
        }

        /// <summary>
        /// ファイルを再取得する
        /// </summary>
        private void reGetFiles()
        {
            try
            {
                // Maps each known file name to its list index; a name listed twice keeps its last
                // index.
                Dictionary<string, int> map = new Dictionary<string, int>();

                for (int i = 0; i < kifuDataList.Count; ++i)
                {
                    // Every entry starts marked for removal and is unmarked only when the folder
                    // still has its file.
                    kifuDataList[i].RemoveMarker = true;
                    map[kifuDataList[i].FileName] = i;
                }

                foreach (var info in folderAccess.GetFiles("*.kif;*.kifu;*.ki2;*.ki2u;*.csa"))
                {
                    KifuData kifudata = null;
                    if (map.TryGetValue(info.Filename, out int index))
                    {
                        kifudata = kifuDataList[index];
                    }

                    if (kifudata == null)
                    {
                        // A new file gets the next number and a default ModifyDate, and it starts
                        // unloaded.
                        kifuDataList.Add(new KifuData(dataCount++, info.Filename));
                    }
                    else
                    {
                        kifudata.RemoveMarker = false;
                        // A changed date clears Loaded, so the next SelectAll re-reads that file.
                        if (!info.Date.Equals(kifudata.ModifyDate))
                        {
                            kifudata.Loaded = false;
                            kifudata.ModifyDate = info.Date;
                        }
                    }
                }

                //削除するものを削る
                kifuDataList.RemoveAll(x => x.RemoveMarker);
            }
            catch { }
        }

        /// <summary>
        /// 分類要求
        /// </summary>
        /// <param name="usi"></param>
        /// <returns></returns>
        private ClassificationData Classifying(string usi)
        {
            // The classifier is created once, on the first call; LoadData is given UserDataFolder.
            if (classify == null)
            {
                ShogiClassify sc = new ShogiClassify();
                sc.LoadData(string.Empty, UserDataFolder);
                classify = sc;
            }

            // The input is the string form from Sfen.NotationToString.
            return classify.Classifying(usi);
        }

        /// <summary>
        /// キャッシュ保存
        /// </summary>
        void SaveCache()
        {
            try
            {
                // Write errors are ignored; a missing cache only means Open scans the folder in
                // full.
                var data = new KifuDataList(kifuDataList);
                data.Save(CacheFileName);
            }
            catch { }
            return;
        }

        /// <summary>
        /// キャッシュ読み込み
        /// </summary>
        /// <returns></returns>
        List<KifuData> LoadCache()
        {
            try
            {
                if (!File.Exists(CacheFileName))
                {
                    return null;
                }

                // KifuDataList.Load returns null on a version mismatch and throws on unreadable
                // files; both cases lead to null here.
                var data = KifuDataList.Load(CacheFileName);
                if (data != null)
                {
                    return data.Data;
                }
            }
            catch { }
            return null;
        }

        /// <summary>
        /// select時のcallback
        /// </summary>
        /// <param name="arg"></param>
        private void OnSelectCallback(KifuBaseSelectEventArgs arg)
        {
            // Runs on whichever thread calls it; the workers call these helpers only from inside
            // syncContext posts.
            if (SelectCallback != null)
            {
                SelectCallback.Invoke(this, arg);
            }
        }

        /// <summary>
        /// Add時のcallback
        /// </summary>
        /// <param name="arg"></param>
        private void OnAddCallback(KifuBaseEventArgs arg)
        {
            if (AddCallback != null)
            {
                AddCallback.Invoke(this, arg);
            }
        }

        /// <summary>
        /// Remove時のcallback
        /// </summary>
        /// <param name="arg"></param>
        private void OnRemoveCallback(KifuBaseEventArgs arg)
        {
            if (RemoveCallback != null)
            {
                RemoveCallback.Invoke(this, arg);
            }
        }

        /// <summary>
        /// export時のcallback
        /// </summary>
        /// <param name="arg"></param>
        private void OnExportCallback(KifuBaseEventArgs arg)
        {
            if (ExportCallback != null)
            {
                ExportCallback.Invoke(this, arg);
            }
        }

        /// <summary>
        /// ベンチ用
        /// </summary>
        public static void Bench(string path)
        {
            // Opens and at once closes a folder through a FolderAccess, exercising the scan or
            // cache load in Open.
            IKifuBase kifuBase = new FolderBase(new FolderAccess());
            kifuBase.Open(path);
            kifuBase.Close();
        }

        /// <summary>
        /// エクスポートの情報
        /// </summary>
        internal class ExportParam
        {
            /// <summary>
            /// Bundles the destination folder and the entry list into the single object that
            /// Thread.Start accepts.
            /// </summary>
            public ExportParam(string folder, IReadOnlyList<IKifuData> data)
            {
                Folder = folder;
                Data = data;
            }

            public string Folder { get; set; }
            public IReadOnlyList<IKifuData> Data { get; set; }
        }
    }
}
