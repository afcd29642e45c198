using ShogiExplorer.Domain;
using SQLite;

namespace ShogiExplorer.Data.Database
{
    /// <summary>
    /// プレイヤデータ
    /// </summary>
    public class Player:IPlayerData
    {
        /// <summary>
        /// プレイヤー不明
        /// </summary>
        public const int InvalidPlayerID = -1;

        /// <summary>
        /// ID
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// プレイヤ名
        /// </summary>
        [Indexed]
        public string Name { get; set; }
    }
}
