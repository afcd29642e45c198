/*
 * Packs a piece and its location into one int. The piece kind sits in the low 5 bits, and above
 * them is either a board square or, for pieces in hand, a number together with the 0x8000 hand
 * flag. Implicit conversion from int lets stored values be used directly.
 */
namespace Classify
{
    struct PiecePos
    {
        public PiecePos(Square sq, Piece piece)
        {
            value = Make(sq, piece);
        }

        public PiecePos(Piece type, int num)
        {
            value = Make(type, num);
        }

        public PiecePos(int val)
        {
            value = val;
        }

        // 升番号
        public Square Sq  
        { 
            get { return (Square)(value >> Shift); }
            set { this.value = Make(value, this.Piece); }
        }

        // 駒番号
        public int Number 
        { 
            get { return (value >> Shift) & 0x1f; }
            set { this.value = Make(this.Piece, value); }
        }

        // 駒の種類
        public Piece Piece
        { 
            get { return (Piece)(value & 0x1f); }
            // Only the low 5 bits are replaced, so the square, number and hand flag survive.
            set { this.value = (this.value & ~0x1f) | (int)value; }
        }

        public bool IsHand { get { return (value & HandFlag) != 0; } }

        private const int Shift = 5;
        private const int HandFlag = 0x8000;
        private int value;

        public static implicit operator PiecePos(int value)
        {
            return new PiecePos(value);
        }

        public static int Make(Square sq, Piece piece)
        {
            // For example, square 10 with piece value 3 gives 3 + (10 << 5) = 323.
            return (int)piece + ((int)sq << Shift);
        }
        public static int Make(Piece piece, int num)
        {
            return (int)piece + (num << Shift) + HandFlag;
        }
    }
}
