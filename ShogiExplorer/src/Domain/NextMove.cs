/*
 * Tallies, for each distinct move found in a set of game records, how often it was played and how
 * the games went for the side that played it. NextMoves.Add reads each record's move and winner,
 * builds a one-game NextMove, and merges it into a dictionary keyed by MoveKey, so equal moves
 * share one tally. NextMove turns the tallies into rates, and its static methods format those
 * rates as text.
 */
using System.Collections.Generic;

namespace ShogiExplorer.Domain
{
    public class KifuBaseRemoveEventArgs : System.EventArgs
    {
        public List<IKifuData> Data { get; set; } = new List<IKifuData>();

        /// <summary>
        /// The constructor replaces the initializer's empty list with the caller's list.
        /// </summary>
        public KifuBaseRemoveEventArgs(List<IKifuData> data)
        {
            this.Data = data;
        }
    }

    class NextMoves
    {
        Dictionary<MoveKey, NextMove> moves = new Dictionary<MoveKey, NextMove>();
        public NextMoves()
        {

        }

        public Dictionary<MoveKey, NextMove> Moves { get { return moves; } }
        /// <summary>
        /// Number of records with a real move that Add has accepted over all its calls.
        /// </summary>
        public int Count { get; private set; }
        public void Add(IEnumerable<IKifuData> data)
        {
            foreach (var kif in data)
            {
                // Records without a move, or whose move fails IsMove, are skipped and not counted.
                if (kif.Move?.IsMove() ?? false)
                {
                    Count++;
                    var key = new MoveKey(kif.Move);
                    var val = new NextMove();
                    val.Count = 1;
                    // The result is taken from the mover's side: a draw counts as Draw, a winner
                    // matching the mover's Turn counts as Win, and every other case counts as
                    // Loss.
                    if (kif.Winner == ShogiLib.PlayerColor.DRAW)
                    {
                        val.Draw = 1;
                    }
                    else if ((kif.Move.Turn == Classify.Color.Black && kif.Winner == ShogiLib.PlayerColor.BLACK) ||
                        (kif.Move.Turn == Classify.Color.White && kif.Winner == ShogiLib.PlayerColor.WHITE))
                    {
                        val.Win = 1;
                    }
                    else
                    {
                        val.Loss = 1;
                    }
                    if (moves.ContainsKey(key))
                    {
                        moves[key].Add(val);
                    }
                    else
                    {
                        moves[key] = val;
                    }
                }
            }
        }
    }

    class MoveKey
    {
        Classify.IMove move_;
        public MoveKey(Classify.IMove move)
        {
            move_ = move;
        }

        public override int GetHashCode()
        {
            // Packs the fields into one int: From in bits 0-6, To from bit 7, Piece from bit 14,
            // CapturePiece from bit 19 and MoveFlag from bit 24. Turn is not part of either the
            // hash or equality.
            return
                ((byte)move_.From) |
                ((byte)move_.To << 7) |
                ((byte)move_.Piece << 14) |
                ((byte)move_.CapturePiece << 19) |
                ((byte)move_.MoveFlag << 24);
        }

        public override bool Equals(object obj)
        {
            // Assumes obj is a MoveKey; any other object fails the cast.
            return Equals(((MoveKey)obj).move_);
        }

        public bool Equals(Classify.IMove move)
        {
            return
                (int)move_.From == (int)move.From &&
                (int)move_.To == (int)move.To &&
                move_.Piece == move.Piece &&
                move_.CapturePiece == move.CapturePiece &&
                move_.MoveFlag == move.MoveFlag;
        }

        public override string ToString()
        {
            // Converts the stored move into a ShogiLib.MoveData so ShogiLib's move notation can be
            // used. The Drop, Promote and DropCheckmate flags are mapped onto MoveType, and the
            // text is prefixed with ▲ for Black or △ for White.
            var move = new ShogiLib.MoveData();
            move.ToSquare = (byte)move_.To;
            move.FromSquare = (byte)move_.From;
            move.Piece = (ShogiLib.Piece)(byte)move_.Piece;
            move.CapturePiece = (ShogiLib.Piece)(byte)move_.CapturePiece;
            move.MoveType = ShogiLib.MoveType.NORMAL;
            if (move_.MoveFlag.HasFlag(Classify.MoveFlag.Drop))
            {
                move.MoveType |= ShogiLib.MoveType.DROP;
            }
            if (move_.MoveFlag.HasFlag(Classify.MoveFlag.Promote))
            {
                move.MoveType |= ShogiLib.MoveType.PROMOTE;
            }
            if (move_.MoveFlag.HasFlag(Classify.MoveFlag.DropCheckmate))
            {
                move.MoveType |= ShogiLib.MoveType.DROP_CHECKMATE;
            }
            char sengoStr = '▲';
            if (move_.Turn == Classify.Color.White)
            {
                sengoStr = '△';
            }
            return sengoStr + ShogiLib.Kifu.GetMoveString(move);
        }
    }

    class NextMove
    {
        public int Count { get; set; }
        public int Win { get; set; }
        public int Loss { get; set; }
        public int Draw { get; set; }

        public static string CountRateStr(int val)
        {
            return string.Format("{0}.{1:00}", val / 100, val % 100);
        }
        /// <summary>
        /// Splits val into hundreds and a two-digit remainder, so 1234 becomes "12.34" and 5
        /// becomes "0.05".
        /// </summary>
        public static string WinRateStr(int val)
        {
            return string.Format("{0}.{1:00}", val / 100, val % 100);
        }

        public void Add(NextMove param)
        {
            Count += param.Count;
            Win += param.Win;
            Loss += param.Loss;
            Draw += param.Draw;
        }

        /// <summary>
        /// Gives the share of total in hundredths of a percent: a Count of 3 out of a total of 8
        /// gives 30000 / 8 = 3750, which CountRateStr shows as "37.50".
        /// </summary>
        public int CountRate(int total)
        {
            if (total == 0) { return 0; }
            return Count * 10000 / total;
        }

        public int WinRate()
        {
            // Draws are left out of the denominator, and the result is a whole percent: Win 2 and
            // Loss 1 give 200 / 3 = 66.
            var total = Win + Loss;
            if (total == 0) { return 0; }
            return Win * 100 / total;
        }
    }
}
