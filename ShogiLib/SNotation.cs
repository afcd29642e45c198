/*
 * Holds the move tree, a cursor MoveCurrent, and the live Position, plus header info and player
 * names. Every cursor move (AddMove, Next, Prev, Jump) applies Move or UnMove to Position at the
 * same time, so Position stays the position at MoveCurrent. The selected line is the chain of
 * ChildCurrent links from the root. MoveNodes, Count, Result and WinColor all read that line.
 * SetInitialPosition clears the tree and must run before moves are added, which Init does.
 */
using System.Collections.Generic;
using System.Linq;

namespace ShogiLib
{
    /// <summary>
    /// 棋譜 (指し手の木、カーソル、棋譜情報)
    /// </summary>
    /// <remarks>
    /// Position はカーソル位置の局面そのもの(コピーではない)。移動は Move/UnMove で行うので、
    /// 編集で変えた局面もそのまま残る。
    /// </remarks>
    public class SNotation
    {
        /// <summary>
        /// A missing key reads as empty, and a null value is stored as empty.
        /// </summary>
        readonly Dictionary<string, string> info = new Dictionary<string, string>();
        string blackName = string.Empty;
        string whiteName = string.Empty;

        public SNotation()
        {
            Init();
        }

        public SPosition Position { get; private set; }

        /// <summary>
        /// ルート (開始局面のノード、MoveType.Initial)
        /// </summary>
        public MoveNode MoveFirst { get; private set; }

        public MoveNode MoveCurrent { get; private set; }

        /// <summary>
        /// MoveCurrent の親 (ルートでは null)
        /// </summary>
        public MoveNode MovePrev
        {
            get { return MoveCurrent.Parent; }
        }

        /// <summary>
        /// ルートから選択中の子をたどったノード
        /// </summary>
        public IEnumerable<MoveNode> MoveNodes
        {
            get
            {
                // Stops at the first node with no selected child, even if that node has children.
                for (var node = MoveFirst; node != null; node = node.ChildCurrent)
                {
                    yield return node;
                }
            }
        }

        public Handicap Handicap { get; set; }

        public string BlackName
        {
            get { return blackName; }
            set { blackName = value ?? string.Empty; }
        }

        public string WhiteName
        {
            get { return whiteName; }
            set { whiteName = value ?? string.Empty; }
        }

        /// <summary>
        /// 本譜の手数 (終局の手は数えない)
        /// </summary>
        public int Count
        {
            // Only nodes whose type passes IsMove are counted.
            get { return MoveNodes.Count(node => node.MoveType.IsMove()); }
        }

        /// <summary>
        /// 本譜の終局の手 (なければ MoveType.None)
        /// </summary>
        public MoveType Result
        {
            get
            {
                // MoveNodes always contains at least the root, so Last() has an element.
                MoveType last = MoveNodes.Last().MoveType;
                return last.IsResult() ? last : MoveType.None;
            }
        }

        /// <summary>
        /// 勝者 (引き分けは Draw、中断や不明は None)
        /// </summary>
        public PlayerColor WinColor
        {
            get
            {
                MoveNode last = MoveNodes.Last();
                switch (last.MoveType)
                {
                    case MoveType.Resign:
                    case MoveType.Mate:
                    case MoveType.TimeUp:
                    case MoveType.IllegalMove:
                        // The side of the final node loses. If Black's node is Resign, White wins.
                        return last.Turn.Opp();
                    case MoveType.IllegalAction:
                    case MoveType.Win:
                        // For these two types, the side of the final node wins.
                        return last.Turn;
                    case MoveType.Repetition:
                    case MoveType.Jishogi:
                    case MoveType.Draw:
                        return PlayerColor.Draw;
                    default:
                        return PlayerColor.None;
                }
            }
        }

        /// <summary>
        /// 空の棋譜 (平手の開始局面)
        /// </summary>
        public void Init()
        {
            info.Clear();
            blackName = string.Empty;
            whiteName = string.Empty;
            Handicap = Handicap.HIRATE;
            SetInitialPosition(new SPosition());
        }

