/*
 * Bit-level helpers on Piece: TypeOf masks off promotion and colour to get a hand index, ColorOf
 * reads the white flag, Opp flips that flag, and IsPromoted tests the promotion bit. Each works on
 * the enum's bits alone, with NoPiece handled as a special case where it matters.
 */
namespace Classify
{
    public static class PieceExtensions
    {
        /// <summary>
        /// 成りと先後を除いた駒の種類 (持ち駒の index)。玉は PromotionFlag と同じ値なので King を返す。
        /// </summary>
        public static PieceType TypeOf(this Piece piece)
        {
            // The promotion bit is kept at this step, so only the king's value can equal BKing
            // before TypeMask removes it.
            var v = piece & Piece.PromotionMask;
            return v == Piece.BKing ? PieceType.King : (PieceType)(v & Piece.TypeMask);
        }

        public static Color ColorOf(this Piece piece)
        {
            if (piece == Piece.NoPiece)
            {
                return Color.NoColor;
            }

            // Any piece other than NoPiece that lacks the white flag counts as Black.
            return (piece & Piece.WhiteFlag) != 0 ? Color.White : Color.Black;
        }

        /// <summary>
        /// 先後を入れ替える。NoPiece はそのまま。
        /// </summary>
        public static Piece Opp(this Piece piece)
        {
            return piece == Piece.NoPiece ? piece : piece ^ Piece.WhiteFlag;
        }

        public static bool IsPromoted(this Piece piece)
        {
            // The king's value is the promotion bit with no type bits, so requiring some type bit
            // keeps the king from counting as promoted.
            return (piece & Piece.PromotionFlag) != 0 && (piece & Piece.TypeMask) != 0;
        }
    }
}
