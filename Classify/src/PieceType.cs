namespace Classify
{
    /// <summary>
    /// 手持ちの駒がindexで指定できるように。
    /// 非常に重要
    /// </summary>
    public enum PieceType
    {
        /// <summary>
        /// Values are indexes into the hand arrays; Pawn to Rook are the pieces that can be held.
        /// </summary>
        NoPieceType = 0,
        Pawn,     // 歩
        Lance,    // 香車
        Knight,   // 桂馬
        Silver,   // 銀
        Gold,     // 金
        Bishop,   // 角
        Rook,     // 飛車
        King,     // 玉
        NumberOfPieceType,
    }
}
