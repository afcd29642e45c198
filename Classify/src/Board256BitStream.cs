namespace Classify {
    /// <summary>
    /// ビット単位で読み書きするためのストリーム。
    /// </summary>
    class Board256BitStream {
        int offset;
        Board256BitArray array;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="array">Board256BitArray オブジェクト</param>
        public Board256BitStream(Board256BitArray array) {
            this.array = array;
        }

        /// <summary>
        /// ビット配列のオフセットを取得する。
        /// </summary>
        public int Offset {
            get {
                return offset;
            }
        }

        /// <summary>
        /// ビット数を指定して読み出す。
        /// </summary>
        /// <param name="bits">読み出すビット数</param>
        /// <returns>読み出した値</returns>
        public uint Read(int bits) {
            // Reads are not checked against Length; reading past the array raises the array's own
            // index exception.
            var v = array.Get(offset, bits);
            offset += bits;
            return v;
        }

        /// <summary>
        /// ビット数を指定して書き込む。
        /// </summary>
        /// <param name="bits">書き込みビット</param>
        /// <param name="value">書き込む値</param>
        public void Write(int bits, uint value) {
            array.Set(offset, bits, value);
            offset += bits;
        }

        /// <summary>
        /// 指定オフセットに移動する。
        /// </summary>
        /// <param name="ofs">移動先のオフセット</param>
        /// <returns>指定オフセット</returns>
        public int Seek(int ofs) {
            if (ofs >= array.Length) {
                // An offset past the end is clamped to the last bit, not to Length.
                offset = array.Length - 1;
            } else {
                offset = ofs;
            }

            return offset;
        }
    }
}
