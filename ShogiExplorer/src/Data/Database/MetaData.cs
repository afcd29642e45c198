using SQLite;
using System;

namespace ShogiExplorer.Data.Database
{
    /// <summary>
    /// メタデータ
    /// </summary>
    public class MetaData
    {
        /// <summary>
        /// MetaデータのId
        /// </summary>
        public const int MetaId = 1;

        /// <summary>
        /// ID プライマリキー
        /// </summary>
        [PrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// データベースのバージョン
        /// </summary>
        public int Version { get; set; }

        /// <summary>
        /// 説明文
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 特殊フラグ
        /// </summary>
        public int Flags { get; set; }

        /// <summary>
        /// フラグの判定
        /// </summary>
        /// <param name="flag"></param>
        /// <returns></returns>
        public bool HasFlags(NotationDBFlags flag)
        {
            // True when any bit of the given flag is set in Flags.
            return (Flags & (int)flag) != 0;
        }
    }
}
