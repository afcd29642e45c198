/*
 * Writes the current position of a game as BOD text: the White hand, a bordered 9×9 board, the
 * Black hand, a 後手番 line when White is to move, and a caption naming the last move.
 */
using System.Text;

namespace ShogiLib
{
    /// <summary>
    /// 現在の局面をBOD形式の文字列にする
    /// </summary>
    public class BODPosition : IPositionWriter
    {
        public BODPosition(Kifu kifu)
        {
        }

        public string PositionToString(SNotation notation)
        {
            var sb = new StringBuilder();
            Write(sb, notation.Position);
            var node = notation.MoveCurrent;
            // A result node such as resignation has no move to print, so the caption uses the move
            // before it.
            if (node.MoveType.IsResult())
            {
                node = node.Parent;
            }

            // Move 0 is the starting position and gets no caption.
            if (node.Number > 0)
            {
                sb.AppendFormat("手数＝{0}  {1}{2}  まで\r\n", node.Number, node.Turn == PlayerColor.White ? "△" : "▲", Kifu.MoveText(node, Kifu.IsSameSquare(node), false));
            }

            return sb.ToString();
        }

        /// <summary>
        /// 持駒,盤,手番 (KIFの開始局面にも使う)
        /// </summary>
        internal static void Write(StringBuilder sb, SPosition pos)
        {
            sb.AppendFormat("後手の持駒：{0}\r\n", Kifu.HandText(pos, PlayerColor.White));
            sb.Append("  ９ ８ ７ ６ ５ ４ ３ ２ １\r\n+---------------------------+\r\n");
            for (int rank = 0; rank < 9; rank++)
            {
                sb.Append('|');
                // file 0 is the leftmost column, under the ９ heading, so rank*9+file runs from 9筋
                // to 1筋 across a row; e.g. square 0 is 9一.
                for (int file = 0; file < 9; file++)
                {
                    var piece = pos.GetPiece(rank * 9 + file);
                    // White pieces get a 'v' prefix; the low four bits drop the White flag so both
                    // sides share one character table.
                    sb.Append(piece != Piece.NO_PIECE && piece.ColorOf() == PlayerColor.White ? 'v' : ' ');
                    sb.Append(Kifu.PieceChars[(int)piece & 15]);
                }

                sb.Append('|').Append(Kifu.KanNumber[rank + 1]).Append("\r\n");
            }

            sb.Append("+---------------------------+\r\n");
            sb.AppendFormat("先手の持駒：{0}\r\n", Kifu.HandText(pos, PlayerColor.Black));
            if (pos.Turn == PlayerColor.White)
            {
                sb.Append("後手番\r\n");
            }
        }
    }
}
