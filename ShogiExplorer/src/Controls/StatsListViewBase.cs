using System;
using System.Windows.Forms;

namespace ShogiExplorer.Controls
{
    /// <summary>
    /// 統計の一覧: its seven columns are name, games, black wins, white wins, draws (repetitions),
    /// win rate and ratio. Clicking the games or win-rate column sorts by it (again: the other
    /// order) and raises SortChanged; the owner refills the list.
    /// </summary>
    public class StatsListViewBase : StyledListView
    {
        public enum StatsSortType
        {
            Games,
            WinGames,
            LossGames,
            WinRate,
        }

        public StatsListViewBase()
        {
            Columns.Add("名前", 160);
            Columns.Add("対局数", 70, HorizontalAlignment.Right);
            Columns.Add("先手勝ち", 70, HorizontalAlignment.Right);
            Columns.Add("後手勝ち", 70, HorizontalAlignment.Right);
            Columns.Add("引分(千日手)", 90, HorizontalAlignment.Right);
            Columns.Add("勝率", 70, HorizontalAlignment.Right);
            Columns.Add("比率", 70, HorizontalAlignment.Right);
        }

        public StatsSortType SortType { get; private set; } = StatsSortType.Games;

        public SortOrder SortOrder { get; private set; } = SortOrder.Descending;

        public event EventHandler<EventArgs> SortChanged;

        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            base.OnColumnClick(e);
            StatsSortType type;
            if (e.Column == 1)
            {
                type = StatsSortType.Games;
            }
            else if (e.Column == 5)
            {
                type = StatsSortType.WinRate;
            }
            else
            {
                return;
            }
            SortOrder = (type == SortType && SortOrder == SortOrder.Descending) ? SortOrder.Ascending : SortOrder.Descending;
            SortType = type;
            SortChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
