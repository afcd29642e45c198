using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ShogiLib;

namespace ShogiBoard.Controls
{
    /// <summary>
    /// 駒の移動アニメーション
    /// </summary>
    /// <remarks>
    /// Moves run one after another from a queue. A Next move flies from its source to its target
    /// and a Prev move back from the target to the source. The timer ticks on the UI thread, so
    /// every event comes there.
    /// </remarks>
    public class PieceMoveAnimation
    {
        const int TimerInterval = 15;

        readonly int squareWidth;
        readonly PiecePositionFromMoveData fromPosition;
        readonly PiecePositionFromMoveData toPosition;
        readonly Queue<PieceMoveData> queue = new Queue<PieceMoveData>();
        readonly Timer timer = new Timer();

        // 1 tick で進む距離
        int step;
        Point endPoint;

        public PieceMoveAnimation(int squareWidth, PiecePositionFromMoveData from, PiecePositionFromMoveData to)
        {
            this.squareWidth = squareWidth;
            this.fromPosition = from;
            this.toPosition = to;
            this.timer.Interval = TimerInterval;
            this.timer.Tick += Timer_Tick;
            SetAnimaSpeed(AnimeSpeed.Normal);
        }

        /// <summary>
        /// 移動開始
        /// </summary>
        public event EventHandler<PieceMoveEventArgs> MoveStartEvent;

        /// <summary>
        /// 移動終了（駒が着いた）
        /// </summary>
        public event EventHandler<PieceMoveEventArgs> MoveEndEvent;

        /// <summary>
        /// 駒の位置が変わった
        /// </summary>
        public event EventHandler<PieceUpdateEventArgs> PiecePositionUpdateEvent;

        /// <summary>
        /// 待ちの移動がすべて終わった
        /// </summary>
        public event EventHandler<EventArgs> AnimeationEnd;

        /// <summary>
        /// 移動中の指し手、移動中でなければ null
        /// </summary>
        public PieceMoveData MoveData { get; private set; }

        /// <summary>
        /// 移動中の駒の左上の座標
        /// </summary>
        public Point NowPoint { get; private set; }

        /// <summary>
        /// Slow moves a quarter of a square per tick, Normal half and Fast a whole square.
        /// </summary>
        public void SetAnimaSpeed(AnimeSpeed speed)
        {
            switch (speed)
            {
                case AnimeSpeed.Slow:
                    step = squareWidth / 4;
                    break;
                case AnimeSpeed.Fast:
                    step = squareWidth;
                    break;
                default:
                    step = squareWidth / 2;
                    break;
            }
            step = Math.Max(step, 1);
        }

        public bool IsAnimation()
        {
            return MoveData != null;
        }

        /// <summary>
        /// 盤上の駒 piece が square から移動中か
        /// </summary>
        public bool IsMoving(int square, Piece piece)
        {
            return MoveData != null && !MoveData.MoveType.HasFlag(MoveType.DROP)
                && MoveData.FromSquare == square && MoveData.Piece == piece;
        }

        /// <summary>
        /// 持ち駒 piece が打たれる途中（または戻る途中）か
        /// </summary>
        public bool IsMoving(Piece piece)
        {
            return MoveData != null && MoveData.MoveType.HasFlag(MoveType.DROP) && MoveData.Piece == piece;
        }

        public void Add(PieceMoveData moveData)
        {
            queue.Enqueue(moveData);
            if (MoveData == null)
            {
                StartNext();
            }
        }

        /// <summary>
        /// Drops the running and waiting moves without raising any event.
        /// </summary>
        public void Stop()
        {
            timer.Stop();
            queue.Clear();
            MoveData = null;
        }

        void StartNext()
        {
            if (queue.Count == 0)
            {
                timer.Stop();
                MoveData = null;
                AnimeationEnd?.Invoke(this, EventArgs.Empty);
                return;
            }

            MoveData = queue.Dequeue();
            if (MoveData.Dir == MoveDataDir.Prev)
            {
                NowPoint = toPosition(MoveData);
                endPoint = fromPosition(MoveData);
            }
            else
            {
                NowPoint = fromPosition(MoveData);
                endPoint = toPosition(MoveData);
            }

            MoveStartEvent?.Invoke(this, new PieceMoveEventArgs(MoveData));
            timer.Start();
        }

        void Timer_Tick(object sender, EventArgs e)
        {
            if (MoveData == null)
            {
                timer.Stop();
                return;
            }

            int dx = endPoint.X - NowPoint.X;
            int dy = endPoint.Y - NowPoint.Y;
            double dist = Math.Sqrt((double)dx * dx + (double)dy * dy);
            if (dist > step)
            {
                NowPoint = new Point(NowPoint.X + (int)(dx * step / dist), NowPoint.Y + (int)(dy * step / dist));
                PiecePositionUpdateEvent?.Invoke(this, new PieceUpdateEventArgs());
                return;
            }

            NowPoint = endPoint;
            MoveEndEvent?.Invoke(this, new PieceMoveEventArgs(MoveData));
            StartNext();
        }
    }

    public class PieceMoveEventArgs : EventArgs
    {
        public PieceMoveEventArgs(PieceMoveData moveData)
        {
            PieceMoveData = moveData;
        }

        public PieceMoveData PieceMoveData { get; private set; }
    }

    /// <summary>
    /// The new point is read from PieceMoveAnimation.NowPoint.
    /// </summary>
    public class PieceUpdateEventArgs : EventArgs
    {
    }
}
