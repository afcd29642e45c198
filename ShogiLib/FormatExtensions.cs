/*
 * Converts between Handicap values and their KIF handicap names, and supplies a fixed label for
 * the start entry of a move list and plain integer text for evaluation values. Both directions of
 * the handicap mapping use one name table indexed by the enum's integer value.
 */
using System;

namespace ShogiLib
{
    public static class MoveStyleExtensions
    {
        /// <summary>
        /// 棋譜リストの開始局面の文字列
        /// </summary>
        public static string InitialPosition(this MoveStyle moveStyle)
        {
            return "開始局面";
        }

        /// <summary>
        /// 評価値の文字列
        /// </summary>
        public static string ToEvalString(this int value, MoveStyle moveStyle)
        {
            return value.ToString();
        }
    }

    public static class HandicapExtensions
    {
        /// <summary>
        /// 手合割の名前 (Handicapの順)
        /// </summary>
        private static readonly string[] Names = { "平手", "香落ち", "右香落ち", "角落ち", "飛車落ち", "飛香落ち", "二枚落ち", "三枚落ち", "四枚落ち", "五枚落ち", "左五枚落ち", "六枚落ち", "八枚落ち", "十枚落ち", "その他" };

        /// <summary>
        /// KIFの手合割の文字列。平手と範囲外(検索条件の「All」= -1)は""
        /// </summary>
        public static string ToKifuString(this Handicap handicap)
        {
            // Values at or below HIRATE (such as the -1 used as "All" in search conditions) and
            // values past OTHER give an empty string, so only in-range non-even handicaps index
            // Names; for example index 3 yields "角落ち".
            return handicap <= Handicap.HIRATE || handicap > Handicap.OTHER ? string.Empty : Names[(int)handicap];
        }

        /// <summary>
        /// KIFに書く手合割の名前
        /// </summary>
        internal static string ToName(this Handicap handicap)
        {
            // Unlike ToKifuString there is no range check, so the caller must pass a value from 0
            // to 14, and HIRATE gives "平手" rather than an empty string.
            return Names[(int)handicap];
        }

        /// <summary>
        /// KIFの手合割の文字列から (不明ならその他)
        /// </summary>
        internal static Handicap FromKifuString(string str)
        {
            int i = Array.IndexOf(Names, str);
            // An empty string means 平手, a known name maps back to its array index, and any other
            // text becomes OTHER; for example "二枚落ち" is found at index 6.
            return str.Length == 0 ? Handicap.HIRATE : i >= 0 ? (Handicap)i : Handicap.OTHER;
        }
    }
}
