/*
 * Describes one castle pattern: serialized fields for name, group, priority, turn and SFEN, plus
 * matching data derived at run time. Assigning Turn always recomputes Side, and SetPiecePos turns
 * a position into a list of occupied squares headed by the king, which IsMatch then checks against
 * another position. Items compare equal by name, group, priority, side and SFEN, and hash by SFEN
 * alone.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace Classify {
    /// <summary>
    /// 囲いの項目
    /// </summary>
    [ProtoContract]
    public class CastleItem {
        /// <summary>
        /// Stays null until SetPiecePos runs; IsMatch treats that as no match.
        /// </summary>
        List<PiecePos> piecePosTable;
        CastleDataTurn turn;
        Color side = Color.NoColor;

        public CastleItem() {
        }

        /// <summary>
        /// コピー・コンストラクタ。
        /// </summary>
        /// <param name="item">囲い項目</param>
        public CastleItem(CastleItem item) {
            // The turn field, No and the piece table are not copied; callers set Turn afterwards,
            // which also sets Side.
            Name = item.Name;
            Group = item.Group;
            Priority = item.Priority;
            Sfen = item.Sfen;
            All = item.All;
            side = item.side;
            KingPos = item.KingPos;
            Number = item.Number;
        }

        /// <summary>
        /// 囲い名。
        /// </summary>
        [ProtoMember(1)]
        public string Name { get; set; }

        /// <summary>
        /// 囲いグループ名。
        /// </summary>
        [ProtoMember(2)]
        public string Group { get; set; }

        /// <summary>
        /// 囲い名正規化用の優先順位。
        /// </summary>
        [ProtoMember(3)]
        public int Priority { get; set; }

        /// <summary>
        /// マッチ手番。
        /// </summary>
        [ProtoMember(4)]
        [XmlElement("T")]
        [DefaultValue(CastleDataTurn.Both)]
        public CastleDataTurn Turn {
            get {
                return turn;
            }

            set {
                // Side is computed as (Turn + 2) % 3 on the enum values, so it follows every
                // assignment, whether made by code or by a serializer.
                side = (Color)(((int)value + 2) % 3);
                turn = value;
            }
        }

        /// <summary>
        /// 局面を表す SFEN 文字列。
        /// </summary>
        [ProtoMember(5)]
        public string Sfen { get; set; }

        /// <summary>
        /// 囲いの手番。
        /// </summary>
        internal Color Side {
            get {
                return side;
            }

            private set {
                side = value;
            }
        }

        /// <summary>
        /// ファイル上の囲い番号。
        /// </summary>
        internal int No { get; set; }

        /// <summary>
        /// 全局面の完全一致かどうかを表すフラグ。
        /// true なら全局面の要素完全一致、false なら一部駒の一致で比較する。
        /// </summary>
        internal bool All { get; set; }

        /// <summary>
        /// 玉の位置。全局面の完全一致かどうかを表すフラグが false の時だけ有効。
        /// </summary>
        internal Square KingPos { get; set; }

        /// <summary>
        /// 手数。
        /// </summary>
        internal int Number { get; set; }

        /// <summary>
        /// 王以外の駒の配置の一致判定用の情報。
        /// </summary>
        internal List<PiecePos> PiecePositionTable {
            get {
                return piecePosTable;
            }
        }

        /// <summary>
        /// オブジェクトの内容を比較する。
        /// </summary>
        /// <param name="obj">比較対象のオブジェクト</param>
        /// <returns>同一ならば true</returns>
        public override bool Equals(object obj) {
            return Equals((CastleItem)obj);
        }

        public override int GetHashCode() {
            // Hashing by SFEN alone agrees with Equals, which also requires equal SFEN strings.
            return Sfen.GetHashCode();
        }

        /// <summary>
        /// オブジェクトの内容を比較する。
        /// </summary>
        /// <param name="item">比較対象のオブジェクト</param>
        /// <returns>同一ならば true</returns>
        public bool Equals(CastleItem item) {
            return Name == item.Name &&
                   Group == item.Group &&
                   Priority == item.Priority &&
                   Side == item.Side &&
                   Sfen == item.Sfen;
        }

        /// <summary>
        /// 文字列に変換する。
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString() {
            return $"N={Name}: G={Group}: Pri={Priority}: Side={Side}: Sfen={Sfen}";
        }

        /// <summary>
        /// 部分比較用の局面を指定して情報を更新する。
        /// </summary>
        /// <param name="pos">局面</param>
        internal void SetPiecePos(Position pos) {
            piecePosTable = new List<PiecePos>();

            // 玉の位置
            if (Side == Color.Black) {
                // Any side other than Black, NoColor included, takes the White king.
                KingPos = pos.BlackKingPos;
            } else {
                KingPos = pos.WhiteKingPos;
            }

            // The king square is always recorded first, whatever piece is on it.
            piecePosTable.Add(new PiecePos(KingPos, pos.Board[(int)KingPos]));

            // 玉以外
            for (var i = Square.SQ_91; i < Square.Nb; i++) {
                // Only occupied squares are recorded, so empty squares in the pattern place no
                // condition on the position being tested.
                if (i != KingPos) {
                    if (pos.Board[(int)i] != Piece.NoPiece) {
                        piecePosTable.Add(new PiecePos(i, pos.Board[(int)i]));
                    }
                }
            }

            Number = pos.Number;
            // 初期配置の時は、最大値に設定する。
            if (Number == 0) {
                Number = int.MaxValue;
            }
        }

        /// <summary>
        /// 局面と一部駒の情報と比較して照合する。
        /// </summary>
        /// <param name="pos">局面</param>
        internal bool IsMatch(Position pos) {
            if (piecePosTable == null) {
                // 情報がない場合は一致しない
                return false;
            } else {
                bool matched = true;
                foreach (var data in PiecePositionTable) {
                    // The first differing square ends the check with false.
                    if (pos.Board[(int)data.Sq] != data.Piece) {
                        matched = false;
                        break;
                    }
                }

                return matched;
            }
        }
    }
}
