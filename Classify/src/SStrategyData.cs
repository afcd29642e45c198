/*
 * Classifies a shogi position into strategy items and keeps, for each side and for the shared
 * table, the best item found in each strategy group. Search looks up the position's board bit
 * pattern in the whole-board and general tables, then scans the sub tables. An item is admitted
 * only if it is not Used, its move limit is not passed, its MatchGroup fits, and the checks
 * registered by group name and by FunctionNo accept it. Mark sets Used and files items in
 * markBlack, markWhite or markGeneral by Group, keeping the higher Priority. HandOfGod prunes and
 * merges those tables, ClearUsed resets flags and tables, and several checks read MoveHistory, so
 * it must be set before Search.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Classify
{
    /// <summary>
    /// 戦型データ拡張
    /// </summary>
    class SStrategyData
    {
        Dictionary<Board256BitArray, StrategyItem> generalTable = new Dictionary<Board256BitArray, StrategyItem>();
        /// <summary>
        /// Process-wide cache filled by Load; every constructor that runs while it is set shares
        /// this one StrategyData object instead of reading the file again.
        /// </summary>
        static StrategyData originalStrategyData = null;
        /// <summary>
        /// Name of the file the cache came from; Load compares against it to decide whether to read
        /// again.
        /// </summary>
        static string loadFileName = string.Empty;
        /// <summary>
        /// Data this instance searches; strategyItems is built from its StrategyItems in the same
        /// order, so an item's No is used as an index into strategyItems.
        /// </summary>
        private StrategyData strategyData;
        /// <summary>
        /// Marked items for Black keyed by Group, so a side holds at most one item per group;
        /// markWhite and markGeneral follow the same rule.
        /// </summary>
        private Dictionary<string, SStrategyItem> markBlack = new Dictionary<string, SStrategyItem>();
        private Dictionary<string, SStrategyItem> markWhite = new Dictionary<string, SStrategyItem>();
        private Dictionary<string, SStrategyItem> markGeneral = new Dictionary<string, SStrategyItem>();
        /// <summary>
        /// Per-item check chosen by an item's FunctionNo; filled once in InitializeFunction.
        /// </summary>
        private Dictionary<FunctionNo, CheckFunction> funcTable = new Dictionary<FunctionNo, CheckFunction>();
        // グループ情報で必要な戦法
        private Dictionary<string, CheckFunction> groupFuncable = new Dictionary<string, CheckFunction>();
        // 追加情報
        List<SStrategyItem> strategyItems = new List<SStrategyItem>();

        /// <summary>
        /// Starts from the cached data if Load ran earlier, otherwise from a freshly constructed
        /// StrategyData, and wraps each data item in an SStrategyItem.
        /// </summary>
        public SStrategyData()
        {
            strategyData = originalStrategyData;
            if (strategyData == null)
            {
                strategyData = new StrategyData();
            }
            // Wrapping in order keeps strategyItems[i] paired with the i-th data item, which
            // GetAllData, GetGeneralData and SearchSub rely on when they index by No.
            foreach (StrategyItem item in strategyData.StrategyItems)
            {
                this.strategyItems.Add(new SStrategyItem(item));
            }
            // Registration uses Dictionary.Add, so it must happen exactly once per instance; a
            // second call would throw on the duplicate keys.
            this.InitializeFunction();
        }

        // 戦型情報
        public IList<SStrategyItem> StrategyItems { get { return this.strategyItems; } }
        // 一般が初期配置から動かしている情報
        public Dictionary<string, SStrategyItem> MarkGeneral { get { return this.markGeneral; } }
        // 先手が初期配置から動かしている情報
        public Dictionary<string, SStrategyItem> MarkBlack { get { return this.markBlack; } }
        // 後手が初期配置から動かしている情報
        public Dictionary<string, SStrategyItem> MarkWhite { get { return this.markWhite; } }
        // 特別計算情報
        // 角交換
        public int KakuKoukan { get { return MoveHistory.Kakukoukan; } }
        // 先手玉初期位置40フレーム前のマス
        public Square BlackKingPos40 { get { return MoveHistory.BlackKingPos40; } }
        // 後手玉初期位置40フレーム前のマス
        public Square WhiteKingPos40 { get { return MoveHistory.WhiteKingPos40; } }
        /// <summary>
        /// KakuKoukan, both KingPos40 properties, CheckAifuri, CheckGroupYagura and
        /// CheckGroupYoudouFuribisya read this, so it must be assigned before Search reaches them.
        /// </summary>
        public MovePiecePositionHistory MoveHistory { get; set; }

        /// <summary>
        /// After this the next Load reads its file even if the name is unchanged, and later
        /// constructors fall back to a new StrategyData.
        /// </summary>
        public static void ClearOriginalData()
        {
            originalStrategyData = null;
            loadFileName = string.Empty;
        }

        /// <summary>
        /// Reads only when nothing is cached or the name differs; a second call with the same name
        /// reuses the first result, and instances already built keep their own data.
        /// </summary>
        public static void Load(string filename)
        {
            if (originalStrategyData == null || filename != loadFileName)
            {
                originalStrategyData = StrategyData.Load(filename);
                loadFileName = filename;
            }
        }

        /// <summary>
        /// Replaces only this instance's data and rebuilds its wrappers, so earlier Used flags are
        /// gone; the static cache, registered functions and mark tables are left as they are.
        /// </summary>
        public void LoadData(string filename)
        {
            this.strategyData = StrategyData.Load(filename);
            this.strategyItems.Clear();
            foreach (StrategyItem item in strategyData.StrategyItems)
            {
                this.strategyItems.Add(new SStrategyItem(item));
            }
        }

        /// <summary>
        /// Two tables are filled: funcTable keyed by FunctionNo and groupFuncable keyed by Group
        /// name; CheckFunc applies the group entry first, then the FunctionNo entry.
        /// </summary>
        public void InitializeFunction()
        {
            this.funcTable.Add(FunctionNo.Nakabisya, new CheckFunction(CheckNakabisya));
            this.funcTable.Add(FunctionNo.Furibisya, new CheckFunction(CheckFuribisya));
            this.funcTable.Add(FunctionNo.Hisya, new CheckFunction(CheckHisya));
            this.funcTable.Add(FunctionNo.Ibisya, new CheckFunction(CheckIbisya));
            this.funcTable.Add(FunctionNo.TaiYagura, new CheckFunction(CheckTaiYagura));
            this.funcTable.Add(FunctionNo.YaguraNakabisya, new CheckFunction(YaguraNakabisya));
            this.funcTable.Add(FunctionNo.Yagura, new CheckFunction(CheckYagura));
            this.funcTable.Add(FunctionNo.Kaku, new CheckFunction(CheckKaku));
            this.funcTable.Add(FunctionNo.Aifuri, new CheckFunction(CheckAifuri));
            this.funcTable.Add(FunctionNo.Yokofu, new CheckFunction(CheckYokofu));

            // Group keys must equal an item's Group exactly; a group with no entry gets no
            // group-level check.
            this.groupFuncable.Add("矢倉", new CheckFunction(CheckGroupYagura));
            this.groupFuncable.Add("右玉", new CheckFunction(CheckGroupMigigyoku));
            // 右玉 and 左玉 share one function, as do 角換わり and 一手損角換わり, so changing either function
            // changes both groups.
            this.groupFuncable.Add("左玉", new CheckFunction(CheckGroupMigigyoku));
            this.groupFuncable.Add("角換わり", new CheckFunction(CheckGroupKakugawari));
            this.groupFuncable.Add("一手損角換わり", new CheckFunction(CheckGroupKakugawari));
            this.groupFuncable.Add("陽動振飛車", new CheckFunction(CheckGroupYoudouFuribisya));
            this.groupFuncable.Add("早繰り銀", new CheckFunction(CheckHayakuriGin));
            this.groupFuncable.Add("相掛かり", new CheckFunction(CheckGroupAigakari));
            this.groupFuncable.Add("袖飛車", new CheckFunction(CheckGroupSodebisya));
        }

        /// <summary>
        /// Canuse rejects items whose Used is set, so without this reset items marked earlier could
        /// never match again.
        /// </summary>
        public void ClearUsed()
        {
            foreach (SStrategyItem item in this.StrategyItems)
            {
                item.Used = false;
            }
            this.MarkGeneral.Clear();
            this.markBlack.Clear();
            this.markWhite.Clear();
        }

        /// <summary>
        /// A null or empty list is ignored; items are marked in list order, which decides ties of
        /// equal Priority within a group.
        /// </summary>
        public void Mark(List<SStrategyItem> items)
        {
            if (items == null || items.Count == 0)
            {
                return;
            }
            foreach (SStrategyItem item in items)
            {
                Mark(item);
            }
        }

        /// <summary>
        /// Used is set even when the item loses to an existing entry, so a lower-priority item is
        /// still excluded from later searches.
        /// </summary>
        public void Mark(SStrategyItem item)
        {
            if (item == null)
            {
                return;
            }
            item.Used = true;
            // GENERAL goes to markGeneral, WHITE to markWhite, and every other Side value, BOTH
            // included, to markBlack.
            Dictionary<string, SStrategyItem> markData = this.markBlack;
            if (item.Side == Side.GENERAL)
            {
                markData = this.markGeneral;
            }
            else if (item.Side == Side.WHITE)
            {
                markData = this.markWhite;
            }
            SStrategyItem already = null;
            // Equal priority replaces the entry, so the later item wins a tie; an existing 10 is
            // replaced by a new 10 but kept against a new 5.
            if (markData.TryGetValue(item.Group, out already) == true)
            {
                // なんか設定されているかチェック
                if (item.Priority >= already.Priority)
                {
                    // 大きい方を設定
                    markData[item.Group] = item;
                }
            }
            else
            {
                markData.Add(item.Group, item);
            }
        }

        /// <summary>
        /// Collects candidates without marking them: the whole-board table hit first, then the
        /// general table hit, then sub-table hits. Each must pass Canuse and CheckFunc.
        /// </summary>
        public List<SStrategyItem> Search(StrategyGroup bgroup, StrategyGroup wgroup, Position pos, Board256 board256 = null)
        {
            List<SStrategyItem> items = new List<SStrategyItem>();
            // A caller may pass a board already built for pos; otherwise one is built here so its
            // BitArray can serve as the table key.
            if (board256 == null)
            {
                board256 = new Board256();
                board256.Set(pos);
            }
            // 全局員に合致するかチェック
            SStrategyItem sitem = this.GetAllData(board256.BitArray);
            // Canuse is tested first and short-circuits, so check functions run only for items
            // still usable.
            if (sitem != null && Canuse(sitem, bgroup, wgroup, pos) == true &&
                    CheckFunc(sitem, bgroup, wgroup, pos) == true)
            {
                items.Add(sitem);
            }

            // 一般局員に合致するかチェック
            sitem = this.GetGeneralData(board256.BitArray);
            if (sitem != null && Canuse(sitem, bgroup, wgroup, pos) == true &&
                    CheckFunc(sitem, bgroup, wgroup, pos) == true)
            {
                items.Add(sitem);
            }

            // サブテーブルに合致するか
            this.SearchSub(bgroup, wgroup, pos, items);
            return items;
        }

        // 開始局面が初期配置になったときに特別処理する。
        public void HandOfGod()
        {
            // 風車のときは
            if (this.markBlack.ContainsKey("風車"))
            {
                // Each step below edits the mark tables in place, so later steps see earlier
                // removals. A side with 風車 loses 右玉 and 地下鉄飛車, and 中飛車 too when its name is
                // ツノ銀中飛車.
                this.markBlack.Remove("右玉");
                this.markBlack.Remove("地下鉄飛車");
                if (this.markBlack.ContainsKey("中飛車") && this.markBlack["中飛車"].Name == "ツノ銀中飛車")
                {
                    this.markBlack.Remove("中飛車");
                }

            }
            if (this.markWhite.ContainsKey("風車"))
            {
                this.markWhite.Remove("右玉");
                this.markWhite.Remove("地下鉄飛車");
                if (this.markWhite.ContainsKey("中飛車") && this.markWhite["中飛車"].Name == "ツノ銀中飛車")
                {
                    this.markWhite.Remove("中飛車");
                }
            }
            // The rules in this loop apply to each side's table on its own.
            foreach (Dictionary<string, SStrategyItem> markData in new Dictionary<string, SStrategyItem>[] { this.markBlack, this.markWhite })
            {
                if (markData.ContainsKey("四間飛車"))
                {
                    // 先後共通
                    if (markData.ContainsKey("穴熊") && markData["四間飛車"].Name == "角交換四間飛車"
                            && markData["穴熊"].Name == "振り飛車穴熊")
                    {
                        // レグスペであるとみなす
                        markData.Remove("穴熊");
                        // レグスペを「四間飛車」と比較するための追加
                        StrategyItem item = new StrategyItem(markData["四間飛車"].Data);
                        // 角交換四間飛車 together with 振り飛車穴熊 has its 穴熊 entry removed, and a copy of the
                        // 四間飛車 data named レグスぺ is marked.
                        item.Name = "レグスぺ";
                        // Mark files the copy by the Side and Group it carries and, on a group
                        // clash, keeps the higher Priority, the copy winning ties.
                        this.Mark(new SStrategyItem(item));
                    }
                }
                if (markData.ContainsKey("矢倉"))
                {
                    // 矢倉は中飛車でない
                    if (markData["矢倉"].Name == "矢倉中飛車")
                    {
                        // Remove on a missing key just returns false, so this is harmless when no
                        // 中飛車 was marked.
                        markData.Remove("中飛車");
                    }
                    if (markData.ContainsKey("相掛かり") || markData.ContainsKey("横歩取り")
                            || markData.ContainsKey("角換わり"))
                    {
                        // 矢倉に戻ることはないので、矢倉を削除する。
                        markData.Remove("矢倉");
                    }
                }
                // 本組は石田流本組, ただし、居飛車の場合は削除される可能性が高い
                if (markData.ContainsKey("本組") && markData["本組"].Name == "石田流本組")
                {
                    if (markData.ContainsKey("三間飛車") && markData["三間飛車"].Name == "石田流")
                    {
                        // Names are compared as well as groups, so 三間飛車 survives unless it is
                        // exactly 石田流 and 本組 is exactly 石田流本組.
                        markData.Remove("三間飛車");     // 本組の方が信頼性が高い
                    }
                }
                if (markData.ContainsKey("右玉") || markData.ContainsKey("左玉"))
                {
                    // 地下鉄飛車はない
                    markData.Remove("地下鉄飛車");
                }
                if (markData.ContainsKey("穴熊") && markData["穴熊"].Name == "居飛車穴熊" && markData.ContainsKey("対振り飛車")
                        && markData["対振り飛車"].Name == "舟囲い")
                {
                    // Only a 対振り飛車 entry named 舟囲い is dropped beside 居飛車穴熊; other names stay.
                    markData.Remove("対振り飛車");
                }
            }
            // Opening groups in the shared table remove 矢倉 from both sides, the shared counterpart
            // of the per-side rule above.
            if (this.markGeneral.ContainsKey("相掛かり") || this.markGeneral.ContainsKey("横歩取り")
                    || this.markGeneral.ContainsKey("角換わり"))
            {
                markBlack.Remove("矢倉");
                markWhite.Remove("矢倉");
            }
            // Order matters: the first call moves Black's duplicated groups into markGeneral, and
            // the second then finds those names in markGeneral and removes White's copies as well.
            this.RemoveData(this.markBlack, this.markWhite);
            this.RemoveData(this.markWhite, this.markBlack);
            // 相矢倉
            if (this.markBlack.ContainsKey("矢倉") && this.markWhite.ContainsKey("矢倉") && !this.markGeneral.ContainsKey("矢倉"))
            {
                // A shared 矢倉 with Priority 20 is added only when both sides still hold 矢倉 after
                // the removals above and markGeneral lacks one.
                SStrategyItem item = new SStrategyItem(new StrategyItem() { Name = "矢倉", Group = "矢倉", Priority = 20 });
                this.markGeneral.Add("矢倉", item);
            }
            if (this.markGeneral.ContainsKey("相掛かり") && this.markGeneral.ContainsKey("横歩取り"))
            {
                // ここでは「相掛かり」を削除する。「横歩取り」を優先する。
                this.markGeneral.Remove("相掛かり");
            }
        }

        /// <summary>
        /// SubTable items must also belong to the side that just moved or be BOTH, while
        /// GeneralSubTable items have no side test. In each pass the cheap Canuse test comes first,
        /// then the check functions, then IsMatch.
        /// </summary>
        private void SearchSub(StrategyGroup bgroup, StrategyGroup wgroup, Position pos, List<SStrategyItem> items)
        {
            foreach (StrategyItem item in this.strategyData.SubTable)
            {
                // item.No picks this instance's wrapper, so the Used flag tested is the one Mark
                // sets.
                SStrategyItem sitem = this.strategyItems[item.No];
                if (Canuse(sitem, bgroup, wgroup, pos) == false)
                {
                    continue;
                }
                // pos.SideToMove.Opp() is the side that made the last move; both enums are cast to
                // int, so Side and Color must number the two colours alike.
                if (sitem.Side == Side.BOTH || (int)sitem.Side == (int)pos.SideToMove.Opp())
                {
                    if (CheckFunc(sitem, bgroup, wgroup, pos) == true)
                    {
                        if (sitem.IsMatch(pos) == true)
                        {
                            items.Add(sitem);
                        }
                    }
                }
            }
            foreach (StrategyItem item in this.strategyData.GeneralSubTable)
            {
                SStrategyItem sitem = this.strategyItems[item.No];
                if (Canuse(sitem, bgroup, wgroup, pos) == false)
                {
                    continue;
                }
                if (CheckFunc(sitem, bgroup, wgroup, pos) == true)
                {
                    if (sitem.IsMatch(pos) == true)
                    {
                        items.Add(sitem);
                    }
                }
            }
        }

        /// <summary>
        /// Usable only while the position's Number does not exceed item.Number, the item is
        /// unmarked, and its group fits; an item with Number 30 can match at 30 but not at 31.
        /// </summary>
        private bool Canuse(SStrategyItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            return item.Number >= pos.Number && item.Used == false && this.IsMatchGroup(item, bgroup, wgroup);
        }

        /// <summary>
        /// MatchGroup 0 means no restriction; otherwise the group type must equal it exactly, Black
        /// items comparing with bgroup and any other side with wgroup.
        /// </summary>
        private bool IsMatchGroup(SStrategyItem item, StrategyGroup bgroup, StrategyGroup wgroup)
        {
            if (item.MatchGroup != 0)
            {
                bool isMatch = false;
                if (item.Side == Side.BLACK)
                {
                    isMatch = bgroup.Type == (StrategyGroupType)item.MatchGroup;
                }
                else
                {
                    isMatch = wgroup.Type == (StrategyGroupType)item.MatchGroup;
                }
                return isMatch;
            }
            return true;
        }

        /// <summary>
        /// Takes entries whose Name equals Group and whose group lies under 相居飛車; if the other side
        /// or markGeneral already holds that name, the entry leaves markData and its group is
        /// recorded in markGeneral with Priority 30.
        /// </summary>
        private void RemoveData(Dictionary<string, SStrategyItem> markData, Dictionary<string, SStrategyItem> lookData)
        {
            // Removals are collected and applied after the loop, so markData is not changed while
            // it is enumerated.
            List<SStrategyItem> removeList = new List<SStrategyItem>();
            foreach (var kv in markData)
            {
                if (kv.Value.Name == kv.Value.Group && StrategyGroup.Parse(kv.Value.Group).HasMiddleGroup(StrategyGroupType.相居飛車))
                {
                    if (lookData.ContainsKey(kv.Value.Name) || this.markGeneral.ContainsKey(kv.Value.Name))
                    {
                        // 相居飛車で同じ名前があるので短絡させる。
                        removeList.Add(kv.Value);
                    }
                }
            }
            foreach (SStrategyItem item in removeList)
            {
                // Only markData loses the entry; lookData keeps its copy until the mirrored call
                // finds the name in markGeneral.
                markData.Remove(item.Group);
                StrategyItem newItem = new StrategyItem();
                newItem.Name = item.Group;
                newItem.Group = item.Group;
                newItem.Priority = 30;
                // 一般にもあるかチェックする。
                SStrategyItem other = null;
                if (this.markGeneral.TryGetValue(newItem.Group, out other) == true)
                {
                    // Replacement needs the removed item's own Priority, not the new 30, to be
                    // strictly higher: removed 40 against shared 35 replaces, removed 30 against
                    // 35 keeps the old entry.
                    if (item.Priority > other.Priority)
                    {
                        this.markGeneral[newItem.Group] = new SStrategyItem(newItem);
                    }
                }
                else
                {
                    this.markGeneral.Add(newItem.Group, new SStrategyItem(newItem));
                }
            }
        }

        /// <summary>
        /// The group check must pass first. An item with FunctionNo None, or with a number that has
        /// no registered function, then counts as a match.
        /// </summary>
        bool CheckFunc(SStrategyItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            if (this.groupFuncable.ContainsKey(item.Group) == true)
            {
                if (this.groupFuncable[item.Group](item, bgroup, wgroup, pos) == false)
                {
                    return false;
                }
            }
            // The short-circuit reaches the indexer only for a registered FunctionNo, so an
            // unregistered number never raises KeyNotFoundException.
            return item.FunctionNo == FunctionNo.None || this.funcTable.ContainsKey(item.FunctionNo) == false
                || this.funcTable[item.FunctionNo](item, bgroup, wgroup, pos);
        }

        // 中飛車の場合の確認
        bool CheckNakabisya(SStrategyItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            // True when the last board move, not a drop, was the mover's rook landing on file
            // index 4 from rank index 7 for Black or 1 for White.
            bool isNakabisya = false;
            if (pos.LastMove.IsMove() && pos.LastMove.MoveFlag != MoveFlag.Drop)
            {
                if (pos.SideToMove.Opp() == Color.Black)
                {
                    isNakabisya = pos.LastMove.Piece == Piece.BRook && pos.LastMove.To.FileOf() == 4 && pos.LastMove.From.RankOf() == 7;
                }
                else
                {
                    isNakabisya = pos.LastMove.Piece == Piece.WRook && pos.LastMove.To.FileOf() == 4 && pos.LastMove.From.RankOf() == 1;
                }
            }
            return isNakabisya;
        }

        // 振り飛車のとき
        bool CheckFuribisya(SStrategyItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            // Any item whose Side is not BLACK, GENERAL and BOTH included, is judged by White's
            // group.
            if (item.Side != Side.BLACK)
            {
                return wgroup.HasFlag(StrategyGroupType.振り飛車);
            }
            return bgroup.HasFlag(StrategyGroupType.振り飛車);
        }

        // 飛車先不突きの居飛車ひねり飛車の確認
        bool CheckHisya(SStrategyItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            // Only groups ひねり飛車 and 四間飛車 can pass; other groups return false, and non-BLACK items
            // use the White squares.
            bool isIbisya = false;
            if (item.Group == "ひねり飛車")
            {
                // 袖飛車でないか、右四間飛車でないか、
                // 陽動振飛車でない
                if (item.Side == Side.BLACK)
                {
                    // Black's rook must have just left 3六 or 2六, and Black's group must be none of
                    // 袖飛車, 右四間飛車 or 陽動振飛車 and carry no 振り飛車 flag.
                    isIbisya = pos.LastMove.Piece == Piece.BRook
                        && (pos.LastMove.From == Square.S3六 || pos.LastMove.From == Square.S2六)
                        && bgroup.Type != StrategyGroupType.袖飛車
                        && bgroup.Type != StrategyGroupType.右四間飛車
                        && bgroup.Type != StrategyGroupType.陽動振飛車
                        && bgroup.Type.HasFlag(StrategyGroupType.振り飛車) == false;
                    // ひねり飛車から発展することはあるかもだけど、ここでは考慮しない。
                }
                else
                {
                    isIbisya = pos.LastMove.Piece == Piece.WRook
                        && (pos.LastMove.From == Square.S7四 || pos.LastMove.From == Square.S8四)
                        && wgroup.Type != StrategyGroupType.袖飛車
                        && wgroup.Type != StrategyGroupType.右四間飛車
                        && wgroup.Type != StrategyGroupType.陽動振飛車
                        && wgroup.Type.HasFlag(StrategyGroupType.振り飛車) == false;
                }
            }
            // 飛車四間の居飛車バージョン
            else if (item.Group == "四間飛車")
            {
                // 飛車先の歩を突いていない
                if (item.Side == Side.BLACK)
                {
                    isIbisya = pos.Board[(int)Square.S2七] == Piece.BPawn;
                }
                else
                {
                    isIbisya = pos.Board[(int)Square.S8三] == Piece.WPawn;
                }
            }
            return isIbisya;
        }

        // 相振り飛車のでないとき
        bool CheckIbisya(SStrategyItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            // Exact negation of CheckFuribisya, with the same choice of group by Side.
            if (item.Side != Side.BLACK)
            {
                return !wgroup.HasFlag(StrategyGroupType.振り飛車);
            }
            return !bgroup.HasFlag(StrategyGroupType.振り飛車);
        }

        // タイ矢倉の確認
        bool CheckTaiYagura(SStrategyItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            // The opponent's group type must be exactly 矢倉; an item named 左美濃 also needs its king
            // at file index 4 or below for Black, 4 or above for White, and its bishop on one of
            // five listed squares.
            bool isMatch = false;
            if (item.Side == Side.BLACK)
            {
                isMatch = wgroup.Type == StrategyGroupType.矢倉;
                if (isMatch && item.Name == "左美濃")
                {
                    // 左美濃
                    isMatch =
                            (pos.BlackKingPos.FileOf() <= 4
                            && (pos.Board[(int)Square.S7九] == Piece.BBishop || pos.Board[(int)Square.S6八] == Piece.BBishop
                                || pos.Board[(int)Square.S5七] == Piece.BBishop || pos.Board[(int)Square.S4六] == Piece.BBishop
                                || pos.Board[(int)Square.S7七] == Piece.BBishop));
                }
            }
            else
            {
                isMatch = bgroup.Type == StrategyGroupType.矢倉;
                if(isMatch && item.Name == "左美濃")
                {
                    // 左美濃 
                    isMatch = 
                        (pos.WhiteKingPos.FileOf() >= 4
                        && (pos.Board[(int)Square.S3一] == Piece.WBishop || pos.Board[(int)Square.S4二] == Piece.WBishop 
                            || pos.Board[(int)Square.S5三] == Piece.WBishop || pos.Board[(int)Square.S6四] == Piece.WBishop
                            || pos.Board[(int)Square.S3三] == Piece.WBishop));
                }
            }
            return isMatch;
        }

        // 矢倉中飛車の確認
        bool YaguraNakabisya(SStrategyItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            // The item side's king must be strictly below file index 4 for Black, above it for
            // White, and its group 矢倉 or outside 相居飛車; then the opponent rook must be on the board
            // and off file index 4.
            bool isMatch = false;
            if (item.Side == Side.BLACK)
            {
                isMatch = pos.BlackKingPos.FileOf() < 4
                        && (!bgroup.HasMiddleGroup(StrategyGroupType.相居飛車) || bgroup.Type == StrategyGroupType.矢倉);
                if (isMatch == true)
                {
                    // A rook not found comes back as Square.ERROR, which makes the check fail.
                    Square pos飛車 = (Square)pos.SearchPiece(Piece.WRook);
                    isMatch = (pos飛車 != Square.ERROR && !(pos飛車.FileOf() == 4));
                }
            }
            else
            {
                isMatch = pos.WhiteKingPos.FileOf() > 4
                        && (!wgroup.HasMiddleGroup(StrategyGroupType.相居飛車) || wgroup.Type == StrategyGroupType.矢倉);
                if (isMatch == true)
                {
                    Square pos飛車 = (Square)pos.SearchPiece(Piece.BRook);
                    isMatch = (pos飛車 != Square.ERROR && !(pos飛車.FileOf() == 4));
                }
            }
            return isMatch;
        }

        // 早繰り銀の確認、後ろに下がらない場合は別途手当のこと。
        bool CheckHayakuriGin(SStrategyItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            bool isMatch = false;
            if (item.Side == Side.BLACK)
            {
                // Only the one silver move 3七 to 4六, or 7三 to 6四 for White, satisfies it, so the
                // item can pass only on that move.
                isMatch = pos.LastMove.Piece == Piece.BSilver
                        && pos.LastMove.From == Square.S3七 && pos.LastMove.To == Square.S4六;
            }
            else
            {
                isMatch = pos.LastMove.Piece == Piece.WSilver
                        && pos.LastMove.From == Square.S7三 && pos.LastMove.To == Square.S6四;
            }
            return isMatch;
        }

        /// <summary>
        /// 筋違角 always passes; otherwise neither side may carry the 振り飛車 flag, and Sub-type items
        /// also need the mover's bishop to leave rank index 6 or more for Black, 2 or less for
        /// White.
        /// </summary>
        bool CheckGroupKakugawari(SStrategyItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            if (item.Name == "筋違角")
            {
                return true;
            }
            bool isMatch = !bgroup.HasFlag(StrategyGroupType.振り飛車) && !wgroup.HasFlag(StrategyGroupType.振り飛車);
            if (isMatch && item.Type == StrategyDataType.Sub)
            {
                // SideToMove White means Black just moved, so Black's bishop is tested.
                if (pos.SideToMove == Color.White)
                {
                    isMatch = pos.LastMove.Piece == Piece.BBishop && !(pos.LastMove.From.RankOf() < 6);
                }
                else
                {
                    isMatch = pos.LastMove.Piece == Piece.WBishop && !(pos.LastMove.From.RankOf() > 2);
                }
            }
            return isMatch;
        }

        bool CheckYagura(SStrategyItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            // The opponent must be 矢倉 and the own king at file index 4 or below for Black, 4 or
            // above for White; a Black king at index 5 fails.
            bool isMatch = false;
            if (item.Side == Side.BLACK)
            {
                isMatch = wgroup.Type == StrategyGroupType.矢倉 && !(pos.BlackKingPos.FileOf() > 4);
            }
            else
            {
                isMatch = bgroup.Type == StrategyGroupType.矢倉 && !(pos.WhiteKingPos.FileOf() < 4);
            }
            return isMatch;
        }

        bool CheckKaku(SStrategyItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            bool isMatch = false;
            if (item.Group == "矢倉")
            {
                // Only 矢倉 items are handled, other groups return false; once the recorded
                // bishop-exchange number is at or below the move number, 矢倉 is rejected, so
                // KakuKoukan 20 rejects move 20 onward.
                if (this.KakuKoukan <= pos.Number)
                {
                    return false;
                }
                bool isSenteMatch =
                    pos.Board[(int)Square.S8八] == Piece.BBishop || pos.Board[(int)Square.S7九] == Piece.BBishop
                    || pos.Board[(int)Square.S6八] == Piece.BBishop || pos.Board[(int)Square.S5七] == Piece.BBishop
                    || pos.Board[(int)Square.S4六] == Piece.BBishop || pos.Board[(int)Square.S5九] == Piece.BBishop 
                    || pos.Board[(int)Square.S2六] == Piece.BBishop || pos.Board[(int)Square.S3七] == Piece.BBishop;
                bool isGoteMatch =
                    pos.Board[(int)Square.S2二] == Piece.WBishop || pos.Board[(int)Square.S3一] == Piece.WBishop
                    || pos.Board[(int)Square.S4二] == Piece.WBishop || pos.Board[(int)Square.S5三] == Piece.WBishop
                    || pos.Board[(int)Square.S6四] == Piece.WBishop || pos.Board[(int)Square.S5一] == Piece.WBishop
                    || pos.Board[(int)Square.S8四] == Piece.WBishop || pos.Board[(int)Square.S7三] == Piece.WBishop;
                // BLACK items need a Black bishop on one of eight squares, WHITE items a White
                // bishop, any other side both.
                if (item.Side == Side.BLACK)
                {
                    isMatch = isSenteMatch;
                }
                else if (item.Side == Side.WHITE)
                {
                    isMatch = isGoteMatch;
                }
                else
                {
                    isMatch = isSenteMatch && isGoteMatch;
                }
            }
            return isMatch;
        }

        // 相振り飛車の確認
        bool CheckAifuri(SStrategyItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            // Black case: the rook just left 2八 while Number is below BlackRookTate and landed on
            // a file index no greater than the king's now and 40 frames back; Black has not yet
            // captured a bishop or that earlier king sat at the file index of 4一 or more; Black is
            // not yet 振り飛車 while White is.
            bool isMatch = false;
            if (item.Side == Side.BLACK)
            {
                // 初期位置の飛車を玉より左方向に動かして
                isMatch = pos.LastMove.Piece == Piece.BRook && pos.LastMove.From == Square.S2八
                        && pos.Number < this.MoveHistory.BlackRookTate && pos.BlackKingPos.FileOf() >= pos.LastMove.To.FileOf()
                        && this.BlackKingPos40.FileOf() >= pos.LastMove.To.FileOf() &&
                        ((pos.Number < this.MoveHistory.BlackCaptureBishop) || this.BlackKingPos40.FileOf() >= Square.S4一.FileOf())
                        && bgroup.HasFlag(StrategyGroupType.振り飛車) == false && wgroup.HasFlag(StrategyGroupType.振り飛車);
                // The opponent rook's square from SearchPiece is cast to Square and its file
                // compared with the destination file.
                if (isMatch)
                {
                    // 相手の飛車と同じ筋でないこと
                    isMatch = ((Square)pos.SearchPiece(Piece.WRook)).FileOf() != pos.LastMove.To.FileOf();
                }
            }
            else
            {
                // 初期位置の飛車を玉より右方向に動かして
                isMatch = pos.LastMove.Piece == Piece.WRook && pos.LastMove.From == Square.S8二
                        && pos.Number < this.MoveHistory.WhiteRookTate && pos.WhiteKingPos.FileOf() <= pos.LastMove.To.FileOf()
                        && this.WhiteKingPos40.FileOf() <= pos.LastMove.To.FileOf() && 
                        ((pos.Number < this.MoveHistory.WhiteCaptureBishop) || this.WhiteKingPos40.FileOf() <= Square.S6一.FileOf())
                        && wgroup.HasFlag(StrategyGroupType.振り飛車) == false && bgroup.HasFlag(StrategyGroupType.振り飛車);
                if (isMatch)
                {
                    // 相手の飛車と同じ筋でないこと
                    isMatch = ((Square)pos.SearchPiece(Piece.BRook)).FileOf() != pos.LastMove.To.FileOf();
                }
            }
            return isMatch;
        }


        // 横歩取りの確認
        bool CheckYokofu(SStrategyItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            bool isMatch = false;
            // The side comes from the moved piece, not item.Side: a rook taking a pawn 2四 to 3四
            // for Black, or 8六 to 7六 for White.
            if (pos.LastMove.Piece.ColorOf() == Color.Black)
            {
                isMatch = pos.LastMove.Piece == Piece.BRook && pos.LastMove.CapturePiece == Piece.WPawn &&
                        pos.LastMove.From == Square.S2四 && pos.LastMove.To == Square.S3四;
            }
            else
            {
                isMatch = pos.LastMove.Piece == Piece.WRook && pos.LastMove.CapturePiece == Piece.BPawn &&
                        pos.LastMove.From == Square.S8六 && pos.LastMove.To == Square.S7六;
            }
            return isMatch;
        }

        bool CheckGroupYagura(SStrategyItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            bool isMatch = false;
            if (item.Side == Side.BLACK)
            {
                // Uses the king square from 40 frames earlier, not the current one; items whose
                // side is neither BLACK nor WHITE never pass.
                isMatch = this.BlackKingPos40.FileOf() <= 4;
            }
            else if (item.Side == Side.WHITE)
            {
                isMatch = this.WhiteKingPos40.FileOf() >= 4;
            }
            return isMatch;
        }

        /// <summary>
        /// Shared by 右玉 and 左玉: passes when the side's rook stands on rank index 8 for Black or 0
        /// for White, and fails when no rook is found.
        /// </summary>
        bool CheckGroupMigigyoku(SStrategyItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            bool isMatch = false;
            if(item.Side == Side.BLACK)
            {
                Square sq = (Square)pos.SearchPiece(Piece.BRook);
                if(sq != Square.ERROR)
                {
                    isMatch = sq.RankOf() == 8;
                }
            }
            else
            {
                Square sq = (Square)pos.SearchPiece(Piece.WRook);
                if (sq != Square.ERROR)
                {
                    isMatch = sq.RankOf() == 0;
                }
            }
            return isMatch;
        }


        // 陽動振飛車のときの確認
        // １筋シフトは中飛車からの発展形で「陽動型二枚回転飛車プロトタイプ」に位置付ける。
        bool CheckGroupYoudouFuribisya(SStrategyItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            // Black: rook leaves 2八 without capturing, lands on file index 4 or lower, the 2七 pawn
            // has moved, the king's file now and 40 frames back is at least the destination,
            // Number is below BlackRookTate, White is not 振り飛車; White mirrors this with 8二, 8三,
            // index 4 or higher and WhiteRookTate.
            bool isMatch = false;
            if (item.Side == Side.BLACK)
            {
                isMatch = pos.LastMove.Piece == Piece.BRook && pos.LastMove.From == Square.S2八
                        && pos.LastMove.CapturePiece == Piece.NoPiece &&
                        pos.LastMove.To.FileOf() <= 4 && pos.Board[(int)Square.S2七] != Piece.BPawn
                        && pos.BlackKingPos.FileOf() >= pos.LastMove.To.FileOf() && 
                        this.BlackKingPos40.FileOf() >= pos.LastMove.To.FileOf() &&
                        pos.Number < this.MoveHistory.BlackRookTate
                        && wgroup.HasFlag(StrategyGroupType.振り飛車) == false;
                if (isMatch)
                {
                    // 移動先に飛車が居ないこと
                    Square sq = (Square)pos.SearchPiece(Piece.WRook);
                    // With destination index 3, a White rook at index 3 fails and one at 5 passes;
                    // index 1 passes even when equal to the destination.
                    isMatch = sq.FileOf() == 1 || // 初期の筋は例外的にOK
                            sq.FileOf() != pos.LastMove.To.FileOf();
                }
            }
            else
            {

                isMatch = pos.LastMove.Piece == Piece.WRook && pos.LastMove.From == Square.S8二
                        && pos.LastMove.CapturePiece == Piece.NoPiece && pos.LastMove.To.FileOf() >= 4 &&
                        pos.Board[(int)Square.S8三] != Piece.WPawn &&
                        pos.WhiteKingPos.FileOf() <= pos.LastMove.To.FileOf() &&
                        this.WhiteKingPos40.FileOf() <= pos.LastMove.To.FileOf() &&
                        pos.Number < this.MoveHistory.WhiteRookTate
                        && bgroup.HasFlag(StrategyGroupType.振り飛車) == false;
                if (isMatch)
                {
                    // 移動先に飛車が居ないこと
                    Square sq = (Square)pos.SearchPiece(Piece.BRook);
                    isMatch = sq.FileOf() == 7 || // 初期の筋は例外的にOK
                            sq.FileOf() != pos.LastMove.To.FileOf();
                }
            }
            return isMatch;
        }

        // 相掛かりの時
        bool CheckGroupAigakari(SStrategyItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            bool isMatch = false;
            // Sfen-type items and items not named 相掛かり skip this check; a Black group already
            // under 相居飛車 rejects the rest.
            if (item.Type == StrategyDataType.Sfen || item.Name != "相掛かり")
            {
                return true;
            }
            if (bgroup.HasMiddleGroup(StrategyGroupType.相居飛車))
            {
                return false;
            }
            Square sqsen = (Square)pos.SearchPiece(Piece.BRook);
            if (sqsen != Square.ERROR)
            {
                // Black's rook must be on file index 7 but not on 2四, and White's rook on file
                // index 1, not on 8六 unless it shares Black's rank.
                if (sqsen != Square.S2四 && sqsen.FileOf() == 7)
                {
                    Square sqgote = (Square)pos.SearchPiece(Piece.WRook);
                    if (sqgote != Square.ERROR)
                    {
                        isMatch = (sqgote != Square.S8六 || sqgote.RankOf() == sqsen.RankOf()) && (sqgote.FileOf() == 1);
                    }
                }
                if (isMatch)
                {
                    // Here item.Side picks which pawns are tested, while the rook test above
                    // always looks at both rooks.
                    if (item.Side == Side.BLACK)
                    {
                        // 飛車先の歩を伸ばしているか
                        isMatch = pos.Board[(int)Square.S2七] != Piece.BPawn && pos.Board[(int)Square.S2六] != Piece.BPawn;
                    }
                    else
                    {
                        // 飛車先の歩を伸ばしているか
                        isMatch = pos.Board[(int)Square.S8三] != Piece.WPawn && pos.Board[(int)Square.S8四] != Piece.WPawn;
                    }
                }
            }
            return isMatch;
        }

        // 袖飛車の場合は矢倉を内包するので特別処理する
        bool CheckGroupSodebisya(SStrategyItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            // Only the king file is checked: index 4 or below for Black, 4 or above for White.
            bool isMatch = false;
            if (item.Side == Side.BLACK)
            {
                isMatch = pos.BlackKingPos.FileOf() <= 4;
            }
            else
            {
                isMatch = pos.WhiteKingPos.FileOf() >= 4;
            }
            return isMatch;
        }

        /// <summary>
        /// Maps a whole-board hit to this instance's wrapper by No so Used and marks apply to it;
        /// null when nothing matches.
        /// </summary>
        SStrategyItem GetAllData(Board256BitArray array)
        {
            StrategyItem item = this.strategyData.GetAllData(array);
            if (item == null)
            {
                return null;
            }
            return this.strategyItems[item.No];
        }

        // 一般局員に合致するかチェック
        SStrategyItem GetGeneralData(Board256BitArray array)
        {
            // Same mapping for the general-table lookup; null when there is no hit.
            StrategyItem item = this.strategyData.GetGenealData(array);
            if (item == null)
            {
                return null;
            }
            return this.strategyItems[item.No];
        }
    }

}
