using SQLite;

namespace ShogiExplorer.Data.Database
{
    /// <summary>
    /// Notationテーブルとタグデータテーブルを結ぶ表
    /// </summary>
    public class TagMap
    {
        /// <summary>
        /// Id
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// 棋譜ID
        /// </summary>
        [Indexed]
        public int NotationId { get; set; }

        /// <summary>
        /// プレイヤーID
        /// </summary>
        public int PlayerId { get; set; }

        /// <summary>
        /// タグID
        /// </summary>
        public int TagId { get; set; }
    }
}
