namespace Classify
{
    /// <summary>
    /// マスの番号
    /// </summary>
    public enum SQ : byte
    {
        /// <summary>
        /// Index is row * 9 + column, starting at file 9 rank 1, which matches the order of the
        /// SFEN board.
        /// </summary>
        SQ91 = 0, SQ81, SQ71, SQ61, SQ51, SQ41, SQ31, SQ21, SQ11,
        SQ92, SQ82, SQ72, SQ62, SQ52, SQ42, SQ32, SQ22, SQ12,
        SQ93, SQ83, SQ73, SQ63, SQ53, SQ43, SQ33, SQ23, SQ13,
        SQ94, SQ84, SQ74, SQ64, SQ54, SQ44, SQ34, SQ24, SQ14,
        SQ95, SQ85, SQ75, SQ65, SQ55, SQ45, SQ35, SQ25, SQ15,
        SQ96, SQ86, SQ76, SQ66, SQ56, SQ46, SQ36, SQ26, SQ16,
        SQ97, SQ87, SQ77, SQ67, SQ57, SQ47, SQ37, SQ27, SQ17,
        SQ98, SQ88, SQ78, SQ68, SQ58, SQ48, SQ38, SQ28, SQ18,
        SQ99, SQ89, SQ79, SQ69, SQ59, SQ49, SQ39, SQ29, SQ19,
        NumberOfSquare = 9 * 9,
        /// <summary>
        /// Alias for square 91, used as the default value.
        /// </summary>
        Zero = 0
    }
}
