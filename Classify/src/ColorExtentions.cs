namespace Classify
{
    public static class ColorExtentions
    {
        /// <summary>
        /// XOR with White, so applying it twice returns the original color, and White maps to
        /// (Color)0.
        /// </summary>
        public static Color Opp(this Color color) { return color ^ Color.White; }

        /// <summary>
        /// 駒に OR する先後のフラグ (後手なら WhiteFlag)。
        /// </summary>
        public static Piece PieceFlagFromColor(this Color color) { return color == Color.White ? Piece.WhiteFlag : Piece.NoPiece; }
    }
}
