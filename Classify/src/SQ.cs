/*
 * Numbers the 81 squares row by row in one byte: SQ followed by a file digit and a rank digit has
 * the value (rank − 1) × 9 + (9 − file), so SQ91 is 0, SQ11 is 8, SQ76 is 47 and SQ19 is 80. The
 * later names reuse these values or 81.
 */
namespace Classify
{
    /// <summary>
    /// マスの番号
    /// </summary>
    public enum Square : byte
    {
        /// <summary>
        /// Each row lists files 9 down to 1, so index 0 is SQ91, the first square an SFEN board
        /// string describes.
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
        /// <summary>
        /// 81 is one past the last square, SQ19 at 80, and is also the off-board value shared by
        /// Nb, Null, ERROR and SquareNum.
        /// </summary>
        NumberOfSquare = 9 * 9,
        // The names the callers use for the same squares
        Square91 = SQ91, Square81 = SQ81, Square71 = SQ71, Square61 = SQ61, Square51 = SQ51,
        Square41 = SQ41, Square31 = SQ31, Square21 = SQ21, Square11 = SQ11, Square82 = SQ82,
        Square22 = SQ22, Square93 = SQ93, Square13 = SQ13, Square97 = SQ97, Square17 = SQ17,
        Square88 = SQ88, Square28 = SQ28, Square99 = SQ99, Square89 = SQ89, Square79 = SQ79,
        Square69 = SQ69, Square59 = SQ59, Square49 = SQ49, Square39 = SQ39, Square29 = SQ29,
        Square19 = SQ19,
        SQ_91 = SQ91, SQ_62 = SQ62, SQ_52 = SQ52, SQ_42 = SQ42, SQ_32 = SQ32, SQ_22 = SQ22,
        SQ_88 = SQ88, SQ_78 = SQ78, SQ_68 = SQ68, SQ_58 = SQ58, SQ_48 = SQ48,
        /// <summary>
        /// Kanji-rank aliases, e.g. S7六 is SQ76, value 47, and S2八 is SQ28, value 70.
        /// </summary>
        S6一 = SQ61, S5一 = SQ51, S4一 = SQ41, S3一 = SQ31, S8二 = SQ82, S4二 = SQ42, S2二 = SQ22,
        S8三 = SQ83, S7三 = SQ73, S5三 = SQ53, S3三 = SQ33, S8四 = SQ84, S7四 = SQ74, S6四 = SQ64,
        S3四 = SQ34, S2四 = SQ24, S8六 = SQ86, S7六 = SQ76, S4六 = SQ46, S3六 = SQ36, S2六 = SQ26,
        S7七 = SQ77, S5七 = SQ57, S3七 = SQ37, S2七 = SQ27, S8八 = SQ88, S6八 = SQ68, S2八 = SQ28,
        S7九 = SQ79, S5九 = SQ59,
        /// <summary>
        /// Off the board: the value Position.SearchPiece answers for an absent piece.
        /// </summary>
        Nb = NumberOfSquare, Null = NumberOfSquare, ERROR = NumberOfSquare, SquareNum = NumberOfSquare,
        /// <summary>
        /// Zero is an alias of SQ91, so a default Square also reads as that square.
        /// </summary>
        Zero = 0
    }
}
