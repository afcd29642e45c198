using SQLite;

namespace ShogiExplorer.Data.Database
{
    /// <summary>
    /// 定跡データ
    /// </summary>
    public class Opening
    {
        /// <summary>
        /// 定跡ID
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// 定跡テキスト
        /// </summary>
        [Indexed]
        public string Text { get; set; }
    }
}
