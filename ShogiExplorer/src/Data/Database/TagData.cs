/*
 * Maps a tag row holding its text and kind. The kind is stored as an int column and exposed as
 * TagType through a property that reads and writes that same value.
 */
using ShogiExplorer.Domain;
using System;
using SQLite;

namespace ShogiExplorer.Data.Database
{
    /// <summary>
    /// タグデータ
    /// </summary>
    public class TagData:ITagData
    {
        /// <summary>
        /// タグID
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// 記述テキスト
        /// </summary>
        [Indexed]
        public string Text { get; set; }

        /// <summary>
        /// 種類
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// 種類
        /// </summary>
        [Ignore]
        public TagType TagType
        {
            get
            {
                // [Ignore] keeps this view out of the table, so only Type is persisted.
                return (TagType)(this.Type);
            }

            set
            {
                this.Type = (int)value;
            }
        }
    }
}
