/*
 * Shows a scrolling list whose rows are controls supplied by an IAdapter, creating controls only
 * for the rows that fit in the current height. Changes from the adapter, resizing, font scaling
 * and the vertical scroll bar all end in MakeItems, or in ScrollItems for a one-row step. Both
 * rebuild the items list starting at row top and then refresh the scroll bars. Mouse events from
 * row controls are forwarded to the list view's own handlers. Those handlers drive the selection
 * (SelectedIndices with lastSelected as the Shift anchor), column-splitter dragging and a keyboard
 * cursor (keyCursor). Nothing is built until the Load event sets load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ShogiExplorer.Controls
{
    public class CustomListView : UserControl, ICustomListView, IMyStyle
    {
        /// <summary>
        /// dimension is read after InitializeComponent has set the design-time AutoScaleDimensions,
        /// so updateScale compares the current dimensions against those design values. MouseWheel
        /// is wired here because the designer code does not wire it.
        /// </summary>
        public CustomListView()
        {
            InitializeComponent();
            Disposed += CustormListView_Disposed;
            MouseWheel += CustomListView_MouseWheel;
            selectedIndexCollection = new CustomListViewSelectedIndexCollection(this);
            splitterPosition = new CustomListViewSplitPositionCollection(this);
            DoubleBuffered = true;
            dimension = this.AutoScaleDimensions;
        }

        /// <summary>
        /// ItemSelectionChanged is raised after the mouse handlers or a data-set reset change
        /// SelectedIndices, with -1 as the index when the selection was emptied. ItemClick fires
        /// only when a click lands on an area of a row control, and the row control is passed as
        /// sender.
        /// </summary>
        public event EventHandler<CustomListViewItemSelectionChangedEventArgs> ItemSelectionChanged;
        public event EventHandler<CustomListViewItemClickArgs> ItemClick;
        public event EventHandler<CustomListViewItemClickArgs> ItemDoubleClick;

        #region Properties.
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false),
        ]
        public IAdapter Adapter
        {
            get { return adapter; }
            // The old adapter's handlers are detached before the new ones are attached, so only
            // the current adapter can trigger rebuilds. Rows are built here only after Load;
            // before that, Load builds them.
            set {
                if (adapter != null)
                {
                    adapter.DataSetChangeHandler -= Adapter_DatasetHandler;
                    adapter.DataSetUpdateHandler -= Adapter_DataSetUpdateHandler;
                }
                adapter = value;
                if (adapter != null)
                {
                    adapter.DataSetChangeHandler += Adapter_DatasetHandler;
                    adapter.DataSetUpdateHandler += Adapter_DataSetUpdateHandler;
                    if (load)
                    {
                        MakeItems();
                        UpdateScrollBar();
                    }
                }
            }
        }

        [Browsable(false)]
        public CustomListViewSelectedIndexCollection SelectedIndices {
            get { return selectedIndexCollection; }
        }

        /// <summary>
        /// Entry n holds the value for splitter n of every row. UpdateSplitterPosition skips zero
        /// entries, so zero leaves a row control's own value in place.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CustomListViewSplitPositionCollection SplitterPosition
        {
            get { return splitterPosition; }
        }

        [Category("My Style")]
        [DefaultValue(MyStyle.Light)]
        public MyStyle Style
        {
            get { return mystyle; }
            // Restyling runs only when the value actually changes.
            set
            {
                if (mystyle != value)
                {
                    mystyle = value;
                    this.UpdateStyle(mystyle, null);
                }
            }
        }

        public override Font Font
        {
            get { return base.Font; }
            // A ThemeFont copy of the assigned font is kept so that ApplyStyle can restore this
            // font after a theme font has replaced it.
            set {
                base.Font = value;
                if (value != null)
                    keepFont = new ThemeFont(value);
                else
                    keepFont = null;
            }
        }

        #endregion

        #region Load and close events.
        /// <summary>
        /// Order matters here. The scale factors must exist before MakeItems, because AddControl
        /// multiplies row heights by scaleHeight. updateScrollBarPosition also rebuilds once load
        /// is true, and UpdateScrollBar then sizes the bars from the final counts.
        /// </summary>
        private void CustormListView_Load(object sender, EventArgs e)
        {
            load = true;
            updateScale();
            MakeItems();
            updateScrollBarPosition();
            UpdateScrollBar();
        }

        /// <summary>
        /// Detaches from the adapter so that later data-set events cannot call MakeItems on a
        /// disposed control.
        /// </summary>
        private void CustormListView_Disposed(object sender, EventArgs e)
        {
            load = false;
            if (adapter != null)
            {
                adapter.DataSetChangeHandler -= Adapter_DatasetHandler;
                adapter.DataSetUpdateHandler -= Adapter_DataSetUpdateHandler;
                adapter = null;
            }
        }

        /// <summary>
        /// Draws a separator in the one-pixel gap that MakeItems and ScrollItems leave below each
        /// row. For example, a row at Top 21 with Height 20 gets a line at y = 41.
        /// </summary>
        private void CustormListView_Paint(object sender, PaintEventArgs e)
        {
            var g = e.Graphics;
            foreach (var x in items)
            {
                if (x.Control != null)
                {
                    float y = x.Control.Top + x.Control.Height;
                    g.DrawLine(Pens.DarkGray, 0, y, Width, y);
                }
            }
        }

        private void CustormListView_Resize(object sender, EventArgs e)
        {
            if (load)
            {
                updateScrollBarPosition();
            }
        }

        /// <summary>
        /// A font change alters CurrentAutoScaleDimensions, so the scale is recomputed before the
        /// rows are rebuilt.
        /// </summary>
        private void CustomListView_FontChanged(object sender, EventArgs e)
        {
            if (load)
            {
                updateScale();
                updateScrollBarPosition();
            }
        }
        #endregion

        #region Scroll bar events.
        // HScrollBar on value changed.
        private void hScrollBar_ValueChanged(object sender, EventArgs e)
        {
            // Layout is suspended so that shifting every row's Left is applied as one layout pass.
            SuspendLayout();
            MoveControls();
            ResumeLayout();
        }

        // VScrollBar on value changed.
        private void vScrollBar_ValueChanged(object sender, EventArgs e)
        {
            // Change the displayed position.
            if (load)
            {
                // Value is a row index for top, not a pixel offset, and it is clamped to the row
                // range. When allCount is 0, Min gives -1 and Max lifts it to 0.
                int newtop = Math.Max(0, Math.Min(vScrollBar.Value, allCount - 1));
                if (top != newtop)
                {
                    // A jump of more than one row rebuilds everything from the new top. A one-row
                    // step, as produced by the mouse wheel or by moveKeyCursor at a view edge,
                    // lets ScrollItems reuse all but one row.
                    if (Math.Abs(newtop - top) > 1)
                    {
                        top = newtop;
                        MakeItems();
                    }
                    else
                    {
                        ScrollItems((newtop - top));
                    }
                    this.Invalidate();
                }
            }
        }
        #endregion

        #region Adapter events.
        /// <summary>
        /// The data set was replaced, so any selection is dropped and the view returns to the first
        /// row. top is reset before vScrollBar.Value so that the ValueChanged handler finds top
        /// equal to the new value and does not rebuild a second time.
        /// </summary>
        private void Adapter_DatasetHandler(object sender, EventArgs e)
        {
            if (!load) return;
            if (SelectedIndices.Count != 0)
            {
                SelectedIndices.Clear();
                lastSelected = 0;
                OnItemSelectionChanged(new CustomListViewItemSelectionChangedEventArgs(false, -1));
            }
            top = 0;
            vScrollBar.Value = 0;
            MakeItems();
            UpdateScrollBar();
            Invalidate();
        }

        /// <summary>
        /// The data was updated in place, so top and the selection are kept and only the visible
        /// rows are re-requested from the adapter.
        /// </summary>
        private void Adapter_DataSetUpdateHandler(object sender, EventArgs e)
        {
            MakeItems();
            UpdateScrollBar();
            Invalidate();
        }
        #endregion

        #region Private method for items.
        private void UpdateScrollBar() {
            // hScrollBar settings.
            if (Width - vScrollBar.Width >= maxWidth)
            {
                hScrollBar.Visible = false;
                hScrollBar.Enabled = false;
                hScrollBar.Value = 0;
            }
            else
            {
                hScrollBar.Enabled = true;
                // WinForms lets the user move Value only up to about Maximum - LargeChange, so
                // LargeChange is added to the overflow. For example, maxWidth 200 with 128 visible
                // and LargeChange 10 gives Maximum 82.
                hScrollBar.Maximum = hScrollBar.LargeChange + maxWidth - (Width - vScrollBar.Width);
                hScrollBar.Visible = true;
            }

            // vScrollBar settings.
            if (allCount == displayCount && Height - hScrollBar.Height >= listViewHeight)
            {
                vScrollBar.Enabled = false;
                vScrollBar.Value = 0;
            }
            else
            {
                vScrollBar.Enabled = true;
                // Paging moves half a screen of rows. For example, with 100 rows and 8 displayed,
                // LargeChange is 4 and Maximum is 96, so the draggable top row reaches about 92
                // (allCount - displayCount).
                vScrollBar.LargeChange = Math.Max(1, displayCount / 2);
                vScrollBar.Maximum = vScrollBar.LargeChange + allCount - displayCount;
            }
        }

        private void MoveControls()
        {
            foreach (var item in items)
            {
                if (item.Control != null)
                {
                    item.Control.Left = -hScrollBar.Value;
                }
            }
        }

        /// <summary>
        /// Rebuilds the visible rows from top. Slot i hands its previous control to
        /// adapter.GetControl so the adapter can recycle it. Rows are added until their summed
        /// heights reach Height, so the last row may be partly cut off. For example, with Height
        /// 148 and 20-pixel rows (21 with the gap), eight rows are built and height ends at 168. A
        /// row whose control is null adds no height.
        /// </summary>
        private void MakeItems()
        {
            if (adapter == null) {
                allCount = 0;
                displayCount = 0;
                return;
            }
            allCount = adapter.Count;

            List<CustomListViewItem> tmp = new List<CustomListViewItem>();
            int height = 0;
            int no = top;
            maxWidth = 0;
            displayCount = 0;
            SuspendLayout();

            bool focused = false;
            // When the list view itself holds focus, focus is parked on the vertical scroll bar
            // while row controls are removed. It is handed to the first row at the end.
            if (Focused && !vScrollBar.Focused)
            {
                focused = true;
                vScrollBar.Focus();
            }

            for (int i = 0; height < Height && no < allCount; i++, no++, displayCount++)
            {
                // Get a control or null.
                CustomListViewItem newItem = new CustomListViewItem(no);
                Control oldControl = null;
                if (i < items.Count)
                    oldControl = items[i].Control;
                // Selection and cursor highlights are reapplied from SelectedIndices and
                // keyCursor, because a recycled or new control may show the state of a different
                // row.
                newItem.Control = adapter.GetControl(no, oldControl);

                // If selected, change its color after add event handler.
                if (SelectedIndices.Contains(no))
                    SetItemSelected(newItem.Control, true);

                if (no == keyCursor)
                    SetCursorSelected(newItem.Control, true);

                // Remove a control.
                if (i < items.Count)
                {
                    // A focused old control that is being replaced passes its focus to its
                    // replacement before it is removed.
                    if (oldControl != null && !ReferenceEquals(newItem.Control, oldControl))
                    {
                        if (items[i].Control.Focused)
                            newItem.Control.Focus();
                        Controls.Remove(items[i].Control);
                    }
                    else
                        items[i].Control = null;
                    items[i].Dispose();
                }

                // Add to the list.
                tmp.Add(newItem);

                // Add control.
                if (newItem.Control != null)
                {
                    newItem.Control.Top = height;
                    newItem.Control.Left = -hScrollBar.Value;
                    newItem.Control.Width = Width - vScrollBar.Width;

                    // Only controls not already on the list view are added. This prevents
                    // AddControl from subscribing the mouse handlers twice and from scaling the
                    // height again.
                    if (!ReferenceEquals(oldControl, newItem.Control))
                        AddControl(newItem.Control);
                    newItem.Control.Invalidate();
                    // The extra pixel leaves room for the separator line drawn in the Paint
                    // handler.
                    height += newItem.Control.Height + 1;

                    if (maxWidth < newItem.Control.Width)
                        maxWidth = newItem.Control.Width;
                }
            }
            listViewHeight = height;

            // Dispose the remain controls.
            for (int i = tmp.Count; i < items.Count; i++)
            {
                CustomListViewItem x = items[i];
                if (x.Control != null)
                {
                    if (x.Control.Focused && tmp.Count != 0)
                        tmp[0].Control.Focus();
                    Controls.Remove(x.Control);
                }
                x.Dispose();
            }
            items = tmp;

            // Set splitter positions.
            UpdateSplitterPosition();

            if (focused)
            {
                if (!Focused && items.Count != 0)
                    items[0].Control.Focus();
            }
            ResumeLayout();
        }

        /// <summary>
        /// Shifts the view by ofs rows, which is ±1 from the caller, reusing existing items. Old
        /// index ofs becomes new slot 0. With rows 5 to 12 shown and ofs = 1, old items 1 to 7
        /// (rows 6 to 12) are reused and row 13 is created if space remains. With ofs = -1, index
        /// starts at -1, so row 4 is created first and then rows 5 onward are reused. Reused
        /// controls keep their highlights because their row numbers do not change.
        /// </summary>
        private void ScrollItems(int ofs)
        {
            if (adapter == null) return;
            List<CustomListViewItem> tmp = new List<CustomListViewItem>();
            top += ofs;
            int height = 0;
            int no = top;
            maxWidth = 0;
            displayCount = 0;
            SuspendLayout();

            // Make list.
            int index = ofs;
            for (; height < Height && no < allCount; no++)
            {
                // Get or make CustomListViewItem.
                CustomListViewItem x;
                if (index >= 0 && index < items.Count)
                {
                    x = items[index];
                    index++;
                }
                else
                {
                    x = new CustomListViewItem(no);
                    index++;
                    // New rows here get no recycled control, and are highlighted from
                    // SelectedIndices and keyCursor like in MakeItems.
                    x.Control = adapter.GetControl(no, null);
                    if (x.Control != null)
                    {
                        AddControl(x.Control);

                        if (SelectedIndices.Contains(no))
                            SetItemSelected(x.Control, true);

                        if (no == keyCursor)
                            SetCursorSelected(x.Control, true);
                    }
                }
                tmp.Add(x);

                // Add control.
                if (x.Control != null)
                {
                    x.Control.Top = height;
                    x.Control.Left = -hScrollBar.Value;
                    x.Control.Width = Width - vScrollBar.Width;
                    height += x.Control.Height + 1;

                    if (maxWidth < x.Control.Width)
                        maxWidth = x.Control.Width;
                }
                displayCount++;
            }
            listViewHeight = height;

            bool focused = false;
            if (Focused && !vScrollBar.Focused)
            {
                focused = true;
                vScrollBar.Focus();
            }

            // Remove controls
            if (ofs > 0)
            {
                for (int i = 0; i < ofs; i++)
                {
                    CustomListViewItem x = items[i];
                    if (x.Control != null)
                        Controls.Remove(x.Control);
                    x.Dispose();
                }
            }
            // index now points past the last reused old item. Everything from there on no longer
            // fits, such as the bottom row after scrolling up.
            for (int i = index; i < items.Count; i++)
            {
                CustomListViewItem x = items[i];
                if (x.Control != null)
                    Controls.Remove(x.Control);
                x.Dispose();
            }

            items = tmp;
            UpdateSplitterPosition();

            if (focused)
            {
                if (!Focused && items.Count != 0)
                    items[0].Control.Focus();
            }
            ResumeLayout();
        }

        // Change the item color.
        // If you change the item's color, Call SetItemSelected(int, bool) by SelectedItems.Add(int), SelectedItems.Remove(int) and SelectedItems.Clear().
        public void SetItemSelected(int index, bool selected)
        {
            // Only rows currently on screen are updated. Rows off screen pick up their state from
            // SelectedIndices when they are built.
            CustomListViewItem x = items.Find(_ => _.No == index);
            if (x!= null)
            {
                SetItemSelected(x.Control, selected);
            }
        }
        private void SetItemSelected(Control control, bool selected)
        {
            ICustomListViewItemControl item = control as ICustomListViewItemControl;
            if (item != null)
            {
                item.Selected = selected;
            }
        }

        // Change the cursor color.
        private void SetCursorSelected(int index, bool selected)
        {
            CustomListViewItem x = items.Find(_ => _.No == index);
            if (x != null)
            {
                SetCursorSelected(x.Control, selected);
            }
        }
        private void SetCursorSelected(Control control, bool selected)
        {
            ICustomListViewItemControl item = control as ICustomListViewItemControl;
            if (item != null)
            {
                item.CursorSelected = selected;
            }
        }

        // Move the splitter.
        public void SetSplitterPositoin(int no, int value)
        {
            // Every visible row control receives the new value. The NativeWin Begin and End calls
            // bracket the loop and must stay paired.
            NativeWin.BeginControlUpdate(this);
            foreach (var x in items)
            {
                ICustomListViewItemControl item = x.Control as ICustomListViewItemControl;
                if (item != null)
                {
                    item.SetSplitterValue(no, value);
                }
            }
            NativeWin.EndControlUpdate(this);
        }
        /// <summary>
        /// Applies every stored splitter value to every visible row, matching entries by index.
        /// Zero entries are skipped but still advance no. For example, positions {0, 120} set only
        /// splitter 1 to 120.
        /// </summary>
        public void UpdateSplitterPosition()
        {
            foreach (var x in items)
            {
                ICustomListViewItemControl item = x.Control as ICustomListViewItemControl;
                if (item != null)
                {
                    int no = 0;
                    foreach (int value in splitterPosition)
                    {
                        if (value != 0)
                        {
                            item.SetSplitterValue(no, value);
                        }
                        no++;
                    }
                }
            }
        }

        // Add methods of controls.
        private void AddControl(Control control)
        {
            // Heights are scaled once, when the control is first added. For example, 20 × 1.25
            // rounds to 25.
            control.Height = (int)Math.Round(control.Height * scaleHeight);
            // These subscriptions route clicks, double-clicks and splitter drags on row controls
            // into this list view's handlers.
            control.MouseClick += Control_MouseClick;
            control.MouseDoubleClick += Control_MouseDoubleClick;
            control.MouseDown += Control_MouseDown;
            control.MouseMove += Control_MouseMove;
            control.MouseUp += Control_MouseUp;
            control.MouseLeave += CustomListView_MouseLeave;
            Controls.Add(control);
            // Styling is applied only when the style differs from the Light default or a theme is
            // set.
            if (mystyle != MyStyle.Light || theme_ != null)
                control.UpdateStyle(mystyle, theme_);
        }

        /// <summary>
        /// Converts a point from list-view client coordinates to the child's client coordinates by
        /// way of screen coordinates. A non-Control object gets the point back unchanged.
        /// </summary>
        private Point PointToChildControlPoint(Object obj, int x, int y)
        {
            Control ctrl = obj as Control;
            if (ctrl != null)
            {
                Point p = this.PointToScreen(new Point(x, y));
                p = ctrl.PointToClient(p);
                return p;
            }
            else
            {
                return new Point(x, y);
            }
        }
        #endregion

        #region Listview mouse events.
        // CustomListView item mouse events.
        private void CustomListView_MouseDown(object sender, MouseEventArgs e)
        {
            // On a right click, an unselected row replaces the selection, while a row that is
            // already selected keeps the whole selection. A click outside any row, where sender is
            // the list view itself, clears the selection.
            if (e.Button == MouseButtons.Right)
            {
                CustomListViewItem item = items.Find(_ => _.Control == sender);
                if (item != null)
                {
                    if (!SelectedIndices.Contains(item.No))
                    {
                        SelectedIndices.Clear();
                        lastSelected = item.No;
                        SelectedIndices.Add(item.No);
                        OnItemSelectionChanged(new CustomListViewItemSelectionChangedEventArgs(true, item.No));
                    }
                }
                else
                {
                    if (SelectedIndices.Count != 0)
                    {
                        SelectedIndices.Clear();
                        lastSelected = 0;
                        OnItemSelectionChanged(new CustomListViewItemSelectionChangedEventArgs(false, -1));
                    }
                }
            }
            else if (e.Button == MouseButtons.Left)
            {
                ICustomListViewItemControl item = sender as ICustomListViewItemControl;
                if (item != null)
                {
                    // The point arrives in list-view coordinates, as converted by
                    // Control_MouseDown, so it is converted back for the row's own hit test.
                    Point p = PointToChildControlPoint(item, e.X, e.Y);
                    int no = item.GetSplitterNo(p.X, p.Y);
                    if (no >= 0 && SplitterPosition.Count > no)
                    {
                        // The drag starts from the row's current value. dragX is kept in list-view
                        // coordinates, and the splitter panel is placed splitterWidth to the left
                        // of the splitter, spanning the full height.
                        SplitterPosition[no] = item.GetSplitterValue(no);
                        Cursor = Cursors.VSplit;
                        dragSplitter = true;
                        dragX = e.X;
                        dragControl = item;
                        dragNo = no;

                        splitter.Top = 0;
                        splitter.Left = item.GetSplitterPosition(no) - splitterWidth;
                        splitter.Width = splitterWidth;
                        splitter.Height = Height;
                    }
                }
            }
        }
        /// <summary>
        /// Leaving the list view or any row control ends a splitter drag.
        /// </summary>
        private void CustomListView_MouseLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.Default;
            dragSplitter = false;
            splitter.Visible = false;
        }
        private void CustomListView_MouseMove(object sender, MouseEventArgs e)
        {
            if (dragSplitter)
            {
                // The drag is applied as a delta since the last event, and the value is then read
                // back from the row control. For example, with dragX 100 and e.X 107, the splitter
                // moves by 7 and dragX becomes 107.
                int num = e.X - dragX;
                dragControl.MoveSplitterPosition(dragNo, num);
                SplitterPosition[dragNo] = dragControl.GetSplitterValue(dragNo);
                dragX = e.X;
                splitter.Left = dragControl.GetSplitterPosition(dragNo) - splitterWidth;
            }
            else
            {
                ICustomListViewItemControl item = sender as ICustomListViewItemControl;
                Point p = PointToChildControlPoint(item, e.X, e.Y);
                // When not dragging, the cursor shows the split shape only while the pointer is
                // over a splitter of a row control.
                if (item != null && item.GetSplitterNo(p.X, p.Y) >= 0)
                {
                    Cursor = Cursors.VSplit;
                }
                else
                    Cursor = Cursors.Default;
            }
        }
        private void CustomListView_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                dragSplitter = false;
                splitter.Visible = false;
            }
        }
        private void Control_MouseLeave(object sender, EventArgs e)
        {
            CustomListView_MouseLeave(sender, e);
        }
        private void Control_MouseUp(object sender, MouseEventArgs e)
        {
            // Row coordinates are converted to list-view coordinates so that the shared handlers
            // and the drag state use one coordinate space. The row control stays the sender.
            Point p = ((Control)sender).PointToScreen(new Point(e.X, e.Y));
            p = this.PointToClient(p);
            CustomListView_MouseUp(sender, new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta));
        }
        private void Control_MouseMove(object sender, MouseEventArgs e)
        {
            Point p = ((Control)sender).PointToScreen(new Point(e.X, e.Y));
            p = this.PointToClient(p);
            CustomListView_MouseMove(sender, new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta));
        }
        private void Control_MouseDown(object sender, MouseEventArgs e)
        {
            Point p = ((Control)sender).PointToScreen(new Point(e.X, e.Y));
            p = this.PointToClient(p);
            CustomListView_MouseDown(sender, new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta));
        }


        private void Control_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                CustomListViewItem item = items.Find(_ => _.Control == sender);
                if (item != null)
                {
                    // Makes the double-clicked row the only selection, and skips the event if it
                    // already is, before raising ItemDoubleClick with area -1.
                    if (!(SelectedIndices.Count == 1 && SelectedIndices.Contains(item.No)))
                    {
                        lastSelected = item.No;
                        SelectedIndices.Clear();
                        SelectedIndices.Add(item.No);
                        OnItemSelectionChanged(new CustomListViewItemSelectionChangedEventArgs(true, item.No));
                    }
                    OnItemDoubleClick(sender, new CustomListViewItemClickArgs(e, item.No, -1));
                }
                else
                {
                    if (SelectedIndices.Count != 0)
                    {
                        SelectedIndices.Clear();
                        lastSelected = 0;
                        OnItemSelectionChanged(new CustomListViewItemSelectionChangedEventArgs(true, -1));
                    }
                }
            }
        }
        private void Control_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ICustomListViewItemControl itemControl = sender as ICustomListViewItemControl;
                if (itemControl != null)
                {
                    // GetArea is given the row's own coordinates. A hit raises ItemClick and
                    // leaves the selection unchanged.
                    int fn = itemControl.GetArea(e.X, e.Y);
                    if (fn != -1)
                    {
                        OnItemClick(sender, new CustomListViewItemClickArgs(e, itemControl.No, fn));
                        return;
                    }
                }
                // ModifierKeys must match exactly, so Shift+Ctrl falls to the plain-click branch.
                switch (ModifierKeys)
                {
                    case Keys.Shift:
                        {
                            if (SelectedIndices.Count == 0)
                            {
                                var item = items.Find(_ => _.Control == sender);
                                if (item != null)
                                {
                                    lastSelected = item.No;
                                    SelectedIndices.Add(item.No);
                                    OnItemSelectionChanged(new CustomListViewItemSelectionChangedEventArgs(true, item.No));
                                }
                            }
                            else
                            {
                                var item = items.Find(_ => _.Control == sender);
                                if (item != null)
                                {
                                    SelectedIndices.Clear();
                                    // The range runs inclusively from the anchor lastSelected to
                                    // the clicked row, and the anchor is not moved. For example,
                                    // with the anchor at 3, clicking row 7 selects 3 to 7, and a
                                    // later Shift-click on row 1 selects 1 to 3.
                                    int from = Math.Min(item.No, lastSelected);
                                    int to = Math.Max(item.No, lastSelected);
                                    for (int i = from; i <= to; i++) SelectedIndices.Add(i);
                                    OnItemSelectionChanged(new CustomListViewItemSelectionChangedEventArgs(true, item.No));
                                }
                            }
                        }
                        break;
                    case Keys.Control:
                        {
                            var item = items.Find(_ => _.Control == sender);
                            if (item != null)
                            {
                                // A Ctrl-click adds the row, never removes it, and makes it the
                                // new anchor.
                                lastSelected = item.No;
                                SelectedIndices.Add(item.No);
                                OnItemSelectionChanged(new CustomListViewItemSelectionChangedEventArgs(true, item.No));
                            }
                        }
                        break;
                    default:
                        {
                            var item = items.Find(_ => _.Control == sender);
                            if (item != null)
                            {
                                if (!(SelectedIndices.Count == 1 && SelectedIndices.Contains(item.No)))
                                {
                                    lastSelected = item.No;
                                    SelectedIndices.Clear();
                                    SelectedIndices.Add(item.No);
                                    OnItemSelectionChanged(new CustomListViewItemSelectionChangedEventArgs(true, item.No));
                                }
                            }
                            else
                            {
                                if (SelectedIndices.Count != 0)
                                {
                                    lastSelected = 0;
                                    SelectedIndices.Clear();
                                    OnItemSelectionChanged(new CustomListViewItemSelectionChangedEventArgs(true, -1));
                                }
                            }
                        }
                        break;
                }
            }
        }
        // Mouse wheel on CustomListView.
        private void CustomListView_MouseWheel(object sender, MouseEventArgs e)
        {
            if (vScrollBar.Enabled)
            {
                if (ClientRectangle.Contains(e.Location))
                {
                    // One standard wheel notch (120) gives 120 / 48 = 2 rows. A negative delta,
                    // which scrolls down, increases Value. For example, -120 moves the view down
                    // two rows through vScrollBar_ValueChanged.
                    int delta = e.Delta / 48;
                    int value = vScrollBar.Value - delta;
                    if (value < 0)
                    {
                        value = 0;
                    }
                    else if (value > vScrollBar.Maximum)
                    {
                        value = vScrollBar.Maximum;
                    }
                    vScrollBar.Value = value;
                }
            }
        }
        #endregion

        #region Custom events.
        private void OnItemSelectionChanged(CustomListViewItemSelectionChangedEventArgs e)
        {
            if (ItemSelectionChanged != null)
            {
                ItemSelectionChanged(this, e);
            }
        }

        private void OnItemClick(object sender, CustomListViewItemClickArgs e)
        {
            if (ItemClick != null)
            {
                ItemClick(sender, e);
            }
        }

        private void OnItemDoubleClick(object sender, CustomListViewItemClickArgs e)
        {
            if (ItemDoubleClick != null)
            {
                ItemDoubleClick(sender, e);
            }
        }
        #endregion

        #region Private methods.
        private void updateScale()
        {
            // The ratio of the current to the base font dimensions, which already follow the dpi.
            scaleWidth = this.CurrentAutoScaleDimensions.Width / this.dimension.Width;
            scaleHeight = this.CurrentAutoScaleDimensions.Height / this.dimension.Height;
        }
        /// <summary>
        /// The scroll bars are positioned by hand. The vertical bar runs down the right edge at
        /// full height, and the horizontal bar runs along the bottom, short of the vertical bar.
        /// The rows are then rebuilt because the number that fits depends on Height.
        /// </summary>
        private void updateScrollBarPosition()
        {
            // VScrollBar.
            vScrollBar.Top = 0;
            vScrollBar.Left = Width - vScrollBar.Width;
            vScrollBar.Height = Height;

            // HScrollBar.
            hScrollBar.Top = Height - hScrollBar.Height;
            hScrollBar.Left = 0;
            hScrollBar.Width = Width - vScrollBar.Width;

            if (load)
            {
                MakeItems();
                UpdateScrollBar();
            }
        }
        #endregion

        #region Key Event.
        private void CustomListView_Enter(object sender, EventArgs e)
        {
            // On gaining focus with focus cues shown, the keyboard cursor starts on the first
            // visible row.
            if (ShowFocusCues && items.Count != 0)
            {
                keyCursor = items[0].No;
                SetCursorSelected(items[0].Control, true);
            }
        }

        private void CustomListView_Leave(object sender, EventArgs e)
        {
            // -1 means there is no keyboard cursor.
            if (keyCursor != -1)
            {
                SetCursorSelected(keyCursor, false);
                keyCursor = -1;
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // The arrow keys are always consumed, even when nothing can move, so they never reach
            // base.ProcessCmdKey.
            if (keyData == Keys.Left)
            {
                // Horizontal scroll bar process.
                if (hScrollBar.Enabled && hScrollBar.Value > 0)
                {
                    hScrollBar.Value = Math.Max(hScrollBar.Value - (hScrollBar.SmallChange), 0);
                }
                return true;
            }
            else if (keyData == Keys.Right)
            {
                // Horizontal scroll bar process.
                if (hScrollBar.Enabled && hScrollBar.Value < hScrollBar.Maximum)
                {
                    hScrollBar.Value = Math.Min(hScrollBar.Value + (hScrollBar.SmallChange), hScrollBar.Maximum);
                }
                return true;
            }
            else if (keyData == Keys.Down)
            {
                // A plain Up or Down clears the selection without an ItemSelectionChanged call in
                // this method, then moves the cursor.
                SelectedIndices.Clear();
                moveKeyCursor(1);
                return true;
            }
            else if (keyData == (Keys.Down | Keys.Shift))
            {
                moveKeyCursor(1, true);
                return true;
            }
            else if (keyData == Keys.Up)
            { 
                SelectedIndices.Clear();
                moveKeyCursor(-1);
                return true;
            }
            else if (keyData == (Keys.Up | Keys.Shift))
            {
                moveKeyCursor(-1, true);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void moveKeyCursor(int dir, bool shift = false)
        {
            // If the cursor is not on a visible row, including when keyCursor is -1, this key
            // press only places it. A cursor above the view, or -1, goes to top; one below goes to
            // the last visible row.
            var item = items.Find(_ => _.No == keyCursor);
            if (item == null)
            {
                if (items.Count > 0)
                {
                    if (top > keyCursor)
                        keyCursor = top;
                    else
                        keyCursor = items[items.Count-1].No;
                    SetCursorSelected(keyCursor, true);
                }
                return;
            }

            if (shift)
            {
                // With Shift, the row the cursor is leaving is added to the selection. For
                // example, starting at row 4, Shift+Down twice adds rows 4 and 5 and leaves the
                // cursor on row 6.
                if (keyCursor != -1)
                {
                    if (!SelectedIndices.Contains(keyCursor))
                        SelectedIndices.Add(keyCursor);
                }
            }

            // The target row is clamped to 0 through allCount - 1.
            int cur = Math.Max(Math.Min(keyCursor + dir, allCount - 1), 0);
            if (cur != keyCursor)
            {
                item = items.Find(_ => _.No == cur);
                if (item != null)
                {
                    SetCursorSelected(keyCursor, false);
                    SetCursorSelected(item.Control, true);
                    keyCursor = cur;
                }
                else
                {
                    // If the target row is off screen, keyCursor moves first and the view scrolls
                    // by one row. ScrollItems then highlights the new control because its row
                    // number equals keyCursor.
                    SetCursorSelected(keyCursor, false);
                    keyCursor = cur;
                    vScrollBar.Value = Math.Max(Math.Min(vScrollBar.Value + dir, vScrollBar.Maximum), vScrollBar.Minimum);
                }
            }
            else
            {
                // At the first or last row, the cursor stays put but the view is still moved one
                // row, for example to reveal a partly visible last row.
                vScrollBar.Value = Math.Max(Math.Min(vScrollBar.Value + dir, vScrollBar.Maximum), vScrollBar.Minimum);
            }
        }
        #endregion

        #region Theme.
        public virtual void ApplyStyle(MyStyle style, Theme theme)
        {
            mystyle = style;
            theme_ = theme;

            // Colors come from the style's color table, and the font is rebuilt from the copy kept
            // by the Font setter. The theme's ListView entries then override these values, falling
            // back to the ones just set.
            var ct = ThemeColor.GetColorTable(theme, style);
            ForeColor = ct.ControlForeColor;
            BackColor = ct.BackColor;
            base.Font = keepFont?.CreateFont();

            switch (style)
            {
                case MyStyle.Light:
                    break;
                case MyStyle.Dark:
                    break;
                case MyStyle.Custom:
                    break;
            }
            if (theme != null)
            {
                ForeColor = theme.ListView.GetColor("ForeColor", ForeColor, theme);
                BackColor = theme.ListView.GetColor("BackColor", BackColor, theme);
                base.Font = theme.ListView.GetFont("Font", base.Font);
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // components is disposed only on the disposing path. The adapter is detached in the
            // Disposed handler.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.vScrollBar = new System.Windows.Forms.VScrollBar();
            this.hScrollBar = new System.Windows.Forms.HScrollBar();
            this.splitter = new PanelSplitter();
            this.SuspendLayout();
            // 
            // vScrollBar
            // 
            this.vScrollBar.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.vScrollBar.Location = new System.Drawing.Point(128, 0);
            this.vScrollBar.Name = "vScrollBar";
            this.vScrollBar.Size = new System.Drawing.Size(20, 148);
            this.vScrollBar.TabIndex = 0;
            this.vScrollBar.ValueChanged += new System.EventHandler(this.vScrollBar_ValueChanged);
            // 
            // hScrollBar
            // 
            this.hScrollBar.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.hScrollBar.Location = new System.Drawing.Point(0, 131);
            this.hScrollBar.Name = "hScrollBar";
            this.hScrollBar.Size = new System.Drawing.Size(128, 17);
            this.hScrollBar.TabIndex = 1;
            this.hScrollBar.ValueChanged += new System.EventHandler(this.hScrollBar_ValueChanged);
            // 
            // splitter
            // 
            this.splitter.Location = new System.Drawing.Point(41, 58);
            this.splitter.Name = "splitter";
            this.splitter.Size = new System.Drawing.Size(75, 23);
            this.splitter.TabIndex = 2;
            this.splitter.Text = "panelSplitter1";
            this.splitter.Visible = false;
            // 
            // CustomListView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.hScrollBar);
            this.Controls.Add(this.vScrollBar);
            this.Name = "CustomListView";
            this.Size = new System.Drawing.Size(148, 148);
            this.Load += new System.EventHandler(this.CustormListView_Load);
            this.FontChanged += new System.EventHandler(this.CustomListView_FontChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.CustormListView_Paint);
            this.Enter += new System.EventHandler(this.CustomListView_Enter);
            this.Leave += new System.EventHandler(this.CustomListView_Leave);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CustomListView_MouseDown);
            this.MouseLeave += new System.EventHandler(this.CustomListView_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.CustomListView_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.CustomListView_MouseUp);
            this.Resize += new System.EventHandler(this.CustormListView_Resize);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Holds the displayed rows in screen order, where items[k].No is top + k.
        /// </summary>
        private List<CustomListViewItem> items = new List<CustomListViewItem>();
        /// <summary>
        /// Horizontal offset in pixels for the drag indicator relative to a splitter's position.
        /// </summary>
        private int splitterWidth = 3;

        protected MyStyle mystyle;
        protected Theme theme_;

        /// <summary>
        /// Set by Load and cleared by Disposed. While it is false, scroll, resize, font and
        /// data-set events do not build rows.
        /// </summary>
        private bool load;

        /// <summary>
        /// Row number of the first displayed row, which is also the vertical scroll bar's value.
        /// </summary>
        private int top;
        private float scaleWidth = 1.0f;
        /// <summary>
        /// Multiplier applied by AddControl to the height of each newly added row control.
        /// </summary>
        private float scaleHeight = 1.0f;
        private IAdapter adapter;
        /// <summary>
        /// Summed height, gaps included, of the rows built last. UpdateScrollBar compares it with
        /// the client height.
        /// </summary>
        private int listViewHeight;
        private int maxWidth;
        /// <summary>
        /// allCount is the adapter's total row count, and displayCount is the number of rows
        /// currently built.
        /// </summary>
        private int allCount;
        private int displayCount;
        /// <summary>
        /// Anchor row for Shift-click range selection. It is reset to 0 when the selection is
        /// cleared.
        /// </summary>
        private int lastSelected;
        /// <summary>
        /// dragX is the last pointer x in list-view coordinates, and dragNo is the splitter index
        /// being dragged.
        /// </summary>
        private int dragX;
        private int dragNo;
        private ICustomListViewItemControl dragControl;
        private bool dragSplitter;
        /// <summary>
        /// Row number highlighted by the keyboard cursor, or -1 when there is none.
        /// </summary>
        private int keyCursor = -1;

        CustomListViewSelectedIndexCollection selectedIndexCollection;
        CustomListViewSplitPositionCollection splitterPosition;

        /// <summary>
        /// Design-time AutoScaleDimensions captured in the constructor and used as the base for
        /// updateScale.
        /// </summary>
        SizeF dimension;

        /// <summary>
        /// Copy of the font last assigned through Font. It is null when that font was null.
        /// </summary>
        ThemeFont keepFont;

        private System.ComponentModel.IContainer components;
        private VScrollBar vScrollBar;
        private HScrollBar hScrollBar;
        private PanelSplitter splitter;
    }
}
