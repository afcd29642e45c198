/*
 * Reads CSA-format game records into an SNotation. Load decodes file or stream bytes as strict
 * UTF-8, falling back to code page 932, and hands the text to a one-shot Reader. Reader walks
 * lines and comma-separated statements in order: header and P lines build the starting position,
 * and the first move, result or the end of the text calls Start, which fixes that position, the
 * side to move and any comments collected so far. After Start, moves are applied with AddMove, T
 * lines set times on the last move, and a % line adds the result node and ends the game.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace ShogiLib
{
    /// <summary>
    /// CSA形式(V2)の棋譜
    /// </summary>
    public class Csa
    {
        /// <summary>
        /// 駒の記号 (添字は Piece &amp; 15)
        /// </summary>
        private static readonly string[] PieceNames = { "", "FU", "KY", "KE", "GI", "KI", "KA", "HI", "OU", "TO", "NY", "NK", "NG", "", "UM", "RY" };

        /// <summary>
        /// $で始まる情報と棋譜の情報のキー
        /// </summary>
        private static readonly Dictionary<string, string> InfoKeys = new Dictionary<string, string>
        {
            { "EVENT", "棋戦" },
            { "SITE", "場所" },
            { "START_TIME", "開始日時" },
            { "END_TIME", "終了日時" },
            { "TIME_LIMIT", "持ち時間" },
            { "OPENING", "戦型" },
        };

        /// <summary>
        /// Maps % result words to result move types; words not listed are ignored by Result.
        /// </summary>
        private static readonly Dictionary<string, MoveType> Results = new Dictionary<string, MoveType>
        {
            { "TORYO", MoveType.Resign },
            { "CHUDAN", MoveType.Stop },
            { "SENNICHITE", MoveType.Repetition },
            { "JISHOGI", MoveType.Jishogi },
            { "TSUMI", MoveType.Mate },
            { "TIME_UP", MoveType.TimeUp },
            { "ILLEGAL_MOVE", MoveType.IllegalMove },
            { "KACHI", MoveType.Nyugyoku },
            { "FUZUMI", MoveType.NoMate },
            { "HIKIWAKE", MoveType.Draw },
        };

        /// <summary>
        /// A move needs a sign, a source of 00 (a drop) or two digits 1 to 9, and a two-digit
        /// destination; e.g. +7776FU and -0055KA match, +7706FU does not.
        /// </summary>
        private static readonly Regex MoveRegex = new Regex("^[+-](00|[1-9]{2})[1-9]{2}");
        /// <summary>
        /// Multiline, so a single line anywhere in the text that starts like a CSA statement, such
        /// as a move or an N+ name line, makes IsCsa true.
        /// </summary>
        private static readonly Regex CsaRegex = new Regex(@"^(V2|N[+-]|P[I1-9+-]|[+-]\d{4}[A-Z]{2}|\$[A-Z_]+:)", RegexOptions.Multiline);

        /// <summary>
        /// ファイルから読む (文字コードはUTF-8かShift_JISを判定する)
        /// </summary>
        public void Load(SNotation notation, string filename)
        {
            LoadFromString(notation, Decode(File.ReadAllBytes(filename)));
        }

        /// <summary>
        /// ストリームから読む
        /// </summary>
        public void Load(SNotation notation, Stream stream)
        {
            var mem = new MemoryStream();
            stream.CopyTo(mem);
            LoadFromString(notation, Decode(mem.ToArray()));
        }

        /// <summary>
        /// CSA形式の文字列を読む
        /// </summary>
        public void LoadFromString(SNotation notation, string str)
        {
            new Reader(notation).Read(str);
        }

        /// <summary>
        /// CSA形式の文字列か
        /// </summary>
        public static bool IsCsa(string str)
        {
            return str != null && CsaRegex.IsMatch(str);
        }

        private static string Decode(byte[] bytes)
        {
            try
            {
                // throwOnInvalidBytes makes invalid UTF-8 throw instead of yielding replacement
                // characters, which is what triggers the Shift_JIS fallback; a leading BOM
                // character is stripped.
                return new UTF8Encoding(false, true).GetString(bytes).TrimStart('\uFEFF');
            }
            catch (DecoderFallbackException)
            {
                return Encoding.GetEncoding(932).GetString(bytes);
            }
        }

        private static int PieceOf(string name)
        {
            return Array.IndexOf(PieceNames, name);
        }

        private static int SquareOf(string s, int i)
        {
            // The two digits at i and i+1, e.g. 7 and 6 of +7776FU for the destination, are passed
            // as numbers to Kifu.MakeSquare.
            return Kifu.MakeSquare(s[i] - '0', s[i + 1] - '0');
        }

        /// <summary>
        /// CSAの読み込み
        /// </summary>
        private class Reader
        {
            private readonly SNotation notation;
            /// <summary>
            /// Comments read before the first move; Start stores them on the root node.
            /// </summary>
            private readonly StringBuilder rootComment = new StringBuilder();
            /// <summary>
            /// Starting position built from P lines; it stays null if there are none, and Start
            /// then uses new SPosition().
            /// </summary>
            private SPosition pos;
            private PlayerColor turn = PlayerColor.Black;
            /// <summary>
            /// started is set once by Start, after which P lines and a lone + or - are ignored;
            /// ended makes all later moves and results be skipped.
            /// </summary>
            private bool started;
            private bool ended;

            public Reader(SNotation notation)
            {
                this.notation = notation;
            }

            public void Read(string str)
            {
                notation.Init();
                foreach (var raw in str.Split('\n'))
                {
                    // Trimming the trailing CR handles CRLF files.
                    var line = raw.TrimEnd('\r', ' ', '\t');
                    // A lone / separates games, so reading stops after the first one.
                    if (line == "/")
                    {
                        break;
                    }

                    if (line.StartsWith("'"))
                    {
                        // Encoding declaration lines are dropped; other comments lose their ' or
                        // '* prefix before being collected.
                        if (!line.StartsWith("'CSA encoding"))
                        {
                            Kifu.AddComment(notation, rootComment, started, line.Substring(line.StartsWith("'*") ? 2 : 1));
                        }

                        continue;
                    }

                    // Several statements may share a line, separated by commas, e.g. +7776FU,T12.
                    foreach (var s in line.Split(','))
                    {
                        Statement(s);
                    }
                }

                // Ensures the starting position is set even for a record with no moves or result.
                Start();
                notation.First();
            }

            private void Statement(string s)
            {
                if (s.Length == 0)
                {
                    return;
                }

                switch (s[0])
                {
                    case 'N':
                        // N+ and N- give player names; any other N line passes its two-letter
                        // prefix to Info as the key.
                        if (s.Length >= 2)
                        {
                            Info(s.Substring(0, 2), s.Substring(2));
                        }

                        break;
                    case '$':
                        int i = s.IndexOf(':');
                        string key;
                        // Requires a colon after the key; e.g. $EVENT:name stores name under 棋戦,
                        // and keys missing from InfoKeys are skipped.
                        if (i > 0 && InfoKeys.TryGetValue(s.Substring(1, i - 1), out key))
                        {
                            Info(key, s.Substring(i + 1));
                        }

                        break;
                    case 'P':
                        if (!started && s.Length >= 2)
                        {
                            PositionLine(s);
                        }

                        break;
                    case '+':
                    case '-':
                        // A lone sign sets who moves first, but only before Start; statements of 2
                        // to 6 characters are ignored.
                        if (s.Length == 1)
                        {
                            if (!started)
                            {
                                turn = s[0] == '+' ? PlayerColor.Black : PlayerColor.White;
                            }
                        }
                        else if (s.Length >= 7)
                        {
                            Move(s);
                        }

                        break;
                    case 'T':
                        int sec;
                        // The time belongs to the last move; its parent's parent is the same
                        // player's previous move, whose running total is carried on. E.g. T10 on
                        // move 5 after 60 s total on move 3 gives TotalTime 70 s; with no earlier
                        // node the total starts from zero.
                        if (started && notation.MoveCurrent.Number > 0 && int.TryParse(s.Substring(1), out sec))
                        {
                            var node = notation.MoveCurrent;
                            var prev = node.Parent.Parent;
                            node.Time = TimeSpan.FromSeconds(sec);
                            node.TotalTime = (prev != null ? prev.TotalTime : TimeSpan.Zero) + node.Time;
                        }

                        break;
                    case '%':
                        Result(s.Substring(1));
                        break;
                }
            }

            /// <summary>
            /// PI, P1～P9, P+, P-
            /// </summary>
            private void PositionLine(string s)
            {
                // PI starts from new SPosition() and then empties the square of each 4-character
                // group, such as 82HI.
                if (s[1] == 'I')
                {
                    pos = new SPosition();
                    for (int i = 2; i + 4 <= s.Length; i += 4)
                    {
                        pos.SetPiece(SquareOf(s, i), Piece.NO_PIECE);
                    }

                    return;
                }

                // Other P lines build on the position so far, or on an empty board if none exists
                // yet.
                if (pos == null)
                {
                    pos = Kifu.EmptyPosition();
                }

                if (s[1] >= '1' && s[1] <= '9')
                {
                    // Each cell is 3 characters, a sign and a name, starting at column 2; a cell
                    // without + or - leaves the square unchanged. The first cell is file 0, the 9筋
                    // column.
                    int rank = s[1] - '1';
                    for (int file = 0; file < 9 && 2 + file * 3 + 3 <= s.Length; file++)
                    {
                        var cell = s.Substring(2 + file * 3, 3);
                        int piece = PieceOf(cell.Substring(1));
                        if ((cell[0] == '+' || cell[0] == '-') && piece > 0)
                        {
                            pos.SetPiece(rank * 9 + file, Kifu.MakePiece(piece, cell[0] == '+' ? PlayerColor.Black : PlayerColor.White));
                        }
                    }

                    return;
                }

                // P+ and P- list 4-character groups: 00 plus a name adds one to the hand, a square
                // plus a name places a piece, and 00AL puts every piece left in the box into the
                // hand.
                var color = s[1] == '+' ? PlayerColor.Black : PlayerColor.White;
                for (int i = 2; i + 4 <= s.Length; i += 4)
                {
                    var name = s.Substring(i + 2, 2);
                    if (name == "AL")
                    {
                        // 残りの駒 (駒箱) をすべて持駒にする
                        var box = new PieceBox();
                        box.Init(pos);
                        // Only FU through HI are added; kings are never put in hand.
                        for (var pt = PieceType.FU; pt <= PieceType.HI; pt++)
                        {
                            Kifu.SetHand(pos, color, pt, pos.GetHand(color, (int)pt) + box.Box[(int)pt]);
                        }
                    }
                    else if (s[i] == '0' && s[i + 1] == '0')
                    {
                        // & 7 maps promoted names to their base type, e.g. TO (9) gives FU (1).
                        var pt = (PieceType)(PieceOf(name) & 7);
                        Kifu.SetHand(pos, color, pt, pos.GetHand(color, (int)pt) + 1);
                    }
                    else if (PieceOf(name) > 0)
                    {
                        pos.SetPiece(SquareOf(s, i), Kifu.MakePiece(PieceOf(name), color));
                    }
                }
            }

            /// <summary>
            /// 指し手 例:"+7776FU" "-0055KA"
            /// </summary>
            private void Move(string s)
            {
                // The first move triggers Start, so the starting position is fixed before any move
                // is applied.
                Start();
                int piece = PieceOf(s.Substring(5, 2));
                // After a result or a bad source square later moves are skipped; an unknown piece
                // name or malformed squares skip only this move.
                if (ended || piece <= 0 || !MoveRegex.IsMatch(s))
                {
                    return;
                }

                var position = notation.Position;
                int to = SquareOf(s, 3);
                MoveData move;
                if (s[1] == '0' && s[2] == '0')
                {
                    // The side comes from the position's turn; the sign written in the move is not
                    // consulted.
                    move = Kifu.DropMove(Kifu.MakePiece(piece, position.Turn), to);
                }
                else
                {
                    int from = SquareOf(s, 1);
                    var p = position.GetPiece(from);
                    // An empty or opposing piece on the source square means the record no longer
                    // matches the position, so reading of moves stops here.
                    if (p == Piece.NO_PIECE || p.ColorOf() != position.Turn)
                    {
                        ended = true;
                        return;
                    }

                    // Promotion is inferred when the named piece differs from the board piece,
                    // e.g. FU on 23 written as +2322TO compares 1 with 9 and promotes.
                    move = Kifu.BoardMove(position, from, to, ((int)p & 15) != piece);
                }

                notation.AddMove(move);
            }

            private void Result(string s)
            {
                Start();
                if (ended)
                {
                    return;
                }

                var turnNow = notation.Position.Turn;
                MoveType type;
                // Length above 14 requires a sign before ILLEGAL_ACTION. The offender is compared
                // with the side to move: e.g. %-ILLEGAL_ACTION with Black to move gives
                // IllegalAction, with White to move IllegalMove.
                if (s.EndsWith("ILLEGAL_ACTION") && s.Length > 14)
                {
                    // +ILLEGAL_ACTION は先手の反則
                    var offender = s[0] == '+' ? PlayerColor.Black : PlayerColor.White;
                    type = offender == turnNow ? MoveType.IllegalMove : MoveType.IllegalAction;
                }
                else if (!Results.TryGetValue(s, out type))
                {
                    // An unknown result word adds nothing and does not end the game.
                    return;
                }

                // The result node belongs to the side to move, and ended drops everything after
                // it.
                notation.AddMove(new MoveData(turnNow, type));
                ended = true;
            }

            private void Start()
            {
                // Runs once; later calls from Move, Result or Read return here.
                if (started)
                {
                    return;
                }

                started = true;
                var initial = pos ?? new SPosition();
                // turn comes from a lone + or - line and defaults to Black.
                initial.Turn = turn;
                notation.SetInitialPosition(initial);
                // The handicap is derived from the starting position by Kifu.HandicapOf.
                notation.Handicap = Kifu.HandicapOf(initial);
                if (rootComment.Length > 0)
                {
                    notation.MoveFirst.Comment = rootComment.ToString();
                }
            }

            /// <summary>
            /// 対局者名と棋譜の情報
            /// </summary>
            private void Info(string key, string value)
            {
                // N+ and N- go to the player names; everything else, including mapped $ keys, is
                // stored with SetInfo.
                if (key == "N+")
                {
                    notation.BlackName = value;
                }
                else if (key == "N-")
                {
                    notation.WhiteName = value;
                }
                else
                {
                    notation.SetInfo(key, value);
                }
            }
        }
    }
}
