/*
 * Event data for painting one column header. The constructor fixes the drawing surface, area,
 * header and colors as read-only values, and DrawDefault is the only settable property, the one
 * value a handler can pass back to the code that raised the event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ShogiExplorer.Controls
{
    public class DrawMyListViewColumnHeaderEventArgs : EventArgs
    {
        public DrawMyListViewColumnHeaderEventArgs(
          Graphics graphics,
          Rectangle bounds,
          int columnIndex,
          MyListViewColumnHeader header,
          bool select,
          Color foreColor,
          Color backColor,
          Font font) {
            this.Graphics = graphics;
            this.Bounds = bounds;
            this.ColumnIndex = columnIndex;
            this.Header = header;
            this.Select = select;
            this.ForeColor = foreColor;
            this.BackColor = backColor;
            this.Font = font;
        }
        /// <summary>
        /// Starts false because the constructor never sets it.
        /// </summary>
        public bool DrawDefault { get; set; }
        public Graphics Graphics { get; }
        public Rectangle Bounds { get; }
        public int ColumnIndex { get; }
        public MyListViewColumnHeader Header { get; }
        public bool Select { get; }
        public Color ForeColor { get; }
        public Color BackColor { get; }
        public Font Font { get; }
    }
}
