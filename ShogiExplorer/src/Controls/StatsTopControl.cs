/*
 * Single-line owner-drawn row that shows a label and one set of totals. Each column gets one cell
 * spanning the full height, and GetItemString supplies its text. Hover triggers a repaint, and the
 * BackColor getter picks the highlight at paint time. ApplyStyle sets the colours from the style
 * and an optional theme.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ShogiExplorer.Domain;
    
namespace ShogiExplorer.Controls
{
	public class StatsTopControl : Control, IMyListViewItemControl, IMyStyle
	{
		/// <summary>
		/// Minimum and reference height; OnPaint divides the actual height by it to get drawScale.
		/// </summary>
		const int DefalutHeight = 18;

		private MyStyle mystyle = MyStyle.Light;
		bool isMouseOver = false;
		bool selected = false;
		private Color selectColor = ThemeColor.LightMenuHilight;
		private Color mouseOverColor = ThemeColor.LightMouseOverColor;
		MyListViewColumnCollection colums;

		float drawScale = 1;

		public StatsTopControl()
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

		/// <summary>
		/// Selection takes precedence over hover, and hover over the stored colour.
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

		public StatsInfo Stats { get; set; }

		public int No { get; set; }

		public bool Selected
		{
			get
			{
				return selected;
			}
			set
			{
			}
		}
		
		public Font GroupFont { get;set;}

		/// <summary>
		/// Column 0 shows Text even when Stats is null. Columns 1 to 5 show games, wins, losses,
		/// draws with repetitions (3 and 1 give "3(1)") and win rate. Any column past 5 stays
		/// empty.
		/// </summary>
		private string GetItemString(int index)
		{
			switch (index)
			{
				case 0:
					return this.Text;
				case 1:
					if(Stats != null)
					{
						return Stats.Games.ToString();
					}
					return string.Empty;
				case 2:
					if (Stats != null)
					{
						return Stats.Win.ToString();
					}
					return string.Empty;
				case 3:
					if (Stats != null)
					{
						return Stats.Loss.ToString();
					}
					return string.Empty;
				case 4:
					if (Stats != null)
					{
						return string.Format("{0}({1})", Stats.Draw, Stats.Repetition);
					}
					return string.Empty;
				case 5:
					if (Stats != null)
					{
						return Stats.WinRateStr;
					}
					return string.Empty;

			}
			return string.Empty;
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

		/// <summary>
		/// Parent must be set, because its BackColor is read. Custom keeps the current highlight
		/// colours, and a non-null theme's ListView entries override all of them.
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
				// Uses base.BackColor as the fallback so a current hover colour is not stored as
				// the background.
				this.BackColor = theme.ListView.GetColor("BackColor", base.BackColor, theme);

				mouseOverColor = theme.ListView.GetColor("MouseOverColor", mouseOverColor, theme);
				selectColor = theme.ListView.GetColor("ItemSelected", selectColor, theme);
			}
		}


		private void updateBackColor()
		{
			this.Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;

			float scale = this.Height / (float)DefalutHeight;
			this.drawScale = scale;

			// Without columns nothing is drawn over the background.
			if (this.colums == null)
			{
				return;
			}

			int top = 0;

			// Every cell spans the control's full height, since this row has a single line.
			int height = this.Height;
			int left = 0;
			int i = 0;
			Rectangle rect;

			foreach (MyListViewColumnHeader colum in this.colums)
			{
				int y = top;
				TextFormatFlags style = this.GetFormat(colum) | TextFormatFlags.VerticalCenter;

				rect = new Rectangle(left, y, colum.Width, height);

				string text = this.GetItemString(i);

				TextRenderer.DrawText(g, text, this.Font, rect, ForeColor, style);
				i++;

				// Columns are laid out left to right by accumulating their widths. For example,
				// widths 100 and 60 put the third column at x = 160.
				left += colum.Width;
			}
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			// Only the flag changes; the repaint lets the BackColor getter return the hover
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
		/// Converts the column alignment to text flags; Left maps to Default.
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
