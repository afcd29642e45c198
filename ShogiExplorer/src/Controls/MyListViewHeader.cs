/*
 * Defines column header components, a list-like collection that binds them to an owning
 * MyListView, and a control that paints the header strip. When a header is attached, its Text,
 * TextAlign and Width setters report changes to the owner through UpdateColumnHeaderText or
 * UpdateColumnHeader. The collection's typed Add, Insert, Remove, RemoveAt, Clear and indexer set
 * or clear each header's Owner, and all but Clear renumber Index to match list positions. The
 * header control places columns left to right by adding up their Widths and highlights the hovered
 * or dragged column. For each column it raises DrawColumnHeader so handlers can draw it or leave
 * default drawing, and it raises ColumnDoubleClick with the column's Index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ShogiExplorer.Controls
{
    /// <summary>
    /// マイListView列見出し
    /// </summary>
    [DefaultProperty("Text")]
    public class MyListViewColumnHeader : Component
    {
        /// <summary>
        /// Null while the header is not in a collection; in that case setters only store the value
        /// and notify no one.
        /// </summary>
        private MyListView owner;
        private HorizontalAlignment align;
        private string name;
        /// <summary>
        /// Matches the DefaultValue(80) attribute on Width, so the designer does not serialize an
        /// unchanged width.
        /// </summary>
        private int width = 80;
        private string text = string.Empty;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MyListViewColumnHeader()
        {

        }

        /// <summary>
        /// テキスト
        /// </summary>
        [DefaultValue("")]
        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                // The owner is notified only when the text actually changes, so assigning the same
                // string causes no refresh.
                if (text != value)
                {
                    text = value;
                    if (owner != null)
                    {
                        // A text change passes this header to UpdateColumnHeaderText, while a
                        // Width change calls the argument-less UpdateColumnHeader.
                        owner.UpdateColumnHeaderText(this);
                    }
                }
            }
        }

        /// <summary>
        /// 列の名前
        /// </summary>
        [Browsable(false)]
        public string Name
        {
            get
            {
                // When sited at design time, the site's name takes priority and is copied into the
                // field, so the field keeps the last sited name.
                if (Site != null)
                {
                    name = Site.Name;
                }
                return name;
            }
            set
            {
                if (Site != null)
                {
                    // The name is written to both the site and the field, so it survives after the
                    // component stops being sited.
                    Site.Name = value;
                }
                name = value;
            }
        }

        /// <summary>
        /// 幅
        /// </summary>
        [DefaultValue(80)]
        public int Width
        {
            get
            {
                return width;
            }
            set
            {
                if (width != value)
                {
                    width = value;
                    if (owner != null)
                    {
                        // Width changes affect the x position of every later column in
                        // MyListViewHeaderControl, which sums widths from the left.
                        owner.UpdateColumnHeader();
                    }
                }
            }
        }

        /// <summary>
        /// テキストの配置
        /// </summary>
        [DefaultValue(HorizontalAlignment.Left)]
        public HorizontalAlignment TextAlign
        {
            get
            {
                return align;
            }
            set
            {
                if (align != value)
                {
                    align = value;
                    if (owner != null)
                    {
                        // Alignment changes go through the same per-header text update as Text
                        // changes.
                        owner.UpdateColumnHeaderText(this);
                    }
                }
            }
        }

        /// <summary>
        /// 列のインデックス
        /// </summary>
        [Browsable(false)]
        [DefaultValue(0)]
        public int Index
        {
            // Kept equal to the header's position by the collection's typed members; setting it by
            // hand does not move the header.
            get;
            set;
        }

        /// <summary>
        /// Internal, so only code in this assembly, such as the collection, attaches or detaches a
        /// header.
        /// </summary>
        internal MyListView Owner
        {
            get
            {
                return this.owner;
            }
            set
            {
                this.owner = value;
            }
        }
    }

    /// <summary>
    /// MyListView列見出しコレクション
    /// </summary>
    public class MyListViewColumnCollection : IList<MyListViewColumnHeader>, System.Collections.ICollection, System.Collections.IList
    {
        /// <summary>
        /// The MyListView that every added header is attached to and that is told to refresh after
        /// changes.
        /// </summary>
        private MyListView owner;
        private List<MyListViewColumnHeader> list = new List<MyListViewColumnHeader>();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MyListViewColumnCollection(MyListView owner)
        {
            // Add, Clear, Remove, RemoveAt, Insert and the typed indexer call
            // owner.UpdateColumnHeader without a null check, so owner must be non-null before they
            // are used.
            this.owner = owner;
        }

        /// <summary>
        /// 項目数
        /// </summary>
        public int Count
        {
            get
            {
                return list.Count;
            }
        }

        /// <summary>
        /// 読み取り専用かどうか
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public object SyncRoot
        {
            get
            {
                // Locking goes through the inner list's SyncRoot, and IsSynchronized reports false
                // because no member takes that lock itself.
                return ((System.Collections.ICollection)list).SyncRoot;
            }
        }

        public bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        public bool IsFixedSize
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// インデックス指定
        /// </summary>
        public MyListViewColumnHeader this[int index]
        {
            get
            {
                return list[index];
            }
            set
            {
                // An out-of-range index makes list[index] throw ArgumentOutOfRangeException here,
                // before any header's Owner or Index is changed.
                list[index].Owner = null;
                value.Owner = this.owner;
                value.Index = index;
                list[index] = value;
                // The replaced header is detached and the new one takes the Owner and its
                // Index.
                this.owner.UpdateColumnHeader();
            }
        }

        object System.Collections.IList.this[int index]
        {
            get
            {
                return list[index];
            }
            set
            {
                // The non-generic setter casts to MyListViewColumnHeader, so other types throw
                // InvalidCastException. It then reuses the typed setter, so owner and index
                // handling stay the same.
                this[index] = (MyListViewColumnHeader)value;
            }
        }

        /// <summary>
        /// インデックスを探す
        /// </summary>
        public int IndexOf(MyListViewColumnHeader item)
        {
            return list.IndexOf(item);
        }

        /// <summary>
        /// Explicit IList&lt;T&gt; members forward to the public Insert and RemoveAt, so both
        /// interfaces use the same renumbering and owner refresh.
        /// </summary>
        void IList<MyListViewColumnHeader>.Insert(int index, MyListViewColumnHeader item)
        {
            Insert(index, item);
        }

        void IList<MyListViewColumnHeader>.RemoveAt(int index)
        {
            RemoveAt(index);
        }

        /// <summary>
        /// 配列にコピー
        /// </summary>
        public void CopyTo(MyListViewColumnHeader[] array, int arrayIndex)
        {
            list.CopyTo(array, arrayIndex);
        }

        void System.Collections.ICollection.CopyTo(Array array, int index)
        {
        }

        /// <summary>
        /// 追加
        /// </summary>
        public void Add(MyListViewColumnHeader item)
        {
            // Index comes from the count after adding; for example, adding to a collection that
            // already holds two headers gives Index 2.
            item.Owner = this.owner;
            list.Add(item);
            item.Index = (list.Count - 1);
            // The owner refreshes after each single Add, so adding n columns triggers n refreshes.
            this.owner.UpdateColumnHeader();
        }

        /// <summary>
        /// クリア
        /// </summary>
        public void Clear()
        {
            // Every header is detached before the list is emptied, so later property changes on
            // those headers no longer reach the owner.
            foreach (MyListViewColumnHeader c in list)
            {
                c.Owner = null;
            }
            list.Clear();
            this.owner.UpdateColumnHeader();
        }

        /// <summary>
        /// 含まれるかどうか
        /// </summary>
        public bool Contains(MyListViewColumnHeader item)
        {
            return list.Contains(item);
        }

        /// <summary>
        /// 削除
        /// </summary>
        public bool Remove(MyListViewColumnHeader item)
        {
            // List.Remove removes only the first match and returns false if the item is absent. In
            // that case nothing is detached, renumbered or refreshed.
            bool remove = list.Remove(item);
            if (remove)
            {
                item.Owner = null;
                // The remaining headers are renumbered from 0; for example, removing B from [A, B,
                // C] leaves A = 0 and C = 1.
                int i = 0;
                foreach (MyListViewColumnHeader c in list)
                {
                    c.Index = i;
                    i++;
                }
                this.owner.UpdateColumnHeader();
            }
            return remove;
        }

        public IEnumerator<MyListViewColumnHeader> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return list.GetEnumerator();
        }

        public int Add(object value)
        {
            list.Add((MyListViewColumnHeader)value);
            // Returns the new item's position, Count - 1 after the add.
            return list.Count - 1;
        }

        public bool Contains(object value)
        {
            return list.Contains((MyListViewColumnHeader)value);
        }

        public int IndexOf(object value)
        {
            return IndexOf((MyListViewColumnHeader)value);
        }

        public void Insert(int index, object value)
        {
            MyListViewColumnHeader item = (MyListViewColumnHeader)value;
            // An index equal to Count appends; a larger index throws ArgumentOutOfRangeException
            // before Owner is set.
            list.Insert(index, item);
            item.Owner = this.owner;
            // Every header is renumbered, not only the ones after the insertion point; for
            // example, inserting X at 0 into [A, B] gives X = 0, A = 1, B = 2.
            for (int i = 0; i < list.Count; i++)
            {
                list[i].Index = i;
            }
            this.owner.UpdateColumnHeader();
        }

        void System.Collections.IList.Remove(object value)
        {
            list.Remove((MyListViewColumnHeader)value);
        }

        public void RemoveAt(int index)
        {
            // The header is read before removal so it can be detached afterwards; an out-of-range
            // index throws here, before anything changes.
            MyListViewColumnHeader item = list[index];
            list.RemoveAt(index);
            item.Owner = null;
            for (int i = 0; i < list.Count; i++)
            {
                list[i].Index = i;
            }
            this.owner.UpdateColumnHeader();
        }
    }

    /// <summary>
    /// MyListView列見出しコントロール
    /// </summary>
    public class MyListViewHeaderControl : Control, IMyStyle
    {
        private const float DefaultFontSize = 12f;
        /// <summary>
        /// 見出し描画のイベント
        /// </summary>
        public event EventHandler<DrawMyListViewColumnHeaderEventArgs> DrawColumnHeader;
        /// <summary>
        /// ダブルクリックのイベント
        /// </summary>
        public event EventHandler<ColumnClickEventArgs> ColumnDoubleClick;
        private MyStyle mystyle;
        /// <summary>
        /// The column under the mouse, set by mouse move and cleared on leave; it is separate from
        /// dragColumn, which the SelectColumn getter prefers.
        /// </summary>
        private MyListViewColumnHeader selectColumn;
        private MyListViewColumnHeader dragColumn;
        /// <summary>
        /// Starts with the light-style border and is replaced by ApplyStyle.
        /// </summary>
        private Color borderColor = ThemeColor.LightColumnHeaderBorder;

        /// <summary>
        /// マウスオーバー時の色
        /// </summary>
        [Category("My Style")]
        [DefaultValue(typeof(Color), "199, 228, 255")]
        public Color SelectColor { get; set; } = ThemeColor.LightMenuHilight;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MyListViewHeaderControl()
        {
            // Double buffering keeps the repaints from the frequent small invalidations on hover
            // from flickering.
            this.DoubleBuffered = true;
        }

        /// <summary>
        /// 文字表示の時のフォーマット
        /// </summary>
        public static TextFormatFlags GetFormat(MyListViewColumnHeader col)
        {
            // Center and Right map to their TextRenderer flags; Left and any other value fall back
            // to Default. OnPaint adds VerticalCenter to every result.
            if (col.TextAlign == HorizontalAlignment.Center)
            {
                return TextFormatFlags.HorizontalCenter;
            }
            if (col.TextAlign == HorizontalAlignment.Right)
            {
                return TextFormatFlags.Right;
            }
            else
            {
                return TextFormatFlags.Default;
            }
        }

        /// <summary>
        /// カラム
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public MyListViewColumnCollection Columns { get; set; }

        /// <summary>
        /// 選択している見出し
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public MyListViewColumnHeader SelectColumn
        {
            get
            {
                // While a column is being dragged, it is reported, and therefore painted, as the
                // selected column instead of the hovered one.
                if (this.DragColumn != null)
                {
                    return this.DragColumn;
                }
                return this.selectColumn;
            }
            set
            {
                // Writes the hover field directly without invalidating, so the highlight changes
                // only at the next repaint.
                this.selectColumn = value;
            }
        }

        /// <summary>
        /// ドラッグ中のカラム
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public MyListViewColumnHeader DragColumn
        {
            get
            {
                return this.dragColumn;
            }
            set
            {
                // Only the rectangle of the column that gains or loses drag status is repainted,
                // not the whole header strip.
                if (this.dragColumn != value)
                {
                    int pos;
                    if (value== null)
                    {
                        if (GetColumnPos(this.dragColumn, out pos))
                        {
                            // The rectangle starts at the column's left edge from GetColumnPos and
                            // is one pixel narrower and shorter than the cell, matching what
                            // OnPaint fills.
                            this.Invalidate(new Rectangle(pos, 0, this.dragColumn.Width - 1, this.Height - 1));
                        }
                    }
                    else
                    {
                        if (GetColumnPos(value, out pos))
                        {
                            this.Invalidate(new Rectangle(pos, 0, value.Width - 1, this.Height - 1));
                        }
                    }
                    this.dragColumn = value;
                }
            }
        }

        /// <summary>
        /// スタイル
        /// </summary>
        [Category("My Style")]
        [DefaultValue(MyStyle.Light)]
        public MyStyle Style
        {
            get
            {
                return this.mystyle;
            }
            set
            {
                if (this.mystyle != value)
                {
                    this.mystyle = value;
                    // Style changes pass a null theme, so only the built-in colors for the style
                    // apply.
                    this.UpdateStyle(value, null);
                }
            }
        }

        /// <summary>
        /// スタイル更新
        /// </summary>
        public void ApplyStyle(MyStyle style, Theme theme)
        {
            // The color table supplies only the foreground color; back, select and border colors
            // come from fixed ThemeColor values for Light or Dark. Custom keeps the current
            // colors.
            ThemeColorTable colorTable = ThemeColor.GetColorTable(theme, style);
            switch (style)
            {
                default:
                case MyStyle.Light:
                    this.ForeColor = colorTable.ControlForeColor;
                    this.BackColor = ThemeColor.LightColumnHeaderColor;
                    this.SelectColor = ThemeColor.LightMenuHilight;
                    this.borderColor = ThemeColor.LightColumnHeaderBorder;
                    break;
                case MyStyle.Dark:
                    this.ForeColor = colorTable.ControlForeColor;
                    this.BackColor = ThemeColor.DarkColumnHeaderColor;
                    this.SelectColor = ThemeColor.DarkMenuHilight;
                    this.borderColor = ThemeColor.DarkColumnHeaderBorder;
                    break;
                case MyStyle.Custom:
                    break;
            }
            // A theme overrides each color by key, keeping the value just set when the key is
            // absent. Invalidate is called only in this branch.
            if (theme != null)
            {
                this.ForeColor = theme.ListView.GetColor("HeaderForeColor", this.ForeColor, theme);
                this.BackColor = theme.ListView.GetColor("HeaderBackColor", this.BackColor, theme);
                this.borderColor = theme.ListView.GetColor("HeaderBorderColor", this.borderColor, theme);
                this.SelectColor = theme.ListView.GetColor("MouseOverColor", this.SelectColor, theme);
                this.Invalidate();
            }
        }

        /// <summary>
        /// 描画処理
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            if (this.Columns == null)
            {
                return;
            }
            Graphics g = pe.Graphics;
            // headerX adds up the column widths; for widths 80 and 120, the columns start at x 0
            // and 80, and the separators are drawn at x 79 and 199.
            int headerX = 0;
            int headerY = 0;
            int pos = 0;
            using (Pen pen = new Pen(this.borderColor))
            {
                foreach (MyListViewColumnHeader col in this.Columns)
                {
                    // Width - 1 and Height - 1 leave the last pixel column of each cell for the
                    // separator line drawn after it.
                    Rectangle rect = new Rectangle(headerX, headerY, col.Width - 1, this.Height - 1);
                    Color backColor = this.BackColor;
                    // The highlight goes to SelectColumn, which is the dragged column if there is
                    // one and otherwise the hovered column.
                    if (col == this.SelectColumn)
                    {
                        backColor = this.SelectColor;
                    }
                    // pos is the 0-based drawing order; the args carry the highlight color in
                    // backColor, so handlers can use it.
                    DrawMyListViewColumnHeaderEventArgs args = new DrawMyListViewColumnHeaderEventArgs(g, rect, pos, col, col == this.SelectColumn, this.ForeColor, backColor, this.Font);
                    this.OnDrawColumnHeader(args);
                    // The control fills the cell and draws the text only if args.DrawDefault is
                    // true after handlers have run.
                    if (args.DrawDefault)
                    {
                        using (Brush brush = new SolidBrush(backColor))
                        {
                            g.FillRectangle(brush, rect);
                        }
                        TextRenderer.DrawText(g, col.Text, this.Font, rect, this.ForeColor, GetFormat(col) | TextFormatFlags.VerticalCenter);
                    }
                    // The separator is drawn for every column, even when a handler drew the cell
                    // itself.
                    g.DrawLine(pen, (headerX + col.Width) - 1, headerY, (headerX + col.Width) - 1, headerY + this.Height);
                    headerX += col.Width;
                    pos++;
                }
            }
        }

        /// <summary>
        /// マウスオーバー処理
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (this.Columns != null)
            {
                int pos;
                // col is null when the pointer is right of the last column or outside the
                // control's height.
                MyListViewColumnHeader col = GetColumn(e.X, e.Y, out pos);
                if (col == null)
                {
                    // When the pointer leaves every column, the old hover cell is repainted
                    // without highlight and the hover is cleared.
                    if (GetColumnPos(this.selectColumn, out pos))
                    {
                        this.Invalidate(new Rectangle(pos, 0, this.selectColumn.Width - 1, this.Height - 1));
                    }
                    this.selectColumn = null;
                    return;
                }
                // Repainting happens only when the hovered column changes: the old cell loses its
                // highlight and the new cell gains it.
                if (this.selectColumn != col)
                {
                    int oldPos;
                    if (GetColumnPos(this.selectColumn, out oldPos))
                    {
                        this.Invalidate(new Rectangle(oldPos, 0, this.selectColumn.Width - 1, this.Height - 1));
                    }
                    this.selectColumn = col;
                    this.Invalidate(new Rectangle(pos, 0, col.Width - 1, this.Height - 1));
                }
            }
        }

        /// <summary>
        /// コントロールから離れた時
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Leaving the control removes any hover highlight, so no column stays lit after the
            // pointer exits.
            if (this.selectColumn != null)
            {
                int pos;
                if (GetColumnPos(this.selectColumn, out pos))
                {
                    this.Invalidate(new Rectangle(pos, 0, this.selectColumn.Width - 1, this.Height - 1));
                }
                this.selectColumn = null;
            }
        }

        /// <summary>
        /// ダブルクリック時の処理
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            int pos;
            // A double-click on empty space right of the last column finds no column and raises
            // nothing.
            MyListViewColumnHeader col = GetColumn(e.X, e.Y, out pos);
            if (col != null)
            {
                // The event carries the header's Index, the collection position kept up to date by
                // the collection.
                this.OnColumnDoubleClick(new ColumnClickEventArgs(col.Index));
            }
        }

        /// <summary>
        /// 見出しを描画するイベントを発生させる
        /// </summary>
        protected virtual void OnDrawColumnHeader(DrawMyListViewColumnHeaderEventArgs arg)
        {
            if (this.DrawColumnHeader != null)
            {
                this.DrawColumnHeader(this, arg);
            }
        }

        /// <summary>
        /// ダブルクリックのイベント
        /// </summary>
        protected virtual void OnColumnDoubleClick(ColumnClickEventArgs arg)
        {
            if (this.ColumnDoubleClick != null)
            {
                this.ColumnDoubleClick(this, arg);
            }
        }

        private MyListViewColumnHeader GetColumn(int x, int y, out int pos)
        {
            pos = 0;
            // Points above or below the control hit no column. pos stays 0 in that case.
            if (y < 0 || y >= this.Height)
            {
                return null;
            }
            if (this.Columns == null)
            {
                return null;
            }
            // Scans left to right, adding up widths; for widths 80 and 120 and x = 100, the first
            // test fails (100 < 80 is false), pos becomes 80, and the second column is returned
            // with pos 80.
            foreach (MyListViewColumnHeader c in this.Columns)
            {
                if (x < (pos + c.Width))
                {
                    return c;
                }
                pos += c.Width;
            }
            return null;
        }

        /// <summary>
        /// Finds the left edge of a column by adding up the widths before it, comparing headers by
        /// reference. A null or absent column returns false.
        /// </summary>
        private bool GetColumnPos(MyListViewColumnHeader column, out int pos)
        {
            pos = 0;
            if (this.Columns == null)
            {
                return false;
            }
            foreach (MyListViewColumnHeader c in this.Columns)
            {
                if (c == column)
                {
                    return true;
                }
                pos += c.Width;
            }
            return false;
        }
    }
}
