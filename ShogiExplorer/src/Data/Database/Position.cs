using SQLite;

namespace ShogiExplorer.Data.Database
{
    /// <summary>
    /// Positionテーブルは局面
    /// </summary>
    public class Position
    {
        /// <summary>
        /// Id
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// 局面キー
        /// </summary>
        [Indexed]
        public long PositionKey { get; set; }

        /// <summary>
        /// 盤面
        /// </summary>
        public byte[] pos { get; set; }

        /// <summary>
        /// 符号
        /// </summary>
        public byte[] Moves { get; set; }
    }
}
