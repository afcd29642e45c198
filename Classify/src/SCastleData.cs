/*
 * Finds castle formations for positions during classification and keeps, for each side, the best
 * castle found in each group. One castle data set is loaded into static fields and shared, and an
 * optional user file can be merged into it. Each instance wraps every castle item in an
 * SCastleItem so that it has its own used flags. Search first looks up the whole board in the full
 * data, then falls back to partial patterns keyed by the side that moved and its king square.
 */
using System.Collections.Generic;

namespace Classify
{
    // 囲いデータ（ソフト用）
    struct ColorKingPos
    {
        // 手番
        public Color Color { get; set; }

        // 玉の位置
        public Square KingPos { get; set; }
    }

    class SCastleData
    {
        private static CastleData originalCastleData = null;     // オリジナル定跡データ
        private static string loadFileName = string.Empty;
        private static string userFilneName = string.Empty;

        private CastleData castleData;
        private Dictionary<string, SCastleItem> markBlack = new Dictionary<string, SCastleItem>();
        private Dictionary<string, SCastleItem> markWhite = new Dictionary<string, SCastleItem>();
        private List<SCastleItem> castleItems = new List<SCastleItem>();

        public SCastleData()
        {
            // The instance points at the shared static data, so Load has to run before
            // construction for real items to appear; otherwise an empty CastleData is used.
            castleData = originalCastleData;
            if (castleData == null)
            {
                castleData = new CastleData();
            }

            foreach (var item in castleData.CastleItems)
            {
                castleItems.Add(new SCastleItem(item));
                if (item.Number > MaxNumber) { MaxNumber = item.Number; }
            }
        }

        public IList<SCastleItem> CastleItems { get { return castleItems; } }

        public int MaxNumber { get; private set; }

        // クリア
        public static void ClearOriginalData()
        {
            originalCastleData = null;
            loadFileName = string.Empty;
            userFilneName = string.Empty;
        }

        // ロード（オリジナルデータ）
        public static void Load(string filename)
        {
            // Reloads only when nothing is loaded or the file name changes. A reload also clears
            // the user file name so that user data can be merged again.
            if (originalCastleData == null || loadFileName != filename)
            {
                originalCastleData = CastleData.Load(filename);
                originalCastleData.UpdateData();
                loadFileName = filename;
                userFilneName = string.Empty;
            }
        }

        // ロード（ユーザデータ）
        public static void LoadUserData(string filename)
        {
            // Does nothing before Load, or when this user file was already merged, so repeated
            // calls do not merge it twice.
            if (originalCastleData == null || userFilneName == filename) { return; }
            CastleData data = CastleData.Load(filename);
            originalCastleData.MargeData(data);
            userFilneName = filename;
        }

        // ロード
        public void LoadData(string filename)
        {
            // Replaces this instance's data with its own file and rebuilds the wrappers, leaving
            // the shared static data untouched.
            castleData = CastleData.Load(filename);
            castleData.UpdateData();
            castleItems.Clear();
            foreach (var item in castleData.CastleItems)
            {
                castleItems.Add(new SCastleItem(item));
            }
        }

        // 検索
        public SCastleItem Search(Position pos, Board256 board256 = null)
        {
            SCastleItem item = null;

            // Callers that already built a Board256 for pos can pass it in to avoid building
            // another.
            if (board256 == null)
            {
                board256 = new Board256();
                board256.Set(pos);
            }
            // フルデータから検索
            SCastleItem item1 = GetAllData(board256.BitArray);
            item = item1;
            // A full-board hit is used only when it is unused and its ply count is at least
            // pos.Number; otherwise the partial search runs.
            if (item1 != null && item.Number >= pos.Number && !item.Used)
            {
                return item;
            }
            // 部分局面データから検索
            item = SearchSub(pos);
            return item;
        }

        // 枝クリア
        public void ClearUsed()
        {
            foreach (SCastleItem item in castleItems)
            {
                item.Used = false;
            }

            markBlack.Clear();
            markWhite.Clear();
        }

