/*
 * Converts raw kifu header values into the forms stored in the database: a date, a result label
 * and a normalised player name. StripName applies its steps in a fixed order, each working on the
 * previous output, and IsKanji decides whether a space between two parts of a name is removed.
 */
using ShogiLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace ShogiExplorer.Data.Database
{
    public static class KifubaseUtil
    {
        /// <summary>
        /// 文字列から時間データ
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static DateTime DateTimeFromStr(string str)
        {
            var d = new DateTime();
            if (!string.IsNullOrEmpty(str))
            {
                // On null, empty or unparsable text the result is default(DateTime), that is
                // DateTime.MinValue.
                DateTime.TryParse(str, out d);
            }

            return d;
        }

        /// <summary>
        /// 勝者の文字列
        /// </summary>
        /// <param name="notation"></param>
        /// <returns></returns>
        public static string Result(SNotation notation)
        {
            var result = string.Empty;
            // Results for which IsResult is false give an empty string.
            if (notation.Result.IsResult())
            {
                switch (notation.Result)
                {
                    case MoveType.TimeUp:
                        result = $"時間切れ";
                        break;
                    case MoveType.IllegalAction:
                    case MoveType.IllegalMove:
                        result = $"反則";
                        break;
                    default:
                        result = Kifu.StrFromMovetype(notation.Result);
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// プレイヤー名から括弧書き・段位・タイトルを除いて返す
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string StripName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return string.Empty;
            }

            // Removes text from the first '(' through a ')' that ends the string, e.g. "山田(七段)"
            // becomes "山田".
            name = Regex.Replace(name, @"\(.*\)$", string.Empty);
            string[] titles = new string[] { "名人", "竜王", "王将", "王座", "王位", "棋聖", "棋王", "叡王","アマ" };
            name = name.TrimStart(' ', '　');
            name = name.TrimEnd(' ', '　');
            // Only one rank suffix is removed: a single digit or kanji numeral followed by 段, e.g.
            // "山田 太郎 七段" becomes "山田 太郎 ".
            if (name.EndsWith("段"))
            {
                var m = @"[0-9一-十１-９]段$";
                name = Regex.Replace(name, m, string.Empty);
            }

            // タイトル名を削除する
            foreach (var t in titles)
            {
                // At most one title is removed: the first in array order that ends the name.
                if (name.EndsWith(t))
                {
                    name = name.Remove(name.Length - t.Length);
                    break;
                }
            }

            name = name.TrimEnd(' ', '　');
            // Only the first run of spaces is examined; when there is no match, Index is 0 and the
            // check below fails.
            var match = Regex.Match(name, @"[ 　]+");
            // The run is removed only when it sits between two kanji, so "山田 太郎" becomes "山田太郎",
            // while a space next to kana or Latin letters is kept.
            if (match.Index > 0 &&
                IsKanji(name[match.Index - 1]) &&
                name.Length > match.Index + match.Length &&
                IsKanji(name[match.Index + match.Length]))
            {
                name = name.Remove(match.Index, match.Length);
            }

            return name;
        }

        /// <summary>
        /// 漢字判定
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public static bool IsKanji(char c)
        {
            // Three Unicode ideograph ranges count as kanji; kana, Latin letters and spaces return
            // false.
            if (c >= 0x4E00 && c <= 0x9FCF)
            {
                return true;
            }

            if (c >= 0xF900 && c <= 0xFAFF)
            {
                return true;
            }

            if (c >= 0x3400 && c <= 0x4DBF)
            {
                return true;
            }

            return false;
        }
    }
}
