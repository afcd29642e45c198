/*
 * Shared types for the custom list views. They cover the interfaces that lists and their row
 * controls implement, a holder pairing a data number with its row control, event arguments for
 * selection and clicks, and two collections of ints. The selected-index collection keeps a list
 * without duplicates and calls back into its owner on each real change. The split-position
 * collection passes indexer writes on to the owning CustomListView, while Add and AddRange only
 * store values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ShogiExplorer.Controls
{
    /// <summary>
    /// 選択状態を行に伝えるリスト(CustomListView, MyListView)
    /// </summary>
    public interface ICustomListView
    {
        /// <summary>
        /// Called by CustomListViewSelectedIndexCollection after its list has changed, once for
        /// each number added or removed.
        /// </summary>
        void SetItemSelected(int index, bool selected);
    }

    /// <summary>
    /// CustomListView の行コントロール
    /// </summary>
    public interface ICustomListViewItemControl
    {
        bool Selected { get; set; }
        bool CursorSelected { get; set; }
        int No { get; }
        int GetSplitterNo(int x, int y);
        void SetSplitterValue(int no, int value);
        int GetSplitterValue(int no);
        int GetSplitterPosition(int no);
        void MoveSplitterPosition(int no, int diff);
        int GetArea(int x, int y);
    }

    /// <summary>
    /// MyListView の行コントロール
    /// </summary>
    public interface IMyListViewItemControl
    {
        MyListViewColumnCollection Columns { get; set; }
        Font GroupFont { get; set; }
        bool Selected { get; set; }
    }

    /// <summary>
    /// 表示中の行: データ番号とその行のコントロール
    /// </summary>
    public class CustomListViewItem : IDisposable
    {
        public CustomListViewItem(int no)
        {
            No = no;
        }

        public int No { get; private set; }

        public Control Control { get; set; }

        /// <summary>
        /// Disposes the row control and clears the reference, so a second Dispose does nothing.
        /// </summary>
        public void Dispose()
        {
            if (Control != null)
            {
                Control.Dispose();
                Control = null;
            }
        }
    }

    public class CustomListViewItemSelectionChangedEventArgs : EventArgs
    {
        public CustomListViewItemSelectionChangedEventArgs(bool isSelected, int itemIndex)
        {
            IsSelected = isSelected;
            ItemIndex = itemIndex;
        }

        public bool IsSelected { get; private set; }

        /// <summary>
        /// 行番号(選択解除では -1)
        /// </summary>
        public int ItemIndex { get; private set; }
    }

    public class CustomListViewItemClickArgs : MouseEventArgs
    {
        /// <summary>
        /// Copies button, click count, position and wheel delta from the original mouse event, then
        /// adds the row number and the area.
        /// </summary>
        public CustomListViewItemClickArgs(MouseEventArgs e, int no, int areaNo)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
            No = no;
            AreaNo = areaNo;
        }

        public int No { get; private set; }

        /// <summary>
        /// 行の中の領域(0 は★)
        /// </summary>
        public int AreaNo { get; private set; }
    }

    /// <summary>
    /// 選択行番号のコレクション. Add, Remove and Clear tell the owner, so the rows shown change colour.
    /// </summary>
    public class CustomListViewSelectedIndexCollection : IEnumerable<int>
    {
        private readonly ICustomListView owner;
        private readonly List<int> list = new List<int>();

        public CustomListViewSelectedIndexCollection(ICustomListView owner)
        {
            // The owner is called on every change without a null check, so Add, Remove and Clear
            // need a non-null owner.
            this.owner = owner;
        }

        public int Count => list.Count;

        public int this[int index] => list[index];

        public bool Contains(int no)
        {
            return list.Contains(no);
        }

        public void Add(int no)
        {
            // Adding a number that is already present is ignored and raises no callback, which
            // keeps the list free of duplicates.
            if (!list.Contains(no))
            {
                list.Add(no);
                owner.SetItemSelected(no, true);
            }
        }

        public void Remove(int no)
        {
            // List.Remove returns false when the number is absent, so only an actual removal
            // reaches the owner.
            if (list.Remove(no))
            {
                owner.SetItemSelected(no, false);
            }
        }

        public void Clear()
        {
            // Iterates over a copy because Remove changes the list; each number gets its own
            // deselect callback.
            foreach (int no in list.ToArray())
            {
                Remove(no);
            }
        }

        public IEnumerator<int> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// 行の分割位置のコレクション. Setting a position moves that splitter in every row.
    /// </summary>
    public class CustomListViewSplitPositionCollection : IEnumerable<int>
    {
        private readonly CustomListView owner;
        private readonly List<int> list = new List<int>();

        public CustomListViewSplitPositionCollection(CustomListView owner)
        {
            this.owner = owner;
        }

        public int Count => list.Count;

        public int this[int index]
        {
            get { return list[index]; }
            set
            {
                // The stored value changes first and the owner is called after it; an index
                // outside the list throws before the owner is called.
                list[index] = value;
                owner.SetSplitterPositoin(index, value);
            }
        }

        public void Add(int value)
        {
            // Add and AddRange only store values and do not call the owner, so the rows are not
            // told about these positions.
            list.Add(value);
        }

        public void AddRange(int[] values)
        {
            list.AddRange(values);
        }

        public IEnumerator<int> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
