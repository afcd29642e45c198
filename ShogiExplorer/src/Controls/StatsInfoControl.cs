/*
 * Owner-drawn list row that shows one named entry's overall, black and white statistics as three
 * stacked lines, with an optional numbered group header above them. The row's adapter fills Text,
 * No and the three StatsInfo properties, and the list supplies Columns. OnPaint then walks the
 * columns, asking GetItemString for the three strings of each column. Hover and selection only
 * repaint; the BackColor getter picks the colour at paint time from those flags.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ShogiExplorer.Domain;
using ShogiExplorer.Properties;

namespace ShogiExplorer.Controls
{
	public class StatsInfoControl : Control, IMyListViewItemControl, IMyStyle
	{
		/// <summary>
		/// Reference height that OnPaint divides the actual height by to get drawScale; it is also
		/// the minimum height set in the constructor.
		/// </summary>
		const int DefalutHeight = 66;

		private MyStyle mystyle = MyStyle.Light;
		bool isMouseOver = false;
		bool selected = false;
		MyListViewColumnCollection colums;

		private string blackLabelText = Resources.black_Text;
		private string whiteLabelText = Resources.white_Text;

		/// <summary>
		/// Highlight colours returned by the BackColor getter; ApplyStyle replaces them per style
		/// and theme.
		/// </summary>
		private Color selectColor = ThemeColor.LightMenuHilight;
		private Color mouseOverColor = ThemeColor.LightMouseOverColor;
		
		static readonly Color GroupColor = Color.FromArgb(58, 90, 171);
		static readonly Color GroupLineColor = Color.FromArgb(178, 193, 224);

		float drawScale = 1;

		public StatsInfoControl()
		{
			this.DoubleBuffered = true;
			this.TabStop = false;
			this.MinimumSize = new Size(0, DefalutHeight);
		}
		#region スタイル
		[Category("My Style")]
		[DefaultValue(MyStyle.Light)]
		public MyStyle Style
		{
			get
			{
				return mystyle;
			}
			set
			{
				if (mystyle != value)
				{
					mystyle = value;

					this.UpdateStyle(mystyle);
				}
			}
		}
		#endregion

		public StatsInfo Stats { get; set; }
		public StatsInfo BlackStats { get; set; }

		public StatsInfo WhiteStats { get; set; }

		public int No { get; set; }


		/// <summary>
		/// Setting the value, even to the same value, triggers a repaint so the BackColor getter's
		/// choice shows.
		/// </summary>
		public bool Selected
		{
			get
			{
				return selected;
			}
			set
			{
				selected = value;
				updateBackColor();
			}
		}

		/// <summary>
		/// The getter ranks selection over hover over the stored colour, so the set value only
		/// shows when the row is neither selected nor hovered.
		/// </summary>
		public override Color BackColor
		{
			set
			{
				base.BackColor = value;
			}
			get
			{
				if (Selected)
				{
					return selectColor;
				}
				if (isMouseOver)
				{
					return mouseOverColor;
				}
				return base.BackColor;
			}
		}

		public Font GroupFont { get;set;}

		/// <summary>
		/// Yields the three rows in paint order (overall, black, white), nulls included. Each
		/// column therefore always has exactly three slots.
		/// </summary>
		IEnumerable<StatsInfo> statsCollection
		{
			get
			{
				yield return Stats;
				yield return BlackStats;
				yield return WhiteStats;
			}
		}


		/// <summary>
		/// Dereferences Parent, so the control must already be parented when this is called. The
		/// Custom style keeps whatever highlight colours are set, and a non-null theme's ListView
		/// entries override every colour.
		/// </summary>
		public void ApplyStyle(MyStyle style, Theme theme)
		{
			this.mystyle = style;

			ThemeColorTable colortable = ThemeColor.GetColorTable(theme, style);

			this.ForeColor = colortable.ControlForeColor;
			this.BackColor = this.Parent.BackColor;

			switch (style)
			{
				case MyStyle.Dark:
					mouseOverColor = ThemeColor.DarkMouseOverColor;
					selectColor = ThemeColor.DarkMenuHilight;
					break;
				case MyStyle.Custom:

					break;
				default:
					mouseOverColor = ThemeColor.LightMouseOverColor;
					selectColor = ThemeColor.LightMenuHilight;
					break;
			}
			if (theme != null)
			{
				this.ForeColor = theme.ListView.GetColor("ForeColor", this.ForeColor, theme);
				// Passes base.BackColor as the fallback so that a current hover or selection
				// colour is not stored as the background.
				this.BackColor = theme.ListView.GetColor("BackColor", base.BackColor, theme);

				mouseOverColor = theme.ListView.GetColor("MouseOverColor", mouseOverColor, theme);
				selectColor = theme.ListView.GetColor("ItemSelected", selectColor, theme);
			}
		}

		/// <summary>
		/// Maps a column index to the three row strings for that statistic. A null row gives an
		/// empty string, and index 0 or anything above 6 yields nothing.
		/// </summary>
		private IEnumerable<string> GetItemString(int index)
		{
			switch (index)
			{
				case 1:
					foreach (var stats in statsCollection)
					{
						yield return  stats == null ? string.Empty : stats.Games.ToString();
					}
					break;
				case 2:
					foreach (var stats in statsCollection)
					{
						yield return stats == null ? string.Empty : stats.Win.ToString();
					}
					break;
				case 3:
					foreach (var stats in statsCollection)
					{
						yield return stats == null ? string.Empty : stats.Loss.ToString();
					}
					break;
				case 4:
					foreach (var stats in statsCollection)
					{
						// For example, 3 draws with 1 repetition gives "3(1)".
						yield return stats == null ? string.Empty : string.Format("{0}({1})", stats.Draw, stats.Repetition);
					}
					break;
				case 5:
					foreach (var stats in statsCollection)
					{
						yield return stats == null ? string.Empty : stats.WinRateStr;
					}
					break;
				case 6:
					foreach (var stats in statsCollection)
					{
						yield return stats == null ? string.Empty : stats.RatioStr;
					}
					break;
			}
		}

		public MyListViewColumnCollection Columns
		{
			set
			{
				colums = value;
				this.Invalidate();
			}
			get
			{
				return colums;
			}
		}

		private void updateBackColor()
		{
			this.Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;

			// For example, a height of 132 gives a scale of 2.
			float scale = this.Height / (float)DefalutHeight;
			this.drawScale = scale;

			// With no columns there is nothing to lay out, so the row stays blank apart from its
			// background.
			if (this.colums == null)
			{
				return;
			}

			int top = 0;
			Rectangle rect;

			// Draws No at the top, then a rule from the end of the number's text to the right edge
			// at the header's vertical middle. The rows below start after the header.
			if (this.GroupFont != null)// Group
			{
				rect = new Rectangle(0, top, this.Width, this.GroupFont.Height);

				string itemText = this.No.ToString();

				TextRenderer.DrawText(g, itemText, GroupFont, rect, GroupColor, TextFormatFlags.VerticalCenter);

				Size fontSize = TextRenderer.MeasureText(itemText, GroupFont);

				using (Pen pen = new Pen(GroupLineColor))
				{
					g.DrawLine(pen, fontSize.Width, rect.Height / 2, this.Width - 1, rect.Height / 2);

				}

				top = GroupFont.Height;
			}
			// The remaining height is split into three equal rows. For example, a height of 66
			// with an 18-pixel group font gives rows of (66-18)/3 = 16 pixels.
			int height = (this.Height - top) / 3;
			int left = 0;
			int i = 0;
			foreach (MyListViewColumnHeader colum in this.colums)
			{
				int y = top;
				TextFormatFlags style = this.GetFormat(colum) | TextFormatFlags.VerticalCenter;
				// The first column holds the entry name plus the right-aligned black and white
				// labels in grey, instead of statistics.
				if (i == 0)
				{
					// player name
					rect = new Rectangle(left, y, colum.Width, height);
					TextRenderer.DrawText(g, this.Text, this.Font, rect, ForeColor, style);

					// black player
					rect = new Rectangle(left, y + height, colum.Width, height);
					TextRenderer.DrawText(g, blackLabelText, this.Font, rect, SystemColors.GrayText, TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
					// white player
					rect = new Rectangle(left, y + height * 2, colum.Width, height);
					TextRenderer.DrawText(g, whiteLabelText, this.Font, rect, SystemColors.GrayText, TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
				}
				else
				{
					var list =  this.GetItemString(i);
					
					foreach(var text in list)
					{
						// An empty string skips drawing, but y still advances so later rows stay
						// in their slots.
						if(text != string.Empty)
						{
							rect = new Rectangle(left, y, colum.Width, height);
							TextRenderer.DrawText(g, text, this.Font, rect, ForeColor, style);
						}
						y += height;
					}
				}
				i++;

				left += colum.Width;
			}
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			// Only the flag changes here; the repaint makes the BackColor getter return the hover
			// colour.
			isMouseOver = true;
			this.updateBackColor();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			isMouseOver = false;
			this.updateBackColor();
		}

		/// <summary>
		/// Converts the column's alignment to text flags; Left maps to Default.
		/// </summary>
		private TextFormatFlags GetFormat(MyListViewColumnHeader col)
		{
			if (col.TextAlign == HorizontalAlignment.Center)
				return TextFormatFlags.HorizontalCenter;
			if (col.TextAlign == HorizontalAlignment.Right)
				return TextFormatFlags.Right;
			return TextFormatFlags.Default;
		}
	}
}
