/*
 * Holds search criteria for kifu files and databases. These are lists of names and strategies for
 * the user's side, the opponent, black and white, plus a file-name condition, an opening and a
 * date range. The copy constructor lets a caller take a snapshot that later edits to the source do
 * not change.
 */
using System;
using System.Collections.Generic;

namespace ShogiExplorer.Domain
{
    /// <summary>
    /// クラス棋譜ファイル、棋譜データベースの検索条件
    /// </summary>
    public class KifuBaseSearchParam
    {
        public KifuBaseSearchParam()
        {
            // The default constructor makes every list empty, so callers can Add without null
            // checks. StartDate and EndDate become the default DateTime, while FileNmae and
            // Opening stay null.
            this.MyName = new List<string>();
            this.OppName = new List<string>();
            this.BlackName = new List<string>();
            this.WhiteName = new List<string>();
            this.StartDate = new DateTime();
            this.EndDate = new DateTime();
            this.MyStrategy = new List<string>();
            this.OppStrategy = new List<string>();
            this.BlackStrategy = new List<string>();
            this.WhiteStrategy = new List<string>();
        }

        public KifuBaseSearchParam(KifuBaseSearchParam param)
        {
            // Each list is copied into a new List, so adding or removing in the copy leaves
            // param's lists alone. The strings inside are shared, which cannot matter because
            // strings are immutable. A null param throws when its first list is read.
            this.MyName = new List<string>(param.MyName);
            this.OppName = new List<string>(param.OppName);
            this.BlackName = new List<string>(param.BlackName);
            this.WhiteName = new List<string>(param.WhiteName);
            this.MyStrategy = new List<string>(param.MyStrategy);
            this.OppStrategy = new List<string>(param.OppStrategy);
            this.BlackStrategy = new List<string>(param.BlackStrategy);
            this.WhiteStrategy = new List<string>(param.WhiteStrategy);
            this.FileNmae = param.FileNmae;
            this.Opening = param.Opening;
            this.StartDate = param.StartDate;
            this.EndDate = param.EndDate;
        }

        // 自分に対する条件
        public List<string> MyName { get; set; }

        // 相手に対する条件
        public List<string> OppName { get; set; }

        // 先手に対する条件
        public List<string> BlackName { get; set; }

        // 後手に対する条件
        public List<string> WhiteName { get; set; }

        // 棋譜ファイル名の検索条件
        public string FileNmae { get; set; }        // 棋譜ファイル名

        // 開始年月日
        public DateTime StartDate { get; set; }

        // 終了年月日
        public DateTime EndDate { get; set; }

        // 戦型の検索条件
        public string Opening { get; set; }

        // 自分の戦法に対する条件
        public List<string> MyStrategy { get; set; }

        // 相手の戦法に対する条件
        public List<string> OppStrategy { get; set; }

        // 先手の戦法に対する条件
        public List<string> BlackStrategy { get; set; }

        // 後手の戦法に対する条件
        public List<string> WhiteStrategy { get; set; }
    }
}
