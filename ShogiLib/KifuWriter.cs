/*
 * Turns an SNotation into KIF text, or into KI2 text when the constructor receives a Ki2 instance.
 * ToString writes the header lines first: info keys, handicap, a board diagram when needed, player
 * names and the root comment. WriteLine then plays the first-child chain on a position and queues
 * the other children as branches, each with a copy of the position before it. It writes those
 * branches recursively under "変化：N手" headers. The fields sb and handicapGame are reset by every
 * ToString call and used by all helpers through Line, so the helpers only work inside ToString.
 */
using System.Collections.Generic;
using System.Text;

namespace ShogiLib
{
    /// <summary>
    /// 棋譜(変化を含む)をKIF形式、Ki2を渡したときはKI2形式の文字列にする
    /// </summary>
    public class KifuWriter : INotationWriter
    {
        /// <summary>
        /// KI2 ends a line after each move whose Number is a multiple of this: moves 1 to 6 share a
        /// line, and moves 7 to 12 go on the next one.
        /// </summary>
        private const int Ki2MovesPerLine = 6;

        /// <summary>
        /// Set once from the runtime type of the kifu passed in. It picks KifMove or Ki2Move and
        /// decides whether the column heading is written.
        /// </summary>
        private readonly bool ki2;
        private StringBuilder sb;
        /// <summary>
        /// Switches side labels from 先手/後手 to 下手/上手 in the name lines and in the end text.
        /// </summary>
        private bool handicapGame;

        public KifuWriter(Kifu kifu)
        {
            ki2 = kifu is Ki2;
        }

        public string ToString(SNotation notation)
        {
            sb = new StringBuilder();
            handicapGame = notation.Handicap != Handicap.HIRATE;
            // Info lines follow the order of Kifu.InfoKeys, and keys whose value is empty or
            // missing are skipped.
            foreach (var key in Kifu.InfoKeys)
            {
                var value = notation.GetInfo(key);
                if (!string.IsNullOrEmpty(value))
                {
                    Line(key + "：" + value);
                }
            }

            // This same object is passed to WriteLine, which plays the main line on it. The
            // diagram comparison below must therefore run before WriteLine.
            var initial = Kifu.InitialPosition(notation);
            Line("手合割：" + notation.Handicap.ToName());
            // A BOD diagram is written only when the start position differs from the standard one
            // for the stated handicap, for example after the position was edited.
            if (!Kifu.SamePosition(initial, SPosition.FromHandicap(notation.Handicap)))
            {
                BODPosition.Write(sb, initial);
            }

            Line((handicapGame ? "下手：" : "先手：") + notation.BlackName);
            Line((handicapGame ? "上手：" : "後手：") + notation.WhiteName);
            Comment(notation.MoveFirst);
            if (!ki2)
            {
                Line("手数----指手---------消費時間--");
            }

            // Only the root's first child starts the main line. Its siblings are queued as
            // branches inside WriteLine.
            if (notation.MoveFirst.Children.Count > 0)
            {
                WriteLine(notation.MoveFirst.Children[0], initial, true);
            }

            return sb.ToString();
        }

        /// <summary>
        /// 1つの手順とそこから分かれる変化を書く
        /// </summary>
        /// <param name="first">手順の最初の手</param>
        /// <param name="pos">first を指す前の局面</param>
        /// <param name="mainLine">本譜か</param>
        private void WriteLine(MoveNode first, SPosition pos, bool mainLine)
        {
            // Each entry pairs a branch's first move with a clone of the position before that
            // move, because pos keeps moving forward along this line.
            var branches = new List<KeyValuePair<MoveNode, SPosition>>();
            var ki2Line = new StringBuilder();
            // Only Children[0] is followed. ChildCurrent is ignored, so the output does not depend
            // on which child is selected.
            for (var node = first; node != null; node = node.Children.Count > 0 ? node.Children[0] : null)
            {
                var parent = node.Parent;
                // This is false for a branch's own first node. That node's siblings were already
                // queued by the line that passed Children[0], so they are not queued twice.
                if (parent.Children[0] == node)
                {
                    // Siblings are queued last to first, and the loop at the end reads the list
                    // backward. Example: if move 5 has children [A,B,C] and a later move 8 has a
                    // branch D, the list is [C,B,D] and the branches are written as D, B, C.
                    for (int i = parent.Children.Count - 1; i >= 1; i--)
                    {
                        branches.Add(new KeyValuePair<MoveNode, SPosition>(parent.Children[i], (SPosition)pos.Clone()));
                    }
                }

                if (ki2)
                {
                    Ki2Move(ki2Line, node, pos);
                }
                else
                {
                    KifMove(node, mainLine);
                }

                // Result nodes are not played on the position.
                if (node.MoveType.IsMove())
                {
                    pos.Move(node);
                }
            }

            // Any KI2 moves still pending must be written before the branch headers.
            Flush(ki2Line);

            // 後の手から分かれる変化を先に書く (読み込みは直前の手順から手数で戻る)
            for (int i = branches.Count - 1; i >= 0; i--)
            {
                Line(string.Empty);
                Line(string.Format("変化：{0}手", branches[i].Key.Number));
                // Branches pass mainLine false, so KifMove writes no "まで…" summary for them.
                WriteLine(branches[i].Key, branches[i].Value, false);
            }
        }

