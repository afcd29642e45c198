/*
 * Holds a list of castle patterns, loads it from CSV, XML or protocol buffers, and builds two
 * lookup tables from it. After loading, UpdateData, or MargeData for further items, must run,
 * because the tables and the item fields they rely on, such as All, KingPos and the piece table,
 * are not serialized and are filled only by UpdateItem. Items with both kings on the board go into
 * allTable, keyed by the packed Board256 bits of the whole position; the others go into subTable,
 * grouped by side and king square for partial matching. Entries for both sides are stored twice,
 * once as given and once with the position reversed as White.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ProtoBuf;


namespace Classify {
    /// <summary>
    /// 囲いのテーブルを管理するクラス。
    /// </summary>
    [ProtoContract]
    [XmlRoot("Castle")]
    public class CastleData {
        /// <summary>
        /// ファイルをシリアライズしたオブジェクトを取得する。
        /// </summary>
        /// <param name="filename">読み込むファイル</param>
        /// <returns>クラスのオブジェクト</returns>
        public static CastleData Load(string filename) {
            CastleData cd;
            // 拡張子を調べて xml ファイルかどうかを判定
            string ext = System.IO.Path.GetExtension(filename);
            // The comparison is case-sensitive and includes the dot, so only a lowercase .xml name
            // is read as XML; any other name, whatever its extension, is read as protocol buffers.
            if (ext == ".xml") {
                // XML を読み込み
                var serializer = new XmlSerializer(typeof(CastleData));
                using (var stream = new System.IO.FileStream(filename, System.IO.FileMode.Open,
                                                              System.IO.FileAccess.Read)) {
                    cd = (CastleData)serializer.Deserialize(stream);
                }
            } else {
                // Protocol Buffer Format を読み込み
                using (var stream = new System.IO.FileStream(filename, System.IO.FileMode.Open,
                                                              System.IO.FileAccess.Read)) {
                    cd = ProtoBuf.Serializer.Deserialize<CastleData>(stream);
                }
            }

            return cd;
        }

        /// <summary>
        /// CSV ファイルから囲いのテーブルを読み込む。
        /// </summary>
        /// <param name="filename">読み込むファイル</param>
        /// <param name="duplicateTurn">先後両方の囲いを先手と後手の項目に分けるなら true</param>
        public void LoadCSV(string filename, bool duplicateTurn = true) {
            using (var reader = new System.IO.StreamReader(filename)) {
                string line;
                while ((line = reader.ReadLine()) != null) {
                    // Lines starting with # are comments, and lines with fewer than five fields
                    // are skipped; the fields are name, group, priority, turn and SFEN, in that
                    // order.
                    if (!line.StartsWith("#")) {
                        var item = new CastleItem();
                        string[] csvitems = line.Split(',');
                        if (csvitems.Length >= 5) {
                            item.Name = csvitems[0];
                            item.Group = csvitems[1];
                            int pri;
                            // A priority that is not an integer leaves Priority at 0.
                            if (int.TryParse(csvitems[2], out pri)) {
                                item.Priority = pri;
                            }

                            // Any text other than the three Black or the three White spellings, an
                            // empty field included, means both sides.
                            if (csvitems[3] == "先手" || csvitems[3] == "Black" || csvitems[3] == "▲") {
                                item.Turn = CastleDataTurn.Black;
                            } else if (csvitems[3] == "後手" || csvitems[3] == "White" || csvitems[3] == "△") {
                                item.Turn = CastleDataTurn.White;
                            } else {
                                item.Turn = CastleDataTurn.Both;
                            }

                            var pos = new Position();
                            UsiNotation.LoadPosition(pos, csvitems[4]);
                            item.Sfen = csvitems[4];
                            // Full-position matching is chosen only when both kings are present;
                            // Square.Nb marks a missing king.
                            if (pos.BlackKingPos != Square.Nb && pos.WhiteKingPos != Square.Nb) {
                                item.All = true;
                            }

                            // Assigning Turn above also set Side, so this test sees the side
                            // derived from the turn just parsed.
                            if (duplicateTurn && item.Side == Color.NoColor) {
                                // 先後両方の囲いは、先手と後手の項目に分ける。
                                item.Turn = CastleDataTurn.Black;
                                CastleItems.Add(item);
                                var dupItem = new CastleItem(item);
                                pos.Reverse();
                                dupItem.Turn = CastleDataTurn.White;
                                dupItem.Sfen = UsiNotation.PositionToString(pos, pos.Number);
                                CastleItems.Add(dupItem);
                            } else {
                                CastleItems.Add(item);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// シリアライズしたデータを保存する。
        /// </summary>
        /// <param name="filename">保存するファイル</param>
        public void Save(string filename) {
            // FileMode.Create overwrites any existing file.
            using (var stream = new System.IO.FileStream(filename, System.IO.FileMode.Create)) {
                ProtoBuf.Serializer.Serialize(stream, this);
            }
        }

        /// <summary>
        /// XML ファイルとして保存する。
        /// </summary>
        /// <param name="filename">保存するファイル</param>
        public void SaveXML(string filename) {
            var serializer = new XmlSerializer(typeof(CastleData));
            using (System.IO.FileStream stream = new System.IO.FileStream(filename, System.IO.FileMode.Create)) {
                serializer.Serialize(stream, this);
            }
        }

        /// <summary>
        /// 局面のキーを指定して囲いのテーブルを参照し、項目を取得する。
        /// </summary>
        /// <param name="array">局面のキー</param>
        /// <returns>一致した項目</returns>
        internal CastleItem GetAllData(Board256BitArray array) {
            CastleItem item = null;
            // Returns null when the packed position is not in the table, which is also the case
            // before UpdateData or MargeData has run.
            allTable.TryGetValue(array, out item);
            return item;
        }

        /// <summary>
        /// 部分照合用の項目を取得する。
        /// </summary>
        internal List<CastleItem> GetSubData(ColorKingPos key) {
            List<CastleItem> matched;
            // Returns null, not an empty list, when no item has this side and king square.
            subTable.TryGetValue(key, out matched);
            return matched;
        }

        /// <summary>
        /// データを更新する。
        /// </summary>
        internal void UpdateData() {
            // Both tables are cleared, so after this they reflect only the current list.
            allTable.Clear();
            subTable.Clear();
            var pos = new Position();
            // The bound is fixed before the loop so that copies appended during it are not
            // processed again; UpdateItem has already put them in the tables. With three items
            // where the second is for both sides, the items get No 0, 1 and 2 and the copy gets No
            // 3.
            int fixCount = CastleItems.Count;
            int number = fixCount;
            for (int i = 0; i < fixCount; i++) {
                var item = CastleItems[i];
                item.No = i;
                var add = UpdateItem(item);
                if (add != null) {
                    add.No = number;
                    number++;
                    CastleItems.Add(add);
                }
            }
        }

        /// <summary>
        /// ユーザデータをマージする。
        /// </summary>
        /// <param name="data">ユーザデータ</param>
        internal void MargeData(CastleData data) {
            // Unlike UpdateData the tables are not cleared, so the merged items are added to
            // whatever they already hold; each merged item gets the next No, directly followed by
            // its copy if one is made.
            int number = CastleItems.Count;
            foreach (var item in data.CastleItems) {
                item.No = number;
                number++;
                CastleItems.Add(item);
                var add = UpdateItem(item);
                if (add != null) {
                    add.No = number;
                    number++;
                    CastleItems.Add(add);
                }
            }
        }

        /// <summary>
        /// 局面を更新する。
        /// </summary>
        /// <param name="item">囲い</param>
        CastleItem UpdateItem(CastleItem item) {
            var pos = new Position();
            UsiNotation.LoadPosition(pos, item.Sfen);
            // Side is read before the Turn default below, because assigning Turn rewrites Side,
            // and the original value decides whether a reversed copy is made.
            var side = item.Side;

            // 手番のデフォルト値
            if (item.Turn == CastleDataTurn.Both) {
                item.Turn = CastleDataTurn.Black;
            }

            // 玉の位置で全体照合に使うかを判断する。
            if (pos.BlackKingPos != Square.Nb && pos.WhiteKingPos != Square.Nb) {
                item.All = true;
            }

            CastleItem dupItem;
            if (item.All) {
                // 全体照合
                var board256 = new Board256();
                board256.Set(pos);
                item.Number = pos.Number;
                // Dictionary.Add throws an ArgumentException when two items pack to the same
                // position.
                allTable.Add(board256.BitArray, item);
            } else {
                // 部分照合
                item.SetPiecePos(pos);
                AddSubTable(item);
            }

            // 先後両方の囲いは、もう一個囲いの情報を作る。
            dupItem = null;
            if (side == Color.NoColor) { // 先後両方
                // The copy is taken after All, KingPos and Number are set, since the copy
                // constructor carries them over; its piece table is not copied, so SetPiecePos
                // runs again on the reversed position.
                dupItem = new CastleItem(item);
                pos.Reverse(); // 局面を反転する。
                dupItem.Turn = CastleDataTurn.White;
                dupItem.Sfen = UsiNotation.PositionToString(pos, pos.Number);
                if (item.All) {
                    // 全体照合
                    var board256 = new Board256();
                    board256.Set(pos);
                    allTable.Add(board256.BitArray, dupItem);
                } else {
                    // 部分照合
                    dupItem.SetPiecePos(pos);
                    AddSubTable(dupItem);
                }
            }

            // The copy is returned so the caller can append it to CastleItems with its own number;
            // null means no copy was made.
            return dupItem;
        }

        /// <summary>
        /// サブテーブルに項目を追加する。
        /// </summary>
        /// <param name="item">囲い項目</param>
        void AddSubTable(CastleItem item) {
            // Items are grouped by side and king square, and each group keeps the order in which
            // items were added.
            var key = new ColorKingPos() { Color = item.Side, KingPos = item.KingPos };
            List<CastleItem> items;
            if (subTable.TryGetValue(key, out items)) {
                items.Add(item);
            } else {
                items = new List<CastleItem>();
                items.Add(item);
                subTable.Add(key, items);
            }
        }

        /// <summary>
        /// Keyed by Board256BitArray, whose Equals and GetHashCode compare bytes, so a freshly
        /// packed position finds an equal stored one.
        /// </summary>
        Dictionary<Board256BitArray, CastleItem> allTable = new Dictionary<Board256BitArray, CastleItem>();
        Dictionary<ColorKingPos, List<CastleItem>> subTable = new Dictionary<ColorKingPos, List<CastleItem>>();

        /// <summary>
        /// 囲いのテーブル。
        /// </summary>
        [ProtoMember(1)]
        [XmlArray("Items")]
        [XmlArrayItem("Item")]
        public List<CastleItem> CastleItems { get; } = new List<CastleItem>();
    }
}
