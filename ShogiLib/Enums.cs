/*
 * Shared enumerations and bit helpers for the shogi library. Piece packs a piece into five bits:
 * the low three give the base type, 8 marks promotion and 16 marks White, and PieceExtensions
 * reads those bits; e.g. WRY is 16+8+7=31. MoveTypeExtensions separates ordinary moves from game
 * results using the two masks of MoveType. Square numbers cells rank*9+file from 0 to 80, and
 * several enums carry alias names with the same value.
 */
using System;

namespace ShogiLib
{
    /// <summary>
    /// 手番・勝者の色
    /// </summary>
    /// <remarks>Black=0, White=1, Draw=2 は .kdb の ResultId に保存されるので変更しない事</remarks>
    public enum PlayerColor
    {
        Black = 0,
        White = 1,
        Draw = 2,
        None = 3,
        Any = 4,

        /// <summary>
        /// Upper-case aliases share the values above, so they compare equal to them.
        /// </summary>
        BLACK = Black,
        WHITE = White,
        DRAW = Draw,
        NONE = None,
    }

    /// <summary>
    /// 駒 (Classify.Piece と同じ値。先手 1..15, 後手 +16, 成 +8)
    /// </summary>
    public enum Piece
    {
        NO_PIECE = 0,
        /// <summary>
        /// Black pieces are 1 to 8, then promoted 9 to 15; 13 is unused because gold does not
        /// promote.
        /// </summary>
        BFU = 1, BKY, BKE, BGI, BKI, BKA, BHI, BOU,
        BTO = 9, BNY, BNK, BNG,
        BUM = 14, BRY,
        /// <summary>
        /// White pieces are the Black values plus FlipBit (16), e.g. WFU = 17.
        /// </summary>
        WFU = 17, WKY, WKE, WGI, WKI, WKA, WHI, WOU,
        WTO = 25, WNY, WNK, WNG,
        WUM = 30, WRY,

        /// <summary>
        /// PROMOTE and FlipBit are masks, not pieces; BOU (8) also carries the PROMOTE bit, which
        /// is why TypeOf and IsPromoted single out the king.
        /// </summary>
        PROMOTE = 8,
        FlipBit = 16,

        /// <summary>
        /// 画像の予備セルを使う玉 (ShogiBoardResources.ImageFromPiece)
        /// </summary>
        Dragon = BOU,
    }

    /// <summary>
    /// 駒種 (成っていない駒の種類)
    /// </summary>
    public enum PieceType
    {
        NO_PIECE = 0,
        PieceTypeBorder = NO_PIECE,
        FU = 1, KY, KE, GI, KI, KA, HI,
        OU = 8,
        KNG = OU,
    }

    /// <summary>
    /// 指し手の種類 (フラグ)
    /// </summary>
    /// <remarks>
    /// 下位8ビットは指し手のフラグ、上位8ビット(ResultMask)は終局の種類。
    /// </remarks>
    [Flags]
    public enum MoveType
    {
        None = 0,
        PIECE = 0x01,
        DROP = 0x02,
        PROMOTE = 0x04,
        CAPUTURE = 0x08,
        SAME = 0x10,
        DROP_CHECKMATE = 0x20,
        /// <summary>パス</summary>
        DROP_PASS = 0x40,
        /// <summary>開始局面 (ルートノード)</summary>
        Initial = 0x80,

        /// <summary>
        /// MoveMask covers the move flags but not Initial (0x80), so a root node alone is not a
        /// move.
        /// </summary>
        MoveMask = 0x7f,
        /// <summary>
        /// Result codes are numbered 1 to 11 in the high byte rather than being separate bits, so
        /// compare type &amp; ResultMask with a code; e.g. Repetition 0x300 shares bits with Resign
        /// and Stop.
        /// </summary>
        ResultMask = 0xff00,

        /// <summary>投了</summary>
        Resign = 0x100,
        /// <summary>中断</summary>
        Stop = 0x200,
        /// <summary>千日手</summary>
        Repetition = 0x300,
        /// <summary>持将棋</summary>
        Jishogi = 0x400,
        /// <summary>詰み</summary>
        Mate = 0x500,
        /// <summary>不詰</summary>
        NoMate = 0x600,
        /// <summary>切れ負け</summary>
        TimeUp = 0x700,
        /// <summary>反則負け (手番側の反則)</summary>
        IllegalMove = 0x800,
        /// <summary>反則勝ち (直前に指した側の反則)</summary>
        IllegalAction = 0x900,
        /// <summary>入玉勝ち (手番側の宣言勝ち)</summary>
        Win = 0xa00,
        Nyugyoku = Win,
        /// <summary>引き分け</summary>
        Draw = 0xb00,
    }

    /// <summary>
    /// 棋譜表記のスタイル (名前は設定ファイルに保存される)
    /// </summary>
    public enum MoveStyle
    {
        Default = 0,
        Arabic = 1,
    }

