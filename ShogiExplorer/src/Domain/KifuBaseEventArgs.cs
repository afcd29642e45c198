/*
 * Event data for file manager progress notifications: a Progress value, the rows processed (Now)
 * and the row count of the target database (Total). Any value a constructor does not take stays
 * zero.
 */
using System;

namespace ShogiExplorer.Domain
{
    /// <summary>
    /// ファイルマネージャーのイベント処理の引数　基本
    /// </summary>
    public class KifuBaseEventArgs : EventArgs
    {
        public KifuBaseEventArgs() { }

        public KifuBaseEventArgs(int progress)
        {
            this.Progress = progress;
        }

        public KifuBaseEventArgs(int progress, int now, int total)
        {
            Progress = progress;
            Now = now;
            Total = total;
        }

        public int Progress { get; set; }       // 進捗
        public int Now { get; set; }            // 処理済みの行数
        public int Total { get; set; }          // 対象データベースの行数
    }
}
