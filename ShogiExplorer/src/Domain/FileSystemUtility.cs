using System.Text.RegularExpressions;

namespace ShogiExplorer.Domain
{
    public static class FileSystemUtility
    {
        /// <summary>
        /// ワイルドカードの文字列を正規表現に置き換える
        /// </summary>
        /// <example>
        /// 図書*123.kif       => 図書.*123\.kif
        /// 図書?.kif          => 図書.\.kif
        /// </example>
        /// <param name="exts">ワイルドカードパターンの文字列</param>
        /// <returns>正規表現の文字列</returns>
        public static string ConvertRegexPattern(string exts)
        {
            // The pattern is escaped first so only the wildcard characters become regex. ';'
            // separates alternatives, e.g. "*.kif;*.csa" becomes "(.*\.kif|.*\.csa)$". Matching is
            // case-sensitive.
            return "(" + Regex.Escape(exts).Replace(@"\*", ".*").Replace(@"\?", ".").Replace(";", "|") + ")$";
        }
    }
}
