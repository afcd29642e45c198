/*
 * Wraps a shared kifu cache store (ICacheBase) as an IKifuBase. It forwards open, add, remove,
 * load, export and mark calls to that store and keeps its own sorted or filtered view of the
 * records. Most forwarding calls do nothing while State is not IDLE, and State reports this
 * wrapper's own state first, so a running search blocks them. A search takes one of two paths.
 * When the store already holds every record, a worker thread scans the store's full list.
 * Otherwise each batch the store reports through SelectCallback is filtered as it arrives. Both
 * paths fill dataList and raise the select event again. Data returns the store's list directly
 * until a sort type or a search is set, and dataList after that; the store's events are subscribed
 * in the constructor and raised again from this object.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;

using ShogiLib;
using Classify;

using ShogiExplorer.Domain;

namespace ShogiExplorer.Data.Database
{
    /// <summary>
    /// Implements IDisposable so that Dispose can stop a running search thread before it closes the
    /// store.
    /// </summary>
    public class CacheDB : IKifuBase, IDisposable
    {
        /// <summary>
        /// Time limit between progress posts, in DateTime ticks of 100 ns: 5,000,000 ticks is half
        /// a second. Once this much time has passed since the last post, the batch is posted even
        /// if it holds few matches.
        /// </summary>
        const int NotifyTime = 5000000;
        /// <summary>
        /// Match count that triggers a post. The test is strictly greater, so a batch is posted
        /// when it reaches 501 records.
        /// </summary>
        const int NotifyCount = 500;

        /// <summary>
        /// The shared store that every call is forwarded to. Its Data list is the source that
        /// searches and sorts read from.
        /// </summary>
        ICacheBase kifuBase = null;
        /// <summary>
        /// When set, Close hands the store to this owner instead of disposing it.
        /// </summary>
        IDatabaseManager owner = null;
        /// <summary>
        /// Current sort. A Type of None together with a null searchParam lets Data return the
        /// store's list unchanged.
        /// </summary>
        KifuBaseSortParam sortParam;
        /// <summary>
        /// Active search filter. Null means no search; the Add methods and SelectAll reset it to
        /// null.
        /// </summary>
        SearchParam searchParam = null;
        /// <summary>
        /// Position condition derived from searchParam in Search and reused for every record
        /// checked by position.
        /// </summary>
        PositionSearchParam posSearchParam = null;

        /// <summary>
        /// The view that Data returns whenever sorting or searching is active. The worker thread
        /// never writes to it directly: its matches are appended through posts to syncContext.
        /// </summary>
        List<IKifuData> dataList = new List<IKifuData>();

        /// <summary>
        /// The search worker. Dispose joins it after setting is_cancel.
        /// </summary>
        Thread workder_tread = null;
        /// <summary>
        /// Set by Dispose to stop the worker. The worker checks it after each record, and the
        /// posted callbacks check it before touching dataList.
        /// </summary>
        protected bool is_cancel = false;
        /// <summary>
        /// Percentage that Progress reports while this wrapper's own state is not IDLE.
        /// </summary>
        protected int progress = 0;
        /// <summary>
        /// This wrapper's own state: SELECT while a worker search runs, NONE after Dispose, and
        /// IDLE otherwise.
        /// </summary>
        protected KifuBaseState state = KifuBaseState.IDLE;

        /// <summary>
        /// Captured when the object is constructed, and the worker posts its results here. The
        /// object must therefore be created on a thread where SynchronizationContext.Current is
        /// set, such as a UI thread, for those posts to work.
        /// </summary>
        SynchronizationContext syncContext = SynchronizationContext.Current;

        public CacheDB(IDatabaseManager owner, ICacheBase kifubase)
        {
            this.owner = owner;

            this.kifuBase = kifubase;
            // The store's four events are relayed through this object, so subscribers see this
            // wrapper as the sender and the select handler can update dataList before passing the
            // event on.
            this.kifuBase.AddCallback += KifuBase_AddCallback;
            this.kifuBase.SelectCallback += KifuBase_SelectCallback;
            this.kifuBase.RemoveCallback += KifuBase_RemoveCallback;
            this.kifuBase.ExportCallback += KifuBase_ExportCallback;
        }
        /// <summary>
        /// 状態を取得する
        /// </summary>
        public KifuBaseState State
        {
            get
            {
                // A running search takes precedence over the store's own state. Every IDLE check
                // in the forwarding methods stays blocked until the worker's final post resets
                // state.
                if (this.state != KifuBaseState.IDLE)
                {
                    return this.state;
                }
                return kifuBase.State;
            }
        }
        /// <summary>
        /// 追加、削除、出力をできなくする
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return kifuBase.IsReadOnly;
            }
        }
        /// <summary>
        /// 棋譜情報のリストを取得する
        /// </summary>
        public IReadOnlyList<IKifuData> Data
        {
            get
            {
                // With no sort and no search, the store's list is exactly the view, so no copy is
                // kept. Otherwise dataList is returned, and it may still be filling while a search
                // runs.
                if (sortParam.Type == KifuBaseSortType.None && searchParam == null)
                {
                    return kifuBase.Data;
                }
                return dataList;
            }
        }
        /// <summary>
        /// 棋譜ファイルパスを取得する
        /// </summary>
        public string FilePath
        {
            get { return kifuBase.FilePath; }
        }

        /// <summary>
        /// Markをサポートしているかどうかを調べる
        /// </summary>
        public bool CanMark
        {
            get
            {
                return kifuBase.CanMark;
            }
        }
        /// <summary>
        /// BLOBをキャッシュするかどうか
        /// </summary>
        public bool UseCache
        {
            get
            {
                return kifuBase.UseCache;
            }
            set
            {
                kifuBase.UseCache = value;
            }
        }
        /// <summary>
        /// 検索中かどうか
        /// </summary>
        public bool IsSearch
        {
            get
            {
                // True from Search until SelectAll or one of the Add methods clears the filter.
                return searchParam != null;
            }
        }

        /// <summary>
        /// データベースにデータを追加時のコールバック
        /// </summary>
        public event EventHandler<KifuBaseEventArgs> AddCallback;
        /// <summary>
        /// データベースから削除時のコールバック
        /// </summary>
        public event EventHandler<KifuBaseEventArgs> RemoveCallback;

        /// <summary>
        /// データベースのデータ取得時にコールバック
        /// </summary>
        public event EventHandler<KifuBaseSelectEventArgs> SelectCallback;

        /// <summary>
        /// データベースを出力のコールバック
        /// </summary>
        public event EventHandler<KifuBaseEventArgs> ExportCallback;

        /// <summary>
        /// 操作の進捗状況を取得する
        /// </summary>
        public int Progress
        {
            get
            {
                if (this.state != KifuBaseState.IDLE)
                {
                    return this.progress;
                }
                // When this wrapper runs no operation of its own, the store's progress is
                // reported. A missing store reads as complete, 100.
                return kifuBase?.Progress ?? 100;
            }
        }

        public bool CanDirectOpen(IKifuData data)
        {
            return kifuBase.CanDirectOpen(data);
        }
        /// <summary>
        /// データベースファイルを作成する
        /// </summary>
        /// <param name="filename">パス</param>
        public void Create(string filename)
        {
			kifuBase.Create(filename);
            // Resetting the wrapper's state lets State fall back to the store's state, including
            // after Dispose left it at NONE.
            this.state = KifuBaseState.IDLE;
        }
        /// <summary>
        /// データベースファイルを開く
        /// </summary>
        /// <param name="filename">開くファイル</param>
        public void Open(string filename)
        {
            // Requests are ignored rather than queued while a search of this wrapper is busy; the
            // shared store decides itself whether it still needs opening.
            if(this.state != KifuBaseState.IDLE)
            {
                return;
            }
			kifuBase.Open(filename);
            this.state = KifuBaseState.IDLE;
        }
        /// <summary>
        /// データベースファイルを開く
        /// </summary>
        /// <param name="fileItem">開くファイル</param>
        public void Open(IFileSystemItem fileItem)
        {
            if (this.state != KifuBaseState.IDLE)
            {
                return;
            }
            kifuBase.Open(fileItem);
            this.state = KifuBaseState.IDLE;
        }

        /// <summary>
        /// データベースを閉じる
        /// </summary>
        public void Close()
        {
            // With an owner, the event handlers are removed and the store is passed to
            // owner.Delete. The method then returns without calling Dispose, so this path neither
            // closes the store nor joins a worker.
            if(owner != null)
            {
                kifuBase.AddCallback -= KifuBase_AddCallback;
                kifuBase.SelectCallback -= KifuBase_SelectCallback;
                kifuBase.RemoveCallback -= KifuBase_RemoveCallback;
                kifuBase.ExportCallback -= KifuBase_ExportCallback;
                owner.Delete(kifuBase);

                return;
            }

            Dispose();
        }
        public void Dispose()
        {
            if (workder_tread != null)
            {
                // Setting is_cancel before Join lets the worker leave its loop after its current
                // record, and posts already queued then leave dataList alone. Join can still wait
                // for the whole filter and sort pass, because the LINQ ordering in Order reads
                // every record before the worker's first cancel check.
                is_cancel = true;
                workder_tread.Join();
                workder_tread = null;
            }

            this.kifuBase.Close();
            // NONE is not IDLE, so State now reports NONE and the guarded methods, Open included,
            // do nothing until Create resets the state.
            state = KifuBaseState.NONE;
        }
        /// <summary>
        /// ソート順をセットする
        /// </summary>
        /// <param name="param">ソートするパラメータ</param>
        public void SetSortParam(KifuBaseSortParam param)
        {
            // Only stores the sort. The view is reordered by the next Sort or SelectAll call, and
            // batches that arrive from the store are inserted in this order.
            this.sortParam = param;
        }

        /// <summary>
        /// 棋譜情報を追加する
        /// </summary>
        /// <param name="filename">追加する棋譜ファイルのパス</param>
        public void Add(string filename)
        {
            if(this.State != KifuBaseState.IDLE)
            {
                return;
            }

            // Dropping the filter makes IsSearch false, and records the store reports afterwards
            // enter the view without being filtered.
            searchParam = null;
            kifuBase.Add(filename);

            return;
        }
        /// <summary>
        /// 棋譜情報を複数追加する
        /// </summary>
        /// <param name="files">追加する棋譜ファイルのリスト</param>
        public void Add(IList<string> files)
        {
            if (this.State != KifuBaseState.IDLE)
            {
                return;
            }

            // As in the single-file Add, the search filter is cleared before the store starts
            // adding.
            searchParam = null;
            kifuBase.Add(files);
        }

        /// <summary>
        /// 指定のフォルダー以下の棋譜を追加する
        /// </summary>
        /// <param name="folder">フォルダー</param>
        public void AddFromFolder(string folder)
        {
            if (this.State != KifuBaseState.IDLE)
            {
                return;
            }

            searchParam = null;
            kifuBase.AddFromFolder(folder);
        }

        /// <summary>
        /// 棋譜情報を削除する
        /// </summary>
        /// <param name="no">棋譜情報の番号</param>
        public void Remove(int no)
        {
            if (this.State != KifuBaseState.IDLE)
            {
                return;
            }
            // Removal from dataList happens later, in KifuBase_RemoveCallback, once the store
            // reports that it is done.
            kifuBase.Remove(no);
        }
        /// <summary>
        /// 棋譜ファイルのパスで棋譜情報を削除する
        /// </summary>
        /// <param name="filename">棋譜ファイルのパス</param>
        public void Remove(string filename)
        {
            if (this.State != KifuBaseState.IDLE)
            {
                return;
            }
            kifuBase.Remove(filename);
        }
        public void Remove(IKifuData kifudata)
        {
            if (this.State != KifuBaseState.IDLE)
            {
                return;
            }
            kifuBase.Remove(kifudata);
        }
        public void Remove(IEnumerable<IKifuData> data)
        {
            if (this.State != KifuBaseState.IDLE)
            {
                return;
            }
            kifuBase.Remove(data);
        }

        /// <summary>
        /// 棋譜をSNotationにロードする
        /// </summary>
        /// <param name="notation">SNotation</param>
        /// <param name="no">棋譜情報の番号</param>
        public void Load(SNotation notation, int no, bool quick = false)
        {
            if (this.State != KifuBaseState.IDLE)
            {
                // Loading is refused while a search runs, and notation is left untouched.
                return;
            }
            kifuBase.Load(notation, no, quick);
        }

        /// <summary>
        /// 棋譜をSNotationにロードする
        /// </summary>
        /// <param name="notation">SNotation</param>
        /// <param name="filename">棋譜ファイル名</param>
        public void Load(SNotation notation, string filename, bool quick = false)
        {
            if (this.State != KifuBaseState.IDLE)
            {
                return;
            }
            kifuBase.Load(notation, filename, quick);
        }
        /// <summary>
        /// 棋譜をSNotationにロードする
        /// </summary>
        /// <param name="notation">SNotation</param>
        /// <param name="kifudata">棋譜情報</param>
        public void Load(SNotation notation, IKifuData kifudata, bool quick = false)
        {
            if (this.State != KifuBaseState.IDLE)
            {
                return;
            }
            kifuBase.Load(notation, kifudata, quick);
        }
        public string Load(IKifuData kifudata)
        {
            if (this.State != KifuBaseState.IDLE)
            {
                // While busy, this returns an empty string rather than null.
                return string.Empty;
            }
            return kifuBase.Load(kifudata);
        }
        /// <summary>
        /// 棋譜ファイルを書き込む
        /// </summary>
        /// <param name="destfilename">出力ファイルパス</param>
        /// <param name="no">棋譜情報の番号</param>
        public void Export(string destfilename, int no)
        {
            if (this.State != KifuBaseState.IDLE)
            {
                return;
            }
            kifuBase.Export(destfilename, no);
        }
        /// <summary>
        /// 棋譜ファイルを書き込む
        /// </summary>
        /// <param name="destfilename">出力ファイルパス</param>
        /// <param name="srcfilename">棋譜ファイルパス</param>
        public void Export(string destfilename, string srcfilename)
        {
            if (this.State != KifuBaseState.IDLE)
            {
                return;
            }
            kifuBase.Export(destfilename, srcfilename);
        }
        /// <summary>
        /// 棋譜ファイルを書き込む
        /// </summary>
        /// <param name="destfilename">出力ファイルパス</param>
        /// <param name="kifudata">棋譜情報</param>
        public void Export(string destfilename, IKifuData kifudata)
        {
            if (this.State != KifuBaseState.IDLE)
            {
                return;
            }
            kifuBase.Export(destfilename, kifudata);
        }
        public void Export(string folder, IEnumerable<IKifuData> data)
        {
            if (this.State != KifuBaseState.IDLE)
            {
                return;
            }
            kifuBase.Export(folder, data);
        }
        /// <summary>
        /// 棋譜ファイルを書き込む
        /// </summary>
        /// <param name="folder">出力先のフォルダ</param>
        public void ExportAll(string folder)
        {
            if (this.State != KifuBaseState.IDLE)
            {
                return;
            }
            kifuBase.ExportAll(folder);
        }
                /// <summary>
        /// 棋譜情報をマークする
        /// </summary>
        /// <param name="data">棋譜情報</param>
        /// <param name="mark">マークするかどうか</param>
        public void Mark(IKifuData data, bool mark)
        {
            // Marking is forwarded even while a search runs, unlike the other calls that change
            // the store.
            this.kifuBase.Mark(data, mark);
        }

        public IEnumerable<IPlayerData> GetPlayers()
        {
            if (this.State != KifuBaseState.IDLE)
            {
                // Returns null, not an empty sequence, while busy, so callers must check for null.
                return null;
            }

            KifuDataPlayers players = new KifuDataPlayers();
            // Reads the store's full list, not the sorted or filtered view, so players outside the
            // current search are included. Both names of every game are added after
            // KifubaseUtil.StripName.
            foreach (var data in this.kifuBase.Data)
            {
                players.Add(KifubaseUtil.StripName(data.BlackName));
                players.Add(KifubaseUtil.StripName(data.WhiteName));
            }
            return players.GetPlayers();
        }
        public IEnumerable<ITagData> GetTags()
        {
            if (this.State != KifuBaseState.IDLE)
            {
                return null;
            }

            KifuDataTags tags = new KifuDataTags();
            foreach (var data in this.kifuBase.Data)
            {
                // Strategy entries and both openings are collected as Opening tags, while the
                // per-side tag lists are collected as Strategy tags. Empty openings are skipped.
                foreach (var t in data.StrategyList)
                {
                    tags.Add(t, TagType.Opening);
                }
                if (!string.IsNullOrEmpty(data.BlackOpening))
                {
                    tags.Add(data.BlackOpening, TagType.Opening);
                }
                if (!string.IsNullOrEmpty(data.WhiteOpening))
                {
                    tags.Add(data.WhiteOpening, TagType.Opening);
                }
                foreach (var t in data.BlackTagList)
                {
                    tags.Add(t, TagType.Strategy);
                }
                foreach (var t in data.WhiteTagList)
                {
                    tags.Add(t, TagType.Strategy);
                }
            }
            return tags.GetTags();
        }

        /// <summary>
        /// データベースの棋譜情報をすべて取得する
        /// </summary>
        /// <returns>棋譜情報のリスト</returns>
        public IReadOnlyList<IKifuData> SelectAll()
        {
            if (this.State != KifuBaseState.IDLE)
            {
                // While a search runs, the current view is returned as it stands, still growing,
                // and the filter stays in place.
                return this.Data;
            }
            searchParam = null;
            // A store that has read everything sends no more batches, so the list is built here.
            if (kifuBase.Acquired)
            {
                return Sort(sortParam);
            }
            // Otherwise the store reads again, and its batches reach KifuBase_SelectCallback,
            // which fills dataList in sort order when a sort type is set.
            return kifuBase.SelectAll();
        }
        /// <summary>
        /// 条件にあった棋譜情報を検索する
        /// </summary>
        /// <param name="param">棋譜データベースの検索条件</param>
        public IReadOnlyList<IKifuData> Search(SearchParam param)
        {
            if (this.State != KifuBaseState.IDLE)
            {
                return this.Data;
            }

            // The view is emptied first. Search returns this list, and later posts or store
            // batches fill it.
            dataList.Clear();

            searchParam = param;
            // searchParam must be non-null here, because its position condition is derived once
            // for the whole search.
            this.posSearchParam = searchParam.GetPositionSearchParam();

            // When the store already holds everything, the worker thread scans it. Otherwise the
            // store is asked to read again, and each batch it reports is filtered in
            // KifuBase_SelectCallback.
            if (kifuBase.Acquired)
            {
                this.progress = 0;
                is_cancel = false;
                // SELECT makes State non-IDLE, so the forwarding calls and a second Search are
                // refused until the worker's final post.
                this.state = KifuBaseState.SELECT;
                workder_tread = new Thread(search_thread);
                workder_tread.Start();
            }
            else
            {
                return kifuBase.SelectAll();
            }

            // Returned while still empty. Callers see matches arrive through SelectCallback.
            return this.Data;
        }
        /// <summary>
        /// 取得処理をキャンセルする
        /// </summary>
        public void Cancel()
        {
            // Forwards to the store only. A worker search is stopped through Dispose, which sets
            // is_cancel.
            kifuBase.Cancel();
        }
        /// <summary>
        /// データベースからデータを再取得する
        /// </summary>
        public void Refresh()
        {
            // The view is emptied so that the store's refetched batches can rebuild it.
            dataList.Clear();
            kifuBase.Refresh();
        }

        /// <summary>
        /// データベースの現在のデータをソートする
        /// </summary>
        /// <param name="sort">パラメータ</param>
        public IReadOnlyList<IKifuData> Sort(KifuBaseSortParam sort)
        {
            sortParam = sort;

            if (sort.Type == KifuBaseSortType.None && searchParam == null)
            {
                return kifuBase.Data;
            }

            // A search without a sort type keeps dataList in the order in which the matches
            // arrived.
            if (sort.Type == KifuBaseSortType.None)
            {
                return dataList;
            }
            var compare = Comparison(sort);

            if (searchParam != null)
            {
                // Filtered results are sorted in place. List.Sort does not keep the order of equal
                // elements, unlike the OrderBy used by the worker.
                dataList.Sort(compare);
            }
            else
            {
                // Without a search, the view is rebuilt as a fresh copy of the store's list, so
                // the store's own order is left untouched.
                this.dataList = new List<IKifuData>(kifuBase.Data);
                this.dataList.Sort(compare);
            }

            return this.dataList;
        }
        /// <summary>
        /// Builds a comparer for the given sort type and direction. None (no sort) orders by No
        /// ascending, as does No with Ascending; No with Descending reverses it. Subtracting No
        /// values assumes their difference fits in an int.
        /// </summary>
        public Comparison<IKifuData> Comparison(KifuBaseSortParam sort)
        {
            switch (sort.Type)
            {
                case KifuBaseSortType.Date:
                    if (sort.Order == KifuBaseSortOrder.Ascending)
                    {
                        return (a, b) =>
                            a.Date.CompareTo(b.Date);
                    }
                    else
                    {
                        // Descending swaps the operands rather than negating the result.
                        return (a, b) =>
                            b.Date.CompareTo(a.Date);
                    }
                case KifuBaseSortType.BlackName:
                    if (sort.Order == KifuBaseSortOrder.Ascending)
                    {
                        // Names compare with String.CompareTo, which uses the current culture's
                        // rules.
                        return (a, b) =>
                            a.BlackName.CompareTo(b.BlackName);
                    }
                    else
                    {
                        return (a, b) =>
                            b.BlackName.CompareTo(a.BlackName);
                    }
                case KifuBaseSortType.WhiteName:
                    if (sort.Order == KifuBaseSortOrder.Ascending)
                    {
                        return (a, b) =>
                            a.WhiteName.CompareTo(b.WhiteName);
                    }
                    else
                    {
                        return (a, b) =>
                            b.WhiteName.CompareTo(a.WhiteName);
                    }
                case KifuBaseSortType.Opening:
                    if (sort.Order == KifuBaseSortOrder.Ascending)
                    {
                        return (a, b) =>
                            a.Opening.CompareTo(b.Opening);
                    }
                    else
                    {
                        return (a, b) =>
                            b.Opening.CompareTo(a.Opening);
                    }
				case KifuBaseSortType.No:
                default:
                    if ((sort.Type == KifuBaseSortType.None) ||
                        (sort.Order == KifuBaseSortOrder.Ascending))
                    {
                        return (a, b) =>
                            a.No - b.No;
                    }
                    else
                    {
                        return (a, b) =>
                            b.No - a.No;
                    }
            }
        }
        /// <summary>
        /// Used by the worker search. LINQ OrderBy is a stable sort, so equal keys keep the store's
        /// order, and the sorting is deferred until the worker enumerates the query.
        /// </summary>
        public IEnumerable<IKifuData> Order(IEnumerable<IKifuData> query, KifuBaseSortParam sort)
        {
            switch (sort.Type)
            {
                case KifuBaseSortType.Date:
                    if (sort.Order == KifuBaseSortOrder.Ascending)
                    {
                        query = query.OrderBy(a => a.Date);
                    }
                    else 
                    {
                        query = query.OrderByDescending(a => a.Date);
                    }
                    break;
                case KifuBaseSortType.BlackName:
                    if (sort.Order == KifuBaseSortOrder.Ascending)
                    {
                        query = query.OrderBy(a => a.BlackName);
                    }
                    else
                    {
                        query = query.OrderByDescending(a => a.BlackName);
                    }
                    break;
                case KifuBaseSortType.WhiteName:
                    if (sort.Order == KifuBaseSortOrder.Ascending)
                    {
                        query = query.OrderBy(a => a.WhiteName);
                    }
                    else
                    {
                        query = query.OrderByDescending(a => a.WhiteName);
                    }
                    break;
                case KifuBaseSortType.Opening:
                    if (sort.Order == KifuBaseSortOrder.Ascending)
                    {
                        query = query.OrderBy(a => a.Opening);
                    }
                    else
                    {
                        query = query.OrderByDescending(a => a.Opening);
                    }
                    break;
                case KifuBaseSortType.No:
                default:
                    // None also lands here and orders by No ascending, the same rule that
                    // Comparison uses.
                    if ((sort.Type == KifuBaseSortType.None) ||
                        (sort.Order == KifuBaseSortOrder.Ascending))
                    {
                        query = query.OrderBy(a => a.No);
                    }
                    else
                    {
                        query = query.OrderByDescending(a => a.No);
                    }
                    break;
            }
            return query;
        }
        /// <summary>
        /// Inserts src[start] through src[end], both inclusive, one at a time at their sorted
        /// positions, and dest must already be sorted by cmp. Each insert shifts the later
        /// elements, so adding k records to n costs about k times n moves.
        /// </summary>
        void Insert(List<IKifuData> dest, IReadOnlyList<IKifuData> src, int start, int end, Comparison<IKifuData> cmp)
        {
            for(var i = start; i <= end; i++)
			{
                var index = BinarySearch(dest, src[i], cmp);
                dest.Insert(index, src[i]);
            }
        }
		/// <summary>
		/// Single-record form, used by the select handler while a search is active.
		/// </summary>
		void Insert(List<IKifuData> dest, IKifuData kifudata, Comparison<IKifuData> cmp)
		{
			var index = BinarySearch(dest, kifudata, cmp);
			dest.Insert(index, kifudata);
		}
		/// <summary>
		/// Returns the upper bound: the first index whose element sorts after kifudata. Equal
		/// elements therefore go behind existing ones, which keeps arrival order among ties.
		/// Example with No values 1, 3, 3, 5 and a new 3: mid 2 compares equal, so low becomes 3;
		/// mid 3 compares less, so high becomes 3; the result is index 3.
		/// </summary>
		int BinarySearch(List<IKifuData> data,IKifuData kifudata, Comparison<IKifuData> cmp)
		{
			var low = 0;
			// high starts at Count, so an element larger than all others lands at the end, and an
			// empty list gives 0.
			var high = data.Count;

			while (low < high)
			{
				// Computing mid this way keeps low + high from overflowing.
				var mid = low + (high - low) / 2;
				var n = cmp(kifudata, data[mid]);
				if (n >= 0)
				{
					low = mid + 1;
				}
				else
				{
					high = mid;
				}
			}

			return low;
		}
        /// <summary>
        /// Applies each condition set in param in turn and returns false at the first one that
        /// fails. A condition whose field is empty, null, negative or None is skipped, so an empty
        /// param matches every record. Names are stripped with KifubaseUtil.StripName on the
        /// record's side only.
        /// </summary>
        public bool IsMatch(IKifuData data, SearchParam param)
        {
            var blackName = KifubaseUtil.StripName(data.BlackName);
            var whiteName = KifubaseUtil.StripName(data.WhiteName);

            var match = true;

            //先後の名前
            if (param.IgnoreColor)
            {
                // With IgnoreColor, the two names must be the two players in either order. For
                // example, param black A and white B match a game with A as white and B as black.
                if (!string.IsNullOrEmpty(param.BlackName) && !string.IsNullOrEmpty(param.WhiteName))
                {
                    match = (param.BlackName == blackName && param.WhiteName == whiteName) ||
                            (param.BlackName == whiteName && param.WhiteName == blackName);
                }
                else if (!string.IsNullOrEmpty(param.BlackName))
                {
                    // A single name matches when that player is on either side.
                    match = (param.BlackName == blackName) || (param.BlackName == whiteName);
                }
                else if (!string.IsNullOrEmpty(param.WhiteName))
                {
                    match = (param.WhiteName == blackName) || (param.WhiteName == whiteName);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(param.BlackName) && !string.IsNullOrEmpty(param.WhiteName))
                {
                    // Without IgnoreColor, each given name must be on its own side.
                    match = (param.BlackName == blackName && param.WhiteName == whiteName);
                }
                else if (!string.IsNullOrEmpty(param.BlackName))
                {
                    match = (param.BlackName == blackName);
                }
                else if (!string.IsNullOrEmpty(param.WhiteName))
                {
                    match = (param.WhiteName == whiteName);
                }
            }
            if (!match)
            {
                return false;
            }

            // 棋譜の日付
            if (param.EnableDate)
            {
                // The start is the date at midnight, so the whole first day is included.
                DateTime startDate = param.StartDate.Date;

                DateTime endDate = param.EndDate.Date;
                // December 9999 is taken as no upper limit, because adding a month to it would
                // pass DateTime.MaxValue and throw.
                if (endDate.Year == 9999 && endDate.Month == 12)
                {
                    endDate = DateTime.MaxValue;
                }
                else
                {
                    // The end date is widened to the last day of its month: SearchDate keeps no
                    // day, so EndDate falls on the 1st, as in 2020-03-01 → 2020-03-31. The
                    // comparison includes only midnight of that day, because endDate carries no
                    // time part.
                    endDate = endDate.AddMonths(+1).AddDays(-1);
                }
                // Both bounds are inclusive and compared by ticks.
                match = (data.Date.Ticks >= startDate.Ticks) && (data.Date.Ticks <= endDate.Ticks);
                if (!match)
                {
                    return false;
                }
            }
            if (!string.IsNullOrEmpty(param.Tournament))
            {
                // Tournament is a substring match, while Opening below is an exact match.
                match = data.Tournament.IndexOf(param.Tournament) >= 0;
                if (!match)
                {
                    return false;
                }
            }
            if (!string.IsNullOrEmpty(param.Opening))
            {
                match = (data.Opening == param.Opening);
                if (!match)
                {
                    return false;
                }
            }
            //戦型
            if (param.Tags != null)
            {
                // Every non-empty tag must match, so the tags combine with AND. Empty tag slots
                // are ignored.
                for (var i = 0; i < param.Tags.Count; i++)
				{
                    var tag = param.GetTag(i);
                    var cond = param.GetTagContidion(i);
                    if (!string.IsNullOrEmpty(tag))
                    {
                        switch (cond)
                        {
                            case TagCondition.All: //指定なし
                                // All: the tag may appear in the game's strategy list, in either
                                // side's tag list, or as either side's opening.
                                match = data.StrategyList.Contains(tag)  || data.BlackTagList.Contains(tag) || data.WhiteTagList.Contains(tag);
                                match |= (tag == data.BlackOpening) || (tag == data.WhiteOpening);
                                break;
                            case TagCondition.Black: //先手
                                // Black and White check only that side's tags and opening. The
                                // shared strategy list is not consulted.
                                match = data.BlackTagList.Contains(tag);
                                match |= (tag == data.BlackOpening);
                                break;
                            case TagCondition.White: //後手
                                match = data.WhiteTagList.Contains(tag);
                                match |= (tag == data.WhiteOpening);
                                break;    
                            case TagCondition.BlackPlayer: //先手戦法
                                // BlackPlayer looks at the side the searched black player actually
                                // played, which matters with IgnoreColor. The game fails if that
                                // player played neither side, and the shared strategy list counts
                                // for either side.
                                if (param.BlackName == blackName)
                                {
                                    match = data.StrategyList.Contains(tag) || data.BlackTagList.Contains(tag);
                                    match |= (tag == data.BlackOpening);
                                }
                                else if (param.BlackName == whiteName)
                                {
                                    match = data.StrategyList.Contains(tag) || data.WhiteTagList.Contains(tag);
                                    match |= (tag == data.WhiteOpening);
                                }
                                else
                                {
                                    match = false;
                                }
                                break;
                            case TagCondition.WhitePlayer: //後手戦法
                                // The same rule, applied to the side played by the searched white
                                // player.
                                if (param.WhiteName == blackName)
                                {
                                    match = data.StrategyList.Contains(tag) || data.BlackTagList.Contains(tag);
                                    match |= (tag == data.BlackOpening);
                                }
                                else if (param.WhiteName == whiteName)
                                {
                                    match = data.StrategyList.Contains(tag) || data.WhiteTagList.Contains(tag);
                                    match |= (tag == data.WhiteOpening);
                                }
                                else
                                {
                                    match = false;
                                }
                                break;
                        }
                        if (!match)
                        {
                            return false;
                        }
                    }
                }
            }
            //手合割
            if (param.HandicapId >= 0)
            {
                // A negative HandicapId turns the handicap filter off. Otherwise the record's
                // Handicap must equal param.Handicap.
                match = (data.Handicap == param.Handicap);
                if (!match)
                {
                    return false;
                }
            }
            // 結果
            if (param.ResultCond != ResultCondition.None)
            {
                // BlackWin, WhiteWin and Draw test only the recorded winner. The player cases test
                // the named player's result and follow that player to the other side when
                // IgnoreColor is set.
                switch (param.ResultCond)
                {
                    case ResultCondition.BlackWin:
                        match = data.Winner == ShogiLib.PlayerColor.Black;
                        break;

                    case ResultCondition.WhiteWin:
                        match = data.Winner == ShogiLib.PlayerColor.White;
                        break;

                    case ResultCondition.Draw:
                        match = data.Winner == ShogiLib.PlayerColor.Draw;
                        break;

                    case ResultCondition.BlackPlayer:
                        // 先手勝利
                        if (param.IgnoreColor)
                        {
                            // Example with IgnoreColor: searched black name A, in a game where A
                            // played white and White won, counts as a win for A.
                            match = ((blackName == param.BlackName) && (data.Winner == ShogiLib.PlayerColor.Black))
                                || ((whiteName == param.BlackName) && (data.Winner == ShogiLib.PlayerColor.White));
                        }
                        else
                        {
                            match = ((blackName == param.BlackName) && (data.Winner == ShogiLib.PlayerColor.Black));
                        }
                        break;

                    case ResultCondition.BlackPlayerLoss:
                        // 先手敗北
                        if (param.IgnoreColor)
                        {
                            match = ((blackName == param.BlackName) && (data.Winner == ShogiLib.PlayerColor.White)) ||
                                    ((whiteName == param.BlackName) && (data.Winner == ShogiLib.PlayerColor.Black));
                        }
                        else
                        {
                            match = (blackName == param.BlackName) && (data.Winner == ShogiLib.PlayerColor.White);
                        }
                        break;

                    case ResultCondition.WhitePlayer:
                        // 後手勝利
                        if (param.IgnoreColor)
                        {
                            match = (blackName == param.WhiteName) && (data.Winner == ShogiLib.PlayerColor.Black) ||
                                    (whiteName == param.WhiteName) && (data.Winner == ShogiLib.PlayerColor.White);
                        }
                        else
                        {
                            match = (whiteName == param.WhiteName) && (data.Winner == ShogiLib.PlayerColor.White);
                        }
                        break;
                    case ResultCondition.WhitePlayerLoss:
                        // 後手敗北
                        if (param.IgnoreColor)
                        {
                            match = (blackName == param.WhiteName) && (data.Winner == ShogiLib.PlayerColor.White) ||
                                    (whiteName == param.WhiteName) && (data.Winner == ShogiLib.PlayerColor.Black);
                        }
                        else
                        {
                            match = (whiteName == param.WhiteName) && (data.Winner == ShogiLib.PlayerColor.Black);
                        }
                        break;
                 }
                if (!match)
                {
                    return match;
                }
            }
            if (!string.IsNullOrEmpty(param.Result))
            {
                // Result is compared as an exact string.
                match = data.Result == param.Result;
                if (!match)
                {
                    return match;
                }
            }

            return true;
        }

        /// <summary>
        /// True when param is empty or any of its entries appears in data, so the entries combine
        /// with OR. A list of a and b against a list holding b gives true.
        /// </summary>
        bool Contents(IList<string> param, IList<string> data)
        {
            if (param.Count == 0)
            {
                return true;
            }

            foreach (var p in param)
            {
                if (data.Contains(p))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Runs on a worker thread started by Search. It filters and orders the store's full list,
        /// then posts the matches back in batches, which are appended to dataList together with
        /// the progress and select events. Posts go through syncContext, so handlers run on the
        /// thread that created this object. The final post resets state to IDLE only when the
        /// search was not cancelled.
        /// </summary>
        private void search_thread()
        {
            // Where and Order are deferred. The filter runs when the loop starts, and OrderBy then
            // reads every record before it yields the first match.
            var query = this.kifuBase.Data.Where(data => IsMatch(data, searchParam));
            query = Order(query, sortParam);

            // Total record count, used as the progress denominator. With no records the loop body
            // never runs, so no division by zero occurs.
            var infoCount = this.kifuBase.Data.Count;
            var startNo = 0;
            var endNo = 0;
            var no = 0;
            var batch = new List<IKifuData>();
            // Start of the current notification interval, in ticks.
            long ticks = DateTime.Now.Ticks;
            foreach (var d in query)
            {
                //局面から探索
                if (!string.IsNullOrEmpty(searchParam.Position))
                {
                    // With a position condition, a record also needs a hit in its USI moves. The
                    // returned index is stored in Number, and a negative index drops the record.
                    var index = PositionSearch.Search(d.UsiNotation, this.posSearchParam);

                    if (index >= 0)
                    {
                        d.Number = index;
                        batch.Add(d);
                    }
                }
                else
                {
                    batch.Add(d);
                }
                // Cancellation is checked after the current record has been added. A cancelled run
                // can therefore leave one extra match in the pending batch.
                if (is_cancel)
				{
                    break;
				}
                // no counts the records taken from the filtered query, including those later
                // dropped by the position search.
                no++;
                // endNo is the count of matches found so far, so the start/end pair in the event
                // args indexes the records of dataList reported by that event.
                endNo = startNo + batch.Count;
                if ((endNo - startNo > NotifyCount) || (DateTime.Now.Ticks - ticks > NotifyTime))
                {
                    // progress is filtered records processed over the store's total. For example,
                    // 250 processed out of 1,000 records gives 25, so progress can stay below 100
                    // until the final post sets it to 100.
                    progress = (no * 100) / infoCount;
                    // EndNo is inclusive, hence endNo - 1. For example, a first batch of 501 gives
                    // 0 to 500.
                    KifuBaseSelectEventArgs arg = new KifuBaseSelectEventArgs(startNo, endNo - 1, progress);
                    // The filled batch is handed to the post and a new list is started, so the
                    // worker never writes to a list that the context thread is reading.
                    var items = batch;
                    batch = new List<IKifuData>();
                    // Post is asynchronous: the worker carries on while the context thread
                    // appends.
                    syncContext.Post((state) =>
                    {
                        if (!is_cancel)
                        {
                            dataList.AddRange(items);
                            this.OnSelectCallback(state as KifuBaseSelectEventArgs);
                        }
                    }, arg);
                    // The next batch starts where this one ended.
                    startNo = endNo;
                    ticks = DateTime.Now.Ticks;
                }
            }
            // The final post appends whatever is left in batch, which may be empty. An empty
            // remainder is reported with EndNo one below StartNo.
            syncContext.Post((state) =>
            {
                if (!is_cancel)
                {
                    this.state = KifuBaseState.IDLE;
                    progress = 100;
                    dataList.AddRange(batch);
                    this.OnSelectCallback(new KifuBaseSelectEventArgs(startNo, endNo - 1, 100));
                }
            }, null);
        }

        private void OnSelectCallback(KifuBaseSelectEventArgs arg)
        {
            // Raises SelectCallback with this wrapper as sender, on whichever thread calls it. For
            // worker results that is the syncContext thread.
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
        private void KifuBase_RemoveCallback(object sender, KifuBaseEventArgs e)
        {
            // The sorted or searched copy drops the removed records too once the store is done.
            if (e.Progress == 100)
            {
                // A set of the remaining records makes each membership test cheap, so filtering
                // dataList takes linear time.
                var left = new HashSet<IKifuData>(kifuBase.Data);
                dataList.RemoveAll(d => !left.Contains(d));
            }
            OnRemoveCallback(e);
        }
        private void KifuBase_SelectCallback(object sender, KifuBaseSelectEventArgs e)
        {
            // Store batches give inclusive index ranges into kifuBase.Data. With a sort type, each
            // kept record is binary-inserted into dataList, so the view stays sorted while
            // loading.
            if (sortParam.Type != KifuBaseSortType.None)
            {
				// Built once per batch, not once per record.
				var compare = Comparison(sortParam);

                if (searchParam != null)
                {
                    for (var i = e.StartNo; i <= e.EndNo; i++)
                    {
                        if (IsMatch(kifuBase.Data[i], searchParam))
                        {
                            if (!string.IsNullOrEmpty(searchParam.Position))
                            {
                                var index = PositionSearch.Search(kifuBase.Data[i].UsiNotation, this.posSearchParam);

                                if (index >= 0)
                                {
                                    kifuBase.Data[i].Number = index;
                                    Insert(dataList, kifuBase.Data[i], compare);
                                }
                            }
                            else
                            {
                                Insert(dataList, kifuBase.Data[i], compare);
                            }
                        }
                    }
                }
                else
                {
					// Without a search, every record in the range enters the view.
					Insert(dataList, kifuBase.Data, e.StartNo, e.EndNo, compare);
				}
            }
            else if (searchParam != null)
            {
                // A search without a sort type appends matches in the store's order.
                for (var i = e.StartNo; i <= e.EndNo; i++)
                {
                    if (IsMatch(kifuBase.Data[i], searchParam))
                    {
                        if (!string.IsNullOrEmpty(searchParam.Position))
                        {
                            var index = PositionSearch.Search(kifuBase.Data[i].UsiNotation, this.posSearchParam);

                            if (index >= 0)
                            {
                                kifuBase.Data[i].Number = index;
                                dataList.Add(kifuBase.Data[i]);
                            }
                        }
                        else
                        {
                            dataList.Add(kifuBase.Data[i]);
                        }
                    }
                }
            }

            // The store's event args are passed on unchanged, so their StartNo and EndNo still
            // index kifuBase.Data, not dataList. With neither a sort nor a search, nothing is
            // copied, because Data returns the store's list.
            OnSelectCallback(e);
        }
        private void KifuBase_AddCallback(object sender, KifuBaseEventArgs e)
        {
            // Add and export events are relayed unchanged, with this wrapper as the sender.
            OnAddCallback(e);
        }

        private void KifuBase_ExportCallback(object sender, KifuBaseEventArgs e)
        {
            OnExportCallback(e);
        }
    }
}
