using System;

namespace ShogiLib
{
    /// <summary>
    /// 局面 (盤面、持ち駒、手番、直前の手)
    /// </summary>
    public class SPosition : ICloneable
    {
        /// <summary>
        /// 平手の1段目の駒
        /// </summary>
        static readonly PieceType[] BackRank = { PieceType.KY, PieceType.KE, PieceType.GI, PieceType.KI, PieceType.OU, PieceType.KI, PieceType.GI, PieceType.KE, PieceType.KY };

        Piece[] board = new Piece[81];
        int[] blackHand = new int[8];
        int[] whiteHand = new int[8];
        internal MoveData moveLast = new MoveData(PlayerColor.White, MoveType.Initial);

        /// <summary>
        /// 平手の初期局面
        /// </summary>
        public SPosition()
        {
            for (int file = 0; file < 9; file++)
            {
                board[Square.Make(file, 0)] = BackRank[file].MakePiece(PlayerColor.White);
                board[Square.Make(file, 2)] = Piece.WFU;
                board[Square.Make(file, 6)] = Piece.BFU;
                board[Square.Make(file, 8)] = BackRank[file].MakePiece(PlayerColor.Black);
            }

            board[Square.Make(1, 1)] = Piece.WHI;
            board[Square.Make(7, 1)] = Piece.WKA;
            board[Square.Make(1, 7)] = Piece.BKA;
            board[Square.Make(7, 7)] = Piece.BHI;
        }

        /// <summary>
        /// 手合割の初期局面 (上手は後手で、後手から指す)
        /// </summary>
        public static SPosition FromHandicap(Handicap handicap)
        {
            var pos = new SPosition();
            int[] remove;
            switch (handicap)
            {
                case Handicap.KYO: remove = new[] { 8 }; break;
                case Handicap.RIGHT_KYO: remove = new[] { 0 }; break;
                case Handicap.KAKU: remove = new[] { 16 }; break;
                case Handicap.HISHA: remove = new[] { 10 }; break;
                case Handicap.HIKYO: remove = new[] { 10, 8 }; break;
                case Handicap.H2: remove = new[] { 10, 16 }; break;
                case Handicap.H3: remove = new[] { 10, 16, 8 }; break;
                case Handicap.H4: remove = new[] { 10, 16, 8, 0 }; break;
                case Handicap.H5: remove = new[] { 10, 16, 8, 0, 7 }; break;
                case Handicap.LEFT5: remove = new[] { 10, 16, 8, 0, 1 }; break;
                case Handicap.H6: remove = new[] { 10, 16, 8, 0, 7, 1 }; break;
                case Handicap.H8: remove = new[] { 10, 16, 8, 0, 7, 1, 6, 2 }; break;
                case Handicap.H10: remove = new[] { 10, 16, 8, 0, 7, 1, 6, 2, 5, 3 }; break;
                default: return pos;
            }

            foreach (int sq in remove)
            {
                pos.board[sq] = Piece.NO_PIECE;
            }

            pos.Turn = PlayerColor.White;
            return pos;
        }

        public PlayerColor Turn { get; set; } = PlayerColor.Black;

        /// <summary>
        /// 直前の手 (開始局面では MoveType.Initial の手)
        /// </summary>
        public MoveData MoveLast
        {
            get { return moveLast; }
        }

        public HashKey HashKey
        {
            get { return new HashKey(this); }
        }

        public object Clone()
        {
            var pos = (SPosition)MemberwiseClone();
            pos.board = (Piece[])board.Clone();
            pos.blackHand = (int[])blackHand.Clone();
            pos.whiteHand = (int[])whiteHand.Clone();
            return pos;
        }

        public Piece GetPiece(int sq)
        {
            return board[sq];
        }

        public void SetPiece(int sq, Piece piece)
        {
            board[sq] = piece;
        }

        /// <summary>
        /// 駒のある升目 (ないときは 81)
        /// </summary>
        public int SearchPiece(Piece piece)
        {
            int sq = Array.IndexOf(board, piece);
            return sq < 0 ? Square.NSQUARE : sq;
        }

        int[] Hand(PlayerColor color)
        {
            return color == PlayerColor.White ? whiteHand : blackHand;
        }

        public bool IsHand(PlayerColor color, PieceType pt)
        {
            return pt > PieceType.NO_PIECE && pt < PieceType.OU && Hand(color)[(int)pt] > 0;
        }

