/*
 * Holds the extension lists that identify kifu files and kifu database files. From the kifu list
 * it derives a regular expression and a plain array, which is .kif, .kifu, .ki2, .ki2u and .csa
 * after the asterisks are removed.
 */
using System;

namespace ShogiExplorer.Domain
{
    public static class KifuBaseExts
    {
        /// <summary>
        /// 棋譜ファイルの拡張子
        /// </summary>
        public const string KifuExts = "*.kif;*.kifu;*.ki2;*.ki2u;*.csa";

        /// <summary>
        /// 棋譜データベースファイルの拡張子
        /// </summary>
        public const string DBExts = "*.zip;*.kdb";

        /// <summary>
        /// 棋譜ファイルを識別できるパターン
        /// </summary>
        public static string KifuPattern
        {
            // Rebuilt on each read. The kifu list becomes
            // (.*\.kif|.*\.kifu|.*\.ki2|.*\.ki2u|.*\.csa)$, which matches names ending in any
            // listed extension.
            get { return FileSystemUtility.ConvertRegexPattern(KifuExts); }
        }

        /// <summary>
        /// 棋譜ファイルの拡張子のリスト
        /// </summary>
        public static string[] KifuExtArray = KifuBaseExts.KifuExts.Replace("*", string.Empty).Split(';');
    }
}
