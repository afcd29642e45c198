/*
 * Defines event argument types for the notation. One carries only an event id. One carries an id
 * plus a move number for edit or navigation requests. One carries a move played on the board.
 */
using System;

namespace ShogiLib
{
    /// <summary>
    /// 棋譜の変更通知
    /// </summary>
    public class NotationEventArgs : EventArgs
    {
        public NotationEventArgs(NotationEventId eventId)
        {
            EventId = eventId;
        }

        public NotationEventId EventId { get; }
    }

    /// <summary>
    /// 棋譜の編集・移動要求
    /// </summary>
    public class NotationEditEventArgs : EventArgs
    {
        public NotationEditEventArgs(NotationEventId eventId)
            : this(eventId, 0)
        {
        }

        public NotationEditEventArgs(NotationEventId eventId, int position)
        {
            EventId = eventId;
            Position = position;
        }

        public NotationEventId EventId { get; }

        /// <summary>
        /// 移動する手数または移動先の手数
        /// </summary>
        public int Position { get; }
    }

    /// <summary>
    /// 盤上で手を指した
    /// </summary>
    public class MakeMoveEventArgs : EventArgs
    {
        public MakeMoveEventArgs(MoveData moveData)
        {
            MoveData = moveData;
        }

        public MoveData MoveData { get; }
    }
}
