/*
 * Packs a position into a fixed 32-byte key by appending variable-length bit fields in order: the
 * side to move, both kings' squares, every non-king board square, then each hand piece followed by
 * its colour bit. SetPosition resets the buffer and write position first, so one instance can be
 * reused; ToArray hands out that same buffer, which the next SetPosition overwrites.
 */
namespace ShogiLib
{
    /// <summary>
    /// 局面を 256Bit のハフマン符号で表す (.kdb の Position テーブルのキー)。
    /// 手番、玉の位置、盤上の駒、先後の駒台の駒を順に書く。Classify の Board256 と同じ符号。
    /// </summary>
    public class Board256
    {
        /// <summary>
        /// 32 バイト = 256 ビット。ビット 0 はバイト 0 の最下位ビット。
        /// </summary>
        readonly byte[] array = new byte[32];
        /// <summary>
        /// Next bit to write; it keeps counting past 256, so fields beyond the end are dropped
        /// rather than wrapped.
        /// </summary>
        int offset;

        /// <summary>
        /// 局面を設定する。
        /// </summary>
        public void SetPosition(SPosition pos)
        {
            // Write only ORs bits in, so stale bits from an earlier position would survive without
            // this clear.
            System.Array.Clear(array, 0, array.Length);
            offset = 0;

            // 手番(1bit)
            Write(1, pos.Turn == PlayerColor.Black ? 0u : 1u);

            // 先手玉・後手玉の位置 (盤上にない場合 2bit の 0)
            WriteKing(pos.SearchPiece(Piece.BOU));
            WriteKing(pos.SearchPiece(Piece.WOU));

            // 盤上の駒 (玉は除く)
            for (int sq = 0; sq < 81; sq++)
            {
                Piece piece = pos.GetPiece(sq);
                // Kings were already written by WriteKing, so they are skipped here.
                if (piece.TypeOf() != PieceType.OU)
                {
                    // Write takes the bit count first, so column 1 comes before column 0.
                    Write(CodeFromPiece[(int)piece, 1], CodeFromPiece[(int)piece, 0]);
                }
            }

            // 先手・後手の駒台の駒 (符号の後に先後のビット)
            for (uint color = 0; color < 2; color++)
            {
                for (int pt = 1; pt <= 7; pt++)
                {
                    int num = pos.GetHand((PlayerColor)color, pt);
                    for (int j = 0; j < num; j++)
                    {
                        Write(CodeFromPieceType[pt, 1], CodeFromPieceType[pt, 0]);
                        // Colour bit: 0 on the first pass, 1 on the second.
                        Write(1, color);
                    }
                }
            }
        }

        /// <summary>
        /// Byte 配列に変換する。
        /// </summary>
        public byte[] ToArray()
        {
            return array;
        }

        void WriteKing(int sq)
        {
            // 81, one past the last square, stands for a missing king.
            if (sq == 81)
            {
                Write(2, 0);
            }
            else
            {
                // E.g. sq 40: (8*4)+1+1 = 34; the largest value, 126 at sq 63, fits in 7 bits.
                Write(7, (uint)((sq % 32) * 4 + (sq / 32) + 1));
            }
        }

        /// <summary>
        /// 下位ビットから順に書き込む (256bit を超えた分は捨てる)
        /// </summary>
        void Write(uint bits, uint value)
        {
            // Bit i of value lands at buffer bit offset+i; Write(3, 5) at offset 6 sets byte 0 bit
            // 6 and byte 1 bit 0.
            for (int i = 0; i < bits; i++, offset++)
            {
                if (offset < 256 && (value & (1u << i)) != 0)
                {
                    array[offset / 8] |= (byte)(1 << (offset % 8));
                }
            }
        }

        /// <summary>
        /// 駒種(駒台)からハフマン・コード {code, bits}
        /// </summary>
        static readonly uint[,] CodeFromPieceType = {
            { 0, 0 }, { 2, 2 }, { 1, 4 }, { 3, 4 }, { 5, 4 }, { 7, 4 }, { 15, 6 }, { 31, 6 },
        };

        /// <summary>
        /// 駒(盤上)からハフマン・コード {code, bits}
        /// </summary>
        static readonly uint[,] CodeFromPiece = {
            { 0, 1 }, { 1, 4 }, { 3, 6 }, { 7, 6 }, { 11, 6 }, { 15, 6 }, { 31, 8 }, { 63, 8 },
            { 0, 0 }, { 5, 4 }, { 19, 6 }, { 23, 6 }, { 27, 6 }, { 15, 6 }, { 95, 8 }, { 127, 8 },
            { 0, 0 }, { 9, 4 }, { 35, 6 }, { 39, 6 }, { 43, 6 }, { 47, 6 }, { 159, 8 }, { 191, 8 },
            { 0, 0 }, { 13, 4 }, { 51, 6 }, { 55, 6 }, { 59, 6 }, { 47, 6 }, { 223, 8 }, { 255, 8 },
        };
    }
}
