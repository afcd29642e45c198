/*
 * Dummy adapter that reports ten rows. Each row is drawn as a StatsInfoControl labelled "name"
 * plus its position, and every row is enabled with an id equal to its position.
 */
using System.Windows.Forms;

namespace ShogiExplorer.Controls
{
	public class MyListViewDummyAdapter : BaseAdaper
	{
		public MyListViewDummyAdapter()
		{
		}

		public override int Count
		{
			get
			{
				return 10;
			}
		}

		public override int GetItemId(int position)
		{
			return position;
		}

		public override bool IsEnabled(int position)
		{
			return true;
		}

		public override Control GetControl(int position, Control convertControl)
		{
			StatsInfoControl control;

			// Reuses the passed control only when its exact runtime type matches; a subclass or
			// any other control gets a new instance.
			if (convertControl != null && convertControl.GetType() == typeof(StatsInfoControl))
			{
				control = (StatsInfoControl)convertControl;
			}
			else
			{
				control = new StatsInfoControl();
			}
			control.Text = "name " + position.ToString();

			return control;
		}
	}
}
