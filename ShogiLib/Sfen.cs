using System;
using System.Text;

namespace ShogiLib
{
    /// <summary>
    /// 棋譜を文字列にする
    /// </summary>
    public interface INotationWriter
    {
        string ToString(SNotation notation);
    }

    /// <summary>
    /// 現在の局面を文字列にする
    /// </summary>
    public interface IPositionWriter
    {
        string PositionToString(SNotation notation);
    }

    /// <summary>
    /// USI の棋譜 ("position startpos|sfen ... moves ...")
    /// </summary>
    public class UsiNotation : INotationWriter
    {
        public string ToString(SNotation notation)
        {
            return Sfen.NotationToString(notation);
        }
    }

    /// <summary>
    /// 現在の局面の SFEN
    /// </summary>
    public class SfenPosition : IPositionWriter
    {
        public string PositionToString(SNotation notation)
        {
            return Sfen.PositionToString(notation.Position, notation.MoveCurrent.Number + 1);
        }
    }

    /// <summary>
    /// USI/SFEN の読み書き。書き出した文字列は .kdb のキーになり Classify の UsiNotation が読むので、
    /// 書式は Classify の UsiNotation と同じにする。
    /// </summary>
    public static class Sfen
    {
        /// <summary>
        /// 駒種の文字 (添字は PieceType)
        /// </summary>
        const string PieceChars = " PLNSGBRK";

        const string HirateSfen = "lnsgkgsnl/1r5b1/ppppppppp/9/9/9/PPPPPPPPP/1B5R1/LNSGKGSNL b - 1";

        public static bool IsSfen(string str)
        {
            string s = str.TrimStart();
            string first = s.Split(new[] { ' ', '\t', '\r', '\n' }, 2)[0];
            return first == "position" || first == "sfen" || first == "startpos" || first == "moves"
                || first.Split('/').Length == 9;
        }

        /// <summary>
        /// USI の棋譜を読む (LoadNotation と同じ)
        /// </summary>
        public static void Load(SNotation notation, string usi)
        {
            LoadNotation(notation, usi);
        }

        /// <summary>
        /// USI の棋譜を読む。読めない手・非合法手以降は読まない。
        /// </summary>
        public static void LoadNotation(SNotation notation, string usi)
        {
            notation.Init();
            var tokens = usi.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            int i = 0;
            if (i < tokens.Length && tokens[i] == "position")
            {
                i++;
            }

            if (i < tokens.Length && tokens[i] == "startpos")
            {
                i++;
            }
            else if (i < tokens.Length && tokens[i] != "moves")
            {
                if (tokens[i] == "sfen")
                {
                    i++;
                }

                var sfen = new StringBuilder();
                for (; i < tokens.Length && tokens[i] != "moves"; i++)
                {
                    sfen.Append(tokens[i]).Append(' ');
                }

                SetPosition(notation, ParsePosition(sfen.ToString()));
            }

            if (i < tokens.Length && tokens[i] == "moves")
            {
                for (i++; i < tokens.Length; i++)
                {
                    MoveData move = ParseMove(notation.Position, tokens[i]);
                    if (move == null || (move.MoveType.IsMoveWithoutPass() && !MoveCheck.IsValid(notation.Position, move)))
                    {
                        break;
                    }

                    notation.AddMove(move);
                    if (move.MoveType.IsResult())
                    {
                        break;
                    }
                }
            }

            notation.First();
        }

        /// <summary>
        /// 棋譜を消して SFEN の局面を開始局面にする (手番までの部分的な SFEN でもよい)
        /// </summary>
        public static void LoadPosition(SNotation notation, string sfen)
        {
            notation.Init();
            string s = sfen.Trim();
            if (s.StartsWith("position "))
            {
                s = s.Substring(9).TrimStart();
            }

            if (s.StartsWith("sfen "))
            {
                s = s.Substring(5);
            }

            SetPosition(notation, ParsePosition(s));
        }

