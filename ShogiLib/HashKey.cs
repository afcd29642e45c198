/*
 * Computes a 64-bit Zobrist key for a shogi position. A static constructor fills the board, hand
 * and turn tables with an xorshift64* generator started from a fixed seed. The instance
 * constructor XORs one value per occupied square, one value per hand piece type and count for each
 * side, and the turn value when White is to move. The tables are filled board first, then hands,
 * then turn, so changing the seed, the table sizes or that order changes the keys produced.
 */
namespace ShogiLib
{
    /// <summary>
    /// 局面の Zobrist ハッシュ・キー
    /// </summary>
    /// <remarks>.kdb に保存されるので乱数表は固定の種から作る。変更しない事</remarks>
    public class HashKey
    {
        /// <summary>
        /// Hand counts are clamped to MaxHand - 1 (18), so counts of 18 or more share one table
        /// entry.
        /// </summary>
        const int MaxHand = 19;

        static readonly ulong[,] BoardTable = new ulong[32, 81];
        static readonly ulong[,,] HandTable = new ulong[2, 8, MaxHand];
        static readonly ulong TurnKey;

        readonly ulong key;

        static HashKey()
        {
            ulong seed = 0x2545F4914F6CDD1DUL;
            for (int p = 0; p < 32; p++)
            {
                for (int sq = 0; sq < 81; sq++)
                {
                    BoardTable[p, sq] = Next(ref seed);
                }
            }

            for (int c = 0; c < 2; c++)
            {
                for (int pt = 0; pt < 8; pt++)
                {
                    for (int n = 0; n < MaxHand; n++)
                    {
                        HandTable[c, pt, n] = Next(ref seed);
                    }
                }
            }

            TurnKey = Next(ref seed);
        }

        /// <summary>
        /// 局面からキーを求める
        /// </summary>
        public HashKey(SPosition pos)
        {
            for (int sq = 0; sq < 81; sq++)
            {
                Piece p = pos.GetPiece(sq);
                if (p != Piece.NO_PIECE)
                {
                    // Masking with 31 keeps the piece code within the 32 rows of BoardTable, and
                    // the bit 16 set on White pieces selects a different row from the same Black
                    // piece.
                    key ^= BoardTable[(int)p & 31, sq];
                }
            }

            // Type 0 is skipped. For types 1 to 7 each side contributes an entry even when the
            // count is 0, so an empty hand still affects the key.
            for (int pt = 1; pt < 8; pt++)
            {
                key ^= HandTable[0, pt, System.Math.Min(pos.GetBlackHand((PieceType)pt), MaxHand - 1)];
                key ^= HandTable[1, pt, System.Math.Min(pos.GetWhiteHand((PieceType)pt), MaxHand - 1)];
            }

            if (pos.Turn == PlayerColor.White)
            {
                key ^= TurnKey;
            }
        }

        public ulong Key()
        {
            return key;
        }

        /// <summary>
        /// xorshift64*
        /// </summary>
        static ulong Next(ref ulong x)
        {
            // Each call advances the state in place and returns it multiplied by a constant, so
            // the whole table depends only on the starting seed and the number of calls.
            x ^= x >> 12;
            x ^= x << 25;
            x ^= x >> 27;
            return x * 0x2545F4914F6CDD1DUL;
        }
    }
}
