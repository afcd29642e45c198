using SQLite;

namespace ShogiExplorer.Data.Database
{
    /// <summary>
    /// 局面テーブルと棋譜テーブルを結ぶテーブル
    /// </summary>
    public class NotationFromPosition
    {
        /// <summary>
        /// PositionテーブルのID
        /// </summary>
        [Indexed]
        public int PositionId { get; set; }

        /// <summary>
        /// NotationテーブルのID
        /// </summary>
        [Indexed("NotationNumerId", 1, Unique = true)]
        public int NotationId { get; set; }

        /// <summary>
        /// 手数
        /// </summary>
        [Indexed("NotationNumerId", 2, Unique = true)]
        public int Number { get; set; }
    }
}
