/*
 * Piece codes where adding 8 marks promotion and adding 16 marks white, so WPawn is BPawn 1 plus
 * 16, giving 17.
 */
namespace Classify
{
    /// <summary>
    /// Squareの論理型と局面の要素の対応<br/>
    /// 先後の情報も含んでいる。
    /// </summary>
    /// <remarks>
    ///  非常に重要
    ///  メモリへの配置や文字列化などにも影響するので棋譜の互換性の為にも変更しない事
    /// </remarks>
    public enum Piece
    {
        // ＮＯ駒
        NoPiece = 0,

        // 先手の駒
        BPawn, BLance, BKnight, BSilver, BGold, BBishop, BRook, BKing,
        BProPawn, BProLance, BProKnight, BProSilver,
        /// <summary>
        /// Holds slot 13, gold 5 plus 8, so BProBishop lands on 14, bishop 6 plus 8.
        /// </summary>
        BProDummy,
        BProBishop, BProRook,

        // 後手の駒
        WPawn = BPawn + 0x10, WLance, WKnight, WSilver, WGold, WBishop, WRook, WKing,
        WProPawn, WProLance, WProKnight, WProSilver,
        WProDummy,
        WProBishop, WProRook,

        // マスク用
        TypeMask = 0x7, PromotionFlag = 8, PromotionMask = 15, WhiteFlag = 16, Mask = 31,
    }
}
