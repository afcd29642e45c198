/*
 * Turns a ListView's contents into comma-separated text: a header line from the column titles,
 * then one line per item from its subitems, written either to a file or to a string.
 */
using System.IO;
using System.Windows.Forms;

namespace ShogiExplorer.Controls
{
    static class ListViewExtentions
    {
        /// <summary>
        /// Creates or overwrites the file, since append is false, then writes the same lines that
        /// ToCsvString builds.
        /// </summary>
        public static void SaveCsv(this ListView listview, string filename)
        {
            using (var sw = new StreamWriter(filename, false))
            {
                sw.WriteLine(listview.ColumnsToString());
                foreach (ListViewItem item in listview.Items)
                {
                    sw.WriteLine(item.ItemToString());
                }
            }
        }

        public static string ToCsvString(this ListView listview)
        {
            using (var sw = new StringWriter())
            {
                sw.WriteLine(listview.ColumnsToString());
                foreach (ListViewItem item in listview.Items)
                {
                    sw.WriteLine(item.ItemToString());
                }
                return sw.ToString();
            }
        }

        /// <summary>
        /// Joins the column texts with commas, so columns Move and Count give "Move,Count".
        /// ItemToString does the same with an item's subitems, where the first subitem is the
        /// item's own text.
        /// </summary>
        public static string ColumnsToString(this ListView listview)
        {
            var result = string.Empty;
            foreach (ColumnHeader item in listview.Columns)
            {
                result += string.IsNullOrEmpty(result) ? item.Text : "," + item.Text;
            }
            return result;
        }


        public static string ItemToString(this ListViewItem listviewItem)
        {
            var result = string.Empty;
            foreach (ListViewItem.ListViewSubItem item in listviewItem.SubItems)
            {
                result += string.IsNullOrEmpty(result) ? item.Text : "," + item.Text;
            }
            return result;
        }
    }
}
