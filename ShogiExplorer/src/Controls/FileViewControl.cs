/*
 * Implements a details-style list of one folder's subfolders and matching files, taken from an
 * IFileSystemItem. SetFolder rebuilds the items only when given a different node object; Reload
 * forces a rebuild from the same node. Each item's Tag holds its node and its subitems hold date,
 * size, count and description, so UpdateFileInfo can later refresh the count and description
 * columns from the tags. Dragging an item within the list moves it and raises DragDropEvnet with
 * the item and its new index. The list is owner drawn: ApplyStyle decides whether column headers
 * are painted with theme colors, while items always use default drawing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ShogiExplorer.Domain;
using ShogiExplorer.Infrastructure.Shell;

namespace ShogiExplorer.Controls
{
    public class FileViewControl : ListView, IMyStyle
    {
        /// <summary>
        /// Subitem positions of the file count and description. Subitem 0 is the name, followed by
        /// date, size, count and description, matching the column order.
        /// </summary>
        private const int FileCountIndex = 3;
        private const int DescriptionIndex = 4;
        private MyStyle mystyle;
        /// <summary>
        /// Wildcard filter for file names, converted to a regex each time SetFolder lists files.
        /// </summary>
        private string pattern = "*.*";
        private IFileSystemItem folderNode;
        /// <summary>
        /// Item whose background ResetCursorColor restores.
        /// </summary>
        private ListViewItem cursorItem;
        private Color headerForeColor = ThemeColor.LightControlForeColor;
        private Color headerBackColor = ThemeColor.LightColumnHeaderColor;
        private Color headerBorderColor = ThemeColor.LightColumnHeaderBorder;
        /// <summary>
        /// True when column headers are painted with the header colors below; false lets the system
        /// draw them.
        /// </summary>
        private bool drawCustom = false;
        private System.ComponentModel.IContainer components = null;
        private ColumnHeader nameHeader;
        private ColumnHeader dateHeader;
        private ColumnHeader sizeHeader;
        private ColumnHeader countHeader;
        private ColumnHeader descHeader;

        public Color CursorColor { get; set; } = SystemColors.GradientInactiveCaption;

        public FileViewControl()
        {
            HandleCreated += FileView_HandleCreated;
            InitializeComponent();
            DoubleBuffered = true;
        }

        /// <summary>
        /// Adds the control to the given container so the container disposes it. This path does not
        /// turn on double buffering.
        /// </summary>
        public FileViewControl(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            HandleCreated += FileView_HandleCreated;
            InitializeComponent();
        }

        /// <summary>
        /// Raised after a drag moves an item to a new position, carrying the moved item and its new
        /// index.
        /// </summary>
        public event EventHandler<FileViewDragDropEventArgs> DragDropEvnet;

        [System.ComponentModel.Category("My Style")]
        [System.ComponentModel.DefaultValue(MyStyle.Light)]
        public MyStyle Style
        {
            get => mystyle;
            set
            {
                if (mystyle !=value)
                {
                    mystyle = value;
                    this.UpdateStyle(mystyle);
                }
            }
        }

        public string Pattern
        {
            get => pattern;
            set
            {
                // Setting the pattern does not refresh the list. It takes effect on the next
                // SetFolder with a different node, or on Reload.
                pattern = value;
            }
        }

        public int FileNameWidth
        {
            get => nameHeader.Width;
            set
            {
                // Negative widths are ignored here and in the other width setters.
                if (value>=0)
                {
                    nameHeader.Width = value;
                }
            }
        }

        public int DateWidth
        {
            get => dateHeader.Width;
            set
            {
                if (value >= 0)
                {
                    dateHeader.Width = value;
                }
            }
        }

        public int SizeWidth
        {
            get => sizeHeader.Width;
            set
            {
                if (value >= 0)
                {
                    sizeHeader.Width = value;
                }
            }
        }

        public int CountWidth
        {
            get => countHeader.Width;
            set
            {
                if (value >= 0)
                {
                    countHeader.Width = value;
                }
            }
        }

        public int DescriptionWidth
        {
            get => descHeader.Width;
            set
            {
                if (value >= 0)
                {
                    descHeader.Width = value;
                }
            }
        }

        public void SetFolder(IFileSystemItem node)
        {
            // Passing the current folder again does nothing, even if its contents changed; Reload
            // exists for that case. The node must be non-null unless the current folder is also
            // null, because its SubFolders are read directly.
            if (!ReferenceEquals(folderNode, node))
            {
                folderNode = node;
                BeginUpdate();
                Items.Clear();
                // Subfolders come first and are not filtered by Pattern. Only those whose
                // IsFileSysancestor is true are listed.
                foreach (var subNode in folderNode.SubFolders)
                {
                    if (subNode.IsFileSysancestor)
                    {
                        var item = new ListViewItem(subNode.DisplayName, subNode.IconIndex);
                        item.Tag = subNode;
                        Items.Add(item);
                        // Four subitems are always added so indexes 3 and 4 exist for
                        // UpdateFileInfo. A default date with zero ticks shows blank.
                        item.SubItems.Add(subNode.Date.Ticks == 0 ? string.Empty : subNode.Date.ToString());
                        item.SubItems.Add(string.Empty);
                        item.SubItems.Add(string.Empty);
                        item.SubItems.Add(string.Empty);
                    }
                }
                // The pattern is converted once per rebuild and matched case-insensitively against
                // display names.
                var regex = new Regex(FileSystemUtility.ConvertRegexPattern(pattern), RegexOptions.IgnoreCase);
                foreach (var subNode in folderNode.Files)
                {
                    if (regex.IsMatch(subNode.DisplayName))
                    {
                        var item = new ListViewItem(subNode.DisplayName, subNode.IconIndex);
                        item.Tag = subNode;
                        Items.Add(item);
                        item.SubItems.Add(subNode.Date.ToString());
                        item.SubItems.Add(FileSizeToString(subNode.Size));
                        // Negative counts show blank; a count of 12345 shows as 12,345.
                        item.SubItems.Add(subNode.Count >= 0 ? subNode.Count.ToString("#,0") : string.Empty);
                        item.SubItems.Add(subNode.Description);
                    }
                }
                // Items are added between BeginUpdate and EndUpdate so the list redraws once.
                EndUpdate();
            }
        }

        public void Reload()
        {
            // Clearing folderNode defeats the reference check so SetFolder rebuilds from the same
            // node. With no folder set, both are null and nothing happens.
            var temp = folderNode;
            folderNode = null;
            SetFolder(temp);
        }

        private void OnDragDropEvent(FileViewDragDropEventArgs e)
        {
            DragDropEvnet?.Invoke(this, e);
        }

        private void FileView_HandleCreated(object sender, EventArgs e)
        {
            // Runs each time a window handle is created, passing this list to SystemImageList for
            // both image list sizes; items pick their icon by IconIndex.
            SystemImageList.SetSmallImageList(this);
            SystemImageList.SetLargeImageList(this);
        }

        private void FileViewControl_ClientSizeChanged(object sender, EventArgs e)
        {
        }

        private void FileViewControl_Resize(object sender, EventArgs e)
        {
        }

        public void AutoResizeNameHeader()
        {
        }

        public void UpdateFileInfo()
        {
            // Refreshes only count and description from each item's tag; name, date and size keep
            // their old text. Items whose Tag is not an IFileSystemItem are skipped.
            foreach(ListViewItem item in Items)
            {
                if (item.Tag is IFileSystemItem node)
                {
                    item.SubItems[FileCountIndex].Text = node.Count >= 0 ? node.Count.ToString("#,0") : string.Empty;
                    item.SubItems[DescriptionIndex].Text = node.Description;
                }
            }
        }

        private string FileSizeToString(long size)
        {
            // Sizes are shown in truncated decimal kilobytes, and anything from 1 to 1000 bytes
            // shows as 1KB. So 500 gives 1KB, 1999 gives 1KB, 2500 gives 2KB and 1234567 gives
            // 1,234KB; negative sizes show blank.
            if (size < 0)
            {
                return string.Empty;
            }
            else if (size == 0)
            {
                return "0";
            }
            else if (size <= 1000)
            {
                return "1KB";
            }
            else
            {
                size /= 1000;
                return size.ToString("#,0KB");
            }
        }

        private void ResetCursorColor()
        {
            if (cursorItem != null)
            {
                cursorItem.BackColor = BackColor;
                cursorItem = null;
            }
        }

        private void FileViewControl_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // Starts a move drag carrying the ListViewItem itself, which the drop handlers look
            // for by type.
            DoDragDrop(e.Item, DragDropEffects.Move);
        }

        private void FileViewControl_DragEnter(object sender, DragEventArgs e)
        {
            // Only data carrying a ListViewItem gets the Move effect.
            if (e.Data.GetDataPresent(typeof(ListViewItem)))
            {
                e.Effect = DragDropEffects.Move;
            }
        }

        private void FileViewControl_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(ListViewItem)))
            {
                // Drag coordinates are screen based, so they are converted to client coordinates
                // before hit testing. The item under the cursor is selected as drop feedback.
                var p = PointToClient(new Point(e.X, e.Y));
                var item = GetItemAt(p.X, p.Y);
                if (item != null)
                {
                    item.Selected = true;
                }
            }
        }

        private void FileViewControl_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(ListViewItem)))
            {
                var item = (ListViewItem)e.Data.GetData(typeof(ListViewItem));
                var p = PointToClient(new Point(e.X, e.Y));
                var target = GetItemAt(p.X, p.Y);

                // Dropping on empty space finds no item and gives -1, which is treated as the last
                // position.
                int i = Items.IndexOf(target);
                if (i == -1)
                {
                    i = Items.Count - 1;
                }

                // The item is removed, then inserted at the target index. With A,B,C,D, dropping A
                // on C gives B,C,A,D, landing after the target, while dropping D on B gives
                // A,D,B,C, landing before it. The event is raised only when the position changes.
                if (i != item.Index)
                {
                    Items.Remove(item);
                    Items.Insert(i , item);
                    OnDragDropEvent(new FileViewDragDropEventArgs(item , i));
                }
            }
        }

        private void FileViewControl_MouseEnter(object sender, EventArgs e)
        {
        }

        private void FileViewControl_Leave(object sender, EventArgs e)
        {
            // Leaving, by focus here or by the pointer below, clears any recorded cursor
            // background.
            ResetCursorColor();
        }

        private void FileViewControl_MouseLeave(object sender, EventArgs e)
        {
            ResetCursorColor();
        }

        private void FileViewControl_MouseMove(object sender, MouseEventArgs e)
        {
        }

        public void ApplyStyle(MyStyle style, Theme theme)
        {
            // Sets the field directly rather than through Style, so UpdateStyle is not called from
            // here.
            this.mystyle = style;
            // Base colors come from the color table for the theme and style, and header text
            // follows the control's fore color.
            var colorTable = ThemeColor.GetColorTable(theme, style);
            ForeColor = colorTable.ControlForeColor;
            BackColor = colorTable.BackColor;
            headerForeColor = ForeColor;
            switch (style)
            {
                case MyStyle.Dark:
                    headerBackColor = ThemeColor.DarkColumnHeaderColor;
                    headerBorderColor = ThemeColor.DarkColumnHeaderBorder;
                    drawCustom = true;
                    break;
                // Custom keeps the previous header colors and drawing mode.
                case MyStyle.Custom:
                    break;
                case MyStyle.Light:
                default:
                    headerBackColor = ThemeColor.LightColumnHeaderColor;
                    headerBorderColor = ThemeColor.LightColumnHeaderBorder;
                    drawCustom = false;
                    break;
            }

            // A theme with FileView entries overrides each color, passing the current value as the
            // fallback, and always turns on custom header drawing. Only this path invalidates.
            if (theme != null && theme.FileView.Count > 0)
            {
                drawCustom = true;
                ForeColor = theme.FileView.GetColor("ForeColor", ForeColor, theme);
                BackColor = theme.FileView.GetColor("BackColor", BackColor, theme);
                headerForeColor = theme.FileView.GetColor("HeaderForeColor" , headerForeColor , theme);
                headerBackColor = theme.FileView.GetColor("HeaderBackColor", headerBackColor, theme);
                headerBorderColor = theme.FileView.GetColor("HeaderBorderColor", headerBorderColor, theme);
                this.Invalidate();
            }
        }

        private void FileViewControl_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            // Without custom drawing, the system paints the header.
            if (!drawCustom)
            {
                e.DrawDefault = true;
                return;
            }

            using (var brush = new SolidBrush(headerBackColor))
            {
                e.Graphics.FillRectangle(brush, e.Bounds);
            }
            using(var pen=new Pen(headerBorderColor))
            {
                // A line in the border color along the right edge separates adjacent headers.
                e.Graphics.DrawLine(pen, e.Bounds.Right - 1, e.Bounds.Top, e.Bounds.Right - 1, e.Bounds.Bottom - 1);
            }
            var bounds = e.Bounds;
            // A header in the selected state draws its text one pixel down and to the right.
            if (e.State.HasFlag(ListViewItemStates.Selected))
            {
                bounds.X += 1;
                bounds.Y += 1;
            }
            var flags = TextFormatFlags.VerticalCenter;
            // Right-aligned columns, size and count, keep their alignment when custom drawn.
            if (e.Header.TextAlign == HorizontalAlignment.Right)
            {
                flags |= TextFormatFlags.Right;
            }
            TextRenderer.DrawText(e.Graphics, e.Header.Text, e.Font, bounds , headerForeColor , flags);
        }

        private void FileViewControl_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            // OwnerDraw is on for the headers, so items and subitems must ask for default drawing
            // or they would not be painted.
            e.DrawDefault = true;
        }

        private void FileViewControl_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            e.DrawDefault = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.nameHeader = new ColumnHeader();
            this.dateHeader = new ColumnHeader();
            this.sizeHeader = new ColumnHeader();
            this.countHeader = new ColumnHeader();
            this.descHeader = new ColumnHeader();
            this.SuspendLayout();
            // 
            // nameHeader
            // 
            this.nameHeader.Text = "名前";
            this.nameHeader.Width = 350;
            // 
            // dateHeader
            // 
            this.dateHeader.Text = "更新日付";
            this.dateHeader.Width = 120;
            // 
            // sizeHeader
            // 
            this.sizeHeader.Text = "サイズ";
            this.sizeHeader.TextAlign = HorizontalAlignment.Right;
            this.sizeHeader.Width = 80;
            // 
            // countHeader
            // 
            this.countHeader.Text = "ファイル数";
            this.countHeader.TextAlign = HorizontalAlignment.Right;
            // 
            // descHeader
            // 
            this.descHeader.Text = "説明";
            // 
            // FileViewControl
            // 
            this.Columns.AddRange(new ColumnHeader[] {
                this.nameHeader,
                this.dateHeader,
                this.sizeHeader,
                this.countHeader,
                this.descHeader});
            this.OwnerDraw = true;
            this.DrawColumnHeader += new DrawListViewColumnHeaderEventHandler(this.FileViewControl_DrawColumnHeader);
            this.DrawItem += new DrawListViewItemEventHandler(this.FileViewControl_DrawItem);
            this.DrawSubItem += new DrawListViewSubItemEventHandler(this.FileViewControl_DrawSubItem);
            this.ItemDrag += new ItemDragEventHandler(this.FileViewControl_ItemDrag);
            this.ClientSizeChanged += new EventHandler(this.FileViewControl_ClientSizeChanged);
            this.DragDrop += new DragEventHandler(this.FileViewControl_DragDrop);
            this.DragEnter += new DragEventHandler(this.FileViewControl_DragEnter);
            this.DragOver += new DragEventHandler(this.FileViewControl_DragOver);
            this.Leave += new EventHandler(this.FileViewControl_Leave);
            this.MouseEnter += new EventHandler(this.FileViewControl_MouseEnter);
            this.MouseLeave += new EventHandler(this.FileViewControl_MouseLeave);
            this.MouseMove += new MouseEventHandler(this.FileViewControl_MouseMove);
            this.Resize += new EventHandler(this.FileViewControl_Resize);
            this.ResumeLayout(false);
        }
    }
}