        private void KifMove(MoveNode node, bool mainLine)
        {
            var text = Kifu.MoveText(node, Kifu.IsSameSquare(node), false);
            // A result entry has no time column. The summary line follows only on the main line.
            if (node.MoveType.IsResult())
            {
                Line(string.Format("{0,4} {1}", node.Number, text));
                Comment(node);
                if (mainLine)
                {
                    Line(EndText(node));
                }

                return;
            }

            // Width counts characters below 0x100 as one column and all others as two. For
            // "７六歩(77)", that is 6 + 4 = 10, so 3 spaces pad the text to 13 columns before the
            // time. Text 13 columns or wider gets a single space.
            int width = 0;
            foreach (char c in text)
            {
                width += c < 0x100 ? 1 : 2;
            }

            Line(string.Format("{0,4} {1}{2}({3})", node.Number, text, new string(' ', width < 13 ? 13 - width : 1), Kifu.GetMoveTimeString(node)));
            Comment(node);
        }

        private void Ki2Move(StringBuilder line, MoveNode node, SPosition pos)
        {
            if (node.MoveType.IsResult())
            {
                Flush(line);
                Line(EndText(node));
                Comment(node);
                return;
            }

            // When the move goes to the same square and the piece name (looked up by the piece's
            // low four bits) is one character, a full-width space is inserted after the first
            // character of the text.
            bool same = Kifu.IsSameSquare(node);
            var text = Ki2.MoveString(node, pos, same);
            if (same && Kifu.PieceNames[(int)node.Piece & 15].Length == 1)
            {
                text = text.Insert(1, "　");
            }

            // Each move gets a turn mark and its text padded to 8 characters. Flush trims the
            // trailing padding.
            line.Append(node.Turn == PlayerColor.White ? "△" : "▲").Append(text.PadRight(8));
            // A line also ends after any commented move, so the "*" comment lines come right after
            // that move.
            if (node.Number % Ki2MovesPerLine == 0 || !string.IsNullOrEmpty(node.Comment))
            {
                Flush(line);
                Comment(node);
            }
        }

        private void Flush(StringBuilder line)
        {
            // An empty buffer writes nothing, so repeated Flush calls add no blank lines.
            if (line.Length > 0)
            {
                Line(line.ToString().TrimEnd());
                line.Clear();
            }
        }

        /// <summary>
        /// "まで76手で先手の勝ち"
        /// </summary>
        private string EndText(MoveNode result)
        {
            // The result node carries the turn of the side that ends the game. For resignation and
            // time-up, the opponent wins.
            var winner = Side(result.Turn.Opp());
            var mover = Side(result.Turn);
            // The result node has its own move number, so one is subtracted. A resignation node
            // numbered 77 gives "まで76手で".
            var head = string.Format("まで{0}手で", result.Number - 1);
            switch (result.MoveType)
            {
                case MoveType.Resign:
                    return head + winner + "の勝ち";
                case MoveType.TimeUp:
                    return head + "時間切れにより" + winner + "の勝ち";
                case MoveType.IllegalMove:
                case MoveType.IllegalAction:
                    return head + mover + "の" + Kifu.StrFromMovetype(result.MoveType);
                case MoveType.Nyugyoku:
                    return head + mover + "の入玉勝ち";
                default:
                    return head + Kifu.StrFromMovetype(result.MoveType);
            }
        }

        private string Side(PlayerColor color)
        {
            return color == PlayerColor.White ? (handicapGame ? "上手" : "後手") : (handicapGame ? "下手" : "先手");
        }

        private void Comment(MoveDataEx node)
        {
            if (!string.IsNullOrEmpty(node.Comment))
            {
                // Each "\n"-separated line of the comment gets its own "*" line. An empty line
                // inside the comment gives a bare "*".
                foreach (var text in node.Comment.Split('\n'))
                {
                    Line("*" + text);
                }
            }
        }

        private void Line(string text)
        {
            // Every line ends with CRLF, including the last one.
            sb.Append(text).Append("\r\n");
        }
    }
}
