/*
 * Provides a ListView that draws its own column headers in colors chosen by a style and an
 * optional theme, while items and subitems keep the default drawing. ApplyStyle sets the header
 * colors and the drawCustom flag, which the header draw handler reads on every paint. When
 * drawCustom is false, the system draws the header as well. Resize and column-width events keep
 * the last column stretched over the control's remaining width.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ShogiExplorer.Controls
{
    public class StyledListView : ListView, IMyStyle
    {
        private MyStyle mystyle;
        /// <summary>
        /// The light colors are the starting values, so the header has colors before ApplyStyle is
        /// ever called.
        /// </summary>
        Color headerForeColor = ThemeColor.LightControlForeColor;
        Color headerBackColor = ThemeColor.LightColumnHeaderColor;
        Color headerBorderColor = ThemeColor.LightColumnHeaderBorder;

        const int MinWidth = 60;

        /// <summary>
        /// The header handler paints custom headers only when this is set. It starts false, so
        /// headers draw normally until a dark style or a theme turns it on.
        /// </summary>
        bool drawCustom;
        public StyledListView()
        {
            DoubleBuffered = true;

            // With OwnerDraw on, all three draw events fire, so the item and subitem handlers must
            // be attached even though they only ask for default drawing.
            OwnerDraw = true;
            this.DrawColumnHeader += StyledListView_DrawColumnHeader;
            this.DrawItem += StyledListView_DrawItem;
            this.DrawSubItem += StyledListView_DrawSubItem;
            this.Resize += StyledListView_Resize;
            this.ColumnWidthChanged += StyledListView_ColumnWidthChanged;
        }

        [System.ComponentModel.Category("My Style")]
        [System.ComponentModel.DefaultValue(MyStyle.Light)]
        public MyStyle Style
        {
            get { return mystyle; }
            set
            {
                // UpdateStyle runs only when the value actually changes, so assigning the same
                // style again does nothing.
                if (mystyle != value)
                {
                    mystyle = value;
                    this.UpdateStyle(mystyle);
                }
            }
        }

        public void ApplyStyle(MyStyle style, Theme theme)
        {
            mystyle = style;
            ThemeColorTable colorTable = ThemeColor.GetColorTable(theme, style);
            this.ForeColor = colorTable.ControlForeColor;
            this.BackColor = colorTable.BackColor;
            headerForeColor = this.ForeColor;

            switch (style)
            {
                case MyStyle.Light:
                default:
                    headerBackColor = ThemeColor.LightColumnHeaderColor;
                    headerBorderColor = ThemeColor.LightColumnHeaderBorder;
                    drawCustom = false;
                    break;
                case MyStyle.Dark:
                    headerBackColor = ThemeColor.DarkColumnHeaderColor;
                    headerBorderColor = ThemeColor.DarkColumnHeaderBorder;
                    drawCustom = true;
                    break;
                // Custom leaves the header colors and drawCustom as they were before this call;
                // only the table's fore and back colors are applied.
                case MyStyle.Custom:
                    break;
            }
            // When the theme's FileView has entries, custom drawing is forced on and each color is
            // read from theme.ListView, falling back to the value already set above.
            if (theme != null && theme.FileView.Count > 0)
            {
                drawCustom = true;
                this.ForeColor = theme.ListView.GetColor("ForeColor", this.ForeColor, theme);
                this.BackColor = theme.ListView.GetColor("BackColor", this.BackColor, theme);
                headerForeColor = theme.ListView.GetColor("HeaderForeColor", headerForeColor, theme);
                headerBackColor = theme.ListView.GetColor("HeaderBackColor", headerBackColor, theme);
                headerBorderColor = theme.ListView.GetColor("HeaderBorderColor", headerBorderColor, theme);
                this.Invalidate();
            }
        }

        void UpdateLastColumnWidth()
        {
            int width = 0;
            ColumnHeader lastColumn = null;
            foreach (ColumnHeader column in this.Columns)
            {
                width += column.Width;
                lastColumn = column;
            }

            if (lastColumn != null)
            {
                // The last column gets whatever the others leave. With Width 400 and columns 100,
                // 120 and 80, the others take 220, so it becomes 180, then Margin.Right + 1 is
                // taken off (176 if Margin.Right is 3), and it never goes below 60.
                width = this.Width - (width - lastColumn.Width);
                width -= this.Margin.Right + 1; // ListViewにはMarginという余白が存在する
                if (width < MinWidth)
                {
                    width = MinWidth;
                }
                lastColumn.Width = width;
            }
        }

        void StyledListView_Resize(object sender, System.EventArgs e)
        {
            UpdateLastColumnWidth();
        }

        void StyledListView_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            // Setting the last column's width raises this event for that column, so skipping it
            // keeps UpdateLastColumnWidth from re-entering itself.
            if (e.ColumnIndex != this.Columns.Count - 1)
            {
                UpdateLastColumnWidth();
            }
        }

        void StyledListView_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            if (!drawCustom)
            {
                e.DrawDefault = true;
                return;
            }

            var bounds = e.Bounds;
            // The last header's fill is widened to the control's right edge so no unpainted strip
            // shows; the border and text below still use the unwidened e.Bounds.
            if (e.ColumnIndex == this.Columns.Count - 1)
            {
                bounds.Width = this.Width - bounds.X;
            }
            using (var brush = new SolidBrush(headerBackColor))
            {
                e.Graphics.FillRectangle(brush, bounds);
            }
            using (var pen = new Pen(headerBorderColor))
            {
                e.Graphics.DrawLine(pen, e.Bounds.Right - 1, e.Bounds.Top, e.Bounds.Right - 1, e.Bounds.Bottom - 1);
            }

            var textBounds = e.Bounds;
            // A selected header's text is drawn one pixel right and one pixel down.
            if (e.State.HasFlag(ListViewItemStates.Selected))
            {
                textBounds.X += 1;
                textBounds.Y += 1;
            }
            var flag = TextFormatFlags.VerticalCenter;
            // Only right alignment is honored, so left and centered headers are both drawn from
            // the left.
            if (e.Header.TextAlign == HorizontalAlignment.Right)
            {
                flag |= TextFormatFlags.Right;
            }

            TextRenderer.DrawText(e.Graphics, e.Header.Text, e.Font, textBounds, headerForeColor, flag);
        }

        void StyledListView_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            e.DrawDefault = true;
        }

        void StyledListView_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            e.DrawDefault = true;
        }
    }
}
