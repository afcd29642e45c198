/*
 * A virtualized list control: an adapter supplies a count and a row control for each index, and
 * only the rows that fit in the visible height are created and held in items. Those rows are
 * rebuilt on load, resize, font change, adapter events and scrolling. A vertical step of exactly
 * one row reuses the current row controls through ScrollItems, while larger jumps go through
 * MakeItems, which offers the adapter the control already in each slot for reuse. Horizontal
 * scrolling only shifts the header and rows left. Mouse events from the header and from each row
 * are converted into this control's coordinates and sent to shared handlers, which keep the
 * selected-index collection, raise selection and double-click events, and resize a column when the
 * user drags near its right edge in the header.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using static ShogiExplorer.ThemeControlExtensions;

namespace ShogiExplorer.Controls
{
    public class MyListView : UserControl, ICustomListView, IMyStyle
    {
        /// <summary>
        /// Current style, kept so that row controls added later by AddControl get the same look as
        /// the list.
        /// </summary>
        private MyStyle mystyle;
        /// <summary>
        /// Theme from the last ApplyStyle call. It is null until then, and AddControl passes it on
        /// to new rows.
        /// </summary>
        private Theme theme_;
        /// <summary>
        /// Set by the Load handler and cleared on dispose. Resize, font change, vertical scroll and
        /// the Adapter setter do no layout while it is false.
        /// </summary>
        private bool load;
        /// <summary>
        /// Adapter index of the first visible row, not a pixel offset; MakeItems and ScrollItems
        /// use a local pixel variable with the same name.
        /// </summary>
        private int top;
        private IAdapter adapter;
        /// <summary>
        /// Pixel y just below the last laid-out row, header included; UpdateScrollBar compares it
        /// with the available height.
        /// </summary>
        private int listViewHeight;
        /// <summary>
        /// Widest visible row control after the last layout; it decides whether the horizontal
        /// scroll bar is shown.
        /// </summary>
        private int maxWidth;
        /// <summary>
        /// Row count reported by the adapter, or 0 when no adapter is set.
        /// </summary>
        private int allCount;
        /// <summary>
        /// Number of rows laid out in the last pass, counting rows whose control is null.
        /// </summary>
        private int displayCount;
        /// <summary>
        /// Tallest row height plus the one-pixel gap, set only by MakeItems; UpdateScrollBar uses
        /// it to estimate how many rows fit on a page.
        /// </summary>
        private int maxHeight;
        /// <summary>
        /// Anchor row for Shift-click ranges. A Shift range does not move it, so repeated
        /// Shift-clicks extend from the same row.
        /// </summary>
        private int lastSelected;
        /// <summary>
        /// Column being resized while dragSplitter is true.
        /// </summary>
        private int dragNo;
        private bool dragSplitter;
        private CustomListViewSelectedIndexCollection selectedIndexCollection;
        private MyListViewColumnCollection columns;
        private SizeF dimension;
        private IContainer components;
        private VScrollBar vScrollBar;
        private HScrollBar hScrollBar;
        private MyListViewHeaderControl headerControl;
        private Label label1;
        /// <summary>
        /// Only the rows currently on screen, in display order, each holding its adapter index in
        /// No.
        /// </summary>
        private List<CustomListViewItem> items = new List<CustomListViewItem>();
        /// <summary>
        /// DPI scale factors from UpdateScale: scaleWidth widens the splitter grab zone and
        /// scaleHeight enlarges each new row control.
        /// </summary>
        private float scaleWidth = 1f;
        private float scaleHeight = 1f;

        public MyListView()
        {
            // Created before InitializeComponent, so the column collection exists before the
            // designer code runs.
            columns = new MyListViewColumnCollection(this);

            InitializeComponent();
            // The header's events can only be wired after InitializeComponent has created it.
            this.Disposed += new EventHandler(CustormListView_Disposed);
            this.MouseWheel += new MouseEventHandler(this.CustomListView_MouseWheel);

            this.headerControl.DrawColumnHeader += new EventHandler<DrawMyListViewColumnHeaderEventArgs>(HeaderControl_DrawColumnHeader);
            this.headerControl.ColumnDoubleClick += new EventHandler<ColumnClickEventArgs>(HeaderControl_ColumnDoubleClick);

            selectedIndexCollection = new CustomListViewSelectedIndexCollection(this);

            this.DoubleBuffered = true;

            this.headerControl.Columns = columns;

            // Captured after InitializeComponent has set the 6x12 design base, so UpdateScale
            // measures any later scaling against that base.
            dimension = this.AutoScaleDimensions;
        }

        #region プロパティ
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public IAdapter Adapter
        {
            get { return this.adapter; }
            // Moves the two data-event subscriptions from the old adapter to the new one. The list
            // is built at once only if Load has already run; otherwise the Load handler builds it.
            set
            {
                if (this.adapter != null)
                {
                    this.adapter.DataSetChangeHandler -= new EventHandler<EventArgs>(this.Adapter_DatasetHandler);
                    this.adapter.DataSetUpdateHandler -= new EventHandler<EventArgs>(this.Adapter_DataSetUpdateHandler);
                }
                this.adapter = value;
                if (this.adapter != null)
                {
                    this.adapter.DataSetChangeHandler += new EventHandler<EventArgs>(this.Adapter_DatasetHandler);
                    this.adapter.DataSetUpdateHandler += new EventHandler<EventArgs>(this.Adapter_DataSetUpdateHandler);
                    if (load)
                    {
                        MakeItems();
                        UpdateScrollBar();
                    }
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor("System.ComponentModel.Design.CollectionEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        public MyListViewColumnCollection Columns { get { return this.columns; } }

        [Browsable(false)]
        public CustomListViewSelectedIndexCollection SelectedIndices { get { return this.selectedIndexCollection; } }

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
                // Restyles only when the value changes, passing no theme.
                if (mystyle != value)
                {
                    mystyle = value;
                    this.UpdateStyle(mystyle, null);
                }
            }
        }
        #endregion

        #region イベント
        public event EventHandler<CustomListViewItemSelectionChangedEventArgs> ItemSelectionChanged;

        public event EventHandler<CustomListViewItemClickArgs> ItemClick;

        public event EventHandler<CustomListViewItemClickArgs> ItemDoubleClick;

        public event EventHandler<DrawMyListViewColumnHeaderEventArgs> DrawColumnHeader;

        public event EventHandler<ColumnClickEventArgs> ColumnDoubleClick;
        #endregion

        #region パブリックメソッド
        /// <summary>
        /// Sets the colors from the theme color table for the style. When a theme is given, its
        /// ListView section overrides them, and the table colors serve as fallbacks for missing
        /// keys.
        /// </summary>
        public virtual void ApplyStyle(MyStyle style, Theme theme)
        {
            // Stored so that rows created later by AddControl are styled with the same style and
            // theme.
            mystyle = style;
            theme_ = theme;

            ThemeColorTable colorTable = ThemeColor.GetColorTable(theme, style);
            this.ForeColor = colorTable.ForeColor;
            this.BackColor = colorTable.BackColor;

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
            }
        }
        #endregion

        #region プライベートメソッド
        /// <summary>
        /// アダプターのデータ変更イベントハンドラ
        /// </summary>
        private void Adapter_DatasetHandler(object sender, EventArgs e)
        {
            if (this.SelectedIndices.Count != 0)
            {
                this.SelectedIndices.Clear();
                lastSelected = 0;
                OnItemSelectionChanged(new CustomListViewItemSelectionChangedEventArgs(false, -1));
            }
            // The top field is reset before the scroll bar value. The ValueChanged handler then
            // finds no difference and does not trigger a second rebuild.
            top = 0;
            vScrollBar.Value = 0;
            MakeItems();
            UpdateScrollBar();
            Invalidate();
        }

        /// <summary>
        /// ヘッダ描画
        /// </summary>
        private void HeaderControl_DrawColumnHeader(object sender, DrawMyListViewColumnHeaderEventArgs e)
        {
            DrawColumnHeader?.Invoke(sender, e);
        }

        /// <summary>
        /// ダブルクリック
        /// </summary>
        private void HeaderControl_ColumnDoubleClick(object sender, ColumnClickEventArgs e)
        {
            ColumnDoubleClick?.Invoke(this, e);
        }

        /// <summary>
        /// データ更新イベントハンドラ
        /// </summary>
        private void Adapter_DataSetUpdateHandler(object sender, EventArgs e)
        {
            MakeItems();
            UpdateScrollBar();
            Invalidate();
        }

        /// <summary>
        /// スクロールバーを更新
        /// </summary>
        private void UpdateScrollBar()
        {
            // Horizontal bar: hidden and reset to 0 when the widest row fits beside the vertical
            // bar.
            if (Width - vScrollBar.Width >= maxWidth)
            {
                //水平スクロールバーとレイアウト更新
                hScrollBar.Visible = false;
                hScrollBar.Enabled = false;
                hScrollBar.Value = 0;
            }
            else
            {
                hScrollBar.Enabled = true;
                // With the standard scroll bar rule that the largest reachable value is Maximum
                // minus LargeChange plus one, the rows can be shifted by up to maxWidth minus the
                // visible width, plus one pixel.
                hScrollBar.Maximum = hScrollBar.LargeChange + maxWidth - (Width - vScrollBar.Width);
                hScrollBar.Visible = true;
            }

            // Vertical bar: disabled only when every row was laid out and the rows end above the
            // horizontal bar's area.
            if (allCount == displayCount && (Height - hScrollBar.Height) >= listViewHeight)
            {
                //垂直スクロールバーを更新
                vScrollBar.Enabled = false;
                vScrollBar.Value = 0;
            }
            else
            {
                // Page size in rows, using the tallest row. Example: height 148, header 23 and
                // rows of 20 plus the 1-pixel gap give ceil(125/21)=6, so LargeChange is 3. With
                // 20 rows Maximum is 3+20-6=17, and the largest reachable value is 17-3+1=15.
                int largibleCount = (int)Math.Ceiling((Height - headerControl.Height) / (double)(maxHeight));
                vScrollBar.Enabled = true;
                vScrollBar.LargeChange = Math.Max(1, largibleCount / 2);
                vScrollBar.Maximum = vScrollBar.LargeChange + allCount - largibleCount;
            }
        }

        /// <summary>
        /// スクロール位置から、各項目の位置と幅を計算
        /// </summary>
        private void MoveControls()
        {
            //ヘッダの左位置調整
            headerControl.Left = -hScrollBar.Value;

            //各項目の左位置調整
            foreach (CustomListViewItem item in items)
            {
                if (item.Control != null)
                {
                    item.Control.Left = -hScrollBar.Value;
                }
            }
        }

        /// <summary>
        /// 一覧を作成
        /// </summary>
        private void MakeItems()
        {
            // With no adapter, the counts are zeroed but existing rows are left in place.
            if (this.adapter == null)
            {
                allCount = 0;
                displayCount = 0;
                return;
            }

            allCount = adapter.Count;

            List<CustomListViewItem> newList = new List<CustomListViewItem>();

            //表示するコントロールの位置を計算
            int top = headerControl.Height;
            int ind = this.top;
            maxWidth = 0;
            displayCount = 0;
            maxHeight = 0;

            // Layout is suspended while many rows are moved and added, then resumed at the end.
            this.SuspendLayout();

            // Position in the old items list. The control in the same slot is offered to the
            // adapter for reuse.
            int no = 0;
            // The last row may extend below the bottom edge. Example: height 148, header 23 and
            // 20-pixel rows place rows at 23, 44, 65, 86, 107 and 128, and the cursor then reaches
            // 149, so 6 rows are laid out.
            while (top < Height && ind < allCount)
            {
                CustomListViewItem item = new CustomListViewItem(ind);

                //コントロール生成
                Control oldCntl = null;
                if (no < this.items.Count)
                {
                    oldCntl = this.items[no].Control;
                }
                item.Control = this.adapter.GetControl(ind, oldCntl);

                // Row controls that know the list get the columns, the font of the hidden label as
                // the group font, and their selected state from SelectedIndices.
                if (item.Control is IMyListViewItemControl myListViewItem)
                {
                    myListViewItem.Columns = this.columns;
                    myListViewItem.GroupFont = label1.Font;
                    if (this.SelectedIndices.Contains(ind))
                    {
                        myListViewItem.Selected = true;
                    }
                }

                //使われなくなったコントロールを削除
                if (no < this.items.Count)
                {
                    // When the adapter returned a different control, the old one leaves Controls.
                    // When it reused the same one, the old item drops its reference before it is
                    // disposed, so the control stays with the new item.
                    if (oldCntl != null && item.Control != oldCntl)
                    {
                        //別コントロールを使う場合は古いのを削除
                        this.Controls.Remove(this.items[no].Control);
                    }
                    else
                    {
                        //同じコントロールを使う場合はnullに
                        this.items[no].Control = null;
                    }
                    this.items[no].Dispose();
                    no++;
                }

                //新コントローを追加
                newList.Add(item);
                ind++;

                // Each row fills the width left of the vertical bar and sits one pixel below the
                // previous row.
                if (item.Control != null)
                {
                    item.Control.Top = top;
                    item.Control.Left = -hScrollBar.Value;
                    item.Control.Width = Width - vScrollBar.Width;

                    // AddControl runs only for controls new to the list. Running it again on a
                    // reused control would subscribe its mouse handlers twice and scale its height
                    // again.
                    if (oldCntl != item.Control)
                    {
                        //コントロール追加
                        AddControl(item.Control);
                    }

                    item.Control.Invalidate();

                    top += item.Control.Height + 1;

                    if (maxWidth < item.Control.Width)
                    {
                        maxWidth = item.Control.Width;
                    }

                    if (maxHeight < (item.Control.Height + 1))
                    {
                        maxHeight = item.Control.Height + 1;
                    }
                }
                displayCount++;
            }
            listViewHeight = top;

            //使われなかったコントロールを削除
            for (int i = no; i < items.Count; i++)
            {
                CustomListViewItem item2 = items[i];
                if (item2.Control != null)
                {
                    Controls.Remove(item2.Control);
                }
                item2.Dispose();
            }

            //リストを差し替え
            //intemsは画面サイズ分項目を持つ
            items = newList;
            ResumeLayout();
        }

        /// <summary>
        /// 行を上下にスクロール→行の作り直し無しで描画できる
        /// </summary>
        private void ScrollItems(int ofs)
        {
            if (adapter == null)
            {
                return;
            }

            //表示するコントロールの位置と必要なら生成
            List<CustomListViewItem> newList = new List<CustomListViewItem>();

            // Example: ofs=1 makes old items[1] the first new row and leaves items[0] to be
            // discarded; ofs=-1 starts at index -1, so a new control is created for the row that
            // scrolls in at the top.
            this.top += ofs;  //表示開始位置を移動
            int top = headerControl.Height;
            int ind = this.top;
            maxWidth = 0;
            displayCount = 0;

            this.SuspendLayout();

            int itemIndex = ofs;
            while (top < Height && ind < allCount)
            {
                CustomListViewItem item;
                // Indices outside the old list are rows that were not on screen, so the adapter
                // creates a fresh control for them, with no old control offered.
                if (itemIndex >= 0 && itemIndex < items.Count)
                {
                    //これまでのコントロールを流用
                    item = items[itemIndex];
                }
                else
                {
                    //コントロールを新規生成
                    item = new CustomListViewItem(ind);
                    item.Control = this.adapter.GetControl(ind, null);
                    if (item.Control != null)
                    {
                        AddControl(item.Control);
                        if (item.Control is IMyListViewItemControl myListViewItem)
                        {
                            myListViewItem.Columns = this.columns;
                            myListViewItem.GroupFont = label1.Font;
                            if (this.SelectedIndices.Contains(ind))
                            {
                                myListViewItem.Selected = true;
                            }
                        }
                    }
                }
                itemIndex++;

                newList.Add(item);
                ind++;

                //レイアウト
                if (item.Control != null)
                {
                    item.Control.Top = top;
                    item.Control.Left = -hScrollBar.Value;
                    item.Control.Width = Width - vScrollBar.Width;
                    top += item.Control.Height + 1;
                    if (maxWidth < item.Control.Width)
                    {
                        maxWidth = item.Control.Width;
                    }
                }
                displayCount++;
            }
            listViewHeight = top;

            // When scrolling down, the first ofs old rows scrolled off the top; their controls are
            // removed and the items disposed.
            if (ofs > 0)
            {
                //使われなくなった上方のコントロールを削除
                for (int i = 0; i < ofs; i++)
                {
                    CustomListViewItem item = items[i];
                    if (item.Control != null)
                    {
                        this.Controls.Remove(item.Control);
                    }
                    item.Dispose();
                }
            }

            //使われなくなった下方のコントロールを削除
            for (int i = itemIndex; i < items.Count; i++)
            {
                CustomListViewItem item = items[i];
                if (item.Control != null)
                {
                    this.Controls.Remove(item.Control);
                }
                item.Dispose();
            }

            //リストを差し替え
            //intemsは画面サイズ分項目を持つ
            items = newList;
            ResumeLayout();
        }

        /// <summary>
        /// 画面上の項目の選択状態を更新
        /// </summary>
        public void SetItemSelected(int index, bool selected)
        {
            CustomListViewItem item = items.Find(x => x.No == index);
            if (item != null)
            {
                if (item.Control is IMyListViewItemControl listViewItem)
                {
                    listViewItem.Selected = selected;
                }
            }
        }

        /// <summary>
        /// Resizes the header to the column total and repaints the header and every visible row
        /// between the NativeWin begin and end calls.
        /// </summary>
        internal void UpdateColumnHeader()
        {
            NativeWin.BeginControlUpdate(this);

            UpdateHeaderSize();
            headerControl.Invalidate();
            foreach (CustomListViewItem item in items)
            {
                item.Control?.Invalidate();
            }
            NativeWin.EndControlUpdate(this);
        }

        /// <summary>
        /// Column text changes affect only the header, so only the header is repainted.
        /// </summary>
        internal void UpdateColumnHeaderText(MyListViewColumnHeader column)
        {
            headerControl.Invalidate();
        }

        /// <summary>
        /// Passes the column collection to every visible row control again after a splitter
        /// position changes.
        /// </summary>
        internal void UpdateSplitterPosition()
        {
            foreach (CustomListViewItem item in items)
            {
                if (item.Control is IMyListViewItemControl myListViewItem)
                {
                    myListViewItem.Columns = columns;
                }
            }
        }

        protected void InvalidateHeader()
        {
            headerControl.Invalidate();
        }

        /// <summary>
        /// コントロールをリストに追加
        /// </summary>
        private void AddControl(Control control)
        {
            control.Height = (int)Math.Round(control.Height * scaleHeight);
            control.MouseClick += new MouseEventHandler(this.Control_MouseClick);
            control.MouseDoubleClick += new MouseEventHandler(this.Control_MouseDoubleClick);
            control.MouseDown += new MouseEventHandler(this.Control_MouseDown);
            control.MouseMove += new MouseEventHandler(this.Control_MouseMove);
            control.MouseUp += new MouseEventHandler(this.Control_MouseUp);
            control.MouseLeave += new EventHandler(this.CustomListView_MouseLeave);
            this.Controls.Add(control);

            // Only a non-default style or a set theme restyles the row; in the plain light style
            // it keeps its own colors.
            if (mystyle != MyStyle.Light ||
                theme_ != null)
            {
                ThemeControlExtensions.UpdateStyle(control, mystyle, theme_);
            }
        }

        /// <summary>
        /// Returns the column whose right edge lies within 4 times scaleWidth pixels to the right
        /// of x, inside the header's height. Otherwise it returns -1. Example: with no scroll and
        /// widths 100 and 80, x=97 gives dif 3 and returns column 0, while x=100 gives dif 0 and
        /// returns -1.
        /// </summary>
        private int GetSplitterNo(int x, int y)
        {
            if (y < 0 || y >= headerControl.Height)
            {
                return -1;
            }

            int left = -hScrollBar.Value;
            int no = 0;
            foreach (MyListViewColumnHeader column in columns)
            {
                left += column.Width;
                var dif = left - x;
                if (dif > 0 && dif <= scaleWidth * 4.0f)
                {
                    return no;
                }
                no++;
            }

            return -1;
        }

        /// <summary>
        /// Left x of column no in list coordinates: the sum of the widths before it, shifted by the
        /// horizontal scroll.
        /// </summary>
        private int GetColumnHeaderLeft(int no)
        {
            int left = -hScrollBar.Value;
            for (int i = 0; i < no; i++)
            {
                left += columns[i].Width;
            }
            return left;
        }

        /// <summary>
        /// ヘッダ幅を取得
        /// </summary>
        private int GetHeaderWidth()
        {
            int width = 0;
            foreach (MyListViewColumnHeader column in columns)
            {
                width += column.Width;
            }
            return width;
        }

        /// <summary>
        /// 拡大率を更新
        /// </summary>
        private void UpdateScale()
        {
            // Ratio of the current auto-scale size to the size captured at construction, which
            // already follows the screen DPI. Example: the same font at 144 DPI gives 1.5.
            scaleWidth = CurrentAutoScaleDimensions.Width / dimension.Width;
            scaleHeight = CurrentAutoScaleDimensions.Height / dimension.Height;

        }

        /// <summary>
        /// スクロールバーの位置を更新
        /// </summary>
        private void UpdateScrollBarPosition()
        {
            vScrollBar.Top = 0;
            vScrollBar.Left = Width - vScrollBar.Width;
            vScrollBar.Height = Height;

            hScrollBar.Top = Height - hScrollBar.Height;
            hScrollBar.Left = 0;
            hScrollBar.Width = Width - vScrollBar.Width;

            if (load)
            {
                MakeItems();
                UpdateScrollBar();
            }
        }

        /// <summary>
        /// ヘッダサイズを更新
        /// </summary>
        private void UpdateHeaderSize()
        {
            int width = GetHeaderWidth();
            headerControl.Width = width > Width ? width : Width;
        }
        #endregion

        #region イベントハンドラ
        /// <summary>
        /// ロード時
        /// </summary>
        private void CustormListView_Load(object sender, EventArgs e)
        {
            load = true;
            UpdateScale();
            MakeItems();
            UpdateScrollBar();
        }

        /// <summary>
        /// 破棄
        /// </summary>
        private void CustormListView_Disposed(object sender, EventArgs e)
        {
            load = false;
            if (this.adapter != null)
            {
                this.adapter.DataSetChangeHandler -= new EventHandler<EventArgs>(this.Adapter_DatasetHandler);
                this.adapter.DataSetUpdateHandler -= new EventHandler<EventArgs>(this.Adapter_DataSetUpdateHandler);
                this.adapter = null;
            }
        }

        /// <summary>
        /// 描画時
        /// </summary>
        private void CustormListView_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// リサイズ時
        /// </summary>
        private void CustormListView_Resize(object sender, EventArgs e)
        {
            if (load)
            {
                UpdateScrollBarPosition();
            }
        }

        /// <summary>
        /// A font change alters the auto-scale size, so scale factors, scroll bars, rows and header
        /// width are all recomputed.
        /// </summary>
        private void MyListView_FontChanged(object sender, EventArgs e)
        {
            if (load)
            {
                UpdateScale();
                UpdateScrollBarPosition();
                UpdateHeaderSize();
            }
        }

        /// <summary>
        /// 水平スクロール時
        /// </summary>
        private void hScrollBar_ValueChanged(object sender, EventArgs e)
        {
            SuspendLayout();
            MoveControls();
            ResumeLayout();
        }

        /// <summary>
        /// 垂直スクロール時
        /// </summary>
        private void vScrollBar_ValueChanged(object sender, EventArgs e)
        {
            if (load)
            {
                int newValue = Math.Max(0, Math.Min(vScrollBar.Value, allCount - 1));
                if (top != newValue)
                {
                    if (Math.Abs((newValue - top)) > 1)
                    {
                        top = newValue;
                        MakeItems();
                    }
                    else
                    {
                        ScrollItems(newValue - top);
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// 項目／ヘッダマウスダウン
        /// </summary>
        private void CustomListView_MouseDown(object sender, MouseEventArgs e)
        {
            // A right click on an unselected row makes it the only selection, and one on a
            // selected row keeps the current multi-selection. A right click outside any row clears
            // the selection.
            if (e.Button == MouseButtons.Right)
            {
                //右ボタンクリック
                CustomListViewItem clickedItem = items.Find(x => x.Control == sender);
                if (clickedItem != null)
                {
                    if (!SelectedIndices.Contains(clickedItem.No))
                    {
                        SelectedIndices.Clear();
                        lastSelected = clickedItem.No;
                        SelectedIndices.Add(clickedItem.No);
                        OnItemSelectionChanged(new CustomListViewItemSelectionChangedEventArgs(true, clickedItem.No));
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
                // A left press in the header near a column's right edge starts a splitter drag on
                // that column.
                if (sender == this.headerControl)
                {
                    int no = GetSplitterNo(e.X, e.Y);
                    if (no >= 0)
                    {
                        //ヘッダの仕切りをドラッグ中
                        Cursor = Cursors.VSplit;
                        dragSplitter = true;
                        dragNo = no;
                        this.headerControl.DragColumn = columns[no];
                    }
                }
            }
        }

        /// <summary>
        /// マウスが離れた時
        /// </summary>
        private void CustomListView_MouseLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.Default;
            dragSplitter = false;
            this.headerControl.DragColumn = null;
        }

        /// <summary>
        /// 項目／ヘッダマウス移動
        /// </summary>
        private void CustomListView_MouseMove(object sender, MouseEventArgs e)
        {
            // While dragging, the column width follows the pointer, never below 0, plus one.
            // Example: column left at 40 and pointer at 150 give width 111.
            if (dragSplitter)
            {
                //ヘッダの仕切りをドラッグ中
                int left = GetColumnHeaderLeft(dragNo);
                int width = e.X - left;
                if (width < 0)
                {
                    width = 0;
                }
                columns[dragNo].Width = width + 1;
            }
            else
            {
                // Without a drag, the header only switches the cursor when the pointer is over a
                // splitter grab zone.
                if (sender == this.headerControl)
                {
                    if (GetSplitterNo(e.X, e.Y) >= 0)
                    {
                        Cursor = Cursors.VSplit;
                    }
                    else
                    {
                        Cursor = Cursors.Default;
                    }
                }
            }
        }

        /// <summary>
        /// 項目／ヘッダマウスアップ
        /// </summary>
        private void CustomListView_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                dragSplitter = false;
                this.headerControl.DragColumn = null;
            }
        }

        /// <summary>
        /// 項目コントロールからマウスが離れた時
        /// </summary>
        private void Control_MouseLeave(object sender, EventArgs e)
        {
            CustomListView_MouseLeave(sender, e);
        }

        /// <summary>
        /// 項目コントロールからのリスト画面座標の取得用
        /// </summary>
        private void Control_MouseUp(object sender, MouseEventArgs e)
        {
            Point screenPt = ((Control)sender).PointToScreen(new Point(e.X, e.Y));
            Point thisPt = this.PointToClient(screenPt);
            CustomListView_MouseUp(sender, new MouseEventArgs(e.Button, e.Clicks, thisPt.X, thisPt.Y, e.Delta));
        }

        /// <summary>
        /// 項目コントロールからのリスト画面座標の取得用
        /// </summary>
        private void Control_MouseMove(object sender, MouseEventArgs e)
        {
            Point screenPt = ((Control)sender).PointToScreen(new Point(e.X, e.Y));
            Point thisPt = this.PointToClient(screenPt);
            CustomListView_MouseMove(sender, new MouseEventArgs(e.Button, e.Clicks, thisPt.X, thisPt.Y, e.Delta));
        }

        /// <summary>
        /// 項目コントロールからのリスト画面座標の取得用
        /// </summary>
        private void Control_MouseDown(object sender, MouseEventArgs e)
        {
            Point screenPt = ((Control)sender).PointToScreen(new Point(e.X, e.Y));
            Point thisPt = this.PointToClient(screenPt);
            CustomListView_MouseDown(sender, new MouseEventArgs(e.Button, e.Clicks, thisPt.X, thisPt.Y, e.Delta));
        }

        /// <summary>
        /// 項目ダブルクリック
        /// </summary>
        private void Control_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                SelectedIndices.Clear();
                CustomListViewItem clickedItem = items.Find(x => x.Control == sender);
                if (clickedItem != null)
                {
                    lastSelected = clickedItem.No;
                    SelectedIndices.Add(clickedItem.No);
                    OnItemSelectionChanged(new CustomListViewItemSelectionChangedEventArgs(true, clickedItem.No));
                    OnItemDoubleClick(sender, new CustomListViewItemClickArgs(e, clickedItem.No, -1));
                }
            }
        }

        /// <summary>
        /// 項目クリック
        /// </summary>
        private void Control_MouseClick(object sender, MouseEventArgs e)
        {
            // Plain click selects only the clicked row. Ctrl adds the row and makes it the anchor.
            // Shift selects from the anchor through the clicked row, or just the row when nothing
            // is selected yet.
            if (e.Button == MouseButtons.Left)
            {
                //左ボタンクリック
                // The switch matches the exact modifier set, so Shift+Ctrl falls through to a
                // plain single selection.
                switch (ModifierKeys)
                {
                    case Keys.Shift:
                        if (SelectedIndices.Count == 0)
                        {
                            CustomListViewItem clickedItem1 = items.Find(x => x.Control == sender);
                            if (clickedItem1 != null)
                            {
                                lastSelected = clickedItem1.No;
                                SelectedIndices.Add(clickedItem1.No);
                                OnItemSelectionChanged(new CustomListViewItemSelectionChangedEventArgs(true, clickedItem1.No));
                            }
                        }
                        else
                        {
                            CustomListViewItem clickedItem1 = items.Find(x => x.Control == sender);
                            if (clickedItem1 != null)
                            {
                                SelectedIndices.Clear();
                                int start1 = Math.Min(clickedItem1.No, lastSelected);
                                int end1 = Math.Max(clickedItem1.No, lastSelected);
                                // Range example: anchor 3 and a click on row 7 select 3, 4, 5, 6
                                // and 7; the anchor stays at 3 for the next Shift-click.
                                for (int no = start1; no <= end1; no++)
                                {
                                    SelectedIndices.Add(no);
                                }
                                OnItemSelectionChanged(new CustomListViewItemSelectionChangedEventArgs(true, clickedItem1.No));
                            }
                        }
                        break;
                    case Keys.Control:
                        CustomListViewItem clickedItem2 = items.Find(x => x.Control == sender);
                        if (clickedItem2 != null)
                        {
                            lastSelected = clickedItem2.No;
                            SelectedIndices.Add(clickedItem2.No);
                            OnItemSelectionChanged(new CustomListViewItemSelectionChangedEventArgs(true, clickedItem2.No));
                        }
                        break;
                    default:
                        SelectedIndices.Clear();
                        CustomListViewItem clickedItem = items.Find(x => x.Control == sender);
                        if (clickedItem != null)
                        {
                            lastSelected = clickedItem.No;
                            SelectedIndices.Add(clickedItem.No);
                            OnItemSelectionChanged(new CustomListViewItemSelectionChangedEventArgs(true, clickedItem.No));
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Only works while the vertical bar is enabled and the pointer is inside the client area.
        /// </summary>
        private void CustomListView_MouseWheel(object sender, MouseEventArgs e)
        {
            if (vScrollBar.Enabled)
            {
                if (ClientRectangle.Contains(e.Location))
                {
                    // Integer division: a delta of 120 gives 40, then 2, so one notch moves two
                    // rows up; -120 moves two rows down, because the division truncates toward
                    // zero.
                    int d = e.Delta / 3 / 16;
                    int newScroll = vScrollBar.Value - d;
                    if (newScroll < 0)
                    {
                        newScroll = 0;
                    }
                    else if (newScroll > vScrollBar.Maximum)
                    {
                        newScroll = vScrollBar.Maximum;
                    }
                    // Setting Value raises ValueChanged, which repositions the rows.
                    vScrollBar.Value = newScroll;
                }
            }
        }

        /// <summary>
        /// Raises ItemSelectionChanged with the list as sender. Cleared selections report false and
        /// index -1.
        /// </summary>
        private void OnItemSelectionChanged(CustomListViewItemSelectionChangedEventArgs e)
        {
            ItemSelectionChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Raises ItemClick with the given sender.
        /// </summary>
        private void OnItemClick(object sender, CustomListViewItemClickArgs e)
        {
            ItemClick?.Invoke(sender, e);
        }

        /// <summary>
        /// Raises ItemDoubleClick with the given sender, which is the row control for
        /// double-clicks.
        /// </summary>
        private void OnItemDoubleClick(object sender, CustomListViewItemClickArgs e)
        {
            ItemDoubleClick?.Invoke(sender, e);
        }

        #endregion

        #region デザイナ
        /// <summary>
        /// Disposes the designer component container when there is one, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the scroll bars, the header and a hidden label whose font serves only as the
        /// group font for rows. Header mouse events go through the Control_* converters, and the
        /// list's own Load, FontChanged, Resize and mouse events are wired to their handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.vScrollBar = new VScrollBar();
            this.hScrollBar = new HScrollBar();
            this.label1 = new Label();
            this.headerControl = new MyListViewHeaderControl();
            this.SuspendLayout();
            //
            // vScrollBar
            //
            this.vScrollBar.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            this.vScrollBar.Location = new Point(128, 0);
            this.vScrollBar.Name = "vScrollBar";
            this.vScrollBar.Size = new Size(20, 148);
            this.vScrollBar.TabIndex = 0;
            this.vScrollBar.ValueChanged += new EventHandler(this.vScrollBar_ValueChanged);
            //
            // hScrollBar
            //
            this.hScrollBar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.hScrollBar.Location = new Point(0, 131);
            this.hScrollBar.Name = "hScrollBar";
            this.hScrollBar.Size = new Size(128, 17);
            this.hScrollBar.TabIndex = 1;
            this.hScrollBar.ValueChanged += new EventHandler(this.hScrollBar_ValueChanged);
            //
            // label1
            //
            this.label1.Font = new Font("MS UI Gothic", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.label1.Location = new Point(3, 48);
            this.label1.Name = "label1";
            this.label1.Size = new Size(31, 11);
            this.label1.TabIndex = 3;
            this.label1.Text = "label1";
            this.label1.Visible = false;
            //
            // headerControl
            //
            this.headerControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.headerControl.Location = new Point(0, 0);
            this.headerControl.Margin = new Padding(0);
            this.headerControl.Name = "headerControl";
            this.headerControl.Size = new Size(128, 23);
            this.headerControl.TabIndex = 2;
            this.headerControl.Text = "myListViewHeaderControl1";
            this.headerControl.MouseDown += new MouseEventHandler(this.Control_MouseDown);
            this.headerControl.MouseLeave += new EventHandler(this.Control_MouseLeave);
            this.headerControl.MouseMove += new MouseEventHandler(this.Control_MouseMove);
            this.headerControl.MouseUp += new MouseEventHandler(this.Control_MouseUp);
            //
            // MyListView
            //
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.ControlLightLight;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.hScrollBar);
            this.Controls.Add(this.vScrollBar);
            this.Controls.Add(this.headerControl);
            this.Name = "MyListView";
            this.Size = new Size(148, 148);
            this.Load += new EventHandler(this.CustormListView_Load);
            this.FontChanged += new EventHandler(this.MyListView_FontChanged);
            this.Paint += new PaintEventHandler(this.CustormListView_Paint);
            this.MouseDown += new MouseEventHandler(this.CustomListView_MouseDown);
            this.MouseLeave += new EventHandler(this.CustomListView_MouseLeave);
            this.MouseMove += new MouseEventHandler(this.CustomListView_MouseMove);
            this.MouseUp += new MouseEventHandler(this.CustomListView_MouseUp);
            this.Resize += new EventHandler(this.CustormListView_Resize);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