        /// <summary>
        /// 選択中の手順の USI 文字列 ("position startpos|sfen ... moves ...")
        /// </summary>
        public static string NotationToString(SNotation notation)
        {
            var sb = new StringBuilder("position ");
            string sfen = PositionToString(Kifu.InitialPosition(notation), 1);
            if (sfen == HirateSfen)
            {
                sb.Append("startpos");
            }
            else
            {
                sb.Append("sfen ").Append(sfen);
            }

            sb.Append(" moves ");
            bool first = true;
            foreach (var node in notation.MoveNodes)
            {
                string str = MoveToString(node);
                if (str != null)
                {
                    if (!first)
                    {
                        sb.Append(' ');
                    }

                    sb.Append(str);
                    first = false;
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// 局面の SFEN ("sfen " は付けない。手数 0 なら手数を書かない)
        /// </summary>
        public static string PositionToString(SPosition pos, int moveNumber)
        {
            var sb = new StringBuilder();
            for (int rank = 0; rank < 9; rank++)
            {
                if (rank != 0)
                {
                    sb.Append('/');
                }

                int empty = 0;
                for (int file = 0; file < 9; file++)
                {
                    Piece p = pos.GetPiece(Square.Make(file, rank));
                    if (p == Piece.NO_PIECE)
                    {
                        empty++;
                        continue;
                    }

                    if (empty != 0)
                    {
                        sb.Append(empty);
                        empty = 0;
                    }

                    if (p.IsPromoted())
                    {
                        sb.Append('+');
                    }

                    char ch = PieceChars[(int)p.TypeOf()];
                    sb.Append(p.ColorOf() == PlayerColor.White ? char.ToLower(ch) : ch);
                }

                if (empty != 0)
                {
                    sb.Append(empty);
                }
            }

            sb.Append(pos.Turn == PlayerColor.White ? " w " : " b ");
            int hands = sb.Length;
            foreach (var color in new[] { PlayerColor.Black, PlayerColor.White })
            {
                for (int pt = (int)PieceType.HI; pt > 0; pt--)
                {
                    int num = pos.GetHand(color, pt);
                    if (num != 0)
                    {
                        if (num > 1)
                        {
                            sb.Append(num);
                        }

                        sb.Append(color == PlayerColor.White ? char.ToLower(PieceChars[pt]) : PieceChars[pt]);
                    }
                }
            }

            if (sb.Length == hands)
            {
                sb.Append('-');
            }

            if (moveNumber != 0)
            {
                sb.Append(' ').Append(moveNumber);
            }

            return sb.ToString();
        }

        /// <summary>
        /// 開始局面を設定し、平手・駒落ちの局面なら手合割も設定する
        /// </summary>
        static void SetPosition(SNotation notation, SPosition pos)
        {
            notation.SetInitialPosition(pos);
            notation.Handicap = Kifu.HandicapOf(pos);
        }

        /// <summary>
        /// SFEN の局面を読む (盤面 手番 持ち駒 手数、後ろは省略可)
        /// </summary>
        static SPosition ParsePosition(string sfen)
        {
            var pos = Kifu.EmptyPosition();
            var fields = sfen.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int rank = 0, file = 0;
            bool promote = false;
            foreach (char ch in fields.Length > 0 ? fields[0] : string.Empty)
            {
                if (ch == '/')
                {
                    rank++;
                    file = 0;
                }
                else if (ch >= '1' && ch <= '9')
                {
                    file += ch - '0';
                }
                else if (ch == '+')
                {
                    promote = true;
                }
                else
                {
                    int pt = PieceChars.IndexOf(char.ToUpper(ch));
                    if (pt > 0 && file < 9 && rank < 9)
                    {
                        Piece p = ((PieceType)pt).MakePiece(char.IsLower(ch) ? PlayerColor.White : PlayerColor.Black);
                        pos.SetPiece(Square.Make(file, rank), promote && pt != (int)PieceType.KI && pt != (int)PieceType.OU ? p | Piece.PROMOTE : p);
                        file++;
                    }

                    promote = false;
                }
            }

            pos.Turn = fields.Length > 1 && fields[1] == "w" ? PlayerColor.White : PlayerColor.Black;
            if (fields.Length > 2)
            {
                int num = 0;
                foreach (char ch in fields[2])
                {
                    if (ch >= '0' && ch <= '9')
                    {
                        num = num * 10 + (ch - '0');
                        continue;
                    }

                    int pt = PieceChars.IndexOf(char.ToUpper(ch));
                    if (pt > 0 && pt < (int)PieceType.OU)
                    {
                        if (char.IsUpper(ch))
                        {
                            pos.SetBlackHand((PieceType)pt, Math.Max(num, 1));
                        }
                        else
                        {
                            pos.SetWhiteHand((PieceType)pt, Math.Max(num, 1));
                        }
                    }

                    num = 0;
                }
            }

            return pos;
        }

        /// <summary>
        /// USI の指し手を読む (読めなければ null)
        /// </summary>
        static MoveData ParseMove(SPosition pos, string str)
        {
            switch (str)
            {
                case "resign": return new MoveData(pos.Turn, MoveType.Resign);
                case "win": return new MoveData(pos.Turn, MoveType.Win);
                case "draw": return new MoveData(pos.Turn, MoveType.Draw);
                case "rep_draw": return new MoveData(pos.Turn, MoveType.Repetition);
                case "pass":
                case "0000": return new MoveData(pos.Turn, MoveType.DROP_PASS);
            }

            if (str.Length < 4)
            {
                return null;
            }

            int to = ParseSquare(str[2], str[3]);
            if (to < 0)
            {
                return null;
            }

            if (str[1] == '*')
            {
                int pt = PieceChars.IndexOf(str[0]);
                if (pt <= 0 || pt >= (int)PieceType.OU)
                {
                    return null;
                }

                return Kifu.DropMove(((PieceType)pt).MakePiece(pos.Turn), to);
            }

            int from = ParseSquare(str[0], str[1]);
            if (from < 0)
            {
                return null;
            }

            return Kifu.BoardMove(pos, from, to, str.Length >= 5 && str[4] == '+');
        }

        /// <summary>
        /// "7f" などの升目 (不正なら -1)
        /// </summary>
        static int ParseSquare(char file, char rank)
        {
            if (file < '1' || file > '9' || rank < 'a' || rank > 'i')
            {
                return -1;
            }

            return Square.Make('9' - file, rank - 'a');
        }

        /// <summary>
        /// USI の指し手の文字列 (書けない手・開始局面は null)
        /// </summary>
        static string MoveToString(MoveData move)
        {
            switch (move.MoveType)
            {
                case MoveType.Resign:
                case MoveType.TimeUp:
                case MoveType.IllegalMove:
                    return "resign";
                case MoveType.Win:
                case MoveType.IllegalAction:
                    return "win";
                case MoveType.Repetition:
                    return "rep_draw";
                case MoveType.Draw:
                case MoveType.Jishogi:
                    return "draw";
            }

            if (!move.MoveType.IsMove())
            {
                return null;
            }

            if (!move.MoveType.IsMoveWithoutPass())
            {
                return "pass";
            }

            string to = SquareToString(move.ToSquare);
            if (move.MoveType.HasFlag(MoveType.DROP))
            {
                return PieceChars[(int)move.Piece.TypeOf()] + "*" + to;
            }

            return SquareToString(move.FromSquare) + to + (move.MoveType.HasFlag(MoveType.PROMOTE) ? "+" : string.Empty);
        }

        static string SquareToString(int sq)
        {
            return new string(new[] { (char)('9' - Square.FileOf(sq)), (char)('a' + Square.RankOf(sq)) });
        }
    }
}
