/*
 * Links an opening item to its group and records, for each side, whether the pair has already been
 * used in the current game. The side is taken from the last move, unless the item is fixed to
 * Black or White. In that case, that side's bit is used both for the test and for the marking.
 */
namespace Classify
{
    // 定跡データ
    class OpeningPair
    {
        public OpeningPair(OpeningGroup group, OpeningItem item)
        {
            Group = group;
            Item = item;
        }

        // グループ
        public OpeningGroup Group { get; set; }

        // アイテム
        public OpeningItem Item { get; set; }

        // 名前
        public string Name { get { return Item.Name; } }

        // 優先度
        public int Priority { get { return Item.Priority; } }

        public bool IsPreMatch(Position pos)
        {
            // 手番を判定
            Color color = pos.LastMove.Turn;
            if (Item.TurnType == OpeingItemTurnType.Black)
            {
                color = Color.Black;
            }
            else if (Item.TurnType == OpeingItemTurnType.White)
            {
                color = Color.White;
            }
            bool used = IsUsed(color);
            // An item stays a candidate only while its position's ply count is at least the
            // current one. For example, an item at ply 10 is still checked at ply 8 but not at ply
            // 12.
            return !used && Item.Position.Number >= pos.Number;
        }

        public bool IsUsed(Color color) {
            int flag = used & (1 << (int)color);
            return flag != 0;
        }

        public void SetUsed(Color color)
        {
            if (Item.TurnType == OpeingItemTurnType.Black)
            {
                color = Color.Black;
            }
            else if (Item.TurnType == OpeingItemTurnType.White)
            {
                color = Color.White;
            }
            used |= (1 << (int)color);
        }

        public void ClearUsed()
        {
            used = 0;
        }

        private int used;

        // プロパティ出力
        public override string ToString()
        {
            return string.Format("K={0}: T={1}: Tag={2}: N={3}, Pri={4}, TT={5}, UT={6} Sfen={7}"
                , Group.Key, Group.Text, Group.TagType, Item.Name, Item.Priority, Item.TurnType, Item.UsiType, Item.Usi);
        }
    }
}
