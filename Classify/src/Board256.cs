/*
 * Packs a shogi position into a 256-bit array and unpacks it again, so a position can serve as a
 * compact key. Set writes, least significant bit first through Board256BitStream, the side to
 * move, both king squares, a variable-length code for every non-king square in board order, then
 * one code plus a colour bit per piece in hand. GetPosition reads the same fields in the same
 * order, growing a bit pattern until it appears in one of the two decode dictionaries. The encode
 * tables and the decode dictionaries must stay in step, and Equals and GetHashCode work on the
 * packed bits, so two boards set from the same position compare equal.
 */
using System;
using System.Collections.Generic;

namespace Classify {
    /// <summary>
    /// オープニング解析用の局面表
    /// 駒の配置を 256Bit の配列で表す。
    /// 先手後手の手番、玉の位置、駒(不成・成別)の配置、先後別駒台の駒種を表す。
    /// </summary>
    class Board256 {
        /// <summary>
        /// 局面を表すビット配列。
        /// </summary>
        Board256BitArray bitArray = new Board256BitArray();

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public Board256() {
        }

        /// <summary>
        /// コピー・コンストラクタ。
        /// </summary>
        /// <param name="obj">コピー元の局面</param>
        public Board256(Board256 obj) {
            // The bytes are copied into a new array, so later changes to either board do not reach
            // the other.
            bitArray = new Board256BitArray(obj.bitArray);
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="data">局面を表すデータ</param>
        public Board256(byte[] data) {
            // Board256BitArray keeps this byte array as its storage without copying it, and sets
            // the bit length to the array length times eight; GetPosition reads codes up to that
            // length.
            bitArray = new Board256BitArray(data);
        }

        /// <summary>
        /// 局面を表すデータを取得する。
        /// </summary>
        public Board256BitArray BitArray {
            get {
                // The array is returned by reference; CastleData stores it as a dictionary key, so
                // it must not be changed after being stored, or lookups would no longer find it.
                return bitArray;
            }
        }

        /// <summary>
        /// データのビットオフセットを取得または設定する。
        /// </summary>
        public int Offset { get; set; }

        /// <summary>
        /// 局面が一致するかどうかを判定するキーを取得する。
        /// </summary>
        /// <param name="pos">局面</param>
        /// <returns>キー</returns>
        public static Board256BitArray Key(Position pos) {
            // A fresh board starts with a cleared array, so the key depends only on pos.
            Board256 board = new Board256();
            board.Set(pos);
            return board.bitArray;
        }

        /// <summary>
        /// 局面を設定する。
        /// </summary>
        /// <param name="pos">局面</param>
        public void Set(Position pos) {
            // Clearing comes first because the bit setter can only turn bits on; without it, bits
            // left over from an earlier position would survive and corrupt the key.
            bitArray.Clear();
            var stream = new Board256BitStream(bitArray);
            // 手番(1bit)
            stream.Write(1, (pos.SideToMove == Color.Black) ? (uint)0 : (uint)1);
            int sq;
            // 先手玉の位置(2bit, 7bit)
            sq = (int)pos.BlackKingPos;
            // Square 81 means the king is not on the board; two zero bits mark that, and
            // GetPosition reads exactly those two bits as its presence test.
            if (sq == 81) { // 盤上にない場合
                stream.Write(2, 0);
            } else {
                // The low two bits hold sq / 32 + 1, which is 1 to 3 for squares 0 to 80 and so
                // never 0, and the upper five bits hold sq % 32; for sq = 40 the value is 8 * 4 +
                // 1 + 1 = 34, written as low bits 2 and then 8.
                stream.Write(7, (uint)((sq % 32) * 4 + (sq / 32) + 1));
            }

            // 後手玉の位置(2bit, 7bit)
            sq = (int)pos.WhiteKingPos;
            // Same layout as the Black king, written directly after it.
            if (sq == 81) { // 盤上にない場合
                stream.Write(2, 0);
            } else {
                stream.Write(7, (uint)((sq % 32) * 4 + (sq / 32) + 1));
            }

            // 盤上の駒 
            foreach (var piece in pos.Board) {
                // Kings are skipped because their squares are already stored above; GetPosition
                // likewise skips squares that already hold a king, which keeps both sides aligned.
                if (piece.TypeOf() != PieceType.King) {
                    // An empty square costs a single 0 bit, and every other piece code starts with
                    // a 1 bit and is 4, 6 or 8 bits long, so an opening position with many empty
                    // squares stays short.
                    var code = CodeFromPiece[(int)piece];
                    stream.Write(code.Bits, code.Code);
                }
            }

            // 先手駒台の駒
            for (int i = 1; i <= 7; i++) { // 歩、香、桂、銀、金、角、飛
                if (pos.BlackHand[i] != 0) {
                    var code = CodeFromPieceType[i];
                    for (int j = 0; j < pos.BlackHand[i]; j++) {
                        stream.Write(code.Bits, code.Code);
                        // Appending the colour flag at bit position code.Bits makes each hand
                        // entry one bit longer than its CodeFromPieceType entry; a black pawn (2,
                        // 2) becomes (2, 3), and a white pawn becomes 2 | 1 << 2 = 6 with 3 bits,
                        // matching HandPieceFromCode.
                        stream.Write(1, 0); // BWFlag
                    }
                }
            }

            // 後手駒台の駒
            for (int i = 1; i <= 7; i++) { // 歩、香、桂、銀、金、角、飛
                if (pos.WhiteHand[i] != 0) {
                    var code = CodeFromPieceType[i];
                    for (int j = 0; j < pos.WhiteHand[i]; j++) {
                        stream.Write(code.Bits, code.Code);
                        stream.Write(1, 1); // BWFlag
                    }
                }
            }
        }

        /// <summary>
        /// 局面の配置を 256Bit の配列で表した Borad クラスから局面を復元する。
        /// </summary>
        /// <returns>局面オブジェクト</returns>
        public Position GetPosition() {
            var pos = new Position();
            pos.BoardClear();
            var stream = new Board256BitStream(this.bitArray);
            // 手番
            uint value  = stream.Read(1);
            // Side to move is set only when the bit is 1; for a 0 bit it stays as the new Position
            // has it.
            if (value != 0) {
                pos.SideToMove = Color.White;
            }

            // 先手玉
            value = stream.Read(2);
            // Two zero bits mean no king; otherwise the five-bit remainder follows and the formula
            // in Set is undone: value 2 and then 8 give (2 - 1) * 32 + 8 = 40.
            if ((value & 0x3) != 0) {
                int sq = ((int)value - 1) * 32 + (int)stream.Read(5);
                pos.Board[sq] = Piece.BKing;
            }

            // 後手玉
            value = stream.Read(2);
            if ((value & 0x3) != 0) {
                int sq = ((int)value - 1) * 32 + (int)stream.Read(5);
                pos.Board[sq] = Piece.WKing;
            }

            // 盤上の駒
            HaffmanCode tmpcode = new HaffmanCode(0, 0);
            for (int sq = 0; sq < 81; sq++) {
                // Squares already holding a king had no code written for them, so they are skipped
                // to stay in step with the stream.
                if (pos.Board[sq] == Piece.NoPiece) {
                    tmpcode.Code = 0;
                    tmpcode.Bits = 0;
                    // Bits are added one at a time, least significant first, and the first pattern
                    // whose value and length are both in BoardPieceFromCode decides the square;
                    // reaching the end of the array stops the search and leaves the square empty.
                    while (stream.Offset < bitArray.Length) {
                        tmpcode.Code |= stream.Read(1) << tmpcode.Bits;
                        tmpcode.Bits++;
                        if (BoardPieceFromCode.ContainsKey(tmpcode)) {
                            pos.Board[sq] = BoardPieceFromCode[tmpcode];
                            break;
                        }
                    }
                }
            }

            // 駒台の駒
            HaffmanCode tmpcode2 = new HaffmanCode(0, 0);
            // Hand codes are read in one loop to the end of the array; each match adds one piece
            // to the hand of the colour given by its last bit and restarts the pattern. Trailing
            // zero bits never match, because every hand code is nonzero, so unused space is
            // ignored.
            while (stream.Offset < bitArray.Length) {
                tmpcode2.Code |= stream.Read(1) << tmpcode2.Bits;
                tmpcode2.Bits++;
                if (HandPieceFromCode.ContainsKey(tmpcode2)) {
                    var piece = HandPieceFromCode[tmpcode2];
                    int pt = (int)piece.TypeOf();
                    if (piece.ColorOf() == Color.Black) {
                        pos.BlackHand[pt]++;
                    } else {
                        pos.WhiteHand[pt]++;
                    }
                    tmpcode2.Code = 0;
                    tmpcode2.Bits = 0;
                }
            }

            // Called only once the board and both hands are completely filled.
            pos.InitializeSate();
            return pos;
        }

        /// <summary>
        /// Byte 配列に変換する。
        /// </summary>
        /// <returns>Byte 配列</returns>
        public byte[] ToArray() {
            // Returns the internal array itself, not a copy.
            return bitArray.ToArray();
        }

        /// <summary>
        /// ハッシュ・コードを求める。
        /// </summary>
        /// <returns>ハッシュ・コード</returns>
        public override int GetHashCode() {
            // Hashing and equality both go through the bit array, which compares bytes, so boards
            // packed from the same position are interchangeable as keys.
            return bitArray.GetHashCode();
        }

        /// <summary>
        /// オブジェクトの内容を比較する。
        /// </summary>
        /// <param name="obj">比較対象のオブジェクト</param>
        /// <returns>同一ならば true</returns>
        public override bool Equals(object obj) {
            return bitArray.Equals(((Board256)obj).bitArray);
        }

        /// <summary>
        /// 盤上の駒を表すハフマンコードから駒への辞書
        /// </summary>
        static readonly Dictionary<HaffmanCode, Piece> BoardPieceFromCode = new Dictionary<HaffmanCode, Piece>() {
                { new HaffmanCode(0,  1),   Piece.NoPiece },
                { new HaffmanCode(1,  4),   Piece.BPawn },
                { new HaffmanCode(3,  6),   Piece.BLance },
                { new HaffmanCode(7,  6),   Piece.BKnight },
                { new HaffmanCode(11, 6),   Piece.BSilver },
                { new HaffmanCode(15, 6),   Piece.BGold },
                { new HaffmanCode(31, 8),   Piece.BBishop },
                { new HaffmanCode(63, 8),   Piece.BRook },
                { new HaffmanCode(5,  4),   Piece.BProPawn },
                { new HaffmanCode(19, 6),   Piece.BProLance },
                { new HaffmanCode(23, 6),   Piece.BProKnight },
                { new HaffmanCode(27, 6),   Piece.BProSilver },
                { new HaffmanCode(95, 8),   Piece.BProBishop },
                { new HaffmanCode(127, 8),  Piece.BProRook },
                { new HaffmanCode(9,  4),   Piece.WPawn },
                { new HaffmanCode(35, 6),   Piece.WLance },
                { new HaffmanCode(39, 6),   Piece.WKnight },
                { new HaffmanCode(43, 6),   Piece.WSilver },
                { new HaffmanCode(47, 6),   Piece.WGold },
                { new HaffmanCode(159, 8),  Piece.WBishop },
                { new HaffmanCode(191, 8),  Piece.WRook },
                { new HaffmanCode(13, 4),   Piece.WProPawn },
                { new HaffmanCode(51, 6),   Piece.WProLance },
                { new HaffmanCode(55, 6),   Piece.WProKnight },
                { new HaffmanCode(59, 6),   Piece.WProSilver },
                { new HaffmanCode(223, 8),  Piece.WProBishop },
                { new HaffmanCode(255, 8),  Piece.WProRook },
            };

        /// <summary>
        /// 駒台の駒を表すハフマンコードから駒への辞書
        /// </summary>
        static readonly Dictionary<HaffmanCode, Piece> HandPieceFromCode = new Dictionary<HaffmanCode, Piece>() {
                { new HaffmanCode(2,  3),   Piece.BPawn },
                { new HaffmanCode(1,  5),   Piece.BLance },
                { new HaffmanCode(3,  5),   Piece.BKnight },
                { new HaffmanCode(5,  5),   Piece.BSilver },
                { new HaffmanCode(7,  5),   Piece.BGold },
                { new HaffmanCode(15, 7),   Piece.BBishop },
                { new HaffmanCode(31, 7),   Piece.BRook },

                { new HaffmanCode(6,  3),   Piece.WPawn },
                { new HaffmanCode(17, 5),   Piece.WLance },
                { new HaffmanCode(19, 5),   Piece.WKnight },
                { new HaffmanCode(21, 5),   Piece.WSilver },
                { new HaffmanCode(23, 5),   Piece.WGold },
                { new HaffmanCode(79, 7),   Piece.WBishop },
                { new HaffmanCode(95, 7),   Piece.WRook },
            };

        /// <summary>
        /// 駒種(駒台)からハフマン・コードへの変換テーブル
        /// </summary>
        static readonly HaffmanCode[] CodeFromPieceType = new HaffmanCode[] {
                new HaffmanCode(0,  0),     // 0        
                new HaffmanCode(2,  2),     // FU       
                new HaffmanCode(1,  4),     // KY       
                new HaffmanCode(3,  4),     // KE       
                new HaffmanCode(5,  4),     // GI       
                new HaffmanCode(7,  4),     // KI       
                new HaffmanCode(15, 6),     // KA       
                new HaffmanCode(31, 6),     // HI       
            };

        /// <summary>
        /// 駒(盤上)からハフマン・コードへの変換テーブル
        /// </summary>
        static readonly HaffmanCode[] CodeFromPiece = new HaffmanCode[] {
                new HaffmanCode(0,  1),     // NO_PIECE
                new HaffmanCode(1,  4),     // B_PAWN
                new HaffmanCode(3,  6),     // B_LANCE
                new HaffmanCode(7,  6),     // B_KNIGHT
                new HaffmanCode(11, 6),     // B_SILVER
                new HaffmanCode(15, 6),     // B_GOLD
                new HaffmanCode(31, 8),     // B_BISHOP
                new HaffmanCode(63, 8),     // B_ROOK
                new HaffmanCode(0,  0),     // B_KING
                new HaffmanCode(5,  4),     // B_PRO_PAWN
                new HaffmanCode(19, 6),     // B_PRO_LANCE
                new HaffmanCode(23, 6),     // B_PRO_KNIGHT
                new HaffmanCode(27, 6),     // B_PRO_SILVER
                new HaffmanCode(15, 6),     // 13
                new HaffmanCode(95, 8),     // B_HORSE
                new HaffmanCode(127, 8),    // B_DRAGON
                new HaffmanCode(0,  0),     // 16 W_
                new HaffmanCode(9,  4),     // W_PAWN
                new HaffmanCode(35, 6),     // W_LANCE
                new HaffmanCode(39, 6),     // W_KNIGHT
                new HaffmanCode(43, 6),     // W_SILVER
                new HaffmanCode(47, 6),     // W_GOLD
                new HaffmanCode(159, 8),    // W_BISHOP
                new HaffmanCode(191, 8),    // W_ROOK
                new HaffmanCode(0,  0),     // W_KING
                new HaffmanCode(13, 4),     // W_PRO_PAWN
                new HaffmanCode(51, 6),     // W_PRO_LANCE
                new HaffmanCode(55, 6),     // W_PRO_KNIGHT
                new HaffmanCode(59, 6),     // W_PRO_SILVER
                new HaffmanCode(47, 6),     // 29
                new HaffmanCode(223, 8),    // W_HORSE
                new HaffmanCode(255, 8),    // W_DRAGON
            };
    }
}
