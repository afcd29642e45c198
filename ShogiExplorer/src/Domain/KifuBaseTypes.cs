/*
 * Groups the record viewer and search types. NotationMng owns one SNotation and a UITimer, turns
 * each navigation call into a NotationEvent so views redraw from the notation, and steps the same
 * notation on each tick during auto-play. SearchParam holds position search criteria, is saved to
 * and read from search.xml in the personal folder with XmlSerializer, and converts itself to
 * Classify.PositionSearchParam. Stats, StatsPlayerInfo and StatsStrategyInfo tally IKifuData
 * results per player, opening and strategy, then fill in totals in a second pass once every game
 * has been added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Classify;
using ShogiLib;
using ShogiExplorer.Setting;

namespace ShogiExplorer.Domain
{
    #region NotationMng

    /// <summary>
    /// 棋譜操作クラス
    /// </summary>
    public class NotationMng : IDisposable
    {
        /// <summary>
        /// Notationイベント
        /// </summary>
        public event EventHandler<NotationEventArgs> NotationEvent;

        /// <summary>
        /// 自動送りプレイ開始・停止イベント
        /// </summary>
        public event EventHandler<EventArgs> PlayStateChanged;

        /// <summary>
        /// 棋譜取得
        /// </summary>
        public SNotation Notation
        {
            // The live notation object is returned, so edits made through it raise no
            // NotationEvent.
            get { return notation; }
        }

        /// <summary>
        /// 自動送り中か
        /// </summary>
        public bool Play
        {
            get { return playFlag; }
        }

        /// <summary>
        /// The record number given to the USI Load, or -1 for none. Initialize resets it to -1, and
        /// the IKifuBase Load leaves it as it is.
        /// </summary>
        public int No
        {
            get { return no; }
        }

        /// <summary>
        /// True between PlayStart and PlayStop. PlayNext checks it, so a tick arriving after a stop
        /// does nothing.
        /// </summary>
        private bool playFlag;
        private SNotation notation = new SNotation();
        private UITimer timer = new UITimer();
        private int no=-1;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public NotationMng()
        {
            // The tick handler is attached once for the object's lifetime. PlayStart and PlayStop
            // only start and stop the timer.
            timer.Tick += timer_Tick;
        }

        /// <summary>
        /// 解放
        /// </summary>
        public void Dispose()
        {
            timer.Dispose();
        }


        /// <summary>
        /// 棋譜ファイルを読み込む。
        /// </summary>
        /// <param name="kifubase"></param>
        /// <param name="no"></param>
        public void Load(IKifuBase kifubase, int no)
        {
            // Auto-play stops first so a pending tick cannot advance the newly loaded record.
            PlayStop();

            try
            {
                // The record is loaded into the existing notation object, which then moves to its
                // first position before listeners get Load.
                kifubase.Load(notation, no, false);
                notation.First();
                OnNotationEvent(new NotationEventArgs(NotationEventId.Load));

            }
            catch
            {
                // Any load failure is swallowed. The notation is reset to empty and New is raised
                // instead of Load, so views never show a half-loaded record and the caller gets no
                // exception.
                notation.Init();
                OnNotationEvent(new NotationEventArgs(NotationEventId.New));
            }

        }

        /// <summary>
        /// USI形式の棋譜を読み込む。
        /// </summary>
        /// <param name="usi"></param>
        /// <param name="index"></param>
        /// <param name="no"></param>
        public void Load(string usi, int index, int no = -1)
        {
            // No is stored before loading. Errors from Sfen.LoadNotation are not caught here and
            // reach the caller.
            this.no = no;

            PlayStop();

            Sfen.LoadNotation(notation, usi);
            
            // An index of 1 or more jumps to that position, and 0 or a negative index starts at
            // the first position. Either way a single Load event follows.
            if (index >= 1)
            {
                notation.Jump(index);
            }

            else
            {
                notation.First();
            }
            OnNotationEvent(new NotationEventArgs(NotationEventId.Load));
        }

        public void Initialize()
        {
            // 自動送りしていた場合は停止する
            PlayStop();

            // 初期化
            no = -1;
            // Clears the notation to an empty record. Listeners get New, the same event a failed
            // file load sends.
            notation.Init();

            // 棋譜変更イベントを送出する
            OnNotationEvent(new NotationEventArgs(NotationEventId.New));
        }

        /// <summary>
        /// 棋譜操作イベントを送出する。
        /// </summary>
        /// <param name="e">NotationEventArgs</param>
        private void OnNotationEvent(NotationEventArgs e)
        {
            if (NotationEvent != null)
            {
                NotationEvent(this, e);
            }
        }

        /// <summary>
        /// 自動送りのオン/オフが変わった場合に送出する。
        /// </summary>
        /// <param name="e">EventArgs</param>
        private void OnPlayStateChanged(EventArgs e)
        {
            if (PlayStateChanged != null)
            {
                PlayStateChanged(this, e);
            }
        }

        /// <summary>
        /// 次の局面へ進める。
        /// </summary>
        /// <param name="num">局面を進める数。1なら1手分進める。</param>
        public void Next(int num = 1)
        {
            // No event is raised when notation.Next returns false. A one-step move raises Next,
            // and a longer move raises Position so listeners redraw the whole position. Example:
            // Next(5) raises a single Position event.
            if (notation.Next(num))
            {
                if (num <= 1)
                {
                    OnNotationEvent(new NotationEventArgs(NotationEventId.Next));
                }
                else
                {
                    OnNotationEvent(new NotationEventArgs(NotationEventId.Position));
                }
            }
        }

        /// <summary>
        /// 前の局面へ戻す。
        /// </summary>
        /// <param name="num">局面を戻す数。1なら一手分戻す。</param>
        public void Prev(int num = 1)
        {
            // Mirrors Next: a one-step move raises Prev, a longer move raises Position, and
            // nothing is raised when notation.Prev returns false.
            if (notation.Prev(num))
            {
                if (num <= 1)
                {
                    OnNotationEvent(new NotationEventArgs(NotationEventId.Prev));
                }
                else
                {
                    OnNotationEvent(new NotationEventArgs(NotationEventId.Position));
                }
            }
        }

        /// <summary>
        /// 最後の局面へ進める。
        /// </summary>
        public void Last()
        {
            // Last stops auto-play, as there is nothing left to step forward to.
            PlayStop();
            notation.Last();
            OnNotationEvent(new NotationEventArgs(NotationEventId.Position));
        }

        /// <summary>
        /// 最初の局面へ戻す。
        /// </summary>
        public void First()
        {
            // Auto-play is left running, so ticks continue from the first position. Position is
            // raised even if the notation was already at the first position.
            notation.First();

            OnNotationEvent(new NotationEventArgs(NotationEventId.Position));
        }

        /// <summary>
        /// 指定した局面を表示する編集を行う。
        /// </summary>
        /// <param name="pos">局面番号</param>
        public void ChangeCurrent(int pos)
        {
            // Exactly one event follows: ChangeCurrent when notation.ChangeCurrent returns true,
            // and Position otherwise.
            if (notation.ChangeCurrent(pos))
            {
                OnNotationEvent(new NotationEventArgs(NotationEventId.ChangeCurrent));
            }
            else
            {
                OnNotationEvent(new NotationEventArgs(NotationEventId.Position));
            }
        }

        /// <summary>
        /// 指定した局面へ移動する。
        /// </summary>
        /// <param name="pos"></param>
        public void ChangePosition(int pos)
        {
            // 0 and -1 stand for the first and last positions, and any other value is a jump
            // target. Position is raised even if nothing moved.
            if (pos == 0)
            {
                notation.First();
            }
            else if (pos == -1)
            {
                notation.Last();
            }
            else
            {
                notation.Jump(pos);
            }
            OnNotationEvent(new NotationEventArgs(NotationEventId.Position));

        }

        /// <summary>
        /// 棋譜の編集要求を処理する。
        /// </summary>
        /// <param name="e">NotationEditEventArgs</param>
        public void NotationEdit(NotationEditEventArgs e)
        {
            // For Prev and Next, e.Position is a step count clamped to at least one. Example: 0 or
            // -3 moves once and raises Prev or Next, while 4 moves four positions in one call and
            // raises Position. Current and Position pass e.Position straight through. Any other
            // event id is ignored.
            switch (e.EventId)
            {
                case NotationEventId.Prev:
                    if (e.Position <= 1)
                    {
                        Prev(1);
                    }
                    else
                    {
                        Prev(e.Position);
                    }
                    break;
                case NotationEventId.Next:
                    if (e.Position <= 1)
                    {
                        Next(1);
                    }
                    else
                    {
                        Next(e.Position);
                    }
                    break;
                case NotationEventId.Current:
                    ChangeCurrent(e.Position);
                    break;
                case NotationEventId.Position:
                    ChangePosition(e.Position);
                    break;
            }
        }

        /// <summary>
        /// 棋譜を文字列に変換する。
        /// </summary>
        /// <returns>ツリー構造を表した文字列</returns>
        public string ToNotationString(INotationWriter writer)
        {
            // The writer decides the format. The notation is passed as it is and no event is
            // raised.
            return writer.ToString(notation);
        }

        /// <summary>
        /// 棋譜を文字列に変換する。
        /// </summary>
        /// <returns>1手目から現在の手数までの棋譜の文字列</returns>
        public string ToPositionString(IPositionWriter writer)
        {
            return writer.PositionToString(notation);
        }

        /// <summary>
        /// 自動送りを開始する。
        /// </summary>
        /// <param name="playInterval"></param>
        public void PlayStart(int playInterval)
        {
            // The flag is set before the timer starts, so the first tick already sees auto-play as
            // on. PlayStateChanged is raised on every call, even when auto-play was already
            // running.
            playFlag = true;

            timer.Interval = playInterval;
            timer.Start();

            OnPlayStateChanged(new EventArgs());
        }

        /// <summary>
        /// 自動送りを停止する。
        /// </summary>
        public void PlayStop()
        {
            // Does nothing when auto-play is off, so loads and jumps can call it freely.
            // PlayStateChanged is raised only on a real change.
            if (playFlag)
            {
                playFlag = false;
                timer.Stop();

                OnPlayStateChanged(new EventArgs());
            }
        }

        private void PlayNext()
        {
            if (playFlag)
            {
                // Moves one position per tick and calls timer.Start again after each successful
                // move. Once notation.Next returns false, auto-play ends through PlayStop, which
                // raises PlayStateChanged.
                if (notation.Next())
                {
                    OnNotationEvent(new NotationEventArgs(NotationEventId.Next));
                    timer.Start();
                }
                else
                {
                    PlayStop();
                }
            }
        }

        /// <summary>
        /// 自動送のタイマーイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_Tick(object sender, EventArgs e)
        {
            PlayNext();
        }
    }
    #endregion

    #region 局面検索用のパラメータ

    /// <summary>
    /// 局面検索クラス
    /// </summary>
    public partial class SearchParam
    {

        /// <summary>
        /// 日付検索のON/OFF
        /// </summary>
        public bool EnableDate { get; set; } = false;

        /// <summary>
        /// 先手・後手を考慮しない検索のON/OFF
        /// </summary>
        public bool IgnoreColor { get; set; } = false;

        /// <summary>
        /// 手合い検索
        /// </summary>
        public string Handicap { get; set; }

        /// <summary>
        /// 手数指定のON/OFF
        /// </summary>
        public bool EnableMoves { get; set; } = false;

        /// <summary>
        /// 最小の手数
        /// </summary>
        public int MinMoves { get; set; }

        /// <summary>
        /// 対局結果の条件
        /// </summary>
        public ResultCondition ResultCond { get; set; }

        /// <summary>
        /// 表裏反転検索のON/OFF
        /// </summary>
        public bool FlipVertical { get; set; } = false;

        /// <summary>
        /// 左右反転検索のON/OFF
        /// </summary>
        public bool FlipHolizontal { get; set; } = false;

        /// <summary>
        /// 検索する局面
        /// </summary>
        public string Position { get; set; }

        /// <summary>
        /// 先後を考慮しないのON/OFF
        /// </summary>
        public bool IgnoreTrun { get; set; } = false;

        /// <summary>
        /// お気に入り対局の検索のON/OFF
        /// </summary>
        public bool Favorit { get; set; } = false;
    }
    #endregion

    #region XMLファイルの読み書き

    /// <summary>
    /// 局面検索のパラメータクラス
    /// </summary>
    public partial class SearchParam
    {
        /// <summary>
        /// XMLファイルから読み込む。
        /// </summary>
        /// <param name="filename">XMLファイル</param>
        /// <returns>読み込んだSearchParam、エラー時はnull</returns>
        public static SearchParam Load(string filename)
        {
            // Any failure to open or deserialize the file, such as a missing file or malformed
            // XML, yields null rather than an exception. LoadDefault checks for that null.
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(SearchParam));
            SearchParam param = null;
            try
            {
                using (System.IO.FileStream stm = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    param = (SearchParam)serializer.Deserialize(stm);
                }
            }
            catch (Exception)
            {
                ;
            }

            return param;
        }

        /// <summary>
        /// XMLファイルへ保存する。
        /// </summary>
        /// <param name="filename">XMLファイル</param>
        public void Save(string filename)
        {
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(SearchParam));

            try
            {
                // FileMode.Create replaces any existing file. Errors are rethrown to the caller,
                // and SaveDefault is the variant that swallows them.
                using (System.IO.FileStream stm = new System.IO.FileStream(filename, System.IO.FileMode.Create))
                {
                    serializer.Serialize(stm, this);
                }
            }
            catch (Exception ex)
            {
                // エラー処理
                throw ex;
            }

        }

        /// <summary>
        /// アプリケーションのパラメータファイル（個人フォルダ/search.xml）から読み込む。
        /// </summary>
        /// <returns></returns>
        public static SearchParam LoadDefault()
        {
            // A missing or unreadable search.xml gives a new SearchParam holding the property
            // defaults, so callers always receive an object.
            SearchParam param = Load(System.IO.Path.Combine(LocalFile.PersonalFolderPath, "search.xml"));
            if (param == null)
            {
                param = new SearchParam();
            }

            return param;
        }

        /// <summary>
        /// アプリケーションのパラメータファイル（個人フォルダ/search.xml）へ保存する。
        /// </summary>
        /// <param name="searchParam"></param>
        public static void SaveDefault(SearchParam searchParam)
        {
            string path = System.IO.Path.Combine(LocalFile.PersonalFolderPath, "search.xml");

            try
            {
                // Save failures are ignored, so failing to store the criteria never interrupts the
                // caller.
                searchParam.Save(path);
            }
            catch
            {
                ;
            }
        }
    }
    #endregion

    #region 局面検索の詳細設定用のクラス

    /// <summary>
    /// 局面検索クラス
    /// </summary>
    public partial class SearchParam
    {
        /// <summary>
        /// 開始年月日
        /// </summary>
        public SearchDate StartDate { get; set; } = new SearchDate(1, 1);

        /// <summary>
        /// 終了年月日
        /// </summary>
        public SearchDate EndDate { get; set; } = new SearchDate(9999, 12);

        /// <summary>
        /// 先手に対する条件
        /// </summary>
        public string BlackName { get; set; } = string.Empty;

        /// <summary>
        /// 後手に対する条件
        /// </summary>
        public string WhiteName { get; set; } = string.Empty;

        /// <summary>
        /// 棋戦名の検索条件
        /// </summary>
        public string Tournament { get; set; } = string.Empty;

        /// <summary>
        /// 戦型の検索条件
        /// </summary>
        public string Opening { get; set; } = string.Empty;

        /// <summary>
        /// 戦法の検索条件
        /// </summary>
        public List<string> Tags { get; set; } = new List<string>();

        /// <summary>
        /// 戦法の検索条件
        /// </summary>
        /// <remarks>値はTagConditionの値のリスト</remarks>
        public List<TagCondition> TagConditions { get; set; } = new List<TagCondition>();

        /// <summary>
        /// 手合の検索条件
        /// </summary>
        public int HandicapId { get; set; } = -1;

        /// <summary>
        /// 最大手数
        /// </summary>
        public int MaxMoves { get; set; } = -1;

        /// <summary>
        /// 対局結果の検索条件
        /// </summary>
        public string Result { get; set; } = string.Empty;

        /// <summary>
        /// 局面の検索条件
        /// </summary>
        public PositionSearchCondition PositionSearchCond { get; set; } = PositionSearchCondition.Or;

        /// <summary>
        /// 指定したインデックスのtagのデータを返す
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <returns>tag</returns>
        public string GetTag(int index)
        {
            // Tags and TagConditions are parallel lists read at the same index. An index outside
            // Tags gives an empty string.
            if(index < 0 || index >= Tags.Count)
            {
                return string.Empty;
            }
            return Tags[index];
        }

        public TagCondition GetTagContidion(int index)
        {
            // An index outside TagConditions gives TagCondition.All, so a tag with no matching
            // condition reads as All.
            if (index < 0 || index >= TagConditions.Count)
            {
                return TagCondition.All;
            }
            return TagConditions[index];
        }

        public void SetTag(string[] array, TagCondition[] conditions)
        {
            // Both lists are replaced, not appended to. Their lengths are not compared, and the
            // getters absorb any mismatch by returning their defaults.
            this.Tags.Clear();
            this.Tags.AddRange(array);
            this.TagConditions.Clear();
            this.TagConditions.AddRange(conditions);
        }

        /// <summary>
        /// 局面検索のパラメータをClassify.PositionSearchParamに変換する。
        /// </summary>
        /// <returns></returns>
        public PositionSearchParam GetPositionSearchParam()
        {
            PositionSearchParam sParam = new PositionSearchParam();
            sParam.Sfen = this.Position;
            // A PositionSearchCondition value not listed here leaves SearchCond at
            // PositionSearchParam's own initial value.
            switch (this.PositionSearchCond)
            {
                case PositionSearchCondition.Normal:
                    sParam.SearchCond = Classify.PositionSearchCond.Normal;
                    break;
                case PositionSearchCondition.Or:
                    sParam.SearchCond = Classify.PositionSearchCond.Or;
                    break;
                case PositionSearchCondition.Xor:
                    sParam.SearchCond = Classify.PositionSearchCond.Xor;
                    break;
            }

            sParam.FlipVertical = this.FlipVertical;
            sParam.FlipHolizontal = this.FlipHolizontal;
            sParam.IgnoreTurn = this.IgnoreTrun;

            // -1 marks no limit, so MaxNum is set only for a real limit. Example: MaxMoves 80 sets
            // MaxNum to 80, while -1 leaves MaxNum at its default.
            if (this.MaxMoves != -1)
            {
                sParam.MaxNum = this.MaxMoves;
            }

            return sParam;
        }
    }
    #endregion

    #region 日付を管理するためのクラス

    /// <summary>
    /// 日付管理
    /// </summary>
    public class SearchDate
    {
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public SearchDate()
        {
            // The parameterless constructor gives year 1, month 1, and XmlSerializer needs it to
            // read StartDate and EndDate back. SearchParam's defaults, year 1 month 1 and year
            // 9999 month 12, span every year DateTime can hold.
            this.Year = 1;
            this.Month = 1;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="year"> 年</param>
        /// <param name="month"> 月</param>
        public SearchDate(int year, int month)
        {
            this.Year = year;
            this.Month = month;
        }

        /// <summary>
        /// 年
        /// </summary>
        public int Year { get; set; }

        /// <summary>
        /// 月
        /// </summary>
        public int Month { get; set; }

        /// <summary>
        /// System.DateTime形式で取得・設定する。
        /// </summary>
        public DateTime Date
        {
            get
            {
                // The result is always the first day of the month. A Month outside 1 to 12 or a
                // Year outside 1 to 9999 makes the DateTime constructor throw
                // ArgumentOutOfRangeException.
                return new DateTime(Year, Month, 1);
            }

            set
            {
                // Day and time are dropped: a value on day 17 of month 5 reads back through the
                // getter as day 1 of month 5.
                Year = value.Year;
                Month = value.Month;
            }
        }
    }
    #endregion

    /// <summary>
    /// 日付検索と先後検索を組み合わせた統計情報の検索結果を表示するためのクラス。
    /// </summary>
    public class Stats : StatsInfo
    {
        /// <summary>
        /// Keyed by stripped player name, opening name and strategy tag respectively. Entries are
        /// created on first use by AddPlayer and AddStrategy.
        /// </summary>
        public Dictionary<string, StatsPlayerInfo> Players { get; set; } = new Dictionary<string, StatsPlayerInfo>();
        public Dictionary<string, StatsStrategyInfo> Opening { get; set; } = new Dictionary<string, StatsStrategyInfo>();
        public Dictionary<string, StatsStrategyInfo> Strategy { get; set; } = new Dictionary<string, StatsStrategyInfo>();

        public Stats()
        {
        }

        public void Add(IEnumerable<IKifuData> data)
        {

            foreach (var item in data)
            {
                // Each game is added once to the overall figures, with Black passed as the player
                // side.
                this.Add(item.Winner, ShogiLib.PlayerColor.Black, item.Result);
                AddPlayer(item, ShogiLib.PlayerColor.Black);
                AddPlayer(item, ShogiLib.PlayerColor.White);
                // A game's StrategyList goes into the Opening table with color Any.
                // StatsStrategyInfo.Add counts Any only in the overall figures. When a game has no
                // strategies, each side's opening is used instead, with the fixed fallback label
                // when empty, so every game lands in at least one opening entry.
                AddStrategy(this.Opening, item.Winner, ShogiLib.PlayerColor.Any, item.Result, item.StrategyList);
                if (item.StrategyList.Count == 0)
                {
                    AddStrategy(this.Opening, item.Winner, ShogiLib.PlayerColor.Black, item.Result, string.IsNullOrEmpty(item.BlackOpening) ? "その他" : item.BlackOpening);
                    AddStrategy(this.Opening, item.Winner, ShogiLib.PlayerColor.White, item.Result, string.IsNullOrEmpty(item.WhiteOpening) ? "その他" : item.WhiteOpening);
                }
                // Tags are recorded per side, so a tag shared by both sides of one game is added
                // twice, once with each color.
                AddStrategy(this.Strategy, item.Winner, ShogiLib.PlayerColor.Black, item.Result, item.BlackTagList);
                AddStrategy(this.Strategy, item.Winner, ShogiLib.PlayerColor.White, item.Result, item.WhiteTagList);
            }

            // Totals are written only after the loop, so each entry's Total is this.Games as it
            // stands at the end of the call. Players get it through SetTotal, which gives their
            // own breakdowns the player's game count instead.
            foreach (var player in this.Players.Values)
            {
                player.SetTotal(this.Games);
            }
            foreach (var opening in this.Opening.Values)
            {
                opening.Total = this.Games;
                opening.BlackStatsInfo.Total = this.Games;
                opening.WhiteStatsInfo.Total = this.Games;
            }
            foreach (var strategy in this.Strategy.Values)
            {
                strategy.Total = this.Games;
                strategy.BlackStatsInfo.Total = this.Games;
                strategy.WhiteStatsInfo.Total = this.Games;
            }
        }

        private void AddPlayer(IKifuData data, ShogiLib.PlayerColor player)
        {
            string name;
            if (player == ShogiLib.PlayerColor.Black)
            {
                // The name is passed through KifubaseUtil.StripName before the lookup, so games
                // whose names strip to the same string share one entry.
                name = Data.Database.KifubaseUtil.StripName(data.BlackName);
            }
            else
            {
                name = Data.Database.KifubaseUtil.StripName(data.WhiteName);
            }

            StatsPlayerInfo statsPlayerInfo;
            if (!this.Players.TryGetValue(name, out statsPlayerInfo))
            {
                statsPlayerInfo = new StatsPlayerInfo(name);
                this.Players.Add(name, statsPlayerInfo);
            }
            statsPlayerInfo.Add(data.Winner, player, data.Result);

            // 戦法タグから、戦型情報を足す
            if (data.StrategyList.Count != 0)
            {
                statsPlayerInfo.AddStrategy(statsPlayerInfo.Opening, data.Winner, player, data.Result, data.StrategyList);
            }
            else
            {
                if (player == ShogiLib.PlayerColor.Black)
                {
                    statsPlayerInfo.AddStrategy(statsPlayerInfo.Opening, data.Winner, player, data.Result, string.IsNullOrEmpty(data.BlackOpening) ? "その他" : data.BlackOpening);
                }
                else
                {
                    statsPlayerInfo.AddStrategy(statsPlayerInfo.Opening, data.Winner, player, data.Result, string.IsNullOrEmpty(data.WhiteOpening) ? "その他" : data.WhiteOpening);
                }

            }

            if (player == ShogiLib.PlayerColor.Black)
            {
                statsPlayerInfo.AddStrategy(statsPlayerInfo.Strategy, data.Winner, player, data.Result, data.BlackTagList);
            }
            else
            {
                statsPlayerInfo.AddStrategy(statsPlayerInfo.Strategy, data.Winner, player, data.Result, data.WhiteTagList);
            }
        }

        /// <summary>
        /// Null or empty opening names are skipped. The list overload below adds every element as
        /// given.
        /// </summary>
        public void AddStrategy(Dictionary<string, StatsStrategyInfo> strategyStats, ShogiLib.PlayerColor winner, ShogiLib.PlayerColor player, string result, string opening)
        {
            if (string.IsNullOrEmpty(opening)) return;
            StatsStrategyInfo strategyInfo;
            if (!strategyStats.TryGetValue(opening, out strategyInfo))
            {
                strategyInfo = new StatsStrategyInfo(opening);
                strategyStats.Add(opening, strategyInfo);
            }
            strategyInfo.Add(winner, player, result);

        }

        public void AddStrategy(Dictionary<string, StatsStrategyInfo> strategyStats, ShogiLib.PlayerColor winner, ShogiLib.PlayerColor player, string result, IEnumerable<string> data)
        {
            foreach (var opening in data)
            {
                StatsStrategyInfo strategyInfo;
                if (!strategyStats.TryGetValue(opening, out strategyInfo))
                {
                    strategyInfo = new StatsStrategyInfo(opening);
                    strategyStats.Add(opening, strategyInfo);
                }
                strategyInfo.Add(winner, player, result);
            }
        }
    }

    /// <summary>
    /// 対局者ごとの統計情報のクラス。
    /// </summary>
    public class StatsPlayerInfo : StatsInfo
    {

        public StatsInfo BlackStatsInfo { get; set; } = new StatsInfo();

        public StatsInfo WhiteStatsInfo { get; set; } = new StatsInfo();

        public Dictionary<string, StatsStrategyInfo> Opening { get; set; } = new Dictionary<string, StatsStrategyInfo>();

        public Dictionary<string, StatsStrategyInfo> Strategy { get; set; } = new Dictionary<string, StatsStrategyInfo>();


        public StatsPlayerInfo(string name)
        {
            this.Name = name;
        }

        public string Name { get; set; }



        /// <summary>
        /// Counts the game in the overall figures and in one side's figures. Any color other than
        /// Black, Any included, goes to WhiteStatsInfo.
        /// </summary>
        public void Add(ShogiLib.PlayerColor winner, ShogiLib.PlayerColor player, string result)
        {
            base.Add(winner, player, result);
            if (player == ShogiLib.PlayerColor.Black)
            {
                this.BlackStatsInfo.Add(winner, player, result);
            }
            else
            {
                this.WhiteStatsInfo.Add(winner, player, result);
            }
        }
        public void AddStrategy(Dictionary<string, StatsStrategyInfo> dic, ShogiLib.PlayerColor winner, ShogiLib.PlayerColor player, string result, IEnumerable<string> data)
        {
            foreach (var opening in data)
            {
                StatsStrategyInfo strategyInfo;
                if (!dic.TryGetValue(opening, out strategyInfo))
                {
                    strategyInfo = new StatsStrategyInfo(opening);
                    dic.Add(opening, strategyInfo);
                }
                strategyInfo.Add(winner, player, result);

            }
        }

        public void AddStrategy(Dictionary<string, StatsStrategyInfo> dic, ShogiLib.PlayerColor winner, ShogiLib.PlayerColor player, string result, string opening)
        {
            if (string.IsNullOrEmpty(opening)) return;
            StatsStrategyInfo strategyInfo;
            if (!dic.TryGetValue(opening, out strategyInfo))
            {
                strategyInfo = new StatsStrategyInfo(opening);
                dic.Add(opening, strategyInfo);

            }
            strategyInfo.Add(winner, player, result);

        }

        public void SetTotal(int total)
        {
            // Two different totals are set. The player's own Total is the count passed in, which
            // is all games. The player's openings, strategies and side figures get this.Games, the
            // player's own game count. Example: with 100 games overall, 12 of them by this player,
            // Total is 100 and every breakdown's Total is 12.
            this.Total = total;

            foreach (var strategy in this.Strategy.Values)
            {
                strategy.Total = this.Games;
                strategy.BlackStatsInfo.Total = this.Games;
                strategy.WhiteStatsInfo.Total = this.Games;
            }

            foreach (var opening in this.Opening.Values)
            {
                opening.Total = this.Games;
                opening.BlackStatsInfo.Total = this.Games;
                opening.WhiteStatsInfo.Total = this.Games;
            }

            this.BlackStatsInfo.Total = this.Games;
            this.WhiteStatsInfo.Total = this.Games;
        }
    }

    /// <summary>
    /// 戦型・戦法ごとの統計情報のクラス。
    /// </summary>
    public class StatsStrategyInfo : StatsInfo
    {



        public StatsInfo BlackStatsInfo { get; set; } = new StatsInfo();

        public StatsInfo WhiteStatsInfo { get; set; } = new StatsInfo();


        public StatsStrategyInfo(string name)
        {
            this.Name = name;

        }


        public string Name { get; set; }



        public void Add(ShogiLib.PlayerColor winner, ShogiLib.PlayerColor player, string result)
        {
            // Any is passed to the base as Black. Only an explicit Black or White is also added to
            // the matching side's figures, so Any entries from Stats.Add appear only in the
            // overall figures.
            base.Add(winner, player == ShogiLib.PlayerColor.Any ? ShogiLib.PlayerColor.Black : player, result);
            if (player == ShogiLib.PlayerColor.Black)
            {
                this.BlackStatsInfo.Add(winner, player, result);
            }
            else if (player == ShogiLib.PlayerColor.White)
            {
                this.WhiteStatsInfo.Add(winner, player, result);
            }
        }

    }
}
