/*
 * Converts between USI text and the Notation and Position objects in both directions, with one
 * character-to-piece table serving reading and writing. Reading goes Load → ReadNotation, which
 * tokenizes the string, accepts an optional position keyword, then startpos, or sfen or sub
 * followed by a board that ReadPosition decodes into a fresh Position set as the start, and
 * finally parses each token after moves with ParseMove and appends it with AddMove. Writing goes
 * NotationToString → WriteNotation → WritePosition and WriteMoves → WriteMove, all into one
 * TextWriter.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;

namespace Classify
{
    class UsiNotation
    {
        public static bool IsUsi(string str)
        {
            bool ret = false;
            // Prefix test only, case-sensitive and with no trimming, so text with leading spaces
            // is not recognized.
            if (str.StartsWith("position") || str.StartsWith("sfen") || str.StartsWith("startpos") || str.StartsWith("moves"))
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// USI文字列からの棋譜読み込み
        /// </summary>
        public static void Load(Notation notation, string usi)
        {
            // ReadNotation only sets a start position and appends moves on top of whatever the
            // notation holds, hence the Initialize call first.
            notation.Initialize();
            ReadNotation(notation, usi);
        }

        /// <summary>
        /// 初期局面の指定
        /// </summary>
        public static void LoadPosition(Position position, string sfen)
        {
            // The order matters: InitializeSate runs only once the board, side, hands and number
            // have been read.
            position.Initialize();
            ReadPosition(position, sfen);
            position.InitializeSate();
        }

        /// <summary>
        /// USIの盤面と棋譜出力
        /// </summary>
        public static string NotationToString(Notation notation)
        {
            string ret = string.Empty;
            using (StringWriter wr = new StringWriter())
            {
                // WriteNotation fills the StringWriter with the position command and moves, and
                // its text becomes the result.
                WriteNotation(notation, wr);
                ret = wr.ToString();
            }
            return ret;
        }

        /// <summary>
        /// USIの局面出力
        /// </summary>
        public static string PositionToString(Position position, int num)
        {
            string ret = string.Empty;
            using (StringWriter wr = new StringWriter())
            {
                // num becomes the trailing move number; 0 leaves it out.
                WritePosition(position, wr, num);
                ret = wr.ToString();
            }
            return ret;
        }

        //=================================================================
        // 以下、ローカル関数

        // 盤面データ文字列からPositionの盤面を設定する。
        // 戻り値は文字列の終了文字位置
        protected static int ReadPosition(Position pos, string sfen, int index = 0)
        {
            // file is the column within the current row and rank is the row, 0 to 8; each '/' moves
            // to the next row.
            int file = 0; // 段内のカーソル0～8
            int rank = 0;

            // An empty string keeps the current board; otherwise the board is cleared before
            // pieces are placed, while hands are only overwritten for letters present.
            if (sfen != string.Empty)
            {
                pos.BoardClear();
            }

            // 0. 盤面
            while (index < sfen.Length)
            {
                // Board section: letters place pieces, digits skip empty squares, '/' starts the
                // next row and a space ends the section, e.g. "ln1g" places two pieces, skips one
                // square, then places a gold at file 3.
                int ch = sfen[index];
                index++;
                if (ch == ' ')
                {
                    break;
                }
                if (ch == '/')
                {
                    file = 0;
                    // A normal board has eight slashes taking rank to 8; a ninth one ends the
                    // section without needing a space.
                    if (++rank < 9)
                    {
                        continue;
                    }
                    break;
                }

                // A digit advances file by that many squares and nothing is written for them.
                if (ch >= '0' && ch <= '9')
                {
                    // 空白マスのデータ
                    file += ch - '0';
                }
                else
                {
                    var piece = Piece.NoPiece;
                    if (ch == '+')
                    { // 成り駒
                        piece |= Piece.PromotionFlag;
                        // A '+' followed by the end of text or a space ends the board section with
                        // no piece placed.
                        if (index >= sfen.Length) // 非成り駒がない
                        {
                            break;
                        }

                        ch = sfen[index];
                        index++;
                        if (ch == ' ')
                        {
                            break;
                        }
                    }

                    // Lowercase is white: WhiteFlag is added and the letter uppercased so one
                    // table serves both sides, e.g. "+r" gives PromotionFlag 8 + WhiteFlag 16 +
                    // Rook 7 = 31, which is WProRook.
                    if (ch >= 'a' && ch <= 'z')
                    { // 白
                        piece |= Piece.WhiteFlag;
                        ch = char.ToUpper((char)ch);
                    }

                    // 駒種をセット
                    if (CharToPieceHashtable.TryGetValue((char)ch, out PieceType PT))
                    {
                        piece |= (Piece)PT;
                    }
                    else
                    {
                        // An unknown letter clears the promotion and colour bits too, so nothing
                        // is placed and file does not advance.
                        piece = Piece.NoPiece; // エラー
                    }

                    // 有効な駒かを確認
                    if (piece.TypeOf() != PieceType.NoPieceType && file < 9)
                    {
                        // A piece is placed only while file is below 9, so extra letters in a full
                        // row are dropped without advancing file.
                        pos.SetPiece(file, rank, piece);
                        file++;
                    }
                }
            }

            // 1. 手番
            while (index < sfen.Length)
            {
                // Turn section: 'w' sets White and 'b' Black; other characters are ignored and,
                // with neither letter, SideToMove keeps its earlier value.
                var ch = sfen[index];
                index++;
                if (ch == ' ')
                {
                    break;
                }
                if (ch == 'w')
                {
                    pos.SideToMove = Color.White;
                }
                else if (ch == 'b')
                {
                    pos.SideToMove = Color.Black;
                }
            }

            // 2. 持ち駒
            while (index < sfen.Length)
            {
                // Hands section: an optional one- or two-digit count precedes each letter,
                // uppercase for black and lowercase for white, e.g. "10p2B" sets WhiteHand[Pawn] =
                // 10 and BlackHand[Bishop] = 2.
                var ch = sfen[index];
                index++;
                if (ch == ' ')
                {
                    break;
                }
                int cnt = 1;
                if (ch >= '0' && ch <= '9')
                {
                    cnt = ch - '0';
                    // A count with nothing after it, or followed by a space, ends the section
                    // without setting a hand.
                    if (index >= sfen.Length)
                    {
                        break;
                    }

                    ch = sfen[index];
                    index++;
                    if (ch == ' ')
                    {
                        break;
                    }

                    if (ch >= '0' && ch <= '9')
                    {
                        cnt *= 10;
                        cnt += ch - '0';
                        if (index >= sfen.Length)
                        {
                            break;
                        }
                        ch = sfen[index];
                        index++;
                        if (ch == ' ')
                        {
                            break;
                        }
                    }
                }
                // Characters outside the table, such as the '-' for empty hands, are skipped; a
                // repeated letter overwrites the earlier count.
                if (CharToPieceHashtable.TryGetValue(char.ToUpper(ch), out PieceType PT))
                {
                    if (char.IsUpper(ch))
                    { // black
                        pos.BlackHand[(int)PT] = cnt;
                    }
                    else
                    {
                        pos.WhiteHand[(int)PT] = cnt;
                    }
                }
            }

            // 3. 手数
            int val = 0;
            // Move number: digits accumulate and other characters are ignored, so an absent number
            // sets Number to 0.
            while (index < sfen.Length)
            {
                var ch = sfen[index];
                index++;
                if (ch == ' ')
                {
                    break;
                }
                if (ch >= '0' && ch <= '9')
                {
                    val *= 10;
                    val += ch - '0';
                }
            }

            pos.Number = val;
            // The returned index is just past the space that ended the number, or the string
            // length.
            return index;
        }

        /// <summary>
        /// 指し手文字列からMoveクラスに変換
        /// </summary>
        protected static Move ParseMove(Position position, string str)
        {
            // Word moves become result-flag moves for the side to move; "resign" uses ResultFlag,
            // which has the same value as Resign, and "0000" is read like "pass".
            if (str == "resign")
            {
                return new Move(position.SideToMove, MoveFlag.ResultFlag);
            }
            else if (str == "win")
            {
                return new Move(position.SideToMove, MoveFlag.WinNyugyoku);
            }
            else if (str == "draw")
            {
                return new Move(position.SideToMove, MoveFlag.Draw);
            }
            else if (str == "pass" || str == "0000")
            {
                return new Move(position.SideToMove, MoveFlag.Pass);
            }
            else if (str == "rep_draw")
            {
                return new Move(position.SideToMove, MoveFlag.Repetition);
            }
            else if (str == "rep_sup")
            {
                return new Move(position.SideToMove, MoveFlag.RepeSup);
            }
            else if (str == "rep_inf")
            {
                return new Move(position.SideToMove, MoveFlag.RepeInf);
            }
            else
            {
                // 手の長さが４文字
                // 駒打ちとそれ以外は同じなのでまとめた
                // 駒打ち表現 P*7f
                if (str.Length < 4)
                {
                    // Fewer than four characters cannot name a square pair, so an empty Move is
                    // returned.
                    return new Move();
                }

                Move ret = new Move();
                // Drop form "P*7f": letter, asterisk, file digit, rank letter; only uppercase
                // letters are in the table, so a lowercase one gives Piece 0 while the flag stays
                // Drop.
                if (str[1] == '*')
                {
                    ret.MoveFlag = MoveFlag.Drop;
                    if (CharToPieceHashtable.TryGetValue(str[0], out PieceType PT))
                    {
                        // The piece colour comes from the side to move, not from the letter case.
                        ret.Piece = (Piece)PT | position.SideToMove.PieceFlagFromColor();
                    }
                    else
                    {
                        ret.Piece = 0;
                    }
                    int file = FileFromChar(str[2]);
                    int rank = RankFromChar(str[3]);
                    // A file outside '1' to '9' or a rank outside 'a' to 'i' turns the move into
                    // MoveFlag.None, which stops ReadNotation's move loop.
                    if (file < 0 || rank < 0)
                    {
                        ret.MoveFlag = MoveFlag.None;
                        return ret;
                    }
                    ret.To = SquareExtensions.MakeSquare(file, rank);
                }
                else
                {   // 指し手表現 7g7f
                    // Board move "7g7f": from-square then to-square, e.g. '7' and 'g' pass suji 7
                    // and dan 7 to FileFromSuji and RankFromDan.
                    ret.MoveFlag = MoveFlag.Move;
                    int file = FileFromChar(str[0]);
                    int rank = RankFromChar(str[1]);
                    if (file < 0 || rank < 0)
                    {
                        ret.MoveFlag = MoveFlag.None;
                        return ret;
                    }
                    ret.From = SquareExtensions.MakeSquare(file, rank);
                    file = FileFromChar(str[2]);
                    rank = RankFromChar(str[3]);
                    if (file < 0 || rank < 0)
                    {
                        ret.MoveFlag = MoveFlag.None;
                        return ret;
                    }
                    ret.To = SquareExtensions.MakeSquare(file, rank);
                    // Piece and CapturePiece are read from the given position's board, so that
                    // board has to be the one before this move.
                    ret.Piece = position.Board[(int)ret.From];
                    // A fifth character '+' marks promotion; any other extra characters are
                    // ignored.
                    if (str.Length >= 5 && str[4] == '+')
                    { // 成り
                        ret.MoveFlag = MoveFlag.Promotion;
                    }
                    ret.CapturePiece = position.Board[(int)ret.To];
                }
                return ret;
            }
        }

        /// <summary>
        /// 棋譜出力
        /// </summary>
        private static void WriteNotation(Notation notation, TextWriter wr)
        {
            // 「position」コマンド
            wr.Write("position ");

            // A start position is written as sfen with move number 1, otherwise startpos; " moves
            // " is written even when there are no moves.
            if (notation.UseStartPosition)
            {
                // 局面指定
                wr.Write("sfen ");
                WritePosition(notation.StartPosition, wr, 1);
            }
            else
            {
                // 平手初期局面
                wr.Write("startpos");
            }

            // 指し手情報
            wr.Write(" moves ");
            WriteMoves(notation, wr);
        }

        /// <summary>
        /// 局面出力
        /// </summary>
        private static void WritePosition(Position position, TextWriter wr, int movenumber)
        {
            // 盤面
            int sq = 0;
            // sq walks Board 0 to 80 in SFEN order, nine squares per row, while num counts the
            // current run of empty squares.
            int num = 0;

            for (int k = 0; k < 9; k++)
            {
                if (k != 0)
                {
                    wr.Write('/');
                }

                for (int i = 0; i < 9; i++)
                {
                    Piece pc = position.Board[sq];
                    if (pc == Piece.NoPiece)
                    {
                        num++;
                    }
                    else
                    {
                        // A pending run of empty squares is flushed before each piece and at each
                        // row end, e.g. empty, empty, black pawn, then six empty gives "2P6".
                        if (num != 0)
                        {
                            wr.Write(num);
                            num = 0;
                        }

                        // 成り駒
                        if (pc.IsPromoted())
                        {
                            wr.Write('+');
                        }

                        // The table letter is uppercase and is lowered for white pieces.
                        char ch = CharFromPieceType(pc.TypeOf());
                        if (pc.HasFlag(Piece.WhiteFlag))
                        {
                            ch = char.ToLower(ch);
                        }

                        wr.Write(ch);
                    }

                    sq++;
                }

                if (num != 0)
                {
                    wr.Write(num);
                    num = 0;
                }
            }

            // 手番
            if (position.SideToMove == Color.White)
            { // 白の手番
                wr.Write(" w ");
            }
            else
            {
                // Any side other than White, NoColor included, is written as black.
                wr.Write(" b ");
            }

            // hcnt counts hand entries written so that two empty hands can be written as '-'.
            int hcnt = 0;

            // 先手の持ち駒
            for (PieceType pc = PieceType.Rook; pc > 0; pc--)
            {
                // Kinds run from Rook down to Pawn, giving the order R B G S N L P and leaving out
                // King; a count is written only above one, e.g. a rook and two pawns give "R2P".
                int val = position.BlackHand[(int)pc];
                if (val != 0)
                {
                    if (val > 1)
                    {
                        wr.Write(val);
                    }
                    wr.Write(CharFromPieceType(pc));
                    hcnt++;
                }
            }

            // 後手
            for (PieceType pc = PieceType.Rook; pc > 0; pc--)
            {
                int val = position.WhiteHand[(int)pc];
                if (val != 0)
                {
                    if (val > 1)
                    {
                        wr.Write(val);
                    }

                    char ch = CharFromPieceType(pc);
                    // White's hand uses the same order in lowercase, written straight after
                    // black's with no separator.
                    ch = char.ToLower(ch);
                    wr.Write(ch);
                    hcnt++;
                }
            }

            if (hcnt == 0)
            {
                wr.Write("-");
            }

            // 手数
            if (movenumber != 0)
            {
                // Written only when movenumber is nonzero, so PositionToString with 0 gives a
                // string ending at the hands.
                wr.Write(" {0}", movenumber);
            }
        }

        /// <summary>
        /// 駒種ごとに対応する文字を返す
        /// </summary>
        private static char CharFromPieceType(PieceType pt)
        {
            // Reverse lookup by linear search over the eight entries; when none matches, e.g.
            // NoPieceType, FirstOrDefault gives the default pair and ' ' is returned.
            var ch = CharToPieceHashtable.FirstOrDefault(x => x.Value == pt);
            return ch.Equals(default(KeyValuePair<char, PieceType>)) ? ' ' : ch.Key;
        }

        /// <summary>
        /// USI文字列から棋譜クラスに変換する。
        /// </summary>
        private static void ReadNotation(Notation notation, string str)
        {
            Tokenizer token = new Tokenizer(str);

            // 「position」コマンド
            var s = token.Token();
            // The position keyword is optional, so "startpos moves ..." reads the same as with it.
            if (s == "position")
            {
                s = token.Token();
            }

            if (s == "startpos")
            {
                // 平手初期局面
            }
            else if (s == "sfen" || s == "sub")
            {
                // 局面指定
                var temp = new Position();
                // TokenPosition gives the board text up to moves, which ReadPosition decodes into
                // a fresh Position that becomes the notation's start.
                ReadPosition(temp, token.TokenPosition());
                temp.InitializeSate();
                notation.SetStartPosition(temp);
            }
            else if (s == "moves")
            {
                // A string starting with moves has no position part, so the token is pushed back
                // for the moves check below.
                token.Push(s);
            }

            // Moves are read only after the moves keyword; anything else here leaves the notation
            // with no moves added.
            s = token.Token();
            if (s == "moves")
            {
                // 指し手情報
                while ((s = token.Token()) != string.Empty)
                {
                    // Each token is parsed against notation.Position, from which ParseMove reads
                    // the moving and captured pieces.
                    Move move = ParseMove(notation.Position, s);
                    // Reading stops at the first token ParseMove cannot decode or AddMove refuses,
                    // and later tokens are not read.
                    if (move.MoveFlag == MoveFlag.None)
                    {
                        // エラー
                        break;
                    }

                    if (!notation.AddMove(move))
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 1から9の棋譜の文字を内部値に変換
        /// </summary>
        private static int FileFromChar(char ch)
        {
            int ret = -1;
            if (ch >= '1' && ch <= '9')
            {
                // The digit is the suji, converted by FileFromSuji; any other character yields -1,
                // which ParseMove treats as invalid.
                ret = SquareExtensions.FileFromSuji(ch - '0');
            }

            return ret;
        }

        /// <summary>
        /// aからiの棋譜の文字を内部値に変換
        /// </summary>
        private static int RankFromChar(char ch)
        {
            int ret = -1;
            if (ch >= 'a' && ch <= 'i')
            {
                // 'a' to 'i' become dan 1 to 9, e.g. 'f' is 6, before RankFromDan converts them.
                ret = SquareExtensions.RankFromDan(ch - 'a' + 1);
            }

            return ret;
        }

        /// <summary>
        /// 棋譜の出力
        /// </summary>
        private static void WriteMoves(Notation notation, TextWriter wr)
        {
            bool first = true;
            // Only entries whose flag passes IsMove or IsResult are written, separated by single
            // spaces with none before the first.
            foreach (var move in notation.Moves)
            {
                if (move.MoveFlag.IsMove() || move.MoveFlag.IsResult())
                {
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        wr.Write(" ");
                    }

                    WriteMove(move, wr);
                }
            }
        }

        /// <summary>
        /// 1手の出力
        /// </summary>
        private static void WriteMove(Move move, TextWriter wr)
        {
            // 終局手
            if (move.MoveFlag.IsResult())
            {
                // Stop, Mate, NoMate, RepeSup and RepeInf write no text; Timeout is written as
                // resign, Repetition as draw and WinFoul as win.
                switch (move.MoveFlag)
                {
                    case MoveFlag.Stop:
                    case MoveFlag.Mate:
                    case MoveFlag.NoMate:
                    case MoveFlag.RepeSup:
                    case MoveFlag.RepeInf:
                        break;
                    case MoveFlag.Resign:
                    case MoveFlag.Timeout:
                        wr.Write("resign");
                        break;
                    case MoveFlag.Repetition:
                    case MoveFlag.Draw:
                        wr.Write("draw");
                        break;
                    case MoveFlag.WinFoul:
                    case MoveFlag.WinNyugyoku:
                        wr.Write("win");
                        break;
                }

                // Returning here keeps result flags off the board-move path; Timeout is 36, which
                // contains PromotionFlag 4.
                return;
            }

            if (move.MoveFlag == MoveFlag.Pass)
            {
                wr.Write("pass");
                return;
            }

            if (move.MoveFlag == MoveFlag.Drop)
            {
                // A drop is written letter, '*', suji digit, dan letter, e.g. a pawn to suji 7 dan
                // 6 gives "P*7f"; the letter is always uppercase whatever the side.
                wr.Write("{0}*{1}{2}", CharFromPieceType(move.Piece.TypeOf()),
                    (char)('0' + move.To.SujiOf()), (char)('a' + move.To.DanOf() - 1));
            }
            else
            {
                // Every other flag is written as from and to squares, e.g. 7g7f, with '+' when the
                // flag includes PromotionFlag, as Promotion 20 = Move 16 | 4 does.
                wr.Write("{0}{1}{2}{3}", (char)('0' + move.From.SujiOf()),
                    (char)('a' + move.From.DanOf() - 1), (char)('0' + move.To.SujiOf()),
                    (char)('a' + move.To.DanOf() - 1));
                if (move.MoveFlag.HasFlag(MoveFlag.PromotionFlag))
                {
                    wr.Write("+");
                }
            }
        }

        /// <summary>
        /// Maps the eight uppercase USI piece letters to kinds; promotion and white pieces are
        /// expressed by '+' and lowercase around this table.
        /// </summary>
        static readonly Dictionary<char, PieceType> CharToPieceHashtable = // KRBGSNLP
            new Dictionary<char, PieceType>()
            {
            {'K', PieceType.King }, {'R', PieceType.Rook },{'B', PieceType.Bishop },{'G', PieceType.Gold },
            {'S', PieceType.Silver },{'N', PieceType.Knight },{'L',PieceType.Lance },{'P',PieceType.Pawn }
            };
    }
}
