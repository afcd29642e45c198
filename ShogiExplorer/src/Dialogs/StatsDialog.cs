/*
 * Shows statistics for a list of game records on three tabs: a ranking of players, a strategy
 * breakdown for one chosen player, and a ranking of tags. All three lists read one shared Stats
 * aggregate, statsAll, which whichever Aggregate method runs first builds from Data; every later
 * call reuses it. When a list view's sort changes, that list is rebuilt from statsAll in the order
 * given by its SortType and SortOrder. The player shown on the detail tab is playerName, set by
 * double-clicking a row of the ranking list or by choosing in the combo box, whose DataView is
 * filtered by a substring of the typed text. Data must be set before the form loads, and later
 * changes to Data do not change the figures shown.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace ShogiExplorer.Dialogs
{
    /// <summary>
    /// 統計情報を表示するform
    /// </summary>
    public partial class StatsDialog : BaseDialog
    {
        /// <summary>
        /// Built once, on the first aggregate call with non-null data, and never rebuilt, so every
        /// tab shows the same totals.
        /// </summary>
        private ShogiExplorer.Domain.Stats statsAll;
        /// <summary>
        /// One row per player, with Key holding the player name and Value holding its
        /// StatsPlayerInfo; it is the combo box's data source through playerView.
        /// </summary>
        private DataTable playerTable;
        /// <summary>
        /// Its RowFilter narrows the combo box's drop-down to matching names without rebuilding
        /// playerTable.
        /// </summary>
        private DataView playerView;
        
        /// <summary>
        /// Player whose details are shown; while empty, the detail list stays cleared.
        /// </summary>
        private string playerName = string.Empty;
        /// <summary>
        /// Starts true to match the checkbox's designer state, so a Click only re-aggregates when
        /// the checked state really differs from the last one used.
        /// </summary>
        private bool openingFlag = true;

        public StatsDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Records to aggregate; when null at load time, no list is filled and the combo box gets
        /// no data source.
        /// </summary>
        public System.Collections.Generic.IReadOnlyList<ShogiExplorer.Domain.IKifuData> Data { get; set; }

        private void StatsDialog_Load(object sender, EventArgs e)
        {
            if (this.Data != null)
            {
                // This runs first because it creates statsAll, which the later calls, and
                // AddPlyaerList in particular, read.
                this.AggregateData(this.Data);
                this.AggregateTagData(this.Data);

                // playerName is still empty here, so this only clears the detail list.
                this.AggregatePlayerDetailsData(this.playerName, this.Data, this.openingCheckBox.Checked);

                AddPlyaerList();
            }
        }
        
        /// <summary>
        /// プレイヤー・リストを登録
        /// </summary>
        private void AddPlyaerList()
        {
            // Rebuilt from scratch on each call, from statsAll.Players, so the rows follow that
            // collection's enumeration order.
            this.playerTable = new DataTable();
            playerTable.Columns.Add("Key", typeof(string));
            playerTable.Columns.Add("Value", typeof(ShogiExplorer.Domain.StatsPlayerInfo));

            foreach (var player in this.statsAll.Players)
            {
                this.playerTable.Rows.Add(player.Key, player.Value);
            }

            this.playerView = new DataView(playerTable);

            // DataSource is set before DisplayMember and ValueMember, so the box shows names while
            // SelectedValue yields the StatsPlayerInfo.
            this.playersComboBox.DataSource = this.playerView;
            this.playersComboBox.DisplayMember = "Key";
            this.playersComboBox.ValueMember = "Value";
            // Clears the text so the box starts empty rather than showing the first bound name.
            this.playersComboBox.Text = null;
        }

        /// <summary>
        /// プレイヤー統計集計
        /// </summary>
        /// <param name="data"></param>
        private void AggregateData(System.Collections.Generic.IReadOnlyList<ShogiExplorer.Domain.IKifuData> data)
        {
            // With no data the list is left as it is.
            if (data == null)
            {
                return;
            }

            // Lazy creation shared with the other aggregate methods; whichever runs first fills
            // statsAll.
            if (this.statsAll == null)
            {
                this.statsAll = new ShogiExplorer.Domain.Stats();
                this.statsAll.Add(data);
            }

            System.Linq.IOrderedEnumerable<System.Collections.Generic.KeyValuePair<string, ShogiExplorer.Domain.StatsPlayerInfo>> list = null;

            // ソート順
            switch (this.listView1.SortType)
            {
                // Each case pairs the clicked column with its key; any SortOrder other than
                // Descending, None included, sorts ascending. OrderBy is stable, so players with
                // equal keys keep the order of statsAll.Players.
                case ShogiExplorer.Controls.StatsListViewBase.StatsSortType.Games:
                    if (this.listView1.SortOrder == SortOrder.Descending)
                    {
                        list = System.Linq.Enumerable.OrderByDescending(this.statsAll.Players, pair => pair.Value.Games);
                    }
                    else
                    {
                        list = System.Linq.Enumerable.OrderBy(this.statsAll.Players, pair => pair.Value.Games);
                    }
                    break;
                case ShogiExplorer.Controls.StatsListViewBase.StatsSortType.WinGames:
                    if (this.listView1.SortOrder == SortOrder.Descending)
                    {
                        list = System.Linq.Enumerable.OrderByDescending(this.statsAll.Players, pair => pair.Value.Win);
                    }
                    else
                    {
                        list = System.Linq.Enumerable.OrderBy(this.statsAll.Players, pair => pair.Value.Win);
                    }
                    break;
                case ShogiExplorer.Controls.StatsListViewBase.StatsSortType.LossGames:
                    if (this.listView1.SortOrder == SortOrder.Descending)
                    {
                        list = System.Linq.Enumerable.OrderByDescending(this.statsAll.Players, pair => pair.Value.Loss);
                    }
                    else
                    {
                        list = System.Linq.Enumerable.OrderBy(this.statsAll.Players, pair => pair.Value.Loss);
                    }
                    break;
                case ShogiExplorer.Controls.StatsListViewBase.StatsSortType.WinRate:
                    if (this.listView1.SortOrder == SortOrder.Descending)
                    {
                        list = System.Linq.Enumerable.OrderByDescending(this.statsAll.Players, pair => pair.Value.WinRate);
                    }
                    else
                    {
                        list = System.Linq.Enumerable.OrderBy(this.statsAll.Players, pair => pair.Value.WinRate);
                    }
                    break;
                default:
                    // With no sort column chosen, players with the most games come first.
                    list = System.Linq.Enumerable.OrderByDescending(this.statsAll.Players, pair => pair.Value.Games);
                    break;
            }

            // Groups and items are both cleared so that groups left over from an earlier sort do
            // not stay as empty headers.
            this.listView1.SuspendLayout();
            this.listView1.Groups.Clear();
            this.listView1.Items.Clear();

            // The first group holds a single row with the totals over all records.
            ListViewGroup group = new System.Windows.Forms.ListViewGroup("ALL");
            this.listView1.Groups.Add(group);
            ListViewItem item = this.listView1.Items.Add("ALL");
            item.Group = group;
            this.listviewItemAdd(item, this.statsAll);

            // Rank follows the chosen sort, not a fixed measure: after sorting by losses
            // ascending, the player with the fewest losses is in group "rank 1" with three rows
            // for the player's total, the black side and the white side.
            int rank = 1;
            foreach (System.Collections.Generic.KeyValuePair<string, ShogiExplorer.Domain.StatsPlayerInfo> pair in list)
            {
                group = new System.Windows.Forms.ListViewGroup("rank " + rank.ToString());
                this.listView1.Groups.Add(group);
                item = new ListViewItem(pair.Value.Name);
                item.Group = group;
                // All three rows of a player carry the name in Tag, so a double-click on any of
                // them selects that player; the ALL row has no Tag and is ignored.
                item.Tag = pair.Value.Name;
                this.listView1.Items.Add(item);
                this.listviewItemAdd(item, pair.Value);

                item = new ListViewItem(Properties.Resources.black_Text);
                item.Group = group;
                item.Tag = pair.Value.Name;
                this.listView1.Items.Add(item);
                this.listviewItemAdd(item, pair.Value.BlackStatsInfo);
                item = new ListViewItem(Properties.Resources.white_Text);
                item.Group = group;
                item.Tag = pair.Value.Name;
                this.listView1.Items.Add(item);
                this.listviewItemAdd(item, pair.Value.WhiteStatsInfo);

                rank++;
            }
            // The list is owner-drawn, so it is invalidated to repaint with the new rows.
            this.listView1.Invalidate();
            this.listView1.ResumeLayout();
        }

        /// <summary>
        /// タグ統計集計
        /// </summary>
        /// <param name="data"></param>
        private void AggregateTagData(System.Collections.Generic.IReadOnlyList<ShogiExplorer.Domain.IKifuData> data)
        {
            if (data == null)
            {
                return;
            }

            // Same lazy creation as in AggregateData; this method may run first when called from
            // the sort handler.
            if (this.statsAll == null)
            {
                this.statsAll = new ShogiExplorer.Domain.Stats();
                this.statsAll.Add(data);
            }

            System.Linq.IOrderedEnumerable<System.Collections.Generic.KeyValuePair<string, ShogiExplorer.Domain.StatsStrategyInfo>> list = null;

            // ソート順
            switch (this.tagsListView.SortType)
            {
                // Same sort selection as the player ranking, applied to statsAll.Strategy.
                case ShogiExplorer.Controls.StatsListViewBase.StatsSortType.Games:
                    if (this.tagsListView.SortOrder == SortOrder.Descending)
                    {
                        list = System.Linq.Enumerable.OrderByDescending(this.statsAll.Strategy, pair => pair.Value.Games);
                    }
                    else
                    {
                        list = System.Linq.Enumerable.OrderBy(this.statsAll.Strategy, pair => pair.Value.Games);
                    }
                    break;
                case ShogiExplorer.Controls.StatsListViewBase.StatsSortType.WinGames:
                    if (this.tagsListView.SortOrder == SortOrder.Descending)
                    {
                        list = System.Linq.Enumerable.OrderByDescending(this.statsAll.Strategy, pair => pair.Value.Win);
                    }
                    else
                    {
                        list = System.Linq.Enumerable.OrderBy(this.statsAll.Strategy, pair => pair.Value.Win);
                    }
                    break;
                case ShogiExplorer.Controls.StatsListViewBase.StatsSortType.LossGames:
                    if (this.tagsListView.SortOrder == SortOrder.Descending)
                    {
                        list = System.Linq.Enumerable.OrderByDescending(this.statsAll.Strategy, pair => pair.Value.Loss);
                    }
                    else
                    {
                        list = System.Linq.Enumerable.OrderBy(this.statsAll.Strategy, pair => pair.Value.Loss);
                    }
                    break;
                case ShogiExplorer.Controls.StatsListViewBase.StatsSortType.WinRate:
                    if (this.tagsListView.SortOrder == SortOrder.Descending)
                    {
                        list = System.Linq.Enumerable.OrderByDescending(this.statsAll.Strategy, pair => pair.Value.WinRate);
                    }
                    else
                    {
                        list = System.Linq.Enumerable.OrderBy(this.statsAll.Strategy, pair => pair.Value.WinRate);
                    }
                    break;
                default:
                    list = System.Linq.Enumerable.OrderByDescending(this.statsAll.Strategy, pair => pair.Value.Games);
                    break;
            }

            // Unlike the player list, there is no ALL group here and the group headers are bare
            // rank numbers.
            this.tagsListView.SuspendLayout();
            this.tagsListView.Groups.Clear();
            this.tagsListView.Items.Clear();

            int rank = 1;
            foreach (System.Collections.Generic.KeyValuePair<string, ShogiExplorer.Domain.StatsStrategyInfo> pair in list)
            {
                ListViewGroup group = new System.Windows.Forms.ListViewGroup(rank.ToString());
                this.tagsListView.Groups.Add(group);
                var item = this.tagsListView.Items.Add(new ListViewItem(pair.Value.Name));
                item.Group = group;
                this.listviewItemAdd(item, pair.Value);

                // The black and white rows are added only if at least one side has games. A tag
                // with 5 games but 0 on each side shows a single row.
                if (pair.Value.BlackStatsInfo.Games != 0 || pair.Value.WhiteStatsInfo.Games != 0)
                {
                    item = this.tagsListView.Items.Add(new ListViewItem(Properties.Resources.black_Text));
                    item.Group = group;
                    this.listviewItemAdd(item, pair.Value.BlackStatsInfo);
                    item = this.tagsListView.Items.Add(new ListViewItem(Properties.Resources.white_Text));
                    item.Group = group;
                    this.listviewItemAdd(item, pair.Value.WhiteStatsInfo);
                }

                rank++;
            }
            this.tagsListView.Invalidate();
            this.tagsListView.ResumeLayout();
        }

        /// <summary>
        /// プレイヤー統計詳細集計
        /// </summary>
        /// <param name="name"></param>
        /// <param name="data"></param>
        /// <param name="opening"></param>
        private void AggregatePlayerDetailsData(string name, System.Collections.Generic.IReadOnlyList<ShogiExplorer.Domain.IKifuData> data, bool opening)
        {
            // ソート順
            System.Linq.IOrderedEnumerable<System.Collections.Generic.KeyValuePair<string, ShogiExplorer.Domain.StatsStrategyInfo>> list = null;

            // The clearing below only happens when data is non-null.
            if (data == null)
            {
                return;
            }

            if (this.statsAll == null)
            {
                this.statsAll = new ShogiExplorer.Domain.Stats();
                this.statsAll.Add(data);
            }

            // Clearing runs before the name checks, so an empty name or a name not found leaves
            // the list empty instead of showing the previous player.
            this.playerDetailsListView.Groups.Clear();
            this.playerDetailsListView.Items.Clear();
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            // Exact key match: text typed in the combo box that is not a full player name clears
            // the list.
            if (statsAll.Players.TryGetValue(name, out ShogiExplorer.Domain.StatsPlayerInfo player) == false)
            {
                return;
            }

            System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, ShogiExplorer.Domain.StatsStrategyInfo>> dictionary = player.Strategy;

            // The checkbox chooses between the player's opening breakdown and the strategy
            // breakdown.
            if (opening)
            {
                dictionary = player.Opening;
            }
            else
            {
                dictionary = player.Strategy;
            }

            // Same sort selection as the other lists, applied to the chosen breakdown.
            switch (this.playerDetailsListView.SortType)
            {
                case ShogiExplorer.Controls.StatsListViewBase.StatsSortType.Games:
                    if (this.playerDetailsListView.SortOrder == SortOrder.Descending)
                    {
                        list = System.Linq.Enumerable.OrderByDescending(dictionary, pair => pair.Value.Games);
                    }
                    else
                    {
                        list = System.Linq.Enumerable.OrderBy(dictionary, pair => pair.Value.Games);
                    }
                    break;
                case ShogiExplorer.Controls.StatsListViewBase.StatsSortType.WinGames:
                    if (this.playerDetailsListView.SortOrder == SortOrder.Descending)
                    {
                        list = System.Linq.Enumerable.OrderByDescending(dictionary, pair => pair.Value.Win);
                    }
                    else
                    {
                        list = System.Linq.Enumerable.OrderBy(dictionary, pair => pair.Value.Win);
                    }
                    break;
                case ShogiExplorer.Controls.StatsListViewBase.StatsSortType.LossGames:
                    if (this.playerDetailsListView.SortOrder == SortOrder.Descending)
                    {
                        list = System.Linq.Enumerable.OrderByDescending(dictionary, pair => pair.Value.Loss);
                    }
                    else
                    {
                        list = System.Linq.Enumerable.OrderBy(dictionary, pair => pair.Value.Loss);
                    }
                    break;
                case ShogiExplorer.Controls.StatsListViewBase.StatsSortType.WinRate:
                    if (this.playerDetailsListView.SortOrder == SortOrder.Descending)
                    {
                        list = System.Linq.Enumerable.OrderByDescending(dictionary, pair => pair.Value.WinRate);
                    }
                    else
                    {
                        list = System.Linq.Enumerable.OrderBy(dictionary, pair => pair.Value.WinRate);
                    }
                    break;
                default:
                    list = System.Linq.Enumerable.OrderByDescending(dictionary, pair => pair.Value.Games);
                    break;
            }

            this.playerDetailsListView.SuspendLayout();

            // The ALL row has an empty label and holds the player's overall totals.
            ListViewGroup group = new System.Windows.Forms.ListViewGroup("ALL");
            this.playerDetailsListView.Groups.Add(group);
            ListViewItem item = this.playerDetailsListView.Items.Add(string.Empty);
            item.Group = group;
            this.listviewItemAdd(item, player);

            int rank = 1;
            foreach (System.Collections.Generic.KeyValuePair<string, ShogiExplorer.Domain.StatsStrategyInfo> pair in list)
            {
                group = new System.Windows.Forms.ListViewGroup(rank.ToString());
                this.playerDetailsListView.Groups.Add(group);
                item = this.playerDetailsListView.Items.Add(new ListViewItem(pair.Value.Name));
                item.Group = group;
                this.listviewItemAdd(item, pair.Value);

                // As in the tag list, side rows appear only when either side has games.
                if (pair.Value.BlackStatsInfo.Games != 0 || pair.Value.WhiteStatsInfo.Games != 0)
                {
                    item = this.playerDetailsListView.Items.Add(new ListViewItem(Properties.Resources.black_Text));
                    item.Group = group;
                    this.listviewItemAdd(item, pair.Value.BlackStatsInfo);
                    item = this.playerDetailsListView.Items.Add(new ListViewItem(Properties.Resources.white_Text));
                    item.Group = group;
                    this.listviewItemAdd(item, pair.Value.WhiteStatsInfo);
                }

                rank++;
            }
            this.playerDetailsListView.Invalidate();
            this.playerDetailsListView.ResumeLayout();
        }

        /// <summary>
        /// Appends six sub-items after the row label, in this order: games, black wins, white wins,
        /// draws, win-rate text and ratio text. Draws are written with the repetition count in
        /// parentheses, so Draw 3 with Repetition 1 gives "3(1)".
        /// </summary>
        private void listviewItemAdd(ListViewItem item, ShogiExplorer.Domain.StatsInfo info)
        {
            item.SubItems.Add(info.Games.ToString());
            item.SubItems.Add(info.BlackWin.ToString());
            item.SubItems.Add(info.WhiteWin.ToString());
            item.SubItems.Add(string.Format("{0}({1})", info.Draw, info.Repetition));
            item.SubItems.Add(info.WinRateStr);
            item.SubItems.Add(info.RatioStr);
        }

        private void listView1_SortChanged(object sender, EventArgs e)
        {
            // statsAll already exists, so a sort change only re-sorts and refills the list.
            this.AggregateData(this.Data);
        }

        private void tagsListView_SortChanged(object sender, EventArgs e)
        {
            this.AggregateTagData(this.Data);
        }

        private void playersComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {

        }

        private void playerDetailsListView_SortChanged(object sender, EventArgs e)
        {
            // Re-sorts the current player's breakdown with the current checkbox state.
            this.AggregatePlayerDetailsData(this.playerName, this.Data, this.openingCheckBox.Checked);
        }

        private void listView1_DoubleClick(object sender, EventArgs e)
        {
            if (this.listView1.SelectedItems.Count != 0)
            {
                // Tag is null on the ALL row, so double-clicking it does nothing.
                string name = this.listView1.SelectedItems[0].Tag as string;

                if (name != null)
                {
                    // Setting both the combo text and playerName to the same value means a later
                    // DropDownClosed sees no change and does not rebuild again.
                    this.playersComboBox.Text = this.playerName = name;
                    this.AggregatePlayerDetailsData(this.playerName, this.Data, this.openingCheckBox.Checked);
                }
            }
        }

        private void playersComboBox_DropDownClosed(object sender, EventArgs e)
        {
            // Rebuilds only when the text differs from the player already shown, so closing the
            // drop-down without a new choice costs nothing.
            if (this.playerName != this.playersComboBox.Text)
            {
                this.playerName = this.playersComboBox.Text;
                this.AggregatePlayerDetailsData(this.playerName, this.Data, openingCheckBox.Checked);
            }
        }

        private void openingCheckBox_Click(object sender, EventArgs e)
        {
            // The Click handler reads Checked after the toggle and compares it with openingFlag,
            // so the list is rebuilt only on an actual change.
            if (this.openingFlag != this.openingCheckBox.Checked)
            {
                this.openingFlag = this.openingCheckBox.Checked;
                this.AggregatePlayerDetailsData(this.playerName, this.Data, this.openingCheckBox.Checked);
            }
        }

        private void playersComboBox_DropDown(object sender, EventArgs e)
        {
            // When the text differs from the shown player, the drop-down lists only names
            // containing it: typed text "abc" gives the filter "Key LIKE '*abc*'".
            if(this.playersComboBox.Text != this.playerName)
            {
                this.playerView.RowFilter = "Key LIKE '*" + EscapeLikeValue(this.playersComboBox.Text) + "*'";
            }
            else
            {
                // When the text equals a non-empty shown name, the previous filter is kept; only
                // an empty text with no player removes the filter.
                if (string.IsNullOrEmpty(this.playerName))
                {
                    this.playerView.RowFilter = string.Empty;
                }
            }
        }

        /// <summary>
        /// LIKE 式用に文字列をエスケープ
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeLikeValue(string value)
        {
            // Null and empty both give an empty string, so the caller's concatenation never sees
            // null.
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            var builder = new System.Text.StringBuilder(value.Length);
            foreach (char c in value)
            {
                switch (c)
                {
                    case '*':
                    case '%':
                    case '[':
                    case ']':
                        // In a DataView LIKE expression, wildcards and brackets are taken
                        // literally only inside brackets, so "a*b" becomes "a[*]b" and matches the
                        // text itself.
                        builder.Append('[').Append(c).Append(']');
                        break;
                    case '\'':
                        // The pattern sits inside single quotes in the filter, so a quote is
                        // doubled: "x'y" becomes "x''y".
                        builder.Append("''");
                        break;
                    default:
                        builder.Append(c);
                        break;
                }
            }

            return builder.ToString();
        }
    }
}
