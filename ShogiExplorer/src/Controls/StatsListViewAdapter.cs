/*
 * List adapters that turn statistics into row controls. StatsPlayerAdapter and StatsAdapter put a
 * "Total" StatsTopControl at position 0 and one StatsInfoControl per strategy or player after it,
 * while StatsTagsAdapter has no total row. Each SetData snapshots its sequence into an array and
 * then calls NotifyDataSetChanged, so the list rebuilds from the new data. Count is 0 until
 * SetData has run.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ShogiExplorer.Domain;

namespace ShogiExplorer.Controls
{
	public class StatsPlayerAdapter : BaseAdaper
	{
		StatsPlayerInfo player;
		StatsStrategyInfo[] tags;

		public StatsPlayerAdapter()
		{
		}

		public override int Count
		{
			get
			{
				if (tags != null)
				{
					// The extra 1 is the total row. For example, 4 tags give 5 rows.
					return tags.Length + 1;
				}
				return 0;
			}
		}

		public override Control GetControl(int position, Control convertControl)
		{
			if(position == 0)
			{
				StatsTopControl control;
				// Reuses a recycled control only if its exact type fits this position, since the
				// two positions use different control types.
				if (convertControl != null && convertControl.GetType() == typeof(StatsTopControl))
				{
					control = (StatsTopControl)convertControl;
				}
				else
				{
					control = new StatsTopControl();
				}
				control.Text = "Total";
				control.Stats = player;
				return control;
			}
			else
			{
				StatsInfoControl control;
				if (convertControl != null && convertControl.GetType() == typeof(StatsInfoControl))
				{
					control = (StatsInfoControl)convertControl;
				}
				else
				{
					control = new StatsInfoControl();
				}

				// Position 1 maps to tags[0] because position 0 is taken by the total row.
				var info = tags[position - 1];

				control.No = position;
				control.Text = info.Name;
				control.Stats = info;
				control.BlackStats = info.BlackStatsInfo;
				control.WhiteStats = info.WhiteStatsInfo;
				return control;
			}
		}

		public void SetData(StatsPlayerInfo data, IEnumerable<StatsStrategyInfo> info)
		{
			this.player = data;
			// ToArray takes a snapshot of the sequence, so later changes to it are not seen; a
			// null sequence throws ArgumentNullException.
			this.tags = info.ToArray();
			this.NotifyDataSetChanged();
		}
	}
	public class StatsTagsAdapter : BaseAdaper
	{
		StatsStrategyInfo[] tags;

		public StatsTagsAdapter()
		{
		}

		public override int Count
		{
			get
			{
				if (tags != null)
				{
					return tags.Length;
				}
				return 0;
			}
		}

		public override Control GetControl(int position, Control convertControl)
		{
			StatsInfoControl control;
			if (convertControl != null && convertControl.GetType() == typeof(StatsInfoControl))
			{
				control = (StatsInfoControl)convertControl;
			}
			else
			{
				control = new StatsInfoControl();
			}

			var info = tags[position];

			// With no total row, the shown number is one more than the index. For example,
			// position 0 shows 1.
			control.No = position + 1;
			control.Text = info.Name;
			control.Stats = info;
			control.BlackStats = info.BlackStatsInfo;
			control.WhiteStats = info.WhiteStatsInfo;

			return control;
		}

		public void SetData(IEnumerable<StatsStrategyInfo> info)
		{
			this.tags = info.ToArray();
			this.NotifyDataSetChanged();
		}
	}

	public class StatsAdapter : BaseAdaper
	{
		Stats stats;
		StatsPlayerInfo[] players;

		public StatsAdapter()
		{
		}

		public override int Count
		{
			get
			{
				if(players != null)
				{
					return players.Length + 1;
				}
				return 0;
			}
		}

		/// <summary>
		/// Position 0 returns the overall stats, and 1 to players.Length return players[position -
		/// 1]; anything else returns null. With 3 players, position 3 gives players[2] and position
		/// 4 gives null.
		/// </summary>
		public override object GetItem(int position)
		{
			if(position == 0)
			{
				return stats;
			}
			if(players != null && position <= players.Length)
			{
				return players[position - 1];
			}
			return null;
		}

		public override Control GetControl(int position, Control convertControl)
		{
			if (position == 0)
			{
				StatsTopControl control;
				if (convertControl != null && convertControl.GetType() == typeof(StatsTopControl))
				{
					control = (StatsTopControl)convertControl;
				}
				else
				{
					control = new StatsTopControl();
				}
				control.Text = "Total";
				control.Stats = stats;
				return control;
			}
			else
			{
				StatsInfoControl control;
				if (convertControl != null && convertControl.GetType() == typeof(StatsInfoControl))
				{
					control = (StatsInfoControl)convertControl;
				}
				else
				{
					control = new StatsInfoControl();
				}

				// This assumes SetData has run, because players is null before it.
				var info = players[position - 1];

				control.No = position;
				control.Text = info.Name;
				control.Stats = info;
				control.BlackStats = info.BlackStatsInfo;
				control.WhiteStats = info.WhiteStatsInfo;

				return control;
			}
		}

		public void SetData(Stats data, IEnumerable<StatsPlayerInfo> info)
		{
			this.stats = data;
			this.players = info.ToArray();
			this.NotifyDataSetChanged();
		}
	}
}
