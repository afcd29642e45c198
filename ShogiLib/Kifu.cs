/*
 * Reads and writes KIF text, and also reads KI2 text, into an SNotation move tree. Static helpers
 * convert between square indices 0 to 80 and square text, parse piece names, hands and results,
 * and build MoveData values; Ki2 reuses them. Every load goes through FromString to the private
 * Reader. The Reader walks the text line by line and collects header fields and an optional board
 * diagram until the first move, variation or end line makes Start fix the initial position. It
 * then appends moves, times, comments and results, and finally resets every variation choice so
 * the main line is selected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace ShogiLib
{
    /// <summary>
    /// KIF形式の棋譜 (KI2形式も内容で判別して読む)
    /// </summary>
    public class Kifu
    {
        /// <summary>
        /// Both strings are indexed by digit value. Index 0 holds zero, which ParseSquare rejects,
        /// so squares use indexes 1 to 9.
        /// </summary>
        internal const string ZenNumber = "０１２３４５６７８９";
        internal const string KanNumber = "〇一二三四五六七八九";
        /// <summary>
        /// Any of these marks at the start of a trimmed line identifies a KI2 move line, and each
        /// KI2 move token must begin with one of them.
        /// </summary>
        internal const string Marks = "▲△☗☖▼▽";

        /// <summary>
        /// 駒の名前 (添字は Piece &amp; 15)
        /// </summary>
        internal static readonly string[] PieceNames = { "", "歩", "香", "桂", "銀", "金", "角", "飛", "玉", "と", "成香", "成桂", "成銀", "", "馬", "龍" };

        /// <summary>
        /// 局面図の駒の文字 (添字は Piece &amp; 15)
        /// </summary>
        internal const string PieceChars = "・歩香桂銀金角飛玉と杏圭全・馬龍";

        /// <summary>
        /// 棋譜の情報のキー (書き出す順)
        /// </summary>
        internal static readonly string[] InfoKeys = { "開始日時", "終了日時", "棋戦", "戦型", "持ち時間", "場所" };

        /// <summary>
        /// 結果の文字列
        /// </summary>
        private static readonly Dictionary<MoveType, string> ResultNames = new Dictionary<MoveType, string>
        {
            { MoveType.Resign, "投了" },
            { MoveType.Stop, "中断" },
            { MoveType.Repetition, "千日手" },
            { MoveType.Jishogi, "持将棋" },
            { MoveType.Mate, "詰み" },
            { MoveType.TimeUp, "切れ負け" },
            { MoveType.IllegalMove, "反則負け" },
            { MoveType.IllegalAction, "反則勝ち" },
            { MoveType.Nyugyoku, "入玉宣言" },
            { MoveType.NoMate, "不詰" },
            { MoveType.Draw, "引き分け" },
        };

        /// <summary>
        /// Matches a numbered KIF move line; group 2 is the text after the move number.
        /// </summary>
        private static readonly Regex KifMoveRegex = new Regex(@"^\s*([0-9]+)\s+(.+)$");
        /// <summary>
        /// Captures the per-move time m:ss and an optional cumulative h:mm:ss inside parentheses;
        /// for example "( 0:12/00:01:30)" gives the groups 0, 12, 00, 01 and 30.
        /// </summary>
        private static readonly Regex TimeRegex = new Regex(@"\(\s*(\d+):(\d+)(?:/(\d+):(\d+):(\d+))?\s*\)");

        private readonly bool quick;

        /// <summary>
        /// </summary>
        /// <param name="quick">簡易フラグ(コメントと変化を読まない)</param>
        public Kifu(bool quick)
        {
            this.quick = quick;
        }

        /// <summary>
        /// ファイルから読む
        /// </summary>
        public void Load(SNotation notation, string filename, Encoding encoding)
        {
            FromString(notation, File.ReadAllText(filename, encoding));
        }

        /// <summary>
        /// ストリームから読む
        /// </summary>
        public void Load(SNotation notation, Stream stream, Encoding encoding)
        {
            // The stream is left open for the caller, and a byte order mark, if present, overrides
            // the given encoding.
            using (var sr = new StreamReader(stream, encoding, true, 4096, true))
            {
                FromString(notation, sr.ReadToEnd());
            }
        }

        /// <summary>
        /// KIFまたはKI2の文字列を読む
        /// </summary>
        public void FromString(SNotation notation, string str)
        {
            // A new Reader is created for each call, so parse state does not carry over between
            // loads; the notation itself is reset inside Read.
            new Reader(notation, quick).Read(str);
        }

        /// <summary>
        /// KIFの指し手の文字列 (先後の記号なし) 例:"７六歩(77)"
        /// </summary>
        public static string GetMoveString(MoveData move)
        {
            // 同 is used only when the move is flagged SAME and is not a result.
            return MoveText(move, (move.MoveType & MoveType.SAME) != 0 && !move.MoveType.IsResult(), false);
        }

        /// <summary>
        /// 結果の文字列 例:"投了"
        /// </summary>
        public static string StrFromMovetype(MoveType moveType)
        {
            string str;
            // Move types without a name, including ordinary moves, give an empty string.
            return ResultNames.TryGetValue(moveType, out str) ? str : string.Empty;
        }

        /// <summary>
        /// 消費時間の文字列 "m:ss/hh:mm:ss"
        /// </summary>
        public static string GetMoveTimeString(MoveNode node)
        {
            // Move time is written as total minutes and seconds, and cumulative time as total
            // hours, minutes and seconds; for example 75 s and 1 h 2 min 3 s give "
            // 1:15/01:02:03".
            return string.Format("{0,2}:{1:00}/{2:00}:{3:00}:{4:00}", (int)node.Time.TotalMinutes, node.Time.Seconds,
                (int)node.TotalTime.TotalHours, node.TotalTime.Minutes, node.TotalTime.Seconds);
        }

        /// <summary>
        /// KIFの指し手の文字列
        /// </summary>
        /// <param name="same">同を使う</param>
        /// <param name="arabic">升目を算用数字にする</param>
        internal static string MoveText(MoveData move, bool same, bool arabic)
        {
            // Results are tested before the non-move check so that they are written under their
            // own name instead of パス.
            if (move.MoveType.IsResult())
            {
                return StrFromMovetype(move.MoveType);
            }

            if (!move.MoveType.IsMoveWithoutPass())
            {
                return "パス";
            }

            var sb = new StringBuilder();
            // The KIF 同 is followed by a full-width space so that it takes the same two-character
            // width as a square.
            sb.Append(same ? "同　" : SquareText(move.ToSquare, arabic));
            sb.Append(PieceNames[(int)move.Piece & 15]);
            if ((move.MoveType & MoveType.PROMOTE) != 0)
            {
                sb.Append("成");
            }

            if ((move.MoveType & MoveType.DROP) != 0)
            {
                sb.Append("打");
            }
            else
            {
                // The origin is written in half-width digits; for example square 56 gives "(77)".
                sb.AppendFormat("({0}{1})", Suji(move.FromSquare), Dan(move.FromSquare));
            }

            return sb.ToString();
        }

        internal static string SquareText(int sq, bool arabic)
        {
            // The non-arabic form uses a full-width digit for Suji and a kanji numeral for Dan;
            // for example square 56 gives "７七".
            return arabic ? string.Format("{0}{1}", Suji(sq), Dan(sq)) : string.Format("{0}{1}", ZenNumber[Suji(sq)], KanNumber[Dan(sq)]);
        }

        internal static int Suji(int sq)
        {
            // Square 0 is Suji 9, Dan 1. Indexes run toward Suji 1 along a row and then row by
            // row, so square 80 is Suji 1, Dan 9.
            return 9 - sq % 9;
        }

        internal static int Dan(int sq)
        {
            return sq / 9 + 1;
        }

        internal static int MakeSquare(int suji, int dan)
        {
            // This is the inverse of Suji and Dan; for example Suji 7, Dan 6 gives 5 * 9 + 2 = 47.
            return (dan - 1) * 9 + (9 - suji);
        }

        internal static bool IsSameSquare(MoveNode node)
        {
            var prev = node.Parent;
            // The parent must be a numbered node whose type passes IsMoveWithoutPass, so the root
            // and passes can never be the target of 同.
            return prev != null && prev.Number > 0 && prev.MoveType.IsMoveWithoutPass() && prev.ToSquare == node.ToSquare;
        }

        /// <summary>
        /// 漢数字,全角数字,半角数字を1桁読む (0は無効)
        /// </summary>
        private static int Digit(char c)
        {
            // Full-width digits are tried first, then kanji numerals, then ASCII digits. An
            // unmatched character gives -1 and any zero gives 0, and callers treat both as
            // invalid.
            int n = ZenNumber.IndexOf(c);
            if (n < 0)
            {
                n = KanNumber.IndexOf(c);
            }

            if (n < 0 && c >= '0' && c <= '9')
            {
                n = c - '0';
            }

            return n;
        }

        /// <summary>
        /// 移動先を読む。同なら前の手の移動先。読めなければ-1
        /// </summary>
        internal static int ParseSquare(string s, ref int i, int lastTo)
        {
            // 同 or 仝 skips any following spaces and returns lastTo. When there is no previous move
            // lastTo is -1, so the move then fails to parse.
            if (i < s.Length && (s[i] == '同' || s[i] == '仝'))
            {
                i++;
                while (i < s.Length && (s[i] == ' ' || s[i] == '　'))
                {
                    i++;
                }

                return lastTo;
            }

            // Two characters are needed, Suji first and then Dan; i advances only on success.
            if (i + 1 >= s.Length)
            {
                return -1;
            }

            int suji = Digit(s[i]);
            int dan = Digit(s[i + 1]);
            if (suji < 1 || dan < 1)
            {
                return -1;
            }

            i += 2;
            return MakeSquare(suji, dan);
        }

        /// <summary>
        /// 駒の名前を読む。戻り値は Piece の先手の値 (0は無効)
        /// </summary>
        internal static int ParsePieceName(string s, ref int i)
        {
            if (i >= s.Length)
            {
                return 0;
            }

            // The two-character names 成香, 成桂 and 成銀 map to 10, 11 and 12. The leading space in the
            // lookup string keeps index 0 from matching, so p > 0 means a real hit.
            if (s[i] == '成' && i + 1 < s.Length)
            {
                int p = "　香桂銀".IndexOf(s[i + 1]);
                if (p > 0)
                {
                    i += 2;
                    return p + 9;
                }
            }

            int n = PieceChars.IndexOf(s[i]);
            // Index 0 is the empty-square mark and index 13 has no piece, so both are rejected. 王
            // and 竜 are accepted as alternative forms of 8 and 15.
            if (n <= 0 || n == 13)
            {
                n = s[i] == '王' ? 8 : s[i] == '竜' ? 15 : 0;
            }

            if (n != 0)
            {
                // i advances only when a piece was read, so the caller can continue from the end
                // of the name.
                i++;
            }

            return n;
        }

        /// <summary>
        /// 手番の色の駒
        /// </summary>
        internal static Piece MakePiece(int piece, PlayerColor turn)
        {
            // White pieces carry bit 16 on top of the Black value; for example a White 金 (5)
            // becomes 21.
            return (Piece)(turn == PlayerColor.White ? piece | 16 : piece);
        }

        /// <summary>
        /// 盤上の手を作る
        /// </summary>
        internal static MoveData BoardMove(SPosition pos, int from, int to, bool promote)
        {
            var move = new MoveData();
            move.MoveType = MoveType.PIECE;
            move.FromSquare = from;
            move.ToSquare = to;
            move.Piece = pos.GetPiece(from);
            // Whatever stands on the target square becomes CapturePiece and sets the capture flag.
            // Callers check beforehand that the from square holds a piece of the side to move.
            move.CapturePiece = pos.GetPiece(to);
            if (move.CapturePiece != Piece.NO_PIECE)
            {
                move.MoveType |= MoveType.CAPUTURE;
            }

            if (promote)
            {
                move.MoveType |= MoveType.PROMOTE;
            }

            return move;
        }

        /// <summary>
        /// 駒を打つ手を作る
        /// </summary>
        internal static MoveData DropMove(Piece piece, int to)
        {
            var move = new MoveData();
            move.MoveType = MoveType.DROP;
            // 81 is one past the last square and marks a drop origin.
            move.FromSquare = 81;
            move.ToSquare = to;
            move.Piece = piece;
            return move;
        }

        /// <summary>
        /// KIFの指し手を読む。読めなければnull
        /// </summary>
        internal static MoveData ParseKifMove(string s, SPosition pos, int lastTo)
        {
            if (s.StartsWith("パス"))
            {
                return new MoveData(pos.Turn, MoveType.DROP_PASS);
            }

            int i = 0;
            int to = ParseSquare(s, ref i, lastTo);
            int piece = ParsePieceName(s, ref i);
            if (to < 0 || piece == 0)
            {
                return null;
            }

            bool promote = false;
            // 成 sets promotion. 不成 is consumed without promoting so that a following 打 or origin
            // can still be read.
            if (i < s.Length && s[i] == '成')
            {
                promote = true;
                i++;
            }
            else if (i + 1 < s.Length && s[i] == '不' && s[i + 1] == '成')
            {
                i += 2;
            }

            if (i < s.Length && s[i] == '打')
            {
                return DropMove(MakePiece(piece, pos.Turn), to);
            }

            // The origin must be '(' followed by two digits from 1 to 9, with at least one more
            // character after them. The origin square must also hold a piece of the side to move,
            // or the move is rejected. For example "７六歩(77)" reaches here with i = 3.
            if (i + 3 < s.Length && s[i] == '(' && s[i + 1] >= '1' && s[i + 1] <= '9' && s[i + 2] >= '1' && s[i + 2] <= '9')
            {
                int from = MakeSquare(s[i + 1] - '0', s[i + 2] - '0');
                if (pos.GetPiece(from) != Piece.NO_PIECE && pos.GetPiece(from).ColorOf() == pos.Turn)
                {
                    return BoardMove(pos, from, to, promote);
                }
            }

            return null;
        }

        /// <summary>
        /// 結果の文字列を読む (結果でなければ0)
        /// </summary>
        internal static MoveType ParseResult(string s)
        {
            // Names are matched as prefixes, so trailing time text after a result still matches.
            // The extra spellings 時間切れ, 入玉勝ち and 宣言勝ち are accepted after the table.
            foreach (var kv in ResultNames)
            {
                if (s.StartsWith(kv.Value))
                {
                    return kv.Key;
                }
            }

            if (s.StartsWith("時間切れ"))
            {
                return MoveType.TimeUp;
            }

            if (s.StartsWith("入玉勝ち") || s.StartsWith("宣言勝ち"))
            {
                return MoveType.Nyugyoku;
            }

            return 0;
        }

        /// <summary>
        /// 持駒の文字列 例:"飛　角　歩三"
        /// </summary>
        internal static string HandText(SPosition pos, PlayerColor color)
        {
            var sb = new StringBuilder();
            for (var pt = PieceType.HI; pt >= PieceType.FU; pt--)
            {
                int n = pos.GetHand(color, (int)pt);
                if (n > 0)
                {
                    sb.Append(PieceChars[(int)pt]);
                    if (n >= 10)
                    {
                        sb.Append('十');
                    }

                    if (n % 10 != 0 && n > 1)
                    {
                        sb.Append(KanNumber[n % 10]);
                    }

                    sb.Append('　');
                }
            }

            return sb.Length == 0 ? "なし" : sb.ToString();
        }

        /// <summary>
        /// 持駒の文字列を読む
        /// </summary>
        internal static void ParseHand(SPosition pos, PlayerColor color, string s)
        {
            foreach (var token in s.Split(new[] { ' ', '　', '\t' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int i = 0;
                int piece = ParsePieceName(token, ref i);
                // Only hand piece types 1 to 7 count, so tokens such as なし are skipped.
                if (piece < 1 || piece > 7)
                {
                    continue;
                }

                int n = 0;
                for (; i < token.Length; i++)
                {
                    // Digits and 十 are summed, so 十二 gives 10 + 2 = 12 and 十 alone gives 10; a
                    // token without a count means one piece.
                    n = token[i] == '十' ? n + 10 : n + Math.Max(Digit(token[i]), 0);
                }

                SetHand(pos, color, (PieceType)piece, Math.Max(n, 1));
            }
        }

        internal static void SetHand(SPosition pos, PlayerColor color, PieceType pt, int n)
        {
            if (color == PlayerColor.Black)
            {
                pos.SetBlackHand(pt, n);
            }
            else
            {
                pos.SetWhiteHand(pt, n);
            }
        }

        /// <summary>
        /// 駒のない局面
        /// </summary>
        internal static SPosition EmptyPosition()
        {
            var pos = new SPosition();
            for (int sq = 0; sq < 81; sq++)
            {
                // Every square is cleared so that diagram rows and hand lines fill a board that
                // has no pieces of its own.
                pos.SetPiece(sq, Piece.NO_PIECE);
            }

            return pos;
        }

        /// <summary>
        /// 盤,持駒,手番が同じか
        /// </summary>
        internal static bool SamePosition(SPosition a, SPosition b)
        {
            // Turn, all 81 squares and both hands from 歩 to 飛 must match.
            if (a.Turn != b.Turn)
            {
                return false;
            }

            for (int sq = 0; sq < 81; sq++)
            {
                if (a.GetPiece(sq) != b.GetPiece(sq))
                {
                    return false;
                }
            }

            for (var pt = PieceType.FU; pt <= PieceType.HI; pt++)
            {
                if (a.GetBlackHand(pt) != b.GetBlackHand(pt) || a.GetWhiteHand(pt) != b.GetWhiteHand(pt))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 局面から手合割を判定する
        /// </summary>
        internal static Handicap HandicapOf(SPosition pos)
        {
            // The standard position of each Handicap value is compared in enum order and the first
            // match wins; if nothing matches the result is OTHER.
            foreach (Handicap h in Enum.GetValues(typeof(Handicap)))
            {
                if (SamePosition(SPosition.FromHandicap(h), pos))
                {
                    return h;
                }
            }

            return Handicap.OTHER;
        }

        /// <summary>
        /// 開始局面 (現在の局面から戻す)
        /// </summary>
        internal static SPosition InitialPosition(SNotation notation)
        {
            // Works on a clone so the notation's position is left untouched. It walks from the
            // current node up to the root and undoes each node whose type passes IsMove, so
            // results and other non-moves are skipped.
            var pos = (SPosition)notation.Position.Clone();
            for (var node = notation.MoveCurrent; node != null && node.Number > 0; node = node.Parent)
            {
                if (node.MoveType.IsMove())
                {
                    pos.UnMove(node, node.Parent);
                }
            }

            return pos;
        }

        /// <summary>
        /// コメントを足す (最初の指し手の前は棋譜全体のコメントとして溜める)
        /// </summary>
        internal static void AddComment(SNotation notation, StringBuilder rootComment, bool started, string text)
        {
            // Before the first move, text goes into rootComment joined by newlines, and Start
            // later attaches it to the first node.
            if (!started)
            {
                rootComment.Append(rootComment.Length > 0 ? "\n" : string.Empty).Append(text);
                return;
            }

            var node = notation.MoveCurrent;
            // Further comment lines for the same move are appended on new lines.
            node.Comment = string.IsNullOrEmpty(node.Comment) ? text : node.Comment + "\n" + text;
        }

        /// <summary>
        /// 変化の選択を最初の子(本譜)に戻す
        /// </summary>
        internal static void ResetChildCurrent(MoveNode node)
        {
            // Follows the main line through ChildCurrent after setting it to the first child, and
            // recurses into every other child so that each variation also selects its own first
            // child.
            for (; node != null; node = node.ChildCurrent)
            {
                node.ChildCurrent = node.Children.Count > 0 ? node.Children[0] : null;
                for (int i = 1; i < node.Children.Count; i++)
                {
                    ResetChildCurrent(node.Children[i]);
                }
            }
        }

        /// <summary>
        /// KIF/KI2の読み込み
        /// </summary>
        private class Reader
        {
            private readonly SNotation notation;
            private readonly bool quick;
            private readonly StringBuilder rootComment = new StringBuilder();
            /// <summary>
            /// Stays null until a 手合割 header is read. Start then falls back to HIRATE for the
            /// position and to HandicapOf for the recorded handicap.
            /// </summary>
            private Handicap? handicap;
            private SPosition board;
            /// <summary>
            /// Number of diagram rows read (0 to 9); only a complete nine-row diagram is used as
            /// the start position.
            /// </summary>
            private int boardRank;
            /// <summary>
            /// Set to White by a 後手番 or 上手番 line, and applied only to the diagram position.
            /// </summary>
            private PlayerColor turn = PlayerColor.Black;
            /// <summary>
            /// True once the initial position is fixed; after that, header lines can no longer
            /// change it.
            /// </summary>
            private bool started;
            /// <summary>
            /// Set when a move fails to parse or a result is added, so later moves are ignored
            /// until a 変化 line with a successful jump clears it.
            /// </summary>
            private bool ended;

            public Reader(SNotation notation, bool quick)
            {
                this.notation = notation;
                this.quick = quick;
            }

            public void Read(string str)
            {
                notation.Init();
                foreach (var raw in str.Split('\n'))
                {
                    var line = raw.TrimEnd('\r', ' ', '\t', '　');
                    // Blank lines and lines starting with # or & are ignored.
                    if (line.Length == 0 || line[0] == '#' || line[0] == '&')
                    {
                        continue;
                    }

                    if (line[0] == '*')
                    {
                        // 簡易読み込みでも棋譜全体のコメント(最初の指し手の前)は読む
                        if (!quick || !started)
                        {
                            AddComment(notation, rootComment, started, line.Substring(1));
                        }

                        continue;
                    }

                    if (line.StartsWith("変化"))
                    {
                        if (quick)
                        {
                            // Quick reading stops at the first variation, so only the main line is
                            // loaded.
                            break;
                        }

                        Start();
                        var m = Regex.Match(line, "[0-9]+");
                        // The number after 変化 is the move number where the branch starts, and
                        // jumping to the move before it makes the next move a new child there; for
                        // example "変化：5手" jumps to move 4. A missing number or a failed jump sets
                        // ended, which skips the branch's moves.
                        ended = !m.Success || !notation.Jump(int.Parse(m.Value) - 1);
                        continue;
                    }

                    if (line.StartsWith("まで"))
                    {
                        Start();
                        EndLine(line);
                        continue;
                    }

                    if (line[0] == '|')
                    {
                        BoardLine(line);
                        continue;
                    }

                    // Numbered KIF moves are tested before KI2 marks, and any line left over is
                    // treated as a header.
                    var km = KifMoveRegex.Match(line);
                    if (km.Success)
                    {
                        KifMove(km.Groups[2].Value);
                        continue;
                    }

                    var trimmed = line.TrimStart(' ', '　', '\t');
                    if (trimmed.Length > 0 && Marks.IndexOf(trimmed[0]) >= 0)
                    {
                        Ki2Moves(trimmed);
                        continue;
                    }

                    Header(line);
                }

                // Start runs here as well, so a text without moves still gets its initial
                // position. After every variation choice is reset to the main line, the cursor is
                // moved back to the start.
                Start();
                notation.First();
                ResetChildCurrent(notation.MoveFirst);
                notation.First();
            }

            /// <summary>
            /// 最初の指し手の前に開始局面を設定する
            /// </summary>
            private void Start()
            {
                if (started)
                {
                    return;
                }

                started = true;
                SPosition pos;
                // A complete diagram takes priority over 手合割, and its turn comes from a 後手番 line
                // if there was one.
                if (boardRank == 9)
                {
                    board.Turn = turn;
                    pos = board;
                }
                else
                {
                    pos = SPosition.FromHandicap(handicap ?? Handicap.HIRATE);
                }

                notation.SetInitialPosition(pos);
                // An explicit 手合割 is kept as written; otherwise the handicap is inferred from the
                // chosen position, so a diagram matching a standard position gets that handicap.
                notation.Handicap = handicap ?? HandicapOf(pos);
                if (rootComment.Length > 0)
                {
                    notation.MoveFirst.Comment = rootComment.ToString();
                }
            }

            private void SetInfo(string key, string value)
            {
                switch (key)
                {
                    // 下手 and 上手 are treated as the Black and White names.
                    case "先手":
                    case "下手":
                        notation.BlackName = value;
                        break;
                    case "後手":
                    case "上手":
                        notation.WhiteName = value;
                        break;
                    default:
                        notation.SetInfo(key, value);
                        break;
                }
            }

            private void Header(string line)
            {
                // Either a full-width or an ASCII colon separates key and value; a line with
                // neither is only checked for a side-to-move marker.
                int i = line.IndexOfAny(new[] { '：', ':' });
                if (i < 0)
                {
                    if (line.StartsWith("後手番") || line.StartsWith("上手番"))
                    {
                        turn = PlayerColor.White;
                    }

                    return;
                }

                var key = line.Substring(0, i).Trim();
                var value = line.Substring(i + 1).Trim(' ', '　', '\t');
                if (started)
                {
                    // Headers after the first move still record info, but hands and 手合割 are
                    // dropped because the position is already fixed.
                    if (key.IndexOf("持駒") < 0 && key != "手合割")
                    {
                        SetInfo(key, value);
                    }

                    return;
                }

                switch (key)
                {
                    case "手合割":
                        handicap = HandicapExtensions.FromKifuString(value);
                        break;
                    case "先手の持駒":
                    case "下手の持駒":
                        // Hands are written into the lazily created diagram board, which Start
                        // uses only when all nine rows were read.
                        ParseHand(Board(), PlayerColor.Black, value);
                        break;
                    case "後手の持駒":
                    case "上手の持駒":
                        ParseHand(Board(), PlayerColor.White, value);
                        break;
                    default:
                        SetInfo(key, value);
                        break;
                }
            }

            private SPosition Board()
            {
                if (board == null)
                {
                    board = EmptyPosition();
                }

                return board;
            }

            /// <summary>
            /// 局面図の1段 例:"|v香v桂 ・ ・ ・ ・ ・ 桂 香|一"
            /// </summary>
            private void BoardLine(string line)
            {
                // Rows after the ninth, and rows after the first move, are ignored.
                if (started || boardRank >= 9)
                {
                    return;
                }

                var pos = Board();
                for (int file = 0; file < 9 && file * 2 + 2 < line.Length; file++)
                {
                    // Each cell is two characters after the leading '|': first a 'v' for White or
                    // another character for Black, then the piece. In "|v香v桂" the first cell is
                    // line[1] = 'v' and line[2] = '香'.
                    char c = line[file * 2 + 2];
                    int i = 0;
                    int piece = ParsePieceName(c.ToString(), ref i);
                    if (piece != 0)
                    {
                        // Column 0 of the diagram is Suji 9, which matches the square index
                        // boardRank * 9 + file.
                        pos.SetPiece(boardRank * 9 + file, MakePiece(piece, line[file * 2 + 1] == 'v' ? PlayerColor.White : PlayerColor.Black));
                    }
                }

                boardRank++;
            }

            private int LastTo()
            {
                var node = notation.MoveCurrent;
                // Gives -1 for the root and for nodes that fail IsMoveWithoutPass, so a following
                // 同 fails.
                return node.Number > 0 && node.MoveType.IsMoveWithoutPass() ? node.ToSquare : -1;
            }

            /// <summary>
            /// KIFの指し手の行 (手数を除いた部分)
            /// </summary>
            private void KifMove(string text)
            {
                Start();
                if (ended)
                {
                    return;
                }

                // Results are tested first because result text has no square to parse.
                var result = ParseResult(text);
                if (result != 0)
                {
                    AddResult(result);
                }
                else
                {
                    var move = ParseKifMove(text, notation.Position, LastTo());
                    if (move == null)
                    {
                        // An unreadable move stops the current line of play instead of throwing.
                        ended = true;
                        return;
                    }

                    notation.AddMove(move);
                }

                var tm = TimeRegex.Match(text);
                // Times are kept only when reading fully, and they go to the node just added,
                // which may be a result node.
                if (tm.Success && !quick)
                {
                    var node = notation.MoveCurrent;
                    node.Time = new TimeSpan(0, int.Parse(tm.Groups[1].Value), int.Parse(tm.Groups[2].Value));
                    if (tm.Groups[3].Success)
                    {
                        node.TotalTime = new TimeSpan(int.Parse(tm.Groups[3].Value), int.Parse(tm.Groups[4].Value), int.Parse(tm.Groups[5].Value));
                    }
                }
            }

            /// <summary>
            /// KI2の指し手の行 例:"▲７六歩    △同　歩"
            /// </summary>
            private void Ki2Moves(string line)
            {
                Start();
                line = Regex.Replace(line, "([同仝])[ 　]+", "$1");
                foreach (var token in line.Split(new[] { ' ', '　', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // Tokens without a mark are skipped, and once ended is set the rest of the
                    // line is ignored.
                    if (ended || Marks.IndexOf(token[0]) < 0)
                    {
                        continue;
                    }

                    var move = Ki2.ParseMove(token.Substring(1), notation.Position, LastTo());
                    if (move == null)
                    {
                        ended = true;
                        return;
                    }

                    notation.AddMove(move);
                }
            }

            /// <summary>
            /// "まで77手で先手の勝ち" (KI2では結果はこの行にしかない)
            /// </summary>
            private void EndLine(string line)
            {
                // Nothing is added if reading has already stopped or a KIF result line has already
                // given the result.
                if (ended || notation.MoveCurrent.MoveType.IsResult())
                {
                    return;
                }

                var type = line.Contains("中断") ? MoveType.Stop
                    : line.Contains("千日手") ? MoveType.Repetition
                    : line.Contains("持将棋") ? MoveType.Jishogi
                    : line.Contains("不詰") ? MoveType.NoMate
                    : line.Contains("引き分け") ? MoveType.Draw
                    : line.Contains("詰み") ? MoveType.Mate
                    : 0;
                if (type == 0 && (line.Contains("勝ち") || line.Contains("負け")))
                {
                    // 勝者が手番なら直前の手の反則か入玉宣言、そうでなければ手番の負け
                    var turn = notation.Position.Turn;
                    // For example, "まで77手で先手の勝ち" with White to move: the named side is Black and
                    // the winner is Black, which is not the side to move, so White's result is
                    // Resign.
                    var named = line.Contains("後手") || line.Contains("上手") ? PlayerColor.White : PlayerColor.Black;
                    var winner = line.Contains("負け") ? named.Opp() : named;
                    if (winner == turn)
                    {
                        type = line.Contains("入玉") || line.Contains("宣言") ? MoveType.Nyugyoku : MoveType.IllegalAction;
                    }
                    else
                    {
                        type = line.Contains("切れ") ? MoveType.TimeUp : line.Contains("反則") ? MoveType.IllegalMove : MoveType.Resign;
                    }
                }

                if (type != 0)
                {
                    AddResult(type);
                }
            }

            private void AddResult(MoveType type)
            {
                // The result is recorded as a move by the side to move and sets ended, so no
                // further moves join this line of play.
                notation.AddMove(new MoveData(notation.Position.Turn, type));
                ended = true;
            }
        }
    }
}
