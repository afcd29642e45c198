using ShogiLib;

namespace ShogiBoard.Controls
{
    /// <summary>
    /// アニメーションする指し手
    /// </summary>
    public class PieceMoveData : MoveData
    {
        public PieceMoveData(MoveDataDir dir, MoveData moveData)
            : this(dir, moveData, null)
        {
        }

        /// <summary>
        /// current becomes the position's last move when a Prev move is undone.
        /// </summary>
        public PieceMoveData(MoveDataDir dir, MoveData moveData, MoveData current)
            : base(moveData)
        {
            this.Dir = dir;
            this.CurrentMoveData = current;
        }

        /// <summary>
        /// 移動方向
        /// </summary>
        public MoveDataDir Dir { get; private set; }

        /// <summary>
        /// 戻した後の現在の指し手
        /// </summary>
        public MoveData CurrentMoveData { get; private set; }
    }
}
