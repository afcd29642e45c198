/*
 * Defines the move record used when replaying game records, plus flag helpers for MoveFlag. A Move
 * carries the origin and destination squares, the moving piece, any captured piece and a MoveFlag.
 * Entries built from a side alone keep both squares at 0 and hold that side's king, so Turn still
 * reports whose entry it is. GetCode packs every field into one int, which also serves as the
 * hash, and Opp mirrors a move onto the flipped board.
 */
using System;
using System.Linq;

namespace Classify
{
    public static class MoveFlagExtentions
    {
        public static bool IsMove(this MoveFlag flag) { return flag.HasFlag(MoveFlag.Move); }
        public static bool IsResult(this MoveFlag flag) { return flag.HasFlag(MoveFlag.ResultFlag); }
    }

    [Serializable]
    class Move : IMove
    {
        public Move()
        {
            MoveFlag = MoveFlag.None;
        }

        public Move(IMove move)
        {
            From = move.From;
            To = move.To;
            Piece = move.Piece;
            CapturePiece = move.CapturePiece;
            MoveFlag = move.MoveFlag;
        }

        public Move(Square from, Square to, Piece piece)
        {
            From = from;
            To = to;
            Piece = piece;
            CapturePiece = Piece.NoPiece;
            MoveFlag = MoveFlag.Move;
        }

        public Move(Square from, Square to, Piece piece, Piece cap, MoveFlag flag)
        {
            From = from;
            To = to;
            Piece = piece;
            CapturePiece = cap;
            MoveFlag = flag;
        }

        /// <summary>
        /// Builds a non-board entry, such as a result, for the given side: squares stay 0, and
        /// Piece is that side's king so that Turn can be derived from it.
        /// </summary>
        public Move(Color side, MoveFlag flag)
        {
            From = (Square)0;
            To = (Square)0;
            Piece = side == Color.Black ? Piece.BKing : Piece.WKing;
            CapturePiece = Piece.NoPiece;
            MoveFlag = flag;
        }

        public Square From { get; set; }
        public Square To { get; set; }
        public Piece Piece { get; set; }
        public Piece CapturePiece { get; set; }
        public Color Turn { get { return Piece.ColorOf(); } }
        public MoveFlag MoveFlag { get; set; }

        public bool IsMove() { return MoveFlag.IsMove(); }
        public bool IsResult() { return MoveFlag.IsResult(); }

        public int GetCode()
        {
            // Bit layout: From in bits 0-6, To in bits 7-13, Piece in 14-18, CapturePiece in 19-23
            // and MoveFlag from bit 24. For example, From=10 and To=20 with the rest 0 gives 10 |
            // 2560 = 2570.
            int code = (int)From | ((int)To << 7) | ((int)Piece << 14) | ((int)CapturePiece << 19) | ((int)MoveFlag << 24);
            return code;
        }

        public bool Equals(Move move)
        {
            return From == move.From && To == move.To && Piece == move.Piece && CapturePiece == move.CapturePiece && MoveFlag == move.MoveFlag;
        }

        public override bool Equals(Object obj)
        {
            return Equals((Move)obj);
        }

        public override int GetHashCode()
        {
            return GetCode();
        }

        // 盤面を反転したMoveを返す
        public void Opp()
        {
            Piece = Piece.Opp();
            if (IsMove())
            {
                // 80 - index maps squares 0..80 onto their point reflection through the centre, so
                // 0 and 80 swap and 40 stays put. Non-move entries keep their 0 squares.
                From = (Square)(80 - (int)From);
                To = (Square)(80 - (int)To);
                CapturePiece = CapturePiece.Opp();
            }
        }

        // プロパティ出力
        public override string ToString()
        {
            return string.Format("From={0}, To={1}, P={2}, C={3}, M={4}"
                , From, To, Piece, CapturePiece, MoveFlag);
        }
    };
}
