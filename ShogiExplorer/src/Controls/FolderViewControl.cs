/*
 * A folder tree view that fills itself lazily from IFileSystemItem objects. AddRoot or UpdateTree
 * builds the top level, and each folder with subfolders gets an untagged "SubFolder" placeholder
 * child so it shows an expand glyph. On expand, the BeforeExpand handler raises ExpandEvent and
 * then swaps the placeholder for real children. SetCurrent walks an item's Parent chain down the
 * expanded nodes to select it. ApplyStyle and the Style property recolour the tree from the style
 * and theme tables.
 */
using ShogiExplorer.Domain;
using ShogiExplorer.Infrastructure.Shell;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ShogiExplorer.Controls
{
    public class FolderViewControl : TreeView, IMyStyle
    {
        /// <summary>
        /// Backing value for Style; ApplyStyle also writes it directly, so the two stay in step.
        /// </summary>
        private MyStyle mystyle;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Sentinel meaning "above the roots" in TreeExpand and TreeExpand2; no code here adds it
        /// to Nodes.
        /// </summary>
        private TreeNode dummyNode = new TreeNode();

        public FolderViewControl()
        {
            this.HandleCreated += new EventHandler(FolderView_HandleCreated);

            InitializeComponent();

            // Only this constructor turns on user paint and double buffering; the container
            // constructor keeps default painting.
            this.SetStyle(ControlStyles.UserPaint |
               ControlStyles.AllPaintingInWmPaint |
               ControlStyles.OptimizedDoubleBuffer, true);

        }

        public FolderViewControl(IContainer container)
        {
            container.Add(this);
            this.HandleCreated += new EventHandler(FolderView_HandleCreated);

            InitializeComponent();
        }

        [Category("My Style"), DefaultValue(MyStyle.Light)]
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
                    this.UpdateStyle(mystyle, null);
                }
            }
        }

        /// <summary>
        /// True only while SetCurrent assigns SelectedNode and scrolls to it, so code reading it
        /// during that selection change can tell it came from SetCurrent.
        /// </summary>
        public bool IsSetCurrent { get; set; }

        protected override void WndProc(ref Message m)
        {
            // Background erase is swallowed and reported as handled, leaving all drawing to the
            // paint pass.
            if (m.Msg == 0x0014) // WM_ERASEBKGND
            {
                m.Result = IntPtr.Zero;
                return;
            }
            base.WndProc(ref m);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
        }

        public void UpdateScale()
        {
            using (Graphics graphics = this.CreateGraphics())
            {
                // Scale against the 96 dpi baseline: at 144 dpi the factor is 1.5, so an
                // ItemHeight of 16 becomes 24; each call multiplies the current height again,
                // giving 36 on a second call.
                float dpiScale = graphics.DpiY / 96;

                ItemHeight = (int)(ItemHeight * dpiScale);
            }
        }

        /// <summary>
        /// Replaces all top-level nodes; each is keyed by Path so ContainsKey in UpdateTree can
        /// find it, and Expand fires BeforeExpand, which loads its real children.
        /// </summary>
        public void AddRoot(IFileSystemItem rootNode)
        {
            Nodes.Clear();
            foreach (IFileSystemItem folder in rootNode.SubFolders)
            {
                TreeNode node = Nodes.Add(folder.Path, folder.DisplayName, folder.IconIndex, folder.IconIndex);
                node.Tag = folder;
                if (folder.HasSubFolder)
                {
                    node.Nodes.Add("SubFolder");
                }
                node.Expand();
            }
        }

        private void AddSubFolder(TreeNode current, IFileSystemItem folderNode)
        {
            // Clearing first also drops the placeholder; unlike the root level, children are kept
            // only when IsFileSysancestor is set.
            current.Nodes.Clear();
            foreach (IFileSystemItem folder in folderNode.SubFolders)
            {
                if(folder.IsFileSysancestor)
                {
                    TreeNode node = current.Nodes.Add(folder.Path, folder.DisplayName, folder.IconIndex, folder.IconIndex);
                    node.Tag = folder;
                    if (folder.HasSubFolder)
                    {
                        node.Nodes.Add("SubFolder");
                    }
                }
            }
        }

        public void SetCurrent(IFileSystemItem folderNode)
        {
            if(!this.Visible)
            {
                return;
            }
            // Reference comparison: if the same item object is already selected, nothing is walked
            // or reselected.
            if(SelectedNode != null && SelectedNode.Tag as IFileSystemItem == folderNode)
            {
                return;
            }

            // May return an ancestor rather than the target when the path runs through a collapsed
            // node, so the nearest visible folder gets selected.
            TreeNode node = TreeExpand2(dummyNode, folderNode);
            IsSetCurrent = true;

            SelectedNode = node;	//選択フォルダが見えるように
            if (node != null)
            {
                node.EnsureVisible();
            }
            IsSetCurrent = false;
        }

        /// <summary>
        /// Merges the top level with rootNode.SubFolders instead of rebuilding it, so existing
        /// nodes keep their expansion state.
        /// </summary>
        public void UpdateTree(IFileSystemItem rootNode)
        {
            if (!this.Visible)
            {
                return;
            }

            foreach (IFileSystemItem folder in rootNode.SubFolders)
            {
                if(!Nodes.ContainsKey(folder.Path))
                {
                    TreeNode node = Nodes.Add(folder.Path, folder.DisplayName, folder.IconIndex, folder.IconIndex);
                    node.Tag = folder;
                    if (folder.HasSubFolder)
                    {
                        node.Nodes.Add("SubFolder");
                    }
                }
            }

            // Removal runs backwards so RemoveAt does not shift indices still to be visited;
            // untagged placeholder nodes are never removed here.
            for (int i = Nodes.Count - 1; i >= 0; i--)
            {
                IFileSystemItem ib = Nodes[i].Tag as IFileSystemItem;
                if (ib != null && !rootNode.SubFolders.Contains(ib))
                {
                    Nodes.RemoveAt(i);
                }
            }

            foreach (TreeNode node in Nodes)
            {
                UpdateTreeSub(node);
                node.Expand();
            }
        }

        /// <summary>
        /// Same add/remove merge as UpdateTree, one level down and filtered by IsFileSysancestor;
        /// it recurses only into expanded children, and collapsed ones are reloaded by BeforeExpand
        /// when opened.
        /// </summary>
        private void UpdateTreeSub(TreeNode currentNode)
        {
            IFileSystemItem folderNode = currentNode.Tag as IFileSystemItem;
            if(folderNode == null)
            {
                return;
            }
            foreach (IFileSystemItem folder in folderNode.SubFolders)
            {
                if(folder.IsFileSysancestor)
                {
                    if (!currentNode.Nodes.ContainsKey(folder.Path))
                    {
                        TreeNode node = currentNode.Nodes.Add(folder.Path, folder.DisplayName, folder.IconIndex, folder.IconIndex);
                        node.Tag = folder;
                        if (folder.HasSubFolder)
                        {
                            node.Nodes.Add("SubFolder");
                        }
                    }
                }
            }

            for (int i = currentNode.Nodes.Count - 1; i >= 0; i--)
            {
                IFileSystemItem ib = currentNode.Nodes[i].Tag as IFileSystemItem;
                if (ib != null && !folderNode.SubFolders.Contains(ib))
                {
                    currentNode.Nodes.RemoveAt(i);
                }
            }

            foreach (TreeNode node in currentNode.Nodes)
            {
                if (node.IsExpanded)
                {
                    UpdateTreeSub(node);
                }
            }
        }

        /// <summary>
        /// Rebuilds only the top-level node whose Tag is the same object as fitem and then expands
        /// it; BeginUpdate/EndUpdate hold off redraw while its children are replaced.
        /// </summary>
        public void UpdateFavorite(IFileSystemItem fitem)
        {
            if (!this.Visible)
            {
                return;
            }

            BeginUpdate();
            foreach (TreeNode node in Nodes)
            {
                if (node.Tag == fitem)
                {
                    AddSubFolder(node, fitem);
                    node.Expand();
                    break;
                }
            }
            EndUpdate();
        }

        /// <summary>
        /// Recurses to the top of the Parent chain, where a null parent yields dummyNode. On the
        /// way back down it matches the root level by reference and deeper levels by DisplayName,
        /// expanding each match; a break anywhere makes the result null.
        /// </summary>
        protected TreeNode TreeExpand(IFileSystemItem folderNode)
        {
            TreeNode node = null;
            if(folderNode == null)
            {
                //最初の時
                return dummyNode;
            }
            node = TreeExpand(folderNode.Parent);
            if(node != null)
            {
                if(node ==  dummyNode)
                {
                    node = findRootNode(Nodes, folderNode);
                }
                else
                {
                    node = findNode(node.Nodes, folderNode);
                }
            }

            if(node == null)
            {
                return null;
            }

            node.Expand();
            return node;
        }

        /// <summary>
        /// Like TreeExpand but it never expands anything. It descends only through nodes that are
        /// already expanded, and when a level has no match it returns the deepest node found. For
        /// A/B/C with B collapsed, B is returned.
        /// </summary>
        protected TreeNode TreeExpand2(TreeNode node, IFileSystemItem folderNode)
        {
            if (folderNode.Parent != null)
            {
                node = TreeExpand2(node, folderNode.Parent);
            }

            TreeNode r = null;
            if (node == dummyNode)
            {
                r = findRootNode(Nodes, folderNode);
            }
            else
            {
                if (!node.IsExpanded)
                {
                    //この先はたどれない
                    return node;
                }
                r = findNode(node.Nodes, folderNode);
            }

            if (r == null)
            {
                return node;
            }

            return r;
        }

        /// <summary>
        /// Matches by DisplayName and returns the first hit, so same-named siblings resolve to the
        /// earlier one; untagged placeholders are skipped.
        /// </summary>
        protected TreeNode findNode(TreeNodeCollection nodes, IFileSystemItem folderNode)
        {
            TreeNode node = null;
            foreach (TreeNode n in nodes)
            {
                if (n.Tag != null && folderNode.DisplayName == ((IFileSystemItem)n.Tag).DisplayName)
                {
                    node = n;
                    break;
                }
            }
            return node;
        }

        /// <summary>
        /// Matches by object reference, so the item must be the same instance that was stored in
        /// Tag.
        /// </summary>
        protected TreeNode findRootNode(TreeNodeCollection nodes, IFileSystemItem folderNode)
        {
            TreeNode node = null;
            foreach (TreeNode n in nodes)
            {
                if (folderNode == n.Tag)
                {
                    node = n;
                    break;
                }
            }
            return node;
        }

        /// <summary>
        /// Raised before a node expands; a handler can set Cancel to stop the expansion.
        /// </summary>
        [Description("Expand時のイベント")]
        public event EventHandler<TreeViewExpandEventArgs> ExpandEvent;

        protected virtual void OnExpandEvent(TreeViewExpandEventArgs e)
        {
            ExpandEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Runs each time a window handle is created, including recreation, so the image list is
        /// attached once a handle exists.
        /// </summary>
        private void FolderView_HandleCreated(object sender, EventArgs e)
        {
            SystemImageList.SetImageList(this);
        }

        private void FolderViewControl_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {

            IFileSystemItem folderNode = (IFileSystemItem)e.Node.Tag;
            var expandEvent = new TreeViewExpandEventArgs(folderNode);

            BeginUpdate();
            OnExpandEvent(expandEvent);
            // A cancelled expansion also clears the children, placeholder included, so the node
            // loses its expand glyph.
            e.Cancel = expandEvent.Cancel;

            if (!expandEvent.Cancel)
            {                
                AddSubFolder(e.Node, folderNode);
            }
            else
            {
                e.Node.Nodes.Clear();
            }
            EndUpdate();
        }

        private void FolderViewControl_MouseDown(object sender, MouseEventArgs e)
        {
            // Right-click selects the node under the pointer first, or null over empty space, so
            // the selection matches the clicked node.
            if(e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                SelectedNode = GetNodeAt(e.X, e.Y);
            }
        }

        /// <summary>
        /// Starts from the colour table for the style. Light and Dark fix LineColor, Custom keeps
        /// the current one, and any other value falls back to black. A non-null theme then
        /// overrides each colour, with the current value as the fallback, and repaints.
        /// </summary>
        public void ApplyStyle(MyStyle style, Theme theme)
        {
            mystyle = style;
            ThemeColorTable colortable = ThemeColor.GetColorTable(theme, style);

            this.ForeColor = colortable.ControlForeColor;
            this.BackColor = colortable.BackColor;

            switch (style)
            {
                case MyStyle.Light:
                    LineColor = Color.Black;
                    break;
                case MyStyle.Dark:
                    LineColor = Color.White;
                    break;
                case MyStyle.Custom:
                    break;
                default:
                    LineColor = Color.Black;
                    break;
            }

            if (theme != null)
            {
                this.ForeColor = theme.TreeView.GetColor("ForeColor", this.ForeColor, theme);
                this.BackColor = theme.TreeView.GetColor("BackColor", this.BackColor, theme);
                LineColor = theme.TreeView.GetColor("LineColor", LineColor, theme);
                this.Invalidate();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires the BeforeExpand lazy-load handler and the right-click selection handler that the
        /// tree relies on.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // FolderViewControl
            // 
            LineColor = Color.Black;
            BeforeExpand += new TreeViewCancelEventHandler(FolderViewControl_BeforeExpand);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FolderViewControl_MouseDown);
            this.ResumeLayout(false);

        }
    }

    /// <summary>
    /// Carries the folder being expanded to ExpandEvent handlers; Cancel starts false and is read
    /// back after the event.
    /// </summary>
    public class TreeViewExpandEventArgs : EventArgs
    {
        public TreeViewExpandEventArgs(IFileSystemItem node)
        {
            Cancel = false;
            Node = node;
        }

        public bool Cancel { get; set; }

        public IFileSystemItem Node { get; set; }
    }
}
