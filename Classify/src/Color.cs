namespace Classify
{
    /// <summary>
    /// 手番
    /// </summary>
    /// <remarks>
    /// 増やさないように
    /// </remarks>
    public enum Color
    {
        Black,            // 先手
        White,            // 後手
        /// <summary>
        /// NoColor also serves as the count of real sides, so arrays indexed by Color have two
        /// entries.
        /// </summary>
        NoColor,          // 手番に立っていない状態を表現する
        NumberOfColor = NoColor,
    }
}
