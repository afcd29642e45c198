/*
 * Event data for loading or searching a kifu database. It adds a StartNo to EndNo range to the
 * base progress fields. Now and Total stay zero because neither constructor sets them.
 */
using System;

namespace ShogiExplorer.Domain
{
    /// <summary>
    /// ファイルマネージャーの棋譜データベース読み込み検索のイベント処理の引数
    /// </summary>
    public class KifuBaseSelectEventArgs : KifuBaseEventArgs
    {
        public KifuBaseSelectEventArgs(int startNo, int endNo)
        {
            this.StartNo = startNo;
            this.EndNo = endNo;
        }

        public KifuBaseSelectEventArgs(int startNo, int endNo, int progress)
        {
            this.StartNo = startNo;
            this.EndNo = endNo;
            this.Progress = progress;
        }

        public int StartNo { get; set; }
        public int EndNo { get; set; }
    }
}
