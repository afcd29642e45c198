/*
 * Keeps a game record as a list of moves together with the position reached at the current index.
 * Index 0 holds a placeholder Move, so current equals the number of plies played and
 * moves[current] is the move that produced the position. GoForward, GoBack and AddMove step the
 * index and apply or undo that move on position. GoStart rebuilds position from the start position
 * or from the default one.
 */
using System.Collections.Generic;

namespace Classify
{
    class Notation
    {
        public Notation()
        {
            moves.Add(new Move());
        }

        public Notation(Notation notation)
        {
            position = new Position(notation.position);
            useStartPosition = notation.useStartPosition;
            if (useStartPosition)
            {
                startPosition = new Position(notation.startPosition);
            }
            moves = DeepCopyHelper.DeepCopy(notation.moves);
            // The copy stands at the same ply as the source.
            current = notation.current;
        }

        // 局面
        public Position Position { get { return position; } }

        // 開始局面
        public Position StartPosition { get { return startPosition; } }

        // 開始局面を使用するか
        public bool UseStartPosition { get { return useStartPosition; } }

        // 手順
        public IEnumerable<Move> Moves
        {
            get
            {
                return moves;
            }
        }

        // 手数
        public int Number { get { return current; } }

        // 現局面の手
        public Move CurrentMove { get { return moves[current]; } }

        // 初期化
        public void Initialize()
        {
            position = new Position();
            startPosition = new Position();
            useStartPosition = false;
            moves = new List<Move>();
            // Re-adds the index 0 placeholder so that current 0 still refers to a valid entry and
            // Number reads 0.
            moves.Add(new Move());
            current = 0;
        }

        // 開始局面を設定
        public void SetStartPosition(Position pos)
        {
            startPosition = new Position(pos);
            useStartPosition = true;
            position = new Position(pos);
        }

        // 現在の指し手
        public Move GetCurrent()
        {
            return moves[current];
        }

        // 開始局面へ
        public void GoStart()
        {
            // Only the index and the board are reset; the move list is kept, so GoForward can
            // replay it.
            current = 0;
            if (useStartPosition)
            {
                position = new Position(startPosition);
            }
            else
            {
                position = new Position();
            }
        }

        // 次の手へ
        public bool GoForward()
        {
            bool move = false;
            // Stops at the last entry and returns false. For example, with 3 entries (the
            // placeholder plus 2 moves), current can reach at most 2.
            if (current < moves.Count - 1)
            {
                current++;
                Move nextMove = moves[current];
                // Result entries advance the index without touching the board.
                if (nextMove.IsMove())
                {
                    position.DoMove(nextMove);
                }
                move = true;
            }
            return move;
        }

        // 前の手へ
        public bool GoBack()
        {
            bool move = false;
            if (current > 0)
            {
                Move prevMove = moves[current];
                if (prevMove.IsMove())
                {
                    // Undo also receives the move before this one; at current 1, that is the
                    // placeholder.
                    position.UndoMove(prevMove, moves[current - 1]);
                }
                current--;
                move = true;
            }
            return move;
        }

        // 手を追加する
        public bool AddMove(Move move)
        {
            // Appending is allowed only at the end of the record. After stepping back, the call
            // returns false instead of branching or truncating.
            if (current != moves.Count - 1)
            {
                return false;
            }
            moves.Add(move);
            if (move.IsMove())
            {
                position.DoMove(move);
            }
            current++;
            return true;

        }

        // 棋譜
        private List<Move> moves = new List<Move>();
        // 開始局面フラグ
        private bool useStartPosition = false;
        // 開始局面（平手以外）
        private Position startPosition = new Position();
        // 現局面
        private Position position = new Position();
        // 現在位置
        private int current = 0;
    }
}
