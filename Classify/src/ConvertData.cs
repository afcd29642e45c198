/*
 * Converts CSV tables into the serialized files used elsewhere. ConvertStrategy reads strategy
 * lines, creates one OpeningGroup per distinct group name in order of first appearance, adds each
 * line to its group with priority, turn type, SFEN and function, and then saves the result.
 * ConvertCaltle reads a castle CSV without splitting both-side entries and writes it as XML.
 */
using System;
using System.Collections.Generic;

namespace Classify {
    /// <summary>
    /// オープニングデータを変換する静的クラス。
    /// </summary>
    static class ConvertData {
        /// <summary>
        /// 手番を問わないことを表す値。
        /// </summary>
        public const int GeneralColor = -1;

        /// <summary>
        /// オープニングの戦型ファイルを変換する。
        /// </summary>
        /// <param name="csvfile">戦型が登録されている csv ファイル</param>
        /// <param name="xmlfile">xml 形式で登録する戦型ファイル</param>
        public static void ConvertStrategy(string csvfile, string xmlfile) {
            var op = new OpeningData();
            var groupTable = new Dictionary<string, OpeningGroup>();

            using (var reader = new System.IO.StreamReader(csvfile)) {
                string line;
                while ((line = reader.ReadLine()) != null) {
                    if (!line.StartsWith("#")) {
                        var item = new StrategyItem();
                        string[] csvitems = line.Split(',');
                        // Lines need at least four fields: with four or five they are name, group,
                        // priority, SFEN and an optional function; with six or more they are name,
                        // group, match group, priority, side, SFEN and an optional function, which
                        // is why the indexes shift below.
                        if (csvitems.Length >= 4) {
                            item.Name = csvitems[0];
                            item.Group = csvitems[1];
                            item.MatchGroup = 0;
                            item.Side = GeneralColor;
                            var fonction = OpeningItemFonction.None;
                            int indexPriority = 2;
                            int indexSfen = 3;
                            int indexFonction = 4;
                            if (csvitems.Length >= 6) {
                                item.MatchGroup = (int)StrategyGroup.Parse(csvitems[2]).Type;
                                indexPriority++;
                                indexSfen += 2;
                                indexFonction += 2;
                                // Unrecognised side text means both sides, NoColor, while General,
                                // G or an empty field means side-independent.
                                if (csvitems[4] == "先手" || csvitems[4] == "Black" || csvitems[4] == "▲") {
                                    item.Side = (int)Color.Black;
                                } else if (csvitems[4] == "後手" || csvitems[4] == "White" || csvitems[4] == "△") {
                                    item.Side = (int)Color.White;
                                } else if (csvitems[4] == "General" || csvitems[4] == "G" || csvitems[4] == string.Empty) {
                                    item.Side = GeneralColor;
                                } else {
                                    item.Side = (int)Color.NoColor;
                                }
                            }

                            int pri;
                            // A priority that is not an integer leaves the item's priority
                            // unchanged.
                            if (int.TryParse(csvitems[indexPriority], out pri)) {
                                item.Priority = pri;
                            }

                            OpeningItemFonction func;
                            if (indexFonction < csvitems.Length) {
                                // Enum.TryParse here is case-sensitive and also accepts numeric
                                // text; an unparsable or missing value keeps None.
                                if (Enum.TryParse(csvitems[indexFonction], out func)) {
                                    fonction = func;
                                }
                            }

                            var sfen = csvitems[indexSfen];
                            if (!sfen.StartsWith("sfen")) {
                                sfen = "sub " + sfen;
                            }

                            OpeningGroup group;
                            if (!groupTable.TryGetValue(item.Group, out group)) {
                                group = op.GroupAdd(item.Group);
                                // The General tag depends only on the first line seen for a group;
                                // later lines of that group do not change it.
                                if (item.Side == GeneralColor) {
                                    group.TagType = OpeningTagType.General;
                                }

                                groupTable.Add(item.Group, group);
                            }

                            // Side-independent lines keep the turn type None, and NoColor lines
                            // become Both.
                            OpeingItemTurnType turnType = OpeingItemTurnType.None;
                            switch (item.Side) {
                            case (int)Color.Black:
                                turnType = OpeingItemTurnType.Black;
                                break;
                            case (int)Color.White:
                                turnType = OpeingItemTurnType.White;
                                break;
                            case (int)Color.NoColor:
                                turnType = OpeingItemTurnType.Both;
                                break;
                            default:
                                break;
                            }

                            group.AddItem(item.Name, item.Priority, turnType, sfen, fonction);
                        }
                    }
                }
            }

            op.Save(xmlfile);
        }

        /// <summary>
        /// 囲いのテーブルを変換する。
        /// </summary>
        /// <param name="infilename">変換前ファイル</param>
        /// <param name="outfilename">変換後ファイル</param>
        public static void ConvertCaltle(string infilename, string outfilename) {
            var castle = new CastleData();
            // Passing false keeps both-side entries as single items; CastleData.UpdateItem splits
            // them later, when the tables are built.
            castle.LoadCSV(infilename, false);
            castle.SaveXML(outfilename);
        }
    }
}
