using System;
using System.Linq;

namespace Classify{
    /// <summary>
    /// 256Bit 長の Borad クラス
    /// </summary>
    class Board256BitArray {
        /// <summary>
        /// 配列の長さ(256bit)。
        /// </summary>
        const int Size = 256;

        /// <summary>
        /// ワードは 8bit。
        /// </summary>
        const int WordSize = 1;

        /// <summary>
        /// ワードの大きさ(bit)。
        /// </summary>
        const int WordBits = 8;

        /// <summary>
        /// Byte 配列。
        /// </summary>
        byte[] array;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public Board256BitArray() {
            // 256 bits take 32 bytes.
            array = new byte[Size / 8];
            Length = Size;
        }

        /// <summary>
        /// コピー・コンストラクタ。
        /// </summary>
        /// <param name="bitarray">コピー元のオブジェクト</param>
        public Board256BitArray(Board256BitArray bitarray) {
            array = new byte[bitarray.array.Length];
            // 配列をコピーする。
            bitarray.array.CopyTo(array, 0);
            Length = bitarray.Length;
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="size">長さ</param>
        public Board256BitArray(int size) {
            // Rounds up to whole bytes, so a size of 10 takes 2 bytes.
            array = new byte[(size + WordBits - 1) / WordBits];
            Length = size;
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="data">ビット配列</param>
        public Board256BitArray(byte[] data) {
            array = data;
            // The length always counts whole bytes, so 32 bytes give 256 bits.
            Length = data.Length * WordBits;
        }

        /// <summary>
        /// ビット配列の長さを取得または設定する。
        /// </summary>
        public int Length { get; set; }

        /// <summary>
        /// 添え字を指定して内容を取得する。
        /// </summary>
        /// <param name="ofs">ビット配列内のオフセット</param>
        /// <returns>1ビットの値</returns>
        public uint this[int ofs] {
            get {
                // Bit 0 is the lowest bit of byte 0, so offset 9 is bit 1 of byte 1.
                if ((array[ofs / WordBits] & (1 << ofs % WordBits)) == 0) {
                    return 0;
                } else {
                    return 1;
                }
            }

            set {
                // Only sets bits and never clears them, so writers rely on Clear having been
                // called first; Board256.Set clears before it writes.
                if(value != 0) {
                    array[ofs / WordBits] |= (byte)(1 << (ofs % WordBits));
                }
            }
        }

        /// <summary>
        /// 0 クリアする。
        /// </summary>
        public void Clear() {
            Array.Clear(array, 0, array.Length);
        }

        /// <summary>
        /// ビット配列の内容をビット数を指定して取り出す。
        /// </summary>
        /// <param name="ofs">ビット配列内のオフセット</param>
        /// <param name="bits">取り出すビット数</param>
        /// <returns>取り出した値</returns>
        public uint Get(int ofs, int bits) {
            uint uint0 = 0;
            for (int i = 0; i < bits; i++) {
                // Values are assembled low bit first, matching the order Set writes them in.
                uint0 |= this[i + ofs] << i;
            }

            return uint0;
        }

        /// <summary>
        /// ビット数を指定してビット配列の内容を設定する。
        /// </summary>
        /// <param name="ofs">ビット配列内のオフセット</param>
        /// <param name="bits">設定するビット数</param>
        /// <param name="value">値</param>
        public void Set(int ofs, int bits, uint value) {
            for (int i = 0; i < bits; i++) {
                // The masked value is not shifted down, but any nonzero result sets the bit,
                // because the indexer only tests for nonzero.
                this[i + ofs] = (uint)(value & (1 << i));
            }
        }

        /// <summary>
        /// Byte 配列に変換する。
        /// </summary>
        /// <returns>Byte 配列</returns>
        public byte[] ToArray() {
            return array;
        }

        /// <summary>
        /// ハッシュ・コードを求める。
        /// </summary>
        /// <returns>ハッシュ・コード</returns>
        public override int GetHashCode() {
            // A plain sum of the bytes, so keys that hold the same bytes in a different order
            // collide. Equality still uses the exact sequence.
            int hashcode = 0;
            foreach (var elem in array) {
                hashcode += elem.GetHashCode();
            }

            return hashcode;
        }

        /// <summary>
        /// オブジェクトの内容を比較する。
        /// </summary>
        /// <param name="obj">比較対象のオブジェクト</param>
        /// <returns>同一ならば true</returns>
        public override bool Equals(object obj) {
            // Casts without checking, so an object of another type throws.
            return Equals((Board256BitArray)obj);
        }

        /// <summary>
        /// Board256BitArray の内容を比較する。
        /// </summary>
        /// <param name="obj">比較対象のオブジェクト</param>
        /// <returns>同一ならば true</returns>
        public bool Equals(Board256BitArray obj) {
            if (obj == null) {
                return false;
            }

            return array.SequenceEqual(obj.array);
        }
    }
}
