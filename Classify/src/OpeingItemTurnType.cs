namespace Classify
{
    /// <summary>
    /// Which side's moves a condition applies to.
    /// </summary>
    public enum OpeingItemTurnType
    {
        /// <summary>
        /// 条件なし
        /// </summary>
        None,

        /// <summary>
        /// 先手条件
        /// </summary>
        Black,

        /// <summary>
        /// 後手条件
        /// </summary>
        White,

        /// <summary>
        /// 先後
        /// </summary>
        Both
    }
}
