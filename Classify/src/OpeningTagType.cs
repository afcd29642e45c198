namespace Classify
{
    /// <summary>
    /// 使用していない
    /// </summary>
    public enum OpeningTagType
    {
        /// <summary>
        /// 通常（手数無しの場合に使用）
        /// </summary>
        Normal = 0,

        /// <summary>
        /// 大雑把な形
        /// </summary>
        General = 1,

        /// <summary>
        /// Tagのみ
        /// </summary>
        TagOnly = 2,
    }
}
