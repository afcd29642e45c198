namespace Classify
{
    public static class ColorExtentions
    {
        /// <summary>
        /// XOR with White, so applying it twice returns the original color, and White maps to
        /// (Color)0.
        /// </summary>
        public static Color Opp(this Color color) { return color ^ Color.White; }
    }
}
