namespace Classify
{
    /// <summary>
    /// 検索キーの盤面の検索する条件
    /// </summary>
    public enum PositionSearchCond
    {
        /// <summary>
        /// 完全一致
        /// </summary>
        Normal = 0,

        /// <summary>
        /// Orした場合の一致
        /// </summary>
        Or = 1,

        /// <summary>
        /// Xorした場合の一致
        /// </summary>
        Xor = 2,
    }
}