        public int GetHand(PlayerColor color, int handIndex)
        {
            return Hand(color)[handIndex];
        }

        public int GetBlackHand(PieceType pt)
        {
            return blackHand[(int)pt];
        }

        public int GetWhiteHand(PieceType pt)
        {
            return whiteHand[(int)pt];
        }

        public void SetBlackHand(PieceType pt, int num)
        {
            blackHand[(int)pt] = num;
        }

        public void SetWhiteHand(PieceType pt, int num)
        {
            whiteHand[(int)pt] = num;
        }

        /// <summary>
        /// 手を指す。終局の手では局面は変わらない。
        /// 盤上の手では取る駒(CapturePiece)を盤面から設定する。
        /// </summary>
        public void Move(MoveData move)
        {
            if (!move.MoveType.IsMove())
            {
                return;
            }

            if (move.MoveType.HasFlag(MoveType.DROP))
            {
                Hand(move.Turn)[move.Piece.ToHandIndex()]--;
                board[move.ToSquare] = move.Piece;
            }
            else if (move.MoveType.IsMoveWithoutPass())
            {
                Piece piece = board[move.FromSquare];
                Piece cap = board[move.ToSquare];
                move.CapturePiece = cap;
                if (cap != Piece.NO_PIECE)
                {
                    Hand(piece.ColorOf())[cap.ToHandIndex()]++;
                }

                board[move.FromSquare] = Piece.NO_PIECE;
                board[move.ToSquare] = move.MoveType.HasFlag(MoveType.PROMOTE) ? piece | Piece.PROMOTE : piece;
            }

            Turn = Turn.Opp();
            moveLast = move;
        }

        /// <summary>
        /// 手を戻す。newLast が直前の手になる。
        /// </summary>
        public void UnMove(MoveData move, MoveData newLast)
        {
            if (!move.MoveType.IsMove())
            {
                return;
            }

            if (move.MoveType.HasFlag(MoveType.DROP))
            {
                board[move.ToSquare] = Piece.NO_PIECE;
                Hand(move.Turn)[move.Piece.ToHandIndex()]++;
            }
            else if (move.MoveType.IsMoveWithoutPass())
            {
                Piece piece = board[move.ToSquare];
                if (move.MoveType.HasFlag(MoveType.PROMOTE))
                {
                    piece &= ~Piece.PROMOTE;
                }

                board[move.FromSquare] = piece;
                board[move.ToSquare] = move.CapturePiece;
                if (move.CapturePiece != Piece.NO_PIECE)
                {
                    Hand(piece.ColorOf())[move.CapturePiece.ToHandIndex()]--;
                }
            }

            Turn = Turn.Opp();
            moveLast = newLast ?? new MoveData(Turn.Opp(), MoveType.Initial);
        }
    }

    public static class ExtPosition
    {
        /// <summary>
        /// 盤上と駒台の駒の数
        /// </summary>
        public static int NumberOfPieces(SPosition pos)
        {
            int num = 0;
            for (int sq = 0; sq < 81; sq++)
            {
                if (pos.GetPiece(sq) != Piece.NO_PIECE)
                {
                    num++;
                }
            }

            for (int pt = 1; pt < 8; pt++)
            {
                num += pos.GetBlackHand((PieceType)pt) + pos.GetWhiteHand((PieceType)pt);
            }

            return num;
        }
    }

    /// <summary>
    /// 駒箱 (盤上にも駒台にもない駒)
    /// </summary>
    public class PieceBox
    {
        static readonly int[] Total = { 0, 18, 4, 4, 4, 4, 2, 2, 2 };

        /// <summary>
        /// 駒種ごとの数 (添字は PieceType)
        /// </summary>
        public int[] Box { get; } = new int[9];

        public void Init(SPosition pos)
        {
            Array.Copy(Total, Box, Total.Length);
            for (int sq = 0; sq < 81; sq++)
            {
                Piece p = pos.GetPiece(sq);
                if (p != Piece.NO_PIECE)
                {
                    Box[(int)p.TypeOf()]--;
                }
            }

            for (int pt = 1; pt < 8; pt++)
            {
                Box[pt] -= pos.GetBlackHand((PieceType)pt) + pos.GetWhiteHand((PieceType)pt);
            }
        }
    }
}
