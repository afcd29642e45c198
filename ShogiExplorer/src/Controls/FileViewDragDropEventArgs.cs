/*
 * Carries the list item moved by a drag within the file list and the index it was inserted at.
 */
using System.Windows.Forms;

namespace ShogiExplorer.Controls
{
    public class FileViewDragDropEventArgs : System.EventArgs
    {
        public FileViewDragDropEventArgs(ListViewItem item , int index)
        {
            MoveItem = item;
            Index = index;
        }

        public ListViewItem MoveItem { get; set; }
        public int Index { get; set; }
    }
}
