/*
 * Holds a shogi position as an 81-entry board array, two per-colour hand arrays of counts by piece
 * type, the side to move, a move number, cached king squares and the last move. DoMove and
 * UndoMove edit these in place as a pair: UndoMove relies on DoMove having already switched the
 * side, so it uses the opposite colour to find the mover. Direct edits through Board, SetPiece,
 * BoardClear or FlipHorizontal leave the king caches stale until InitializeSate rescans the board.
 * Equals compares exactly, while MatchOr treats the given position as a pattern.
 */
namespace Classify
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    internal class Position
    {
        private Color side;
        /// <summary>
        /// Counts moves: DoMove adds one and UndoMove subtracts one, passes included.
        /// </summary>
        private int number;
        /// <summary>
        /// Indexed as rank * 9 + file, which is the Square value, so index 0 is SQ91 and 80 is
        /// SQ19.
        /// </summary>
        private Piece[] board = new Piece[81];
        /// <summary>
        /// Nine slots per colour, indexed by the piece's base type value; Reverse swaps all nine
        /// slots.
        /// </summary>
        private int[][] hands = new int[2][] { new int[9], new int[9] };
        /// <summary>
        /// Cached king square, updated by DoMove and UndoMove when a king moves and rescanned by
        /// InitializeSate.
        /// </summary>
        private Square blackKingPos = Square.Null;
        private Square whiteKingPos = Square.Null;

        /// <summary>
        /// Replaced by a fresh Move copy on every DoMove, so later changes to the caller's move
        /// object do not reach it.
        /// </summary>
        private Move lastMove = new Move();

        public Position()
        {
            this.Initialize();
        }

        /// <summary>
        /// The field initializers have already allocated the board and hand arrays, so CopyTo only
        /// fills them.
        /// </summary>
        public Position(Position pos)
        {
            // The arrays are copied rather than shared, so moves on the copy leave the source
            // unchanged.
            pos.board.CopyTo(this.board, 0);
            this.side = pos.side;
            pos.hands[0].CopyTo(this.hands[0], 0);
            pos.hands[1].CopyTo(this.hands[1], 0);
            this.blackKingPos = pos.blackKingPos;
            this.whiteKingPos = pos.whiteKingPos;
            this.lastMove = new Move(pos.lastMove);
            this.number = pos.number;
        }

        public Color SideToMove
        {
            get
            {
                return this.side;
            }

            set
            {
                this.side = value;
            }
        }

        /// <summary>
        /// Board256.Set treats the value 81 here as a king that is off the board.
        /// </summary>
        public Square BlackKingPos
        {
            get
            {
                return this.blackKingPos;
            }
        }

        public Square WhiteKingPos
        {
            get
            {
                return this.whiteKingPos;
            }
        }

        /// <summary>
        /// Returns the live array, not a copy, so writes through it change this position directly.
        /// </summary>
        public Piece[] Board
        {
            get
            {
                return this.board;
            }
        }

        public Move LastMove
        {
            get
            {
                return this.lastMove;
            }
        }

        /// <summary>
        /// Returns the live hand row, so incrementing an entry, as Board256.GetPosition does,
        /// updates this position.
        /// </summary>
        public int[] BlackHand
        {
            get
            {
                return this.hands[(int)Color.Black];
            }
        }

        public int[] WhiteHand
        {
            get
            {
                return this.hands[(int)Color.White];
            }
        }

        public int Number
        {
            get
            {
                return this.number;
            }

            set
            {
                this.number = value;
            }
        }

        /// <summary>
        /// Builds the starting position with Black to move; the move number is left as it was.
        /// </summary>
        public void Initialize()
        {
            this.ResetBoard();
            this.InitializeKey();
            this.lastMove.MoveFlag = MoveFlag.None;
        }

        /// <summary>
        /// Rebuilds the cached king squares from the board. This is needed after any direct board
        /// edit; SearchPiece returns 81 (Square cast of 81) when that king is absent.
        /// </summary>
        public void InitializeSate()
        {
            // The scan runs from index 0, so if a colour had two kings the lower index would be
            // cached.
            this.blackKingPos = (Square)this.SearchPiece(Piece.BKing);
            this.whiteKingPos = (Square)this.SearchPiece(Piece.WKing);
            this.InitializeKey();
        }

        /// <summary>
        /// Only empties the board and hands; side, number and king caches keep their old values
        /// until the caller sets them.
        /// </summary>
        public void BoardClear()
        {
            for (int i = 0; i < 81; ++i)
            {
                this.board[i] = Piece.NoPiece;
            }

            for (int index = 0; index < 9; ++index)
            {
                this.hands[0][index] = 0;
                this.hands[1][index] = 0;
            }
        }

        /// <summary>
        /// Delegates to Reverse, which rotates the board 180 degrees and swaps colours and hands
        /// rather than only mirroring ranks.
        /// </summary>
        public void FlipVertical()
        {
            this.Reverse();
        }

        /// <summary>
        /// Mirrors files within each rank, keeping the colours. File 4 is the centre and stays in
        /// place. Hands and king positions are not updated.
        /// </summary>
        public void FlipHorizontal()
        {
            // For each rank the inner loop swaps files 0 and 8, 1 and 7, 2 and 6, then 3 and 5.
            for (int rank = 0; rank <= 8; rank++)
            {
                int file0 = 8;
                int file1 = 0;
                for (; file1 < 4; file1++, file0--)
                {
                    var sq1 = (int)SquareExtensions.MakeSquare(file1, rank);
                    var sq2 = (int)SquareExtensions.MakeSquare(file0, rank);
                    var p = this.board[sq1];
                    this.board[sq1] = this.board[sq2];
                    this.board[sq2] = p;
                }
            }
        }

        /// <summary>
        /// Takes 0-based file and rank; for example, file 2 and rank 6 give index 56, which is
        /// SQ77.
        /// </summary>
        public Piece GetPiece(int file, int rank)
        {
            return this.board[(rank * 9) + file];
        }

        public void SetPiece(int file, int rank, Piece piece)
        {
            this.board[(rank * 9) + file] = piece;
        }

        // 駒の位置検索
        public int SearchPiece(Piece piece)
        {
            // The loop index is the answer itself: the first matching square, or 81 when the loop
            // finishes without a match.
            int pos = 0;
            for (; pos < 81; pos++)
            {
                if (this.board[pos] == piece)
                {
                    break;
                }
            }

            return pos;
        }

        // 着手
        public bool DoMove(IMove move)
        {
            // A pass changes nothing on the board or in the hands; it only switches the side,
            // bumps the number and records the move.
            if (move.MoveFlag != MoveFlag.Pass)
            {
                if (move.MoveFlag == MoveFlag.Drop)
                {
                    // 持ちゴマがない
                    if (this.hands[(int)this.side][(int)move.Piece.TypeOf()] <= 0)
                    {
                        return false;
                    }
                    // The hand is indexed by the piece's base type, so a drop spends one piece of
                    // that type.
                    --this.hands[(int)this.side][(int)move.Piece.TypeOf()];

                    // 駒を置く
                    this.board[(int)move.To] = move.Piece;
                }
                else
                {
                    // Works on a local copy, so the PromotionFlag is added to the piece placed on
                    // the board while move.Piece stays unpromoted for UndoMove.
                    var piece = move.Piece;
                    // 成りフラグがあった場合
                    if (move.MoveFlag.HasFlag(MoveFlag.PromotionFlag))
                    {
                        //成り駒に変換
                        piece |= Piece.PromotionFlag;
                    }

                    // The capture must be read before the destination is overwritten, or it would
                    // be lost from the hand update below.
                    Piece eatenPiece = this.board[(int)move.To];
                    // 移動前地点の駒を消す
                    this.board[(int)move.From] = Piece.NoPiece;

                    // 移動先地点に駒を置く
                    this.board[(int)move.To] = piece;

                    // 駒が取れた場合
                    if (eatenPiece != Piece.NoPiece)
                    {
                        // The captured piece goes into the mover's hand by base type only, so
                        // promoted and unpromoted captures count the same.
                        ++this.hands[(int)this.side][(int)eatenPiece.TypeOf()];
                    }

                    // 玉が動いた場合は座標を更新
                    if (move.Piece == Piece.BKing)
                    {
                        this.blackKingPos = move.To;
                    }
                    else if (move.Piece == Piece.WKing)
                    {
                        this.whiteKingPos = move.To;
                    }
                }
            }

            // The side switches after the board update, so during the move this.side is still the
            // mover, whose hand was used above.
            this.side = this.side.Opp();
            ++this.number;

            this.lastMove = new Move(move);
            return true;
        }

        // 一手戻す
        public void UndoMove(IMove move, IMove current = null)
        {
            // At this point this.side is the opponent of the mover, which is why every hand access
            // below uses side.Opp().
            if (move.MoveFlag != MoveFlag.Pass)
            {
                if (move.MoveFlag == MoveFlag.Drop)
                {
                    // The dropped piece goes back to the mover's hand and its square is cleared.
                    ++this.hands[(int)this.side.Opp()][(int)move.Piece.TypeOf()];

                    this.board[(int)move.To] = Piece.NoPiece;
                }
                else
                {
                    // The mover is restored as move.Piece, its pre-promotion form, so any
                    // promotion is undone with no extra step.
                    this.board[(int)move.From] = move.Piece;
                    // For a non-capture CapturePiece is NoPiece, so this line also empties the
                    // destination square.
                    this.board[(int)move.To] = move.CapturePiece;

                    if (move.CapturePiece != Piece.NoPiece)
                    {
                        // Takes back the piece that DoMove added to the mover's hand, again by its
                        // base type.
                        --this.hands[(int)this.side.Opp()][(int)move.CapturePiece.TypeOf()];
                    }

                    // 玉が動いた場合は座標を更新
                    if (move.Piece == Piece.BKing)
                    {
                        this.blackKingPos = move.From;
                    }
                    else if (move.Piece == Piece.WKing)
                    {
                        this.whiteKingPos = move.From;
                    }
                }
            }

            // Flipping the side again restores the mover as the side to move.
            this.side = this.side.Opp();
            --this.number;

            // Without current, lastMove still holds the move that was just undone.
            if (current != null)
            {
                this.lastMove = new Move(current);
            }
        }

        // 反転前後
        public void Reverse()
        {
            // 持駒入れ替え
            for (int i = 0; i < 9; i++)
            {
                int swap = this.BlackHand[i];
                this.BlackHand[i] = this.WhiteHand[i];
                this.WhiteHand[i] = swap;
            }

            // 盤上の駒入れ替え
            for (int i = 0, j = 80; i <= 40; i++, j--)
            {
                // Pairs i with 80 - i; at i = 40 both indices are the centre square, so the first
                // write flips it and the second writes the same flipped piece.
                var piece = this.board[i];
                this.board[i] = this.board[j].Opp();
                this.board[j] = piece.Opp();
            }

            this.lastMove.Opp();

            // The kings now stand on rotated squares, so both caches are rebuilt from the board.
            this.InitializeSate();
        }

        public override bool Equals(object obj)
        {
            // Compares including the side to move; an argument that is not a Position makes the
            // cast throw.
            return this.Equals((Position)obj);
        }

        /// <summary>
        /// Only the board, both hands and optionally the side are compared; the move number, last
        /// move and king caches are ignored.
        /// </summary>
        public bool Equals(Position pos, bool ignoreTurn = false)
        {
            for (int i = 0; i < 81; i++)
            {
                if (this.board[i] != pos.board[i])
                {
                    return false;
                }
            }

            // SequenceEqual compares all nine counts in order, including slot 0.
            if (!this.hands[0].SequenceEqual(pos.hands[0]))
            {
                return false;
            }

            if (!this.hands[1].SequenceEqual(pos.hands[1]))
            {
                return false;
            }

            if (ignoreTurn == false && this.side != pos.side)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Subset match: only squares that are occupied in pos must agree, and each hand count must
        /// be at least pos's count. Empty squares in pos act as wildcards.
        /// </summary>
        public bool MatchOr(Position pos, bool ignoreTurn = false)
        {
            for (int i = 0; i < 81; i++)
            {
                // 探したい局面に駒があり、
                if (pos.board[i] != Piece.NoPiece)
                {
                    // 同じ位置で状態が違っていたら駄目
                    if (this.board[i] != pos.board[i])
                    {
                        return false;
                    }
                }
            }

            Color[] colors = { Color.Black, Color.White };
            foreach (Color color in colors)
            {
                // Every one of the nine slots has to reach at least the pattern's count; a pattern
                // count of zero always passes.
                for (int i = 0; i < this.hands[(int)color].Length; i++)
                {
                    // 探したい局面に持ち駒がある場合
                    // すでにある持ち駒よりも多い場合は、駄目
                    if (this.hands[(int)color][i] < pos.hands[(int)color][i])
                    {
                        return false;
                    }
                }
            }

            if (ignoreTurn == false && this.side != pos.side)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uses only the king squares, so equal positions always hash alike, but many different
        /// positions collide.
        /// </summary>
        public override int GetHashCode()
        {
            return this.blackKingPos.GetHashCode() + this.whiteKingPos.GetHashCode();
        }

        private void InitializeKey()
        {
        }

        /// <summary>
        /// Clears everything and lays out the standard opening array, with White on ranks 1 to 3
        /// and Black on ranks 7 to 9.
        /// </summary>
        private void ResetBoard()
        {
            this.side = Color.Black;

            for (int index = 0; index < 9; ++index)
            {
                this.hands[0][index] = 0;
                this.hands[1][index] = 0;
            }

            for (var sq = Square.Square91; sq < Square.Null; ++sq)
            {
                this.board[(int)sq] = Piece.NoPiece;
            }

            // The king caches are set directly to the squares where the kings are placed below, so
            // no rescan is needed.
            this.whiteKingPos = Square.Square51;
            this.blackKingPos = Square.Square59;

            // 後手の駒初期化
            this.board[(int)Square.Square11] = Piece.WLance;
            this.board[(int)Square.Square21] = Piece.WKnight;
            this.board[(int)Square.Square31] = Piece.WSilver;
            this.board[(int)Square.Square41] = Piece.WGold;
            this.board[(int)Square.Square51] = Piece.WKing;
            this.board[(int)Square.Square61] = Piece.WGold;
            this.board[(int)Square.Square71] = Piece.WSilver;
            this.board[(int)Square.Square81] = Piece.WKnight;
            this.board[(int)Square.Square91] = Piece.WLance;
            this.board[(int)Square.Square82] = Piece.WRook;
            this.board[(int)Square.Square22] = Piece.WBishop;
            // The enum values run contiguously from SQ93 (18) to SQ13 (26), so this loop fills the
            // whole third rank.
            for (var sq = Square.Square93; sq <= Square.Square13; ++sq)
            {
                this.board[(int)sq] = Piece.WPawn;
            }

            // 先手の駒初期化
            for (var sq = Square.Square97; sq <= Square.Square17; ++sq)
            {
                this.board[(int)sq] = Piece.BPawn;
            }

            this.board[(int)Square.Square28] = Piece.BRook;
            this.board[(int)Square.Square88] = Piece.BBishop;
            this.board[(int)Square.Square19] = Piece.BLance;
            this.board[(int)Square.Square29] = Piece.BKnight;
            this.board[(int)Square.Square39] = Piece.BSilver;
            this.board[(int)Square.Square49] = Piece.BGold;
            this.board[(int)Square.Square59] = Piece.BKing;
            this.board[(int)Square.Square69] = Piece.BGold;
            this.board[(int)Square.Square79] = Piece.BSilver;
            this.board[(int)Square.Square89] = Piece.BKnight;
            this.board[(int)Square.Square99] = Piece.BLance;
        }
    }
}
