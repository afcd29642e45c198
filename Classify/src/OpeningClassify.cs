/*
 * Classifies the openings a shogi game shows by testing each position against entries from shared
 * static opening tables. Load and LoadUserData fill those tables once per file name. The
 * constructor then pairs every group with its items and indexes items that carry a board by that
 * board's bit pattern. Search first looks up the position's bit board and then scans every
 * Sub-flagged pair, admitting a pair only when its group check and its item's function check pass.
 * Callers feed the hits to Mark, which files them into black, white or general dictionaries by
 * group key and priority, and finally call HandOfGod to resolve conflicting marks. MoveHistory
 * must be set before Search because several checks read it, and ClearUsed resets marks and used
 * flags before the next game.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;


namespace Classify
{
    class OpeningClassify
    {
        /// <summary>
        /// 棋譜情報
        /// </summary>
        public MovePiecePositionHistory MoveHistory { get; set; }
        /// <summary>
        /// 角の交換が行われた時のタイミング
        /// </summary>
        public int KakuKoukan
        {
            get
            {
                // Every check that reads this goes through MoveHistory, so a null MoveHistory
                // throws here; CheckKaku compares this move number with the position's number.
                return MoveHistory.Kakukoukan;
            }
        }
        /// <summary>
        /// 居玉だった時の先手の玉の変化
        /// </summary>
        public Square BlackKingPos40
        {
            get
            {
                // Passes through MoveHistory.BlackKingPos40; CheckAifuri, CheckGroupYagura and
                // CheckGroupYoudouFuribisya compare its file, not the current king square.
                return MoveHistory.BlackKingPos40;
            }
        }
        /// <summary>
        /// 居玉だった時の後手の玉の変化
        /// </summary>
        public Square WhiteKingPos40
        {
            get
            {
                // White counterpart of BlackKingPos40, read by the same checks for White's moves.
                return MoveHistory.WhiteKingPos40;
            }
        }

        #region データ格納テーブル
        /// <summary>
        /// Static, so every instance built after a Load shares one copy of the main table; it is
        /// replaced only when Load is given a different file name or when ClearOriginalData runs.
        /// </summary>
        static OpeningData openingData;
        /// <summary>
        /// Holds the file name behind openingData, so Load can skip reloading the same file.
        /// </summary>
        static string loadFileName = string.Empty;
        /// <summary>
        /// User-defined table, added after the main table when pairs are built, so its items sit
        /// later in the pair list.
        /// </summary>
        static OpeningData userData;
        /// <summary>
        /// Holds the file name behind userData, so LoadUserData can skip reloading the same file.
        /// </summary>
        static string userFileName = string.Empty;
        /// <summary>
        /// アイテムごとのチェック関数
        /// </summary>
        Dictionary<OpeningItemFonction, ItemCheckFunc> funcTable = new Dictionary<OpeningItemFonction, ItemCheckFunc>();
        /// <summary>
        /// グループごとのチェック関数
        /// </summary>
        Dictionary<string, GroupCheckFunc> groupFuncable = new Dictionary<string, GroupCheckFunc>();
        /// <summary>
        /// 先手の分類結果
        /// </summary>
        Dictionary<string, OpeningPair> markBlack = new Dictionary<string, OpeningPair>();
        /// <summary>
        /// 後手の分類結果
        /// </summary>
        Dictionary<string, OpeningPair> markWhite = new Dictionary<string, OpeningPair>();
        /// <summary>
        /// 最終的な分類結果
        /// </summary>
        Dictionary<string, OpeningPair> markGeneral = new Dictionary<string, OpeningPair>();
        /// <summary>
        /// Returns the live dictionary, not a copy, so callers see later Mark and HandOfGod changes
        /// and ClearUsed empties what they hold.
        /// </summary>
        public Dictionary<string, OpeningPair> MarkGeneral
        {
            get
            {
                return this.markGeneral;
            }
        }
        /// <summary>
        /// Returns the live black dictionary; HandOfGod and RemoveData remove entries from it in
        /// place.
        /// </summary>
        public Dictionary<string, OpeningPair> MarkBlack
        {
            get
            {
                return this.markBlack;
            }
        }
        /// <summary>
        /// Returns the live white dictionary, changed in place the same way as MarkBlack.
        /// </summary>
        public Dictionary<string, OpeningPair> MarkWhite
        {
            get
            {
                return this.markWhite;
            }
        }
        /// <summary>
        /// 最大の手数
        /// </summary>
        public int MaxNumber
        {
            // Only ever raised in AddPairs to the largest item position number; MakePairs clears
            // the pair lists but never lowers this value.
            get;
            private set;
        }
        /// <summary>
        /// データのペアリストを生成
        /// </summary>
        List<OpeningPair> oprningPairs = new List<OpeningPair>();
        /// <summary>
        /// Board256->OpeningPairへのテーブル
        /// </summary>
        Dictionary<Board256BitArray, OpeningPair> boardTable = new Dictionary<Board256BitArray, OpeningPair>();
        #endregion

        /// <summary>
        /// テーブルを初期化
        /// </summary>
        public OpeningClassify()
        {
            // Pairs are built from the static tables as they stand now, so Load and LoadUserData
            // must run before construction; data loaded later is not seen until MakePairs is
            // called again.
            MakePairs();
            //アイテム評価テーブルの構築
            funcTable.Add(OpeningItemFonction.Nakabisya, CheckNakabisya);
            // Dictionary.Add throws on a repeated key, so each function enum value may be
            // registered only once.
            funcTable.Add(OpeningItemFonction.Furibisya, CheckFuribisya);
            funcTable.Add(OpeningItemFonction.Hisya, CheckHisya);
            funcTable.Add(OpeningItemFonction.Ibisya, CheckIbisya);

            funcTable.Add(OpeningItemFonction.TaiYagura, CheckTaiYagura);
            // YaguraNakabisya lacks the Check prefix but is wired in like the others and takes the
            // same parameters.
            funcTable.Add(OpeningItemFonction.YaguraNakabisya, YaguraNakabisya);
            funcTable.Add(OpeningItemFonction.Yagura, CheckYagura);
            funcTable.Add(OpeningItemFonction.Kaku, CheckKaku);

            funcTable.Add(OpeningItemFonction.Aifuri, CheckAifuri);
            funcTable.Add(OpeningItemFonction.Yokofu, CheckYokofu);

            // Group items pass only when the group key equals the StrategyGroup name of the side
            // whose piece moved.
            funcTable.Add(OpeningItemFonction.Group, CheckGroup);

            funcTable.Add(OpeningItemFonction.矢倉右四間, Check矢倉右四間);

            // Is対振飛車 looks at the opponent's group, while CheckFuribisya looks at the mover's own
            // group.
            funcTable.Add(OpeningItemFonction.対振飛車, Is対振飛車);

            //特定グループの評価
            groupFuncable.Add("矢倉", CheckGroupYagura);
            // 右玉 and 左玉 share one check, which looks only at which rank the mover's rook stands
            // on.
            groupFuncable.Add("右玉", CheckGroupMigigyoku);
            groupFuncable.Add("左玉", CheckGroupMigigyoku);
            // Both 角換わり keys share one check, which rejects the pair whenever either side's group
            // has the 振り飛車 flag.
            groupFuncable.Add("角換わり", CheckGroupKakugawari);
            groupFuncable.Add("一手損角換わり", CheckGroupKakugawari);
            groupFuncable.Add("陽動振飛車", CheckGroupYoudouFuribisya);
            groupFuncable.Add("早繰り銀", CheckHayakuriGin);
            groupFuncable.Add("相掛かり", CheckGroupAigakari);
            groupFuncable.Add("袖飛車", CheckGroupSodebisya);
            // Group checks are keyed by group key, and CheckFunc runs them before the item
            // function, so a false here rejects every item of that group.
            groupFuncable.Add("ひねり飛車", CheckGroupひねり飛車);
        }

        /// <summary>
        /// 原初のデータを削除する
        /// </summary>
        public static void ClearOriginalData()
        {
            // Only the static tables are dropped; instances already built keep their pairs until
            // MakePairs runs again.
            OpeningClassify.openingData = null;
            loadFileName = string.Empty;
            userData = null;
            userFileName = string.Empty;
        }

        /// <summary>
        /// 定跡データをロードする
        /// </summary>
        public static void Load(string filename)
        {
            // Reloads when nothing is loaded yet or the name differs, e.g. Load("a") twice reads
            // once, and a later Load("b") replaces the table.
            if (openingData == null || filename != loadFileName)
            {
                openingData = OpeningData.Load(filename);
                loadFileName = filename;
            }
        }

        /// <summary>
        /// ユーザー定義の定跡データをロードする
        /// </summary>
        public static void LoadUserData(string filename)
        {
            // Same caching rule as Load, applied to the user table and its own file name.
            if (userData == null || userFileName != filename)
            {
                userData = OpeningData.Load(filename);
                userFileName = filename;
            }
        }

        /// <summary>
        /// データの使用状態をクリア
        /// </summary>
        public void ClearUsed()
        {
            // Clears all three mark dictionaries and each pair's used state, so the next game
            // starts with no carried-over classification.
            markBlack.Clear();
            markGeneral.Clear();
            markWhite.Clear();
            foreach (var pair in oprningPairs)
            {
                pair.ClearUsed();
            }
        }

        /// <summary>
        /// 局面に合致する定跡を検索する
        /// </summary>
        public List<OpeningPair> Search(StrategyGroup bgroup, StrategyGroup wgroup, Position pos, Board256 board256 = null)
        {
            // A new list on each call; an empty list means no pair matched this position.
            var resultList = new List<OpeningPair>();
            //まずビット盤を検索
            if (board256 == null)
            {
                // Builds the bit board from the position only when the caller did not supply one,
                // so callers that already hold a board avoid rebuilding it.
                board256 = new Board256();
                board256.Set(pos);
            }
            OpeningPair pp;
            // Only items flagged Sfen are in boardTable, so this exact lookup finds at most one
            // pair per position.
            if (boardTable.TryGetValue(board256.BitArray, out pp))
            {
                // Short-circuit order: the pair's precondition runs first, then the group and
                // function checks, then the item's own match.
                if (pp.IsPreMatch(pos) && CheckFunc(pp.Group, pp.Item, bgroup, wgroup, pos) && pp.Item.IsMatch(pos))
                {
                    // Records the side that made the last move as the one that used this pair.
                    pp.SetUsed(pos.LastMove.Turn);
                    resultList.Add(pp);
                }
            }
            //サブの条件で検索
            foreach (var pair in oprningPairs)
            {
                //前提条件と機能の合致
                if ((pair.Item.UsiType & OpeningItemUsiType.Sub) != 0 && pair.IsPreMatch(pos) && pair.Item.IsMatch(pos) && CheckFunc(pair.Group, pair.Item, bgroup, wgroup, pos))
                {
                    // Sub pairs are tried on every call regardless of the board lookup, so one
                    // position can return several pairs.
                    pair.SetUsed(pos.LastMove.Turn);
                    resultList.Add(pair);
                }
            }
            // Each returned pair has already been flagged as used; adding them to the marks is
            // left to the caller through Mark.
            return resultList;
        }

        /// <summary>
        /// 見つけたデータをマークする
        /// </summary>
        public void Mark(List<OpeningPair> datalist, Color turn)
        {
            // A null or empty list changes nothing.
            if (datalist == null || datalist.Count == 0)
            {
                return;
            }
            foreach (var data in datalist)
            {
                // Marks in list order, so among equal priorities the later entry in the list wins.
                Mark(data, turn);
            }
        }

        /// <summary>
        /// データをマークする
        /// </summary>
        public void Mark(OpeningPair data, Color color)
        {
            // General groups go to markGeneral; otherwise White-only items and Both items played
            // by White go to markWhite, and all the rest, including Black-only items whatever the
            // color, go to markBlack.
            var dict = markBlack;
            if (data.Group.General)
            {
                dict = markGeneral;
            }
            else if (data.Item.TurnType == OpeingItemTurnType.White)
            {
                dict = markWhite;
            }
            else if (data.Item.TurnType == OpeingItemTurnType.Both && color == Color.White)
            {
                dict = markWhite;
            }
            OpeningPair sub;
            // One entry per group key: a new pair replaces the stored one when its priority is
            // equal or higher, e.g. stored 10 and new 10 replaces, stored 10 and new 5 is kept.
            if (dict.TryGetValue(data.Group.Key, out sub))
            {
                if (data.Item.Priority >= sub.Item.Priority)
                {
                    //同じ優先度なら遅い手を採用する
                    dict[data.Group.Key] = data;
                }
            }
            else
            {
                dict.Add(data.Group.Key, data);
            }
        }

        /// <summary>
        /// マークしたデータに手を加える
        /// </summary>
        public void HandOfGod()
        {
            // When Black is marked 風車, Black's 右玉 and 地下鉄飛車 marks are dropped, and a 中飛車 mark is
            // dropped only when its name is ツノ銀中飛車.
            if (markBlack.ContainsKey("風車"))
            {
                markBlack.Remove("右玉");
                markBlack.Remove("地下鉄飛車");
                if (markBlack.ContainsKey("中飛車") && markBlack["中飛車"].Name == "ツノ銀中飛車")
                {
                    //これをマークされると都合が悪い
                    markBlack.Remove("中飛車");
                }
            }
            // Same 風車 rule for White's marks.
            if (markWhite.ContainsKey("風車"))
            {
                markWhite.Remove("右玉");
                markWhite.Remove("地下鉄飛車");
                if (markWhite.ContainsKey("中飛車") && markWhite["中飛車"].Name == "ツノ銀中飛車")
                {
                    //これをマークされると都合が悪い
                    markWhite.Remove("中飛車");
                }
            }

            // The rules in this loop are applied to each side's dictionary in turn; only the array
            // is enumerated, so removing dictionary entries inside is allowed.
            foreach (var dict in new[] { markBlack, markWhite })
            {
                // When 角交換四間飛車 and 振り飛車穴熊 are both marked, the 穴熊 mark is dropped and a copy of
                // the 四間飛車 item renamed レグスぺ is marked in its place.
                if (dict.ContainsKey("四間飛車") && dict.ContainsKey("穴熊") && dict["四間飛車"].Name == "角交換四間飛車" && dict["穴熊"].Name == "振り飛車穴熊")
                {
                    //角交換四間飛車の穴熊はレグスペ
                    dict.Remove("穴熊");
                    var pair = dict["四間飛車"];
                    var newItem = new OpeningItem(dict["四間飛車"].Item);
                    newItem.Name = "レグスぺ";
                    var second = new OpeningPair(pair.Group, newItem);
                    // The color is taken from the dictionary being processed; Mark files the copy
                    // under the 四間飛車 group key and replaces the existing entry if its priority is
                    // at least as high.
                    this.Mark(second, dict == markBlack ? Color.Black : Color.White);
                }
                // A 矢倉 mark named 矢倉中飛車 removes any separate 中飛車 mark for that side.
                if (dict.ContainsKey("矢倉") && dict["矢倉"].Name == "矢倉中飛車")
                {
                    dict.Remove("中飛車");
                }
                //相掛かり,横歩取り,角換わりがあるときは矢倉は入らない
                if (dict.ContainsKey("相掛かり") || dict.ContainsKey("横歩取り") || dict.ContainsKey("角換わり"))
                {
                    dict.Remove("矢倉");
                }
                // When the 本組 mark is 石田流本組 and the 三間飛車 mark is 石田流, only the 本組 mark is kept.
                if (dict.ContainsKey("本組") && dict["本組"].Name == "石田流本組" && dict.ContainsKey("三間飛車") && dict["三間飛車"].Name == "石田流")
                {
                    dict.Remove("三間飛車");
                }
                // A 右玉 or 左玉 mark removes 地下鉄飛車.
                if (dict.ContainsKey("右玉") || dict.ContainsKey("左玉"))
                {
                    dict.Remove("地下鉄飛車");
                }
                // A 居飛車穴熊 mark removes a 舟囲い mark held under the 対振り飛車 key.
                if (dict.ContainsKey("穴熊") && dict["穴熊"].Name == "居飛車穴熊" && dict.ContainsKey("対振り飛車") && dict["対振り飛車"].Name == "舟囲い")
                {
                    dict.Remove("対振り飛車");
                }
                // A 嬉野流 mark removes the 引き角 and 斜め棒銀 marks.
                if (dict.ContainsKey("嬉野流"))
                {
                    dict.Remove("引き角");
                    dict.Remove("斜め棒銀");
                }
            }

            //相掛かり、横歩取り、角換わりがある時は、矢倉は入らない
            if (markGeneral.ContainsKey("相掛かり") || markGeneral.ContainsKey("横歩取り") || markGeneral.ContainsKey("角換わり"))
            {
                markBlack.Remove("矢倉");
                markWhite.Remove("矢倉");
            }

            //とりあえず消してしまう
            RemoveData(markBlack, markWhite);
            RemoveData(markWhite, markBlack);
            //先後両方がとらえた矢倉は
            if (markBlack.ContainsKey("矢倉") && markWhite.ContainsKey("矢倉") && !this.markGeneral.ContainsKey("矢倉"))
            {
                var pair = new OpeningPair(new OpeningGroup("矢倉", ""), new OpeningItem("矢倉"));
                pair.Item.Priority = 20;
                this.markGeneral.Add("矢倉", pair);
            }

            // When both are general marks, 横歩取り wins and 相掛かり is dropped.
            if (markGeneral.ContainsKey("相掛かり") && markGeneral.ContainsKey("横歩取り"))
            {
                markGeneral.Remove("相掛かり");
            }
        }

        /// <summary>
        /// データの一覧からペアリストを生成
        /// </summary>
        public void MakePairs()
        {
            // Both collections are emptied first, so calling this again rebuilds the index without
            // duplicate-key failures from earlier entries.
            oprningPairs.Clear();
            boardTable.Clear();
            if (openingData != null)
            {
                // The main table is added before the user table, so main pairs come first in the
                // Sub scan of Search.
                AddPairs(openingData);
            }
            if (userData != null)
            {
                AddPairs(userData);
            }
        }

        /// <summary>
        /// データを追加する
        /// </summary>
        void AddPairs(OpeningData data)
        {
            // Each group is paired with each of its own items, so a group with n items yields n
            // pairs that share one group object.
            foreach (var group in data.Groups)
            {
                foreach (var item in group.Items)
                {
                    var pair = new OpeningPair(group, item);
                    this.oprningPairs.Add(pair);
                    AddBoardTable(pair);
                    // Tracks the largest position number among all items, e.g. items at 12 and 35
                    // leave MaxNumber at 35 unless it was already higher.
                    if (item.Position.Number > MaxNumber)
                    {
                        MaxNumber = item.Position.Number;
                    }
                }
            }
        }

        /// <summary>
        /// 定跡テーブルのbit盤を追加する
        /// </summary>
        void AddBoardTable(OpeningPair pair)
        {
            // Only Sfen-flagged items get a bit-board entry; others are reached solely through the
            // Sub scan in Search.
            if ((pair.Item.UsiType & OpeningItemUsiType.Sfen) != 0)
            {
                Board256 board256 = new Board256();
                board256.Set(pair.Item.Position);
                // Dictionary.Add throws if another item already produced the same bit board.
                this.boardTable.Add(board256.BitArray, pair);
                if (pair.Item.TurnType == OpeingItemTurnType.Both)
                {
                    // Items for both sides are also indexed under their reversed position, so the
                    // lookup in Search matches whichever side reaches the position.
                    board256.Set(pair.Item.ReversePosition);
                    this.boardTable.Add(board256.BitArray, pair);
                }
            }
        }

        /// <summary>
        /// 排除する
        /// </summary>
        void RemoveData(Dictionary<string, OpeningPair> markData, Dictionary<string, OpeningPair> lookData)
        {
            // Matches are gathered first because removing entries from a dictionary while
            // enumerating it throws InvalidOperationException.
            var removeList = new List<OpeningPair>();
            foreach (var pair in markData)
            {
                //グループ名とアイテム名が同じとき
                if (pair.Value.Name == pair.Value.Group.Name)
                {
                    //関係があったら
                    if (StrategyGroup.Parse(pair.Value.Group.Key).HasMiddleGroup(StrategyGroupType.相居飛車))
                    {
                        // A candidate moves only when the other side holds the same name or it is
                        // already general.
                        if (lookData.ContainsKey(pair.Value.Name) || this.markGeneral.ContainsKey(pair.Value.Name))
                        {
                            removeList.Add(pair.Value);
                        }
                    }
                }
            }
            foreach (var pair in removeList)
            {
                // The side's mark is removed and replaced by a general copy at priority 30 under a
                // new group built from the same key.
                markData.Remove(pair.Group.Key);
                var newItem = new OpeningItem(pair.Item);
                newItem.Priority = 30;
                var second = new OpeningPair(new OpeningGroup(pair.Group.Key, ""), newItem);
                OpeningPair before;
                // An existing general entry is replaced only when it is strictly lower, e.g. a 矢倉
                // entry at 20 gives way to 30, but an existing 30 is kept.
                if (this.markGeneral.TryGetValue(second.Group.Key, out before))
                {
                    if (newItem.Priority > before.Priority)
                    {
                        this.markGeneral[second.Group.Key] = second;
                    }
                }
                else
                {
                    this.markGeneral.Add(second.Group.Key, second);
                }
            }
        }

        /// <summary>
        /// 評価関数を利用して判定
        /// </summary>
        bool CheckFunc(OpeningGroup group, OpeningItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            // A registered group check must pass first; its false rejects the pair before any item
            // function runs.
            if (groupFuncable.ContainsKey(group.Key))
            {
                if (!groupFuncable[group.Key](group, item, bgroup, wgroup, pos))
                {
                    return false;
                }
            }
            // Items with no function, or a function value not in funcTable, pass; otherwise the
            // registered function decides.
            return (item.Function == OpeningItemFonction.None || !funcTable.ContainsKey(item.Function)) || funcTable[item.Function](group, item, bgroup, wgroup, pos);
        }

        /// <summary>
        /// 中飛車を評価する
        /// </summary>
        bool CheckNakabisya(OpeningGroup group, OpeningItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            // Passes only for a board move, not a drop, by the side that just moved, in which its
            // rook leaves rank 7 (Black) or rank 1 (White) and lands on file 4.
            var result = false;
            if (pos.LastMove.IsMove() && pos.LastMove.MoveFlag != MoveFlag.Drop)
            {
                if (pos.SideToMove.Opp() == Color.Black)
                {
                    result = pos.LastMove.Piece == Piece.BRook && pos.LastMove.To.FileOf() == 4 && pos.LastMove.From.RankOf() == 7;
                }
                else
                {
                    result = pos.LastMove.Piece == Piece.WRook && pos.LastMove.To.FileOf() == 4 && pos.LastMove.From.RankOf() == 1;
                }
            }
            return result;
        }

        /// <summary>
        /// 振り飛車を調べる
        /// </summary>
        bool CheckFuribisya(OpeningGroup group, OpeningItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            // Reads the mover's own group; any turn other than Black is treated as White.
            if (pos.LastMove.Turn != Color.Black)
            {
                return wgroup.HasFlag(StrategyGroupType.振り飛車);
            }
            return bgroup.HasFlag(StrategyGroupType.振り飛車);
        }

        /// <summary>
        /// 飛車が四間か
        /// </summary>
        bool CheckHisya(OpeningGroup group, OpeningItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            // Any group key other than 四間飛車 yields false, so items with this function fit only
            // that group.
            var result = false;
            if (group.Key == "四間飛車")
            {
                //四間の位置に歩があるなら四間
                if (pos.LastMove.Turn == Color.Black)
                {
                    // Tests one fixed square for Black's pawn; the White branch tests another
                    // fixed square for White's pawn.
                    result = pos.Board[61] == Piece.BPawn;
                }
                else
                {
                    result = pos.Board[19] == Piece.WPawn;
                }
            }
            return result;
        }

        /// <summary>
        /// 居飛車か
        /// </summary>
        bool CheckIbisya(OpeningGroup group, OpeningItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            // Exact negation of CheckFuribisya for the same mover.
            if (pos.LastMove.Turn != Color.Black)
            {
                return !wgroup.HasFlag(StrategyGroupType.振り飛車);
            }
            return !bgroup.HasFlag(StrategyGroupType.振り飛車);
        }

        /// <summary>
        /// 相矢倉か調べる
        /// </summary>
        bool CheckTaiYagura(OpeningGroup group, OpeningItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            // Requires the opponent's group type to be 矢倉; an item named 左美濃 also needs the
            // mover's king within a file range and its bishop on one of five fixed squares.
            var result = false;
            if (pos.LastMove.Turn == Color.Black)
            {
                result = wgroup.Type == StrategyGroupType.矢倉;
                if (result && item.Name == "左美濃")
                {
                    result = pos.BlackKingPos.FileOf() <= 4 && ((pos.Board[74] == Piece.BBishop || pos.Board[66] == Piece.BBishop || pos.Board[58] == Piece.BBishop || pos.Board[50] == Piece.BBishop || pos.Board[56] == Piece.BBishop));
                }
            }
            else
            {
                result = bgroup.Type == StrategyGroupType.矢倉;
                if (result && item.Name == "左美濃")
                {
                    result = pos.WhiteKingPos.FileOf() >= 4 && ((pos.Board[6] == Piece.WBishop || pos.Board[14] == Piece.WBishop || pos.Board[22] == Piece.WBishop || pos.Board[30] == Piece.WBishop || pos.Board[24] == Piece.WBishop));
                }
            }
            return result;
        }

        /// <summary>
        /// 矢倉中飛車か調べる
        /// </summary>
        bool YaguraNakabisya(OpeningGroup group, OpeningItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            // Requires the mover's own group to be 矢倉 with the king strictly on one side of file
            // 4, and the opponent's rook found on the board but not on file 4.
            var result = false;
            if (pos.LastMove.Turn == Color.Black)
            {
                result = pos.BlackKingPos.FileOf() < 4 && bgroup.Type == StrategyGroupType.矢倉;
                if (result)
                {
                    var sq = (Square)pos.SearchPiece(Piece.WRook);
                    // SquareNum is what the code treats as a failed search, so a rook that is off
                    // the board gives false.
                    result = sq != Square.SquareNum && sq.FileOf() != 4;
                }
            }
            else
            {
                result = pos.WhiteKingPos.FileOf() > 4 && wgroup.Type == StrategyGroupType.矢倉;
                if (result)
                {
                    var sq = (Square)pos.SearchPiece(Piece.BRook);
                    result = sq != Square.SquareNum && sq.FileOf() != 4;
                }
            }
            return result;
        }

        /// <summary>
        /// 早繰りギンか調べる
        /// </summary>
        bool CheckHayakuriGin(OpeningGroup group, OpeningItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            // Passes only for the mover's silver making one exact move between two fixed squares.
            var result = false;
            if (pos.LastMove.Turn == Color.Black)
            {
                result = pos.LastMove.Piece == Piece.BSilver && pos.LastMove.From == (Square)60 && pos.LastMove.To == (Square)50;
            }
            else
            {
                result = pos.LastMove.Piece == Piece.WSilver && pos.LastMove.From == (Square)20 && pos.LastMove.To == (Square)30;
            }
            return result;
        }

        /// <summary>
        /// 角換わり系は条件を満たすか
        /// </summary>
        bool CheckGroupKakugawari(OpeningGroup group, OpeningItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            // 筋違角 bypasses every condition below.
            if (item.Name == "筋違角")
            {
                return true;
            }
            // Both sides must lack the 振り飛車 flag; beyond that, items whose UsiType is exactly Sub
            // also need the last move to be the mover's bishop leaving from rank 6 or beyond
            // (Black) or rank 2 or below (White).
            var result = !bgroup.HasFlag(StrategyGroupType.振り飛車) && !wgroup.HasFlag(StrategyGroupType.振り飛車);
            if (result && item.UsiType == OpeningItemUsiType.Sub)
            {
                if (pos.LastMove.Turn == Color.Black)
                {
                    //先手番
                    result = pos.LastMove.Piece == Piece.BBishop && pos.LastMove.From.RankOf() >= 6;
                }
                else
                {
                    //後手番
                    result = pos.LastMove.Piece == Piece.WBishop && pos.LastMove.From.RankOf() <= 2;
                }
            }
            return result;
        }

        /// <summary>
        /// 矢倉だったか条件
        /// </summary>
        bool CheckYagura(OpeningGroup group, OpeningItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            // Requires the opponent's group to be 矢倉 and the mover's king on the stated side of
            // file 4, with file 4 itself allowed for both colors.
            var result = false;
            if (pos.LastMove.Turn == Color.Black)
            {
                result = wgroup.Type == StrategyGroupType.矢倉 && pos.BlackKingPos.FileOf() <= 4;
            }
            else
            {
                result = bgroup.Type == StrategyGroupType.矢倉 && pos.WhiteKingPos.FileOf() >= 4;
            }
            return result;
        }

        /// <summary>
        /// 角交換から矢倉になっているか
        /// </summary>
        bool CheckKaku(OpeningGroup group, OpeningItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            // Only the 矢倉 group can pass; every other key gives false.
            var result = false;
            if (group.Key == "矢倉")
            {
                // The position must come strictly before the bishop exchange, e.g. KakuKoukan 30
                // rejects positions numbered 30 and higher and allows 29.
                if (KakuKoukan <= pos.Number)
                {
                    return false;
                }
                // Each side's flag is set when its bishop stands on any of eight fixed squares.
                var checkBlack = pos.Board[64] == Piece.BBishop || pos.Board[74] == Piece.BBishop || pos.Board[66] == Piece.BBishop || pos.Board[58] == Piece.BBishop ||
                        pos.Board[50] == Piece.BBishop || pos.Board[76] == Piece.BBishop || pos.Board[52] == Piece.BBishop || pos.Board[60] == Piece.BBishop;
                var checkWhite = pos.Board[16] == Piece.WBishop || pos.Board[6] == Piece.WBishop || pos.Board[14] == Piece.WBishop || pos.Board[22] == Piece.WBishop ||
                    pos.Board[30] == Piece.WBishop || pos.Board[4] == Piece.WBishop || pos.Board[28] == Piece.WBishop || pos.Board[20] == Piece.WBishop;
                if (pos.LastMove.Turn == Color.Black)
                {
                    result = checkBlack;
                }
                else if (pos.LastMove.Turn == Color.White)
                {
                    result = checkWhite;
                }
                else
                {
                    // A turn that is neither Black nor White requires both sides' bishops to be in
                    // place.
                    result = checkBlack && checkWhite;
                }
            }
            return result;
        }

        /// <summary>
        /// アイフリか調べる
        /// </summary>
        bool CheckAifuri(OpeningGroup group, OpeningItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            var result = false;
            if (pos.LastMove.Turn == Color.Black)
            {
                // The rook leaves its start square before it ever moves vertically
                // (BlackRookTate), and the king, now and at its early position, stays on or right
                // of the rook's new file. Either no bishop was taken yet, or the early king
                // position stands on file 4 or lower (for White, file 6 or higher).
                if ((pos.LastMove.Piece == Piece.BRook && pos.LastMove.From == (Square)0x46) && pos.Number < this.MoveHistory.BlackRookTate &&
                pos.BlackKingPos.FileOf() >= pos.LastMove.To.FileOf() && this.BlackKingPos40.FileOf() >= pos.LastMove.To.FileOf() &&
                (pos.Number < this.MoveHistory.BlackCaptureBishop || this.BlackKingPos40.FileOf() >= 5) &&
                !bgroup.HasFlag(StrategyGroupType.振り飛車) && wgroup.HasFlag(StrategyGroupType.振り飛車))
                {
                    // The true is replaced at once, so the outcome rests only on the opponent's
                    // rook standing off the file the mover's rook just reached.
                    result = true;
                    var wsq = (Square)pos.SearchPiece(Piece.WRook);
                    result = wsq.FileOf() != pos.LastMove.To.FileOf();
                }
            }
            else
            {
                if ((pos.LastMove.Piece == Piece.WRook && pos.LastMove.From == (Square)0x0a) && pos.Number < this.MoveHistory.WhiteRookTate &&
                pos.WhiteKingPos.FileOf() <= pos.LastMove.To.FileOf() && this.WhiteKingPos40.FileOf() <= pos.LastMove.To.FileOf() &&
                (pos.Number < this.MoveHistory.WhiteCaptureBishop || this.WhiteKingPos40.FileOf() <= 3) &&
                !wgroup.HasFlag(StrategyGroupType.振り飛車) && bgroup.HasFlag(StrategyGroupType.振り飛車))
                {
                    result = true;
                    var bsq = (Square)pos.SearchPiece(Piece.BRook);
                    result = bsq.FileOf() != pos.LastMove.To.FileOf();
                }
            }
            return result;
        }

        /// <summary>
        /// 横歩取り
        /// </summary>
        bool CheckYokofu(OpeningGroup group, OpeningItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            // Since && binds tighter than ||, the result is true for a Black rook taking a White
            // pawn on one fixed move, or for a White rook taking a Black pawn on another fixed
            // move, with no color test on the second branch.
            return pos.LastMove.Piece.ColorOf() == Color.Black &&
                    pos.LastMove.Piece == Piece.BRook && pos.LastMove.CapturePiece == Piece.WPawn && pos.LastMove.From == (Square)0x22 && pos.LastMove.To == (Square)0x21 ||
                    pos.LastMove.Piece == Piece.WRook && pos.LastMove.CapturePiece == Piece.BPawn && pos.LastMove.From == (Square)0x2e && pos.LastMove.To == (Square)0x2f;
        }

        /// <summary>
        /// タイトルグループ
        /// </summary>
        bool CheckGroup(OpeningGroup group, OpeningItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            // Chooses the side by the color of the moved piece rather than by LastMove.Turn.
            return pos.LastMove.Piece.ColorOf() == Color.Black ? (group.Key == bgroup.Name) : (group.Key == wgroup.Name);
        }

        /// <summary>
        /// 矢倉右四間を調べる
        /// </summary>
        bool Check矢倉右四間(OpeningGroup group, OpeningItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            // Passes when the mover's own group name is 矢倉, whatever the position.
            var result = false;
            if (pos.LastMove.Turn == Color.Black)
            {
                result = bgroup.Name == "矢倉";
            }
            else
            {
                result = wgroup.Name == "矢倉";
            }
            return result;
        }

        /// <summary>
        /// 対振飛車
        /// </summary>
        bool Is対振飛車(OpeningGroup group, OpeningItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            // Reads the opponent's group, e.g. Black moving passes only when White's group has the
            // 振り飛車 flag.
            if (pos.LastMove.Turn != Color.Black)
            {
                return bgroup.HasFlag(StrategyGroupType.振り飛車);
            }
            return wgroup.HasFlag(StrategyGroupType.振り飛車);
        }

        #region 固有の評価関数(特定グループ)

        /// <summary>
        /// 矢倉を評価する
        /// </summary>
        bool CheckGroupYagura(OpeningGroup group, OpeningItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            // The side comes from the item's TurnType, and only Both items fall back to the side
            // that just moved; any other TurnType gives false.
            var result = false;
            var activeTurn = item.TurnType;
            if (activeTurn == OpeingItemTurnType.Black || (activeTurn == OpeingItemTurnType.Both && pos.SideToMove.Opp() == Color.Black))
            {
                //先手
                result = BlackKingPos40.FileOf() <= 4;
            }
            else if (activeTurn == OpeingItemTurnType.White || (activeTurn == OpeingItemTurnType.Both && pos.SideToMove.Opp() == Color.White))
            {
                result = WhiteKingPos40.FileOf() >= 4;
            }
            return result;
        }

        /// <summary>
        /// Passes when the mover's rook is on rank 8 (Black) or rank 0 (White); a rook missing from
        /// the board gives false.
        /// </summary>
        bool CheckGroupMigigyoku(OpeningGroup group, OpeningItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            var result = false;
            if (pos.LastMove.Turn == Color.Black)
            {
                var sq = (Square)pos.SearchPiece(Piece.BRook);
                if (sq != Square.SquareNum)
                {
                    result = sq.RankOf() == 8;
                }
            }
            else
            {
                var sq = (Square)pos.SearchPiece(Piece.WRook);
                if (sq != Square.SquareNum)
                {
                    result = sq.RankOf() == 0;
                }
            }
            return result;
        }

        /// <summary>
        /// 陽動振り飛車を調べる
        /// </summary>
        bool CheckGroupYoudouFuribisya(OpeningGroup group, OpeningItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            // The rook must leave a fixed start square without capturing, land on or past file 4
            // toward the opponent's side, and move before MoveHistory's recorded vertical rook
            // move, with kings at or outside the new file and the opponent's group lacking the
            // 振り飛車 flag.
            var result = false;
            if (pos.LastMove.Turn == Color.Black)
            {
                if (pos.LastMove.Piece == Piece.BRook && pos.LastMove.From == (Square)0x46 && pos.LastMove.CapturePiece == Piece.NoPiece &&
                    pos.LastMove.To.FileOf() <= 4 && pos.Board[61] != Piece.BPawn &&
                pos.BlackKingPos.FileOf() >= pos.LastMove.To.FileOf() && this.BlackKingPos40.FileOf() >= pos.LastMove.To.FileOf() &&
                pos.Number < this.MoveHistory.BlackRookTate && !wgroup.HasFlag(StrategyGroupType.振り飛車))
                {
                    result = true;
                    var wsq = (Square)pos.SearchPiece(Piece.WRook);
                    // After the early true, the result depends on the opponent's rook being on
                    // file 1 or off the file the mover's rook reached.
                    result = wsq.FileOf() == 1 || wsq.FileOf() != pos.LastMove.To.FileOf();
                }
            }
            else
            {
                if (pos.LastMove.Piece == Piece.WRook && pos.LastMove.From == (Square)0x0a && pos.LastMove.CapturePiece == Piece.NoPiece &&
                    pos.LastMove.To.FileOf() >= 4 && pos.Board[19] != Piece.WPawn &&
                pos.WhiteKingPos.FileOf() <= pos.LastMove.To.FileOf() && this.WhiteKingPos40.FileOf() <= pos.LastMove.To.FileOf() &&
                pos.Number < this.MoveHistory.WhiteRookTate && !bgroup.HasFlag(StrategyGroupType.振り飛車))
                {
                    result = true;
                    var bsq = (Square)pos.SearchPiece(Piece.BRook);
                    // White mirror of the Black test: file 7 or any file other than the
                    // destination passes.
                    result = bsq.FileOf() == 7 || bsq.FileOf() != pos.LastMove.To.FileOf();
                }
            }
            return result;
        }

        /// <summary>
        /// 相掛かりを調べる
        /// </summary>
        bool CheckGroupAigakari(OpeningGroup group, OpeningItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            var result = false;
            // Sfen items and items not named 相掛かり pass without checks; only the Sub-style 相掛かり
            // item is tested below.
            if (item.UsiType == OpeningItemUsiType.Sfen || item.Name != "相掛かり")
            {
                return true;
            }
            // Black's group having the 相居飛車 middle group rejects the item outright.
            if (bgroup.HasMiddleGroup(StrategyGroupType.相居飛車))
            {
                //相居飛車で凝ったことは出来ない
                return false;
            }
            var bsq = (Square)pos.SearchPiece(Piece.BRook);
            if (bsq != Square.SquareNum)
            {
                // Black's rook must be on file 7 but not on one fixed square; White's rook must
                // then be on file 1, and where it stands on another fixed square its rank must
                // equal Black's.
                if (bsq != (Square)34 && bsq.FileOf() == 7)
                {
                    var wsq = (Square)pos.SearchPiece(Piece.WRook);
                    if (wsq != Square.SquareNum)
                    {
                        result = (wsq != (Square)46 || wsq.RankOf() == bsq.RankOf()) && (wsq.FileOf() == 1);
                        //歩が角道を開けていないこと
                        if (result)
                        {
                            // After the rook tests, two fixed squares per side must hold no pawn
                            // of that side.
                            result = pos.Board[61] != Piece.BPawn && pos.Board[52] != Piece.BPawn;
                            result = result && pos.Board[19] != Piece.WPawn && pos.Board[28] != Piece.WPawn;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 袖飛車を調べる
        /// </summary>
        bool CheckGroupSodebisya(OpeningGroup group, OpeningItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            // Checks only the mover's current king file against file 4, with file 4 allowed for
            // both colors.
            var result = false;
            if (pos.LastMove.Turn == Color.Black)
            {
                result = pos.BlackKingPos.FileOf() <= 4;
            }
            else
            {
                result = pos.WhiteKingPos.FileOf() >= 4;
            }
            return result;
        }

        /// <summary>
        /// ひねり飛車を調べる
        /// </summary>
        bool CheckGroupひねり飛車(OpeningGroup group, OpeningItem item, StrategyGroup bgroup, StrategyGroup wgroup, Position pos)
        {
            var result = false;
            if (pos.LastMove.Turn == Color.Black)
            {
                // The mover's rook must leave one of two fixed squares, and the mover's group type
                // must not be 袖飛車, 右四間飛車 or 陽動振飛車 and must lack the 振り飛車 flag.
                result = (pos.LastMove.Piece == Piece.BRook && (pos.LastMove.From == (Square)51 || pos.LastMove.From == (Square)52)) &&
                        (bgroup.Type != StrategyGroupType.袖飛車 && bgroup.Type != StrategyGroupType.右四間飛車 && bgroup.Type != StrategyGroupType.陽動振飛車 &&
                        (!bgroup.Type.HasFlag(StrategyGroupType.振り飛車)));
            }
            else
            {
                result = (pos.LastMove.Piece == Piece.WRook && (pos.LastMove.From == (Square)29 || pos.LastMove.From == (Square)28)) &&
                        (wgroup.Type != StrategyGroupType.袖飛車 && wgroup.Type != StrategyGroupType.右四間飛車 && wgroup.Type != StrategyGroupType.陽動振飛車 &&
                        (!wgroup.Type.HasFlag(StrategyGroupType.振り飛車)));
            }
            return result;
        }
        #endregion
    }
}
