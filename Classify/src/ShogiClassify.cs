/*
 * Classifies a shogi game record by replaying its moves, producing an overall opening, per-side
 * openings and strategies, and castles. LoadData fills the static castle and opening tables from
 * bundled and user files and then creates the instance data sets. It must run before either
 * classification path, because until then the instance fields are null and the first ClearUsed
 * call would throw. Both paths take each side's starting strategy group from the whole move
 * history, replay the moves, mark pattern matches, and promote a side's group when the marks give
 * equal or higher priority. A fixed rule chain then picks the overall opening, and name sets keep
 * each side's report free of repeats.
 */
namespace Classify
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;

    public class ShogiClassify
    {
        /// <summary>
        /// Created by LoadData after the static castle files are read, and shared by both
        /// classification paths. Each call clears its marks before replay, so results from an
        /// earlier call do not carry over.
        /// </summary>
        private SCastleData castleData;
        /// <summary>
        /// Read only by ClassifyingOld. Classifying uses openingClassify instead.
        /// </summary>
        private SStrategyData strategyData;

        /// <summary>
        /// Read only by Classifying. Its MaxNumber also bounds how far that path replays.
        /// </summary>
        private OpeningClassify openingClassify;

        public ShogiClassify()
        {
        }

        /// <summary>
        /// Clears the static strategy and castle source data only. The opening tables and the
        /// instances already created by LoadData are not touched here.
        /// </summary>
        public void ClearData()
        {
            SStrategyData.ClearOriginalData();
            SCastleData.ClearOriginalData();
        }

        /// <summary>
        /// Each file is optional. Load failures are swallowed, so a missing or bad file just leaves
        /// that data set empty or at its earlier state. With no userPath, user files are read from
        /// the same folder as the bundled ones.
        /// </summary>
        public void LoadData(string path, string userPath = "")
        {
            // With no path given, the bundled files are looked for next to the executing assembly.
            if (string.IsNullOrEmpty(path))
            {
                path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            }

            if (string.IsNullOrEmpty(userPath))
            {
                userPath = path;
            }

            try
            {
                // The file name is appended after a backslash separator. A thrown exception is
                // discarded, and the next load is still attempted.
                SCastleData.Load(path + "\\Castle.bin");
            }
            catch (Exception)
            {
            }
            try
            {
                SCastleData.LoadUserData(userPath + "\\UserCastle.xml");
            }
            catch (Exception)
            {
            }
            // The static data is loaded first, then the instance is created, presumably so it sees
            // the loaded tables.
            this.castleData = new SCastleData();
            // No SStrategyData file is loaded in this method before this instance is constructed.
            this.strategyData = new SStrategyData();

            try
            {
                OpeningClassify.Load(path + "\\Opening.bin");
            }
            catch (Exception)
            {
            }
            try
            {
                OpeningClassify.LoadUserData(userPath + "\\UserOpening.xml");
            }
            catch (Exception)
            {
            }
            // Created only after both opening loads, keeping the same load-then-construct order
            // used for the castle data.
            this.openingClassify = new OpeningClassify();
        }

        // 旧戦型判定
        public ClassificationData ClassifyingOld(string usi)
        {
            // Parses a complete USI string, so the start position and the move list both come from
            // the same notation.
            var ret = new ClassificationData();
            var notation = new Notation();

            UsiNotation.Load(notation, usi);

            // The private overload advances the position it receives with DoMove, so it gets a
            // Position built from the notation's start position.
            this.ClassifyingOld(notation.Moves, ret, new Position(notation.StartPosition));

            return ret;
        }

        /// <summary>
        /// For callers that already hold parsed moves. pos is an optional position string.
        /// </summary>
        public ClassificationData ClassifyingOld(IEnumerable<IMove> moves, string pos)
        {
            var ret = new ClassificationData();
            var position = new Position();

            // With a null or empty pos, the replay begins from whatever a default-constructed
            // Position holds.
            if (!string.IsNullOrEmpty(pos))
            {
                UsiNotation.LoadPosition(position, pos);
            }

            this.ClassifyingOld(moves, ret, position);

            return ret;
        }

        // 戦型判定
        public ClassificationData Classifying(string usi)
        {
            var ret = new ClassificationData();
            var notation = new Notation();

            UsiNotation.Load(notation, usi);

            this.Classifying(notation.Moves, ret, new Position(notation.StartPosition));

            return ret;
        }

        public ClassificationData Classifying(IEnumerable<IMove> moves, string pos)
        {
            var ret = new ClassificationData();
            var position = new Position();

            if (!string.IsNullOrEmpty(pos))
            {
                UsiNotation.LoadPosition(position, pos);
            }

            this.Classifying(moves, ret, position);

            return ret;
        }

        public string ClassifyingPosition(string sfen)
        {
            return string.Empty;
        }

        /// <summary>
        /// Unlike Classifying, this never stops early and reads strategyData, which LoadData
        /// creates.
        /// </summary>
        private void ClassifyingOld(IEnumerable<IMove> moves, ClassificationData data, Position pos)
        {
            // A single board object is refilled from the position after every move, so it always
            // reflects the latest state.
            var curPhysics = new Board256();
            var moveHistory = new MovePiecePositionHistory();

            // The start position and then the full move list are given to the history before
            // replay. Group detection and the strategy data, which is handed this history below,
            // therefore see the whole game, including moves not yet replayed.
            moveHistory.SetData(pos);
            moveHistory.SetData(moves);

            // The start group for each side is taken from the full move history before any replay.
            // Later matches replace it only when their priority is at least as high.
            StrategyGroup blackGroupType = StrategyGroup.CheckBlackGroupType(moveHistory);
            StrategyGroup whiteGroupType = StrategyGroup.CheckWhiteGroupType(moveHistory);

            // Clears marks left by any earlier call on this instance, so each game is judged
            // alone.
            this.castleData.ClearUsed();
            this.strategyData.ClearUsed();

            this.strategyData.MoveHistory = moveHistory;

            foreach (var move in moves)
            {
                // Entries that are not moves are skipped without changing the position or running
                // any search.
                if (move.IsMove() == false)
                {
                    continue;
                }

                Color color = pos.SideToMove;

                pos.DoMove(move);

                curPhysics.Set(pos);

                // The search runs on the position after the move, so a castle is only found once
                // the move forming it has been made.
                SCastleItem castleItem = this.castleData.Search(pos, curPhysics);
                if (castleItem != null)
                {
                    this.castleData.Mark(castleItem);
                }

                // The current black and white groups are passed in, so which items match can
                // depend on the groups chosen so far.
                List<SStrategyItem> searchItems = this.strategyData.Search(blackGroupType, whiteGroupType, pos, curPhysics);
                if (searchItems.Count > 0)
                {
                    this.strategyData.Mark(searchItems);

                    // The group is recomputed from every black mark collected so far, not just
                    // this step's. With equal priority the newer result wins; for example, a
                    // current priority of 2 and a search priority of 2 replace the group and stamp
                    // the current move number.
                    StrategyGroup search = StrategyGroup.CheckGroupType(this.strategyData.MarkBlack);
                    if (search.Priority >= blackGroupType.Priority)
                    {
                        blackGroupType = search;
                        blackGroupType.Number = pos.Number;
                    }

                    search = StrategyGroup.CheckGroupType(this.strategyData.MarkWhite);
                    if (search.Priority >= whiteGroupType.Priority)
                    {
                        whiteGroupType = search;
                        whiteGroupType.Number = pos.Number;
                    }

                    // General (side-neutral) matches compete with both sides' groups. Using >=
                    // lets a later equal-priority match replace the earlier one and refreshes the
                    // move number.
                    search = StrategyGroup.CheckGroupType(this.strategyData.MarkGeneral);
                    if (search.Priority >= blackGroupType.Priority)
                    {
                        blackGroupType = search;
                        blackGroupType.Number = pos.Number;
                    }

                    if (search.Priority >= whiteGroupType.Priority)
                    {
                        whiteGroupType = search;
                        whiteGroupType.Number = pos.Number;
                    }
                }
            }

            // Both calls come after the replay, so they work on the complete mark sets and the
            // final groups of both sides.
            this.strategyData.HandOfGod();
            this.castleData.Special(this.strategyData, blackGroupType, whiteGroupType);

            // 相振り
            if (blackGroupType.HasFlag(StrategyGroupType.振り飛車) && whiteGroupType.HasFlag(StrategyGroupType.振り飛車))
            {
                // The first matching rule decides the opening. Ranging rook on both sides is
                // tested before any static-rook pairing.
                data.Opening = "相振飛車";
            }
            // 相居飛車
            else if (blackGroupType.HasMiddleGroup(StrategyGroupType.相居飛車) && whiteGroupType.HasMiddleGroup(StrategyGroupType.相居飛車)
                  && blackGroupType.Type == whiteGroupType.Type)
            {
                // Both sides must share the same group Type as well as the 相居飛車 middle group.
                // Otherwise the case falls through to the later rules.
                data.Opening = blackGroupType.ToStr();
            }
            // 居飛車同士
            else if (blackGroupType.HasMiddleGroup(StrategyGroupType.居飛車その他) && whiteGroupType.HasMiddleGroup(StrategyGroupType.居飛車その他))
            {
                // When both sides are in 居飛車その他, white's 右四間飛車 takes precedence, and any other
                // case is named by black's group.
                if (whiteGroupType.Type == StrategyGroupType.右四間飛車)
                {
                    data.Opening = whiteGroupType.ToStr();
                }
                else
                {
                    data.Opening = blackGroupType.ToStr();
                }
            }
            // 一方が振り飛車
            // 一方が居飛車、もう一方が相居飛車
            else if ((whiteGroupType.HasFlag(StrategyGroupType.振り飛車) && blackGroupType.HasFlag(StrategyGroupType.居飛車))
                  || (whiteGroupType.Type == StrategyGroupType.陽動振飛車 && blackGroupType.HasFlag(StrategyGroupType.居飛車))
                  || (whiteGroupType.HasMiddleGroup(StrategyGroupType.居飛車その他) && blackGroupType.HasMiddleGroup(StrategyGroupType.相居飛車)))
            {
                // A black 筋違角 overrides. Otherwise white's group names the game, because in each
                // of these cases white holds the more specific strategy.
                if (blackGroupType.Type == StrategyGroupType.筋違角)
                {
                    data.Opening = blackGroupType.ToStr();
                }
                else
                {
                    data.Opening = whiteGroupType.ToStr();
                }
            }
            // 一方の戦型が決定している。
            else if (blackGroupType.HasFlag(StrategyGroupType.振り飛車) || blackGroupType.HasMiddleGroup(StrategyGroupType.居飛車その他))
            {
                // Reached when black's group is decided but the pairings above did not match. A
                // white 筋違角 still takes precedence over black.
                if (whiteGroupType.Type == StrategyGroupType.筋違角)
                {
                    data.Opening = whiteGroupType.ToStr();
                }
                else
                {
                    data.Opening = blackGroupType.ToStr();
                }
            }
            else if (blackGroupType.HasFlag(StrategyGroupType.その他))
            {
                data.Opening = blackGroupType.ToStr();
            }
            else if (whiteGroupType.HasFlag(StrategyGroupType.その他))
            {
                data.Opening = whiteGroupType.ToStr();
            }
            else if (!(blackGroupType.HasMiddleGroup(StrategyGroupType.相居飛車) || blackGroupType.HasMiddleGroup(StrategyGroupType.対振り飛車))
                     && blackGroupType.Type != StrategyGroupType.未設定)
            {
                // Black is used when its group is set and is neither 相居飛車 nor 対振り飛車. White is
                // considered only if black fails this test.
                data.Opening = blackGroupType.ToStr();
            }
            else if (!(whiteGroupType.HasMiddleGroup(StrategyGroupType.相居飛車) || whiteGroupType.HasMiddleGroup(StrategyGroupType.対振り飛車))
                     && whiteGroupType.Type != StrategyGroupType.未設定)
            {
                data.Opening = whiteGroupType.ToStr();
            }
            else
            {
                // Reached only when neither side has a usable group.
                data.Opening = "その他";
            }

            // These sets keep each side's report free of duplicates. General strategy names go
            // into both sets, so they are never repeated as a side's opening, strategy or castle.
            var dicStrategy = new Dictionary<string, bool>();
            // dicStrategy collects black's reported names and dicStrategy2 collects white's.
            var dicStrategy2 = new Dictionary<string, bool>();

            foreach (var item in this.strategyData.MarkGeneral)
            {
                data.Strategy.Add(item.Value.Name);
                // Dictionary.Add throws on a repeated key, so the names in MarkGeneral must be
                // distinct.
                dicStrategy.Add(item.Value.Name, false);
                dicStrategy2.Add(item.Value.Name, false);
            }

            string opening = blackGroupType.ToStr();
            // A その他 group is never reported as a side opening, and neither is a name already
            // listed as a general strategy.
            if (blackGroupType.Type != StrategyGroupType.その他 && !dicStrategy.ContainsKey(opening))
            {
                data.BlackOpening = opening;
                dicStrategy.Add(opening, false);
            }

            foreach (var item in this.strategyData.MarkBlack)
            {
                if (!dicStrategy.ContainsKey(item.Value.Name))
                {
                    data.BlackStrategy.Add(item.Value.Name);
                    dicStrategy.Add(item.Value.Name, false);
                }
            }

            // Castle names are checked against the set but not added to it, so the castle list
            // keeps any repeats that GetMarkBlack returns.
            foreach (var castle in this.castleData.GetMarkBlack())
            {
                if (!dicStrategy.ContainsKey(castle))
                {
                    data.BlackCastle.Add(castle);
                }
            }

            // White is handled the same way as black, but against its own set. A name can
            // therefore appear for both sides, though never twice for one side.
            opening = whiteGroupType.ToStr();
            if (whiteGroupType.Type != StrategyGroupType.その他 && !dicStrategy2.ContainsKey(opening))
            {
                data.WhiteOpening = opening;
                dicStrategy2.Add(opening, false);
            }

            foreach (var item in this.strategyData.MarkWhite)
            {
                if (!dicStrategy2.ContainsKey(item.Value.Name))
                {
                    data.WhiteStrategy.Add(item.Value.Name);
                    dicStrategy2.Add(item.Value.Name, false);
                }
            }

            foreach (var castle in this.castleData.GetMarkWhite())
            {
                if (!dicStrategy2.ContainsKey(castle))
                {
                    data.WhiteCastle.Add(castle);
                }
            }

            // The general-strategy count is tested after this line may have added その他. If there
            // are no generals and both openings are empty, Strategy becomes その他, its count becomes
            // 1, and both side openings stay empty. If only black's opening is set, this line is
            // skipped and only white falls back to その他.
            if (data.Strategy.Count == 0 && string.IsNullOrEmpty(data.BlackOpening) && string.IsNullOrEmpty(data.WhiteOpening))
            {
                data.Strategy.Add("その他");
            }

            // When no general strategy was found, an empty side opening falls back to "その他". When
            // general strategies exist, it stays empty.
            if (data.Strategy.Count == 0 && string.IsNullOrEmpty(data.BlackOpening))
            {
                data.BlackOpening = "その他";
            }

            if (data.Strategy.Count == 0 && string.IsNullOrEmpty(data.WhiteOpening))
            {
                data.WhiteOpening = "その他";
            }
        }

        /// <summary>
        /// Same flow as ClassifyingOld, but it reads the opening data, stops replay early, and
        /// reports opening names using Name rather than ToStr().
        /// </summary>
        private void Classifying(IEnumerable<IMove> moves, ClassificationData data, Position pos)
        {
            var curPhysics = new Board256();
            var moveHistory = new MovePiecePositionHistory();

            moveHistory.SetData(pos);
            moveHistory.SetData(moves);

            // The groups start from the full history exactly as in the old path, so moves that are
            // never replayed still shape the start groups.
            StrategyGroup blackGroupType = StrategyGroup.CheckBlackGroupType(moveHistory);
            StrategyGroup whiteGroupType = StrategyGroup.CheckWhiteGroupType(moveHistory);

            this.castleData.ClearUsed();
            // Only the castle and opening marks are cleared, because strategyData plays no part in
            // this path.
            this.openingClassify.ClearUsed();

            this.openingClassify.MoveHistory = moveHistory;

            // The replay ends once the move number passes both data sets' MaxNumber, since no
            // pattern can match beyond that.
            foreach (var move in moves)
            {
                // 早丁寧し
                if (pos.Number > this.openingClassify.MaxNumber && pos.Number > this.castleData.MaxNumber)
                {
                    // The test uses the move number before the move is made. The move after a
                    // limit is reached is still played, and the per-set checks below compare the
                    // number after it.
                    break;
                }

                // Non-move entries are skipped, but the early-stop test above still runs for them
                // first.
                if (move.IsMove() == false)
                {
                    continue;
                }

                Color color = pos.SideToMove;

                pos.DoMove(move);

                curPhysics.Set(pos);

                // 囲いの判定
                if (pos.Number <= this.castleData.MaxNumber)
                {
                    // Castle matching stops at castleData.MaxNumber, while opening matching
                    // continues up to its own limit.
                    SCastleItem castleItem = this.castleData.Search(pos, curPhysics);
                    if (castleItem != null)
                    {
                        this.castleData.Mark(castleItem);
                    }
                }

                // 戦型判定
                if (pos.Number <= this.openingClassify.MaxNumber)
                {
                    // Returns matched pairs instead of a plain item list. Marking them needs the
                    // side that just moved.
                    var openingPairs = this.openingClassify.Search(blackGroupType, whiteGroupType, pos, curPhysics);
                    if (openingPairs.Count > 0)
                    {
                        // After DoMove the turn has flipped, so Opp() is the side that just moved.
                        this.openingClassify.Mark(openingPairs, pos.SideToMove.Opp());

                        // Promotion works as in the old path: each side's own marks first, then
                        // the general marks, which at equal priority override the side result from
                        // the same step.
                        StrategyGroup search = StrategyGroup.CheckGroupType(this.openingClassify.MarkBlack);
                        if (search.Priority >= blackGroupType.Priority)
                        {
                            blackGroupType = search;
                            blackGroupType.Number = pos.Number;
                        }

                        search = StrategyGroup.CheckGroupType(this.openingClassify.MarkWhite);
                        if (search.Priority >= whiteGroupType.Priority)
                        {
                            whiteGroupType = search;
                            whiteGroupType.Number = pos.Number;
                        }

                        search = StrategyGroup.CheckGroupType(this.openingClassify.MarkGeneral);
                        if (search.Priority >= blackGroupType.Priority)
                        {
                            blackGroupType = search;
                            blackGroupType.Number = pos.Number;
                        }

                        if (search.Priority >= whiteGroupType.Priority)
                        {
                            whiteGroupType = search;
                            whiteGroupType.Number = pos.Number;
                        }
                    }
                }
            }

            // Run after replay on the opening data, so the castle step sees the final marks and
            // groups.
            this.openingClassify.HandOfGod();
            this.castleData.Special(this.openingClassify, blackGroupType, whiteGroupType);

            if (blackGroupType.HasFlag(StrategyGroupType.振り飛車) && whiteGroupType.HasFlag(StrategyGroupType.振り飛車))
            {
                // The rule chain from here on matches ClassifyingOld case for case, so a change to
                // one chain usually needs the same change in the other.
                data.Opening = "相振飛車";
            }
            // 相居飛車
            else if (blackGroupType.HasMiddleGroup(StrategyGroupType.相居飛車) && whiteGroupType.HasMiddleGroup(StrategyGroupType.相居飛車)
                  && blackGroupType.Type == whiteGroupType.Type)
            {
                data.Opening = blackGroupType.ToStr();
            }
            // 居飛車同士
            else if (blackGroupType.HasMiddleGroup(StrategyGroupType.居飛車その他) && whiteGroupType.HasMiddleGroup(StrategyGroupType.居飛車その他))
            {
                if (whiteGroupType.Type == StrategyGroupType.右四間飛車)
                {
                    data.Opening = whiteGroupType.ToStr();
                }
                else
                {
                    data.Opening = blackGroupType.ToStr();
                }
            }
            // 一方が振り飛車
            // 一方が居飛車、もう一方が相居飛車
            else if ((whiteGroupType.HasFlag(StrategyGroupType.振り飛車) && blackGroupType.HasFlag(StrategyGroupType.居飛車))
                  || (whiteGroupType.Type == StrategyGroupType.陽動振飛車 && blackGroupType.HasFlag(StrategyGroupType.居飛車))
                  || (whiteGroupType.HasMiddleGroup(StrategyGroupType.居飛車その他) && blackGroupType.HasMiddleGroup(StrategyGroupType.相居飛車)))
            {
                if (blackGroupType.Type == StrategyGroupType.筋違角)
                {
                    data.Opening = blackGroupType.ToStr();
                }
                else
                {
                    data.Opening = whiteGroupType.ToStr();
                }
            }
            // 一方の戦型が決定している。
            else if (blackGroupType.HasFlag(StrategyGroupType.振り飛車) || blackGroupType.HasMiddleGroup(StrategyGroupType.居飛車その他))
            {
                if (whiteGroupType.Type == StrategyGroupType.筋違角)
                {
                    data.Opening = whiteGroupType.ToStr();
                }
                else
                {
                    data.Opening = blackGroupType.ToStr();
                }
            }
            else if (blackGroupType.HasFlag(StrategyGroupType.その他))
            {
                data.Opening = blackGroupType.ToStr();
            }
            else if (whiteGroupType.HasFlag(StrategyGroupType.その他))
            {
                data.Opening = whiteGroupType.ToStr();
            }
            else if (!(blackGroupType.HasMiddleGroup(StrategyGroupType.相居飛車) || blackGroupType.HasMiddleGroup(StrategyGroupType.対振り飛車))
                     && blackGroupType.Type != StrategyGroupType.未設定)
            {
                data.Opening = blackGroupType.ToStr();
            }
            else if (!(whiteGroupType.HasMiddleGroup(StrategyGroupType.相居飛車) || whiteGroupType.HasMiddleGroup(StrategyGroupType.対振り飛車))
                     && whiteGroupType.Type != StrategyGroupType.未設定)
            {
                data.Opening = whiteGroupType.ToStr();
            }
            else
            {
                data.Opening = "その他";
            }

            var dicStrategy = new Dictionary<string, bool>();
            var dicStrategy2 = new Dictionary<string, bool>();

            // The names sit one level deeper here (Value.Item.Name) than in the strategy data. Add
            // still throws on a repeated general name.
            foreach (var item in this.openingClassify.MarkGeneral)
            {
                data.Strategy.Add(item.Value.Item.Name);
                dicStrategy.Add(item.Value.Item.Name, false);
                dicStrategy2.Add(item.Value.Item.Name, false);
            }

            // Name is used here where the old path uses ToStr(), and 未設定 is excluded as well as
            // その他.
            string opening = blackGroupType.Name;
            if (blackGroupType.Type != StrategyGroupType.その他 && blackGroupType.Type != StrategyGroupType.未設定 && !dicStrategy.ContainsKey(opening))
            {
                data.BlackOpening = opening;
                dicStrategy.Add(opening, false);
            }

            // Side strategies already reported as a general strategy or as the opening are
            // skipped, and each new name is recorded so it is added at most once.
            foreach (var item in this.openingClassify.MarkBlack)
            {
                if (!dicStrategy.ContainsKey(item.Value.Item.Name))
                {
                    data.BlackStrategy.Add(item.Value.Item.Name);
                    dicStrategy.Add(item.Value.Item.Name, false);
                }
            }

            // As in the old path, castle names are filtered but not recorded, so any repeats from
            // GetMarkBlack remain.
            foreach (var castle in this.castleData.GetMarkBlack())
            {
                if (!dicStrategy.ContainsKey(castle))
                {
                    data.BlackCastle.Add(castle);
                }
            }

            // Both その他 and 未設定 groups leave WhiteOpening empty, which lets the fallbacks below
            // fill it in.
            opening = whiteGroupType.Name;
            if (whiteGroupType.Type != StrategyGroupType.その他 && whiteGroupType.Type != StrategyGroupType.未設定 && !dicStrategy2.ContainsKey(opening))
            {
                data.WhiteOpening = opening;
                dicStrategy2.Add(opening, false);
            }

            foreach (var item in this.openingClassify.MarkWhite)
            {
                if (!dicStrategy2.ContainsKey(item.Value.Item.Name))
                {
                    data.WhiteStrategy.Add(item.Value.Item.Name);
                    dicStrategy2.Add(item.Value.Item.Name, false);
                }
            }

            foreach (var castle in this.castleData.GetMarkWhite())
            {
                if (!dicStrategy2.ContainsKey(castle))
                {
                    data.WhiteCastle.Add(castle);
                }
            }

            // Same fallback order as the old path. Adding その他 here raises the count, so when both
            // openings are empty the side fallbacks below do not fire.
            if (data.Strategy.Count == 0 && string.IsNullOrEmpty(data.BlackOpening) && string.IsNullOrEmpty(data.WhiteOpening))
            {
                data.Strategy.Add("その他");
            }

            if (data.Strategy.Count == 0 && string.IsNullOrEmpty(data.BlackOpening))
            {
                data.BlackOpening = "その他";
            }

            if (data.Strategy.Count == 0 && string.IsNullOrEmpty(data.WhiteOpening))
            {
                data.WhiteOpening = "その他";
            }
        }
    }
}
