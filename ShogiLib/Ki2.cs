/*
 * Reads and writes KI2 move text, where a move gives only its destination, its piece and optional
 * modifiers, so the origin has to be recovered from the position. ParseMove collects the candidate
 * moves to the destination, narrows them first by direction marks and then by side marks, and
 * builds a board move or a drop. MoveString does the reverse and asks Modifier for a direction or
 * side word that singles out the played piece among the candidates. Forward, together with Suji
 * and Dan inherited from Kifu, supplies the geometry both directions use.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ShogiLib
{
    /// <summary>
    /// KI2形式の棋譜 (読み込みはKifuが内容で判別する。KifuWriterに渡すとKI2形式で書く)
    /// </summary>
    public class Ki2 : Kifu
    {
        /// <summary>
        /// Passing false turns off quick reading, so comments and variations are kept.
        /// </summary>
        public Ki2() : base(false)
        {
        }

        /// <summary>
        /// KI2の指し手を読む (先後の記号を除いた部分 例:"５八金右")。読めなければnull
        /// </summary>
        internal static MoveData ParseMove(string s, SPosition pos, int lastTo)
        {
            if (s.StartsWith("パス"))
            {
                return new MoveData(pos.Turn, MoveType.DROP_PASS);
            }

            int i = 0;
            int to = ParseSquare(s, ref i, lastTo);
            int pt = ParsePieceName(s, ref i);
            if (to < 0 || pt == 0)
            {
                return null;
            }

            // The text after the piece name is the modifier. A trailing 不成 or 生 is stripped
            // without promoting, and a trailing 成 sets promote, which leaves only direction and
            // side marks. Promoted names such as 成銀 are already consumed by ParsePieceName, so
            // "５五成銀" reaches this point with an empty modifier.
            var mod = s.Substring(i);
            bool promote = false;
            if (mod.EndsWith("不成") || mod.EndsWith("生"))
            {
                mod = mod.Substring(0, mod.Length - (mod.EndsWith("生") ? 1 : 2));
            }
            else if (mod.EndsWith("成"))
            {
                promote = true;
                mod = mod.Substring(0, mod.Length - 1);
            }

            var piece = MakePiece(pt, pos.Turn);
            // An explicit 打 skips the board search, and the resulting empty candidate list forces
            // a drop. Without 打, a drop is still chosen when no board piece can reach the square
            // and the side holds that piece type (types 1 to 7 only) in hand.
            var cands = mod.Contains("打") ? new List<MoveData>() : MoveCheck.CandidatesTo(pos, to, piece);
            if (cands.Count == 0)
            {
                return pt <= 7 && pos.GetHand(pos.Turn, pt) > 0 ? DropMove(piece, to) : null;
            }

            bool black = pos.Turn == PlayerColor.Black;
            // Direction marks filter by rows moved toward the opponent. 直 keeps forward moves from
            // the destination's Suji, 上, 行 and 入 keep forward moves, 引 keeps backward moves, and 寄
            // keeps sideways moves.
            foreach (char c in mod)
            {
                switch (c)
                {
                    case '直':
                        cands = cands.Where(m => Forward(m, black) > 0 && Suji(m.FromSquare) == Suji(to)).ToList();
                        break;
                    case '上':
                    case '行':
                    case '入':
                        cands = cands.Where(m => Forward(m, black) > 0).ToList();
                        break;
                    case '引':
                        cands = cands.Where(m => Forward(m, black) < 0).ToList();
                        break;
                    case '寄':
                        cands = cands.Where(m => Forward(m, black) == 0).ToList();
                        break;
                }
            }

            foreach (char c in mod)
            {
                if (c == '右' || c == '左')
                {
                    // 先手の右は筋の小さい方
                    int sign = (c == '右') == black ? 1 : -1;
                    // With sign 1 (Black 右 or White 左) the smallest Suji is kept; otherwise the
                    // largest is kept. For example, Black pieces from Suji 4 and 6 with 右 leave
                    // only the one from 4.
                    int best = cands.Min(m => sign * Suji(m.FromSquare));
                    cands = cands.Where(m => sign * Suji(m.FromSquare) == best).ToList();
                }
            }

            if (cands.Count == 0)
            {
                return null;
            }

            // If the marks still leave several candidates, the first one is used.
            return BoardMove(pos, cands[0].FromSquare, to, promote);
        }

        /// <summary>
        /// KI2の指し手の文字列 (先後の記号なし)
        /// </summary>
        /// <param name="pos">指す前の局面</param>
        internal static string MoveString(MoveData move, SPosition pos, bool same)
        {
            if (!move.MoveType.IsMoveWithoutPass())
            {
                // A result is written under its result name, and every other non-move is written
                // as パス.
                return move.MoveType.IsResult() ? StrFromMovetype(move.MoveType) : "パス";
            }

            var str = (same ? "同" : SquareText(move.ToSquare, false)) + PieceNames[(int)move.Piece & 15];
            var cands = MoveCheck.CandidatesTo(pos, move.ToSquare, move.Piece);
            // A drop gets 打 only when some board piece could also reach the square. ParseMove
            // treats a bare piece with no board candidate as a drop, so the text is unambiguous
            // either way.
            if ((move.MoveType & MoveType.DROP) != 0)
            {
                return cands.Count > 0 ? str + "打" : str;
            }

            if (cands.Count > 1)
            {
                str += Modifier(move, cands, pos.Turn == PlayerColor.Black);
            }

            if ((move.MoveType & MoveType.PROMOTE) != 0)
            {
                str += "成";
            }
            else if (MoveCheck.CanPromota(move))
            {
                str += "不成";
            }

            return str;
        }

        /// <summary>
        /// 同じ升に動ける駒が複数あるときの 右 左 上 引 寄 直
        /// </summary>
        private static string Modifier(MoveData move, List<MoveData> cands, bool black)
        {
            // The direction word alone is tried first. If it does not single out the move, a side
            // word over all candidates is tried, then a side word within the same direction
            // followed by the direction word, and 直 is the last resort.
            int fwd = Forward(move, black);
            var sameDir = cands.Where(m => Math.Sign(Forward(m, black)) == Math.Sign(fwd)).ToList();
            string dir = fwd > 0 ? "上" : fwd < 0 ? "引" : "寄";
            if (sameDir.Count == 1)
            {
                return dir;
            }

            // 先手から見た右は筋の小さい方
            int mine = black ? Suji(move.FromSquare) : -Suji(move.FromSquare);
            // For example, two Black golds from Suji 4 and 6 both moving up: sameDir holds both,
            // mine is 4 and is the minimum over all candidates, so the result is 右.
            var side = Side(mine, cands, black);
            if (side != null)
            {
                return side;
            }

            side = Side(mine, sameDir, black);
            if (side != null)
            {
                return side + dir;
            }

            return "直";
        }

        private static string Side(int mine, List<MoveData> group, bool black)
        {
            // Values are negated for White so the minimum always means 右. The move's value must be
            // unique in the group and at one end of it; otherwise null is returned and the caller
            // falls back to its next rule.
            var values = group.Select(m => black ? Suji(m.FromSquare) : -Suji(m.FromSquare)).ToList();
            if (values.Count(v => v == mine) != 1)
            {
                return null;
            }

            return mine == values.Min() ? "右" : mine == values.Max() ? "左" : null;
        }

        /// <summary>
        /// 手番から見て前に進んだ段数
        /// </summary>
        private static int Forward(MoveData move, bool black)
        {
            // Dan decreases toward White's side. A Black move from Dan 7 to Dan 6 gives 1, and for
            // White the sign is flipped so forward is also positive.
            int d = Dan(move.FromSquare) - Dan(move.ToSquare);
            return black ? d : -d;
        }
    }
}
