using System;

namespace ShogiExplorer.Data.Database
{
    /// <summary>
    /// 棋譜とタグを結ぶ表のデータベースから作られる拡張データ
    /// </summary>
    public class TagMap2:TagMap
    {
        /// <summary>
        /// タグテキスト
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// タグの種類
        /// </summary>
        public int Type { get; set; }
    }
}
