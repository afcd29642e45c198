/*
 * Tallies wins, losses, draws and repetitions for one side over the games passed to Add, plus wins
 * by each color, and turns them into a win rate and a share of a total. Add never changes Total,
 * so RatioStr stays empty until the caller sets it.
 */
using ShogiLib;

namespace ShogiExplorer.Domain
{
    /// <summary>
    /// 勝敗の統計情報
    /// </summary>
    public class StatsInfo
    {
        /// <summary>
        /// 対局数
        /// </summary>
        public int Games { get; set; }
        public int Win { get; set; }
        public int Loss { get; set; }
        public int Draw { get; set; }
        /// <summary>
        /// 千日手の数
        /// </summary>
        public int Repetition { get; set; }
        public int BlackWin { get; set; }
        public int WhiteWin { get; set; }
        /// <summary>
        /// 比率の分母となる対局数
        /// </summary>
        public int Total { get; set; }

        /// <summary>
        /// 勝率（勝ち/(勝ち+負け)）
        /// </summary>
        public float WinRate
        {
            // Draws are left out of the rate: Win 3, Loss 1, Draw 2 gives 3/4 = 0.75, shown by
            // WinRateStr as "0.750"; with no wins or losses it is 0.
            get { return (Win + Loss) == 0 ? 0.0f : (float)Win / (Win + Loss); }
        }

        public string WinRateStr
        {
            get { return WinRate.ToString("0.000"); }
        }

        /// <summary>
        /// 全体に対する対局数の比率
        /// </summary>
        public string RatioStr
        {
            // E.g. Games 5 of Total 40 gives 5*100.0/40 = 12.5, shown as "12.5%".
            get { return Total == 0 ? string.Empty : string.Format("{0:0.0}%", Games * 100.0 / Total); }
        }

        /// <summary>
        /// 一局を加える
        /// </summary>
        /// <param name="winner">勝者</param>
        /// <param name="player">数える側の手番</param>
        /// <param name="result">結果の文字列</param>
        public void Add(PlayerColor winner, PlayerColor player, string result)
        {
            // Games rises on every call, even when winner matches none of the branches below, so
            // Win+Loss+Draw can be less than Games.
            Games++;
            if (winner == PlayerColor.Black)
            {
                BlackWin++;
            }
            else if (winner == PlayerColor.White)
            {
                WhiteWin++;
            }

            // A win by the counted side is a Win and a win by the other color is a Loss; BlackWin
            // and WhiteWin above are counted whichever side is counted.
            if (winner == player)
            {
                Win++;
            }
            else if (winner == PlayerColor.Black || winner == PlayerColor.White)
            {
                Loss++;
            }
            else if (winner == PlayerColor.Draw)
            {
                Draw++;
            }

            // Counted apart from the winner, by exact match on the result string, so a repetition
            // also falls into Win, Loss or Draw according to winner.
            if (result == "千日手")
            {
                Repetition++;
            }
        }
    }
}
