/*
 * Models a move and the nodes of the game-record tree. MoveData holds the move's type flags, its
 * squares, the moving piece and the captured piece, and takes Turn from the piece or, for
 * pieceless moves, from a stored turn. MoveDataEx adds the move number and a comment. MoveNode
 * adds parent and child links, the selected child, times and engine values, forming the tree that
 * SNotation edits and KifuWriter walks.
 */
using System;
using System.Collections.Generic;

namespace ShogiLib
{
    /// <summary>
    /// 指し手
    /// </summary>
    /// <remarks>
    /// Piece は動かす前の駒(先後付き)。駒打ちは FromSquare = 81、MoveType に DROP、Piece に打つ駒。
    /// 成る手は MoveType に PROMOTE で Piece は成る前の駒。
    /// Turn は Piece の色。駒のない手(パス・終局)は MoveData(PlayerColor, MoveType) で手番を与える
    /// (SNotation.AddMove は局面の手番を設定する)。
    /// </remarks>
    public class MoveData
    {
        /// <summary>
        /// Read only when Piece is NO_PIECE. It is internal so SNotation.AddMove can set it for
        /// pieceless moves.
        /// </summary>
        internal PlayerColor turn;

        public MoveType MoveType { get; set; }
        public int FromSquare { get; set; }
        public int ToSquare { get; set; }
        public Piece Piece { get; set; }
        public Piece CapturePiece { get; set; }

        public MoveData()
        {
            Initialize();
        }

        public MoveData(PlayerColor turn, MoveType moveType)
        {
            Initialize();
            this.turn = turn;
            MoveType = moveType;
        }

        /// <summary>
        /// Copies every field, including the turn field, so a copied pieceless move keeps its side.
        /// </summary>
        public MoveData(MoveData move)
        {
            turn = move.turn;
            MoveType = move.MoveType;
            FromSquare = move.FromSquare;
            ToSquare = move.ToSquare;
            Piece = move.Piece;
            CapturePiece = move.CapturePiece;
        }

        /// <summary>
        /// 手番
        /// </summary>
        public PlayerColor Turn
        {
            get { return Piece != Piece.NO_PIECE ? Piece.ColorOf() : turn; }
        }

        public void Initialize()
        {
            turn = PlayerColor.Black;
            MoveType = MoveType.None;
            // NSQUARE marks "no square", the same value drops use for FromSquare.
            FromSquare = Square.NSQUARE;
            ToSquare = Square.NSQUARE;
            Piece = Piece.NO_PIECE;
            CapturePiece = Piece.NO_PIECE;
        }

        /// <summary>
        /// 同じ手か (取る駒・同の表記は比べない)
        /// </summary>
        internal bool SameMove(MoveData move)
        {
            // Flags outside this mask do not affect the comparison.
            const MoveType mask = MoveType.DROP | MoveType.PROMOTE | MoveType.DROP_PASS | MoveType.Initial | MoveType.ResultMask;
            if ((MoveType & mask) != (move.MoveType & mask))
            {
                return false;
            }

            // Two moves that do not move a piece are equal once their masked flags match.
            if (!MoveType.IsMoveWithoutPass())
            {
                return true;
            }

            // For drops, FromSquare is not compared.
            return ToSquare == move.ToSquare && Piece == move.Piece &&
                (MoveType.HasFlag(MoveType.DROP) || FromSquare == move.FromSquare);
        }
    }

    /// <summary>
    /// 手数とコメント付きの指し手
    /// </summary>
    public class MoveDataEx : MoveData
    {
        public MoveDataEx(MoveData move)
            : base(move)
        {
        }

        /// <summary>
        /// 手数 (開始局面は 0)
        /// </summary>
        public int Number { get; set; }

        /// <summary>
        /// コメント (複数行は "\n" で連結)
        /// </summary>
        public string Comment { get; set; } = string.Empty;
    }

    /// <summary>
    /// 棋譜の木のノード
    /// </summary>
    public partial class MoveNode : MoveDataEx
    {
        public MoveNode(MoveData move)
            : base(move)
        {
        }

        public List<MoveNode> Children { get; } = new List<MoveNode>();

        /// <summary>
        /// 選択中の子 (なければ null)
        /// </summary>
        public MoveNode ChildCurrent { get; set; }

        public MoveNode Parent { get; internal set; }

        /// <summary>
        /// この手の消費時間
        /// </summary>
        public TimeSpan Time { get; set; }

        /// <summary>
        /// 累計消費時間
        /// </summary>
        public TimeSpan TotalTime { get; set; }

        public int Eval { get; set; }

        public int Score { get; set; }

        public int ThinkInfoCount { get; set; }

        /// <summary>
        /// コメントの行数
        /// </summary>
        public int CommentCount
        {
            // Counts the "\n"-separated parts, so "a\nb" gives 2, and a trailing newline adds an
            // empty line to the count.
            get { return string.IsNullOrEmpty(Comment) ? 0 : Comment.Split('\n').Length; }
        }

        /// <summary>
        /// 選択中の子のインデックス (0 は本譜)
        /// </summary>
        public int GetChildIndex()
        {
            // Returns 0 when nothing is selected or when ChildCurrent is not among Children.
            return ChildCurrent == null ? 0 : Math.Max(0, Children.IndexOf(ChildCurrent));
        }
    }
}
