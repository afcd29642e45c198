using System;

namespace ShogiExplorer.Data.Database
{
    /// <summary>
    /// ファイル情報
    /// </summary>
    public class FileInfo
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="filename">ファイル名</param>
        /// <param name="date">更新日付</param>
        public FileInfo(string filename, DateTime date)
        {
            // File name together with its last write time, used by the enumeration methods.
            this.Filename = filename;
            this.Date = date;
        }

        /// <summary>
        /// ファイル名
        /// </summary>
        public string Filename { get; set; }

        /// <summary>
        /// 更新日付
        /// </summary>
        public DateTime Date { get; set; }
    }
}