    /// <summary>
    /// 手合割 (値は .kdb の HandicapId に保存される)
    /// </summary>
    public enum Handicap
    {
        HIRATE = 0,     // 平手
        KYO = 1,        // 香落ち
        RIGHT_KYO = 2,  // 右香落ち
        KAKU = 3,       // 角落ち
        HISHA = 4,      // 飛車落ち
        HIKYO = 5,      // 飛香落ち
        H2 = 6,         // 二枚落ち
        H3 = 7,         // 三枚落ち
        H4 = 8,         // 四枚落ち
        H5 = 9,         // 五枚落ち
        LEFT5 = 10,     // 左五枚落ち
        H6 = 11,        // 六枚落ち
        H8 = 12,        // 八枚落ち
        H10 = 13,       // 十枚落ち
        OTHER = 14,     // その他
    }

    /// <summary>
    /// 棋譜イベントの種類。同じイベントの別名は同じ値にする。
    /// </summary>
    public enum NotationEventId
    {
        Init = 0,
        /// <summary>
        /// Aliases share a value, so a handler cannot tell e.g. Jump from ToHead.
        /// </summary>
        Initilize = Init,
        New = 1,
        NewNode = New,
        Load = 2,
        Position = 3,
        Jump = Position,
        ToHead = Position,
        Prev = 4,
        Undo = Prev,
        MoveToForward = Prev,
        Next = 5,
        MoveToNext = Next,
        Current = 6,
        MoveToPort = Current,
        ChangeCurrent = 7,
        Move = 8,
        RangeBack = 9,
        MoveAdd = 10,
        MoveToBack = 11,
        MoveEdit = 12,
        MoveInsert = 13,
        AddNotation = 14,
        RemoveNotation = 15,
        StartUpdate = 16,
        Modified = StartUpdate,
        PositionChangedOnly = 17,
        NotationChanged = 18,
    }

    /// <summary>
    /// 升目 (0..80, 91 が 0, 段*9+筋インデックス。81 はなし)
    /// </summary>
    public static class Square
    {
        public const int NSQUARE = 81;

        public static int RankOf(int sq)
        {
            // E.g. square 40 gives rank 4 and file 4, the centre of the board.
            return sq / 9;
        }

        public static int FileOf(int sq)
        {
            return sq % 9;
        }

        /// <summary>
        /// Arguments are file then rank, the reverse of the rank*9+file formula; Make(4, 4) is 40.
        /// </summary>
        public static int Make(int file, int rank)
        {
            return rank * 9 + file;
        }
    }

    public static class PlayerColorExtensions
    {
        public static PlayerColor Opp(this PlayerColor color)
        {
            // Draw, None and Any are returned unchanged.
            return color == PlayerColor.Black ? PlayerColor.White : color == PlayerColor.White ? PlayerColor.Black : color;
        }
    }

    public static class PieceExtensions
    {
        /// <summary>
        /// 成っていない駒種
        /// </summary>
        public static PieceType TypeOf(this Piece piece)
        {
            // Masking the White flag lets both kings, 8 and 24, return OU; otherwise 8 & 7 would
            // give NO_PIECE.
            if ((piece & ~Piece.FlipBit) == Piece.BOU)
            {
                return PieceType.OU;
            }

            // Keeps the base type of promoted pieces, e.g. BUM 14 & 7 = 6, KA.
            return (PieceType)((int)piece & 7);
        }

        public static PlayerColor ColorOf(this Piece piece)
        {
            // 空の升はどちらの駒でもない
            if (piece == Piece.NO_PIECE)
            {
                return PlayerColor.None;
            }
            return (piece & Piece.FlipBit) != 0 ? PlayerColor.White : PlayerColor.Black;
        }

        public static int ToHandIndex(this Piece piece)
        {
            // Promoted pieces go back to their base hand slot, e.g. WTO 25 & 7 = 1; a king gives
            // 0.
            return (int)piece & 7;
        }

        public static bool IsPromoted(this Piece piece)
        {
            // The king shares the PROMOTE bit, so it is excluded.
            return (piece & Piece.PROMOTE) != 0 && piece.TypeOf() != PieceType.OU;
        }

        public static Piece Opp(this Piece piece)
        {
            // Flips the colour of a piece; the empty square stays empty.
            return piece == Piece.NO_PIECE ? piece : piece ^ Piece.FlipBit;
        }

        public static Piece MakePiece(this PieceType pt, PlayerColor color)
        {
            // NO_PIECE stays empty for either colour.
            return pt == PieceType.NO_PIECE ? Piece.NO_PIECE : (Piece)((int)pt | (color == PlayerColor.White ? 16 : 0));
        }
    }

    public static class MoveTypeExtensions
    {
        /// <summary>
        /// 指し手(駒の移動・打ち・パス)か
        /// </summary>
        public static bool IsMove(this MoveType type)
        {
            // Result nodes are excluded even if move bits are set.
            return (type & MoveType.MoveMask) != 0 && !type.IsResult();
        }

        public static bool IsMoveWithoutPass(this MoveType type)
        {
            // A pass alone, DROP_PASS with no other move flag, returns false; any other move flag
            // still counts.
            return (type & MoveType.MoveMask & ~MoveType.DROP_PASS) != 0 && !type.IsResult();
        }

        /// <summary>
        /// 終局を表す手か
        /// </summary>
        public static bool IsResult(this MoveType type)
        {
            // True for any result code in the high byte, whatever the low bits hold.
            return (type & MoveType.ResultMask) != 0;
        }
    }
}
