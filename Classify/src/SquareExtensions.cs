namespace Classify
{
    /// <summary>
    /// Square の筋・段。file と rank は 0 始まり (file 0 = 9筋, rank 0 = 一段)、suji と dan は 1 始まり。
    /// </summary>
    public static class SquareExtensions
    {
        public static int FileOf(this Square sq) { return (int)sq % 9; }

        public static int RankOf(this Square sq) { return (int)sq / 9; }

        public static int SujiOf(this Square sq) { return 9 - (int)sq % 9; }

        public static int DanOf(this Square sq) { return (int)sq / 9 + 1; }

        public static Square MakeSquare(int file, int rank) { return (Square)(rank * 9 + file); }

        public static int FileFromSuji(int suji) { return 9 - suji; }

        public static int RankFromDan(int dan) { return dan - 1; }
    }
}
