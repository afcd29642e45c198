/*
 * A code value paired with its bit length; equality compares both fields, so (0, 1) differs from
 * (0, 2).
 */
namespace Classify {
    /// <summary>
    /// ハフマン・コードを表す構造体。
    /// </summary>
    struct HaffmanCode {
        public uint Code;
        public int Bits;

        public HaffmanCode(uint code, int bits) {
            Code = code;
            Bits = bits;
        }
    }
}