        public void Mark(SCastleItem item)
        {
            if (item == null) { return; }
            item.Used = true;

            SCastleItem itemOld;
            Dictionary<string, SCastleItem> list = markBlack;
            // Each side keeps one item per group. A new item replaces the stored one when its
            // priority is equal or higher, so among equal priorities the latest Mark wins.
            if (item.Side == Color.White)
            {
                list = markWhite;
            }
            if (list.TryGetValue(item.Group, out itemOld))
            {
                if (item.Priority >= itemOld.Priority)
                {
                    list[item.Group] = item;
                }
            }
            else
            {
                list.Add(item.Group, item);
            }
        }

        public IEnumerable<string> GetMarkBlack()
        {
            foreach (var tmp in markBlack)
            {
                yield return tmp.Value.Name;
            }
        }

        public IEnumerable<string> GetMarkWhite()
        {
            foreach (var tmp in markWhite)
            {
                yield return tmp.Value.Name;
            }
        }

        // 特殊調整
        public void Special(SStrategyData strategyData, StrategyGroup bgroup, StrategyGroup wgroup)
        {
            // Removes the mark stored under the castle key for a side when that side's strategy
            // result under the name key equals resCastle, or when its strategy group has the 振り飛車
            // flag. The second overload applies the same rule to OpeningClassify results.
            const string name = "矢倉";
            string bresult = strategyData.MarkBlack.ContainsKey(name) ? strategyData.MarkBlack[name].Name : string.Empty;
            string wresult = strategyData.MarkWhite.ContainsKey(name) ? strategyData.MarkWhite[name].Name : string.Empty;

            const string castle = "雁木囲い";
            const string resCastle = "雁木";
            if (bresult == resCastle || bgroup.HasFlag(StrategyGroupType.振り飛車))
            {
                // 先手雁木／後手居飛車
                markBlack.Remove(castle);
            }
            if (wresult == resCastle || wgroup.HasFlag(StrategyGroupType.振り飛車))
            {
                // 後手雁木／先手居飛車
                markWhite.Remove(castle);
            }
        }
        public void Special(OpeningClassify strategyData, StrategyGroup bgroup, StrategyGroup wgroup)
        {
            const string name = "矢倉";
            string bresult = strategyData.MarkBlack.ContainsKey(name) ? strategyData.MarkBlack[name].Name : string.Empty;
            string wresult = strategyData.MarkWhite.ContainsKey(name) ? strategyData.MarkWhite[name].Name : string.Empty;

            const string castle = "雁木囲い";
            const string resCastle = "雁木";
            if (bresult == resCastle || bgroup.HasFlag(StrategyGroupType.振り飛車))
            {
                // 先手雁木／後手居飛車
                markBlack.Remove(castle);
            }
            if (wresult == resCastle || wgroup.HasFlag(StrategyGroupType.振り飛車))
            {
                // 後手雁木／先手居飛車
                markWhite.Remove(castle);
            }
        }

        // 検索
        private SCastleItem SearchSub(Position pos)
        {
            Square kingPos;
            // The partial search looks at the side that just moved, so with White to move it uses
            // Black's king square.
            Color color = pos.SideToMove.Opp();
            if (color == Color.White)
            {
                kingPos = pos.WhiteKingPos;
            }
            else
            {
                kingPos = pos.BlackKingPos;
            }
            ColorKingPos key = new ColorKingPos();
            key.Color = color;
            key.KingPos = kingPos;

            List<CastleItem> list;
            list = castleData.GetSubData(key);
            SCastleItem castleItem = null;
            if (list != null)
            {
                foreach (CastleItem item in list)
                {
                    // castleItems is indexed by item.No, so each No has to equal that item's
                    // position in CastleItems.
                    SCastleItem sitem = castleItems[item.No];
                    if (!sitem.Used && item.Number >= pos.Number && item.IsMatch(pos))
                    {
                        if (castleItem == null)
                        {
                            castleItem = sitem;
                        }
                        else
                        {
                            // The highest priority wins, and because the test is >=, a later item
                            // in the list wins ties.
                            if (item.Priority >= castleItem.Priority)
                            {
                                castleItem = sitem;
                            }
                        }
                    }
                }
            }
            return castleItem;
        }

        private SCastleItem GetAllData(Board256BitArray array)
        {
            CastleItem item = castleData.GetAllData(array);
            if (item != null)
            {
                return castleItems[item.No];
            }
            return null;
        }
    }
}
