namespace Classify
{
    /// <summary>
    /// SStrategyItem.Side の値 (int と比べるので定数)。StrategyData.GeneralColor と同じ -1 が先後共通。
    /// </summary>
    internal static class Side
    {
        public const int GENERAL = -1;
        public const int BLACK = 0;
        public const int WHITE = 1;
        public const int BOTH = 2;
    }
}
