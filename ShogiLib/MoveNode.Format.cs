/*
 * Gives a node's list text: the style's start-position label for the root, otherwise the move
 * text, in Arabic style when MoveStyle is Arabic.
 */
namespace ShogiLib
{
    public partial class MoveNode
    {
        /// <summary>
        /// 棋譜リストに表示する指し手の文字列 例:"７六歩(77)"
        /// </summary>
        public string ToString(MoveStyle moveStyle)
        {
            if (MoveType == MoveType.Initial)
            {
                return moveStyle.InitialPosition();
            }

            return Kifu.MoveText(this, Kifu.IsSameSquare(this), moveStyle == MoveStyle.Arabic);
        }
    }
}
