using System;

namespace Classify
{
    /// <summary>
    /// 指し手を表すインターフェイス
    /// </summary>
    public interface IMove
    {
        /// <summary>
        /// Squares, pieces and the flag are settable so that parsers can fill a move field by
        /// field.
        /// </summary>
        Square From { set; get; }
        Square To { set; get; }
        Piece Piece { set; get; }
        Piece CapturePiece { set; get; }
        /// <summary>
        /// Read-only; it is fixed when the move is created.
        /// </summary>
        Color Turn { get; }

        /// <summary>
        /// 指し手を表すフラグ
        /// </summary>
        MoveFlag MoveFlag { set; get; }

        /// <summary>
        /// 指し手が有効か？
        /// </summary>
        Boolean IsMove();

        /// <summary>
        /// 終局手か？
        /// </summary>
        Boolean IsResult();
    }
}