        /// <summary>
        /// 指し手を消して開始局面を設定する (pos は複製する)
        /// </summary>
        public void SetInitialPosition(SPosition pos)
        {
            Position = (SPosition)pos.Clone();
            // The root gets the side opposite to the side to move, and its Number stays 0.
            MoveFirst = new MoveNode(new MoveData(Position.Turn.Opp(), MoveType.Initial));
            MoveCurrent = MoveFirst;
            Position.moveLast = MoveFirst;
        }

        public string GetInfo(string key)
        {
            string value;
            return info.TryGetValue(key, out value) ? value : string.Empty;
        }

        public void SetInfo(string key, string value)
        {
            info[key] = value ?? string.Empty;
        }

        /// <summary>
        /// 現在の手の子として指し手を追加し(同じ手があればそれを使う)、その手へ進む。
        /// 終局の手はノードだけ追加し局面は変えない。
        /// </summary>
        public MoveNode AddMove(MoveData move)
        {
            // A child that SameMove finds equal is reused, so replaying a move adds no duplicate
            // branch. New children are appended, so the first one added stays Children[0], which
            // KifuWriter writes as the main line.
            MoveNode node = MoveCurrent.Children.Find(child => child.SameMove(move));
            if (node == null)
            {
                node = new MoveNode(move)
                {
                    Number = MoveCurrent.Number + 1,
                    Parent = MoveCurrent,
                };
                // A pieceless move, such as a result, takes the side to move from the position.
                if (move.Piece == Piece.NO_PIECE)
                {
                    node.turn = Position.Turn;
                }

                MoveCurrent.Children.Add(node);
            }

            // The new or reused node becomes the selected child, so MoveNodes and Next follow it.
            MoveCurrent.ChildCurrent = node;
            Position.Move(node);
            MoveCurrent = node;
            return node;
        }

        /// <summary>
        /// 選択中の子へ n 手進む。進めたら true
        /// </summary>
        public bool Next(int n = 1)
        {
            bool moved = false;
            // The loop stops early at a node with no selected child. Last passes int.MaxValue to
            // run to the end of the line.
            for (int i = 0; i < n && MoveCurrent.ChildCurrent != null; i++)
            {
                MoveCurrent = MoveCurrent.ChildCurrent;
                Position.Move(MoveCurrent);
                moved = true;
            }

            return moved;
        }

        /// <summary>
        /// n 手戻る。戻れたら true
        /// </summary>
        public bool Prev(int n)
        {
            bool moved = false;
            // The loop stops at the root. Each step undoes the move before moving the cursor,
            // because UnMove needs the node being undone.
            for (int i = 0; i < n && MoveCurrent.Parent != null; i++)
            {
                Position.UnMove(MoveCurrent, MoveCurrent.Parent);
                MoveCurrent = MoveCurrent.Parent;
                moved = true;
            }

            return moved;
        }

        public void First()
        {
            Prev(int.MaxValue);
        }

        public void Last()
        {
            Next(int.MaxValue);
        }

        /// <summary>
        /// 選択中の手順の number 手目へ移動する (-1 は最後)。その手に着いたら true
        /// </summary>
        public bool Jump(int number)
        {
            if (number < 0)
            {
                Last();
                return true;
            }

            // Jump moves only along the current line. At move 10, Jump(4) calls Prev(6). On a
            // 25-move line, Jump(30) stops at 25 and returns false.
            if (number < MoveCurrent.Number)
            {
                Prev(MoveCurrent.Number - number);
            }
            else
            {
                Next(number - MoveCurrent.Number);
            }

            return MoveCurrent.Number == number;
        }

        /// <summary>
        /// 棋譜リストで選んだ手 (選択中の手順の number 手目) を現在の手にする。移動したら true
        /// </summary>
        public bool ChangeCurrent(int number)
        {
            var current = MoveCurrent;
            // Returns false when the cursor was already on that move.
            return Jump(number) && current != MoveCurrent;
        }
    }
}
