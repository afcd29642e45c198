namespace ShogiExplorer
{
    partial class ListForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ListForm));
            this.findButton = new ShogiExplorer.Controls.MyButton();
            this.kifuListView = new ShogiExplorer.Controls.KifuListView();
            this.kifuContextMenuStrip = new ShogiExplorer.Controls.MyContextMenuStrip(this.components);
            this.kifuOpenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.kifuCopyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new ShogiExplorer.Controls.CustomStatusBar();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.pathStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.controlBox1 = new ShogiExplorer.Controls.ControlBox();
            this.sortButton = new ShogiExplorer.Controls.MyButton();
            this.statsButton = new ShogiExplorer.Controls.MyButton();
            this.sortContextMenuStrip = new ShogiExplorer.Controls.MyContextMenuStrip(this.components);
            this.sortNoneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sortNumberToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sortDateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sortBlackNameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sortWhiteNameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sortOpningToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
            this.ascendingOrderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.descendingOrderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.previewSplitter = new System.Windows.Forms.SplitContainer();
            this.shogiBoard = new ShogiBoard.Controls.ShogiBoardControl();
            this.boardMenuStrip = new ShogiExplorer.Controls.MyContextMenuStrip(this.components);
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripMenuItem();
            this.kifCopyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ki2CopyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.usiCopyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripMenuItem();
            this.sfenCopyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bodCopyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.movesListView1 = new ShogiExplorer.Controls.MyMovesListView();
            this.controlPanel1 = new ShogiExplorer.Controls.MyControlPanel();
            this.refreshButton = new ShogiExplorer.Controls.MyButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.kifuSaveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.cancelButton = new ShogiExplorer.Controls.MyButton();
            this.kifuContextMenuStrip.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.sortContextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.previewSplitter)).BeginInit();
            this.previewSplitter.Panel1.SuspendLayout();
            this.previewSplitter.Panel2.SuspendLayout();
            this.previewSplitter.SuspendLayout();
            this.boardMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // findButton
            // 
            this.findButton.BackColor = System.Drawing.Color.Transparent;
            this.findButton.BackgroundImage = global::ShogiExplorer.Properties.Resources.find;
            this.findButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.findButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(201)))), ((int)(((byte)(240)))));
            this.findButton.FlatAppearance.BorderSize = 0;
            this.findButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.findButton.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.findButton.ForeColor = System.Drawing.Color.Black;
            this.findButton.Location = new System.Drawing.Point(61, 1);
            this.findButton.Name = "findButton";
            this.findButton.NegaBackgroundImage = global::ShogiExplorer.Properties.Resources.find_nega;
            this.findButton.Size = new System.Drawing.Size(47, 50);
            this.findButton.TabIndex = 0;
            this.findButton.Text = "検索";
            this.findButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.findButton.UseVisualStyleBackColor = false;
            this.findButton.Click += new System.EventHandler(this.button_Click);
            // 
            // kifuListView
            // 
            this.kifuListView.AllowDrop = true;
            this.kifuListView.BackColor = System.Drawing.SystemColors.Window;
            this.kifuListView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.kifuListView.ContextMenuStrip = this.kifuContextMenuStrip;
            this.kifuListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kifuListView.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.kifuListView.Location = new System.Drawing.Point(0, 0);
            this.kifuListView.Margin = new System.Windows.Forms.Padding(4);
            this.kifuListView.Name = "kifuListView";
            this.kifuListView.Size = new System.Drawing.Size(258, 488);
            this.kifuListView.SplitterPosition.Add(0);
            this.kifuListView.TabIndex = 10;
            this.kifuListView.ItemSelectionChanged += new System.EventHandler<ShogiExplorer.Controls.CustomListViewItemSelectionChangedEventArgs>(this.kifuListView_ItemSelectionChanged);
            this.kifuListView.ItemClick += new System.EventHandler<ShogiExplorer.Controls.CustomListViewItemClickArgs>(this.kifuListView_ItemClick);
            this.kifuListView.ItemDoubleClick += new System.EventHandler<ShogiExplorer.Controls.CustomListViewItemClickArgs>(this.kifuListView_ItemDoubleClick);
            this.kifuListView.DragDrop += new System.Windows.Forms.DragEventHandler(this.kifuListView_DragDrop);
            this.kifuListView.DragEnter += new System.Windows.Forms.DragEventHandler(this.kifuListView_DragEnter);
            // 
            // kifuContextMenuStrip
            // 
            this.kifuContextMenuStrip.Font = new System.Drawing.Font("Yu Gothic UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.kifuContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.kifuOpenToolStripMenuItem,
            this.kifuCopyToolStripMenuItem,
            this.exportToolStripMenuItem,
            this.exToolStripMenuItem,
            this.toolStripMenuItem8,
            this.deleteToolStripMenuItem});
            this.kifuContextMenuStrip.Name = "kifuContextMenuStrip";
            this.kifuContextMenuStrip.Size = new System.Drawing.Size(202, 140);
            this.kifuContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // kifuOpenToolStripMenuItem
            // 
            this.kifuOpenToolStripMenuItem.Name = "kifuOpenToolStripMenuItem";
            this.kifuOpenToolStripMenuItem.Size = new System.Drawing.Size(201, 26);
            this.kifuOpenToolStripMenuItem.Text = "棋譜を開く(&O)";
            this.kifuOpenToolStripMenuItem.Click += new System.EventHandler(this.menuItem_Click);
            // 
            // kifuCopyToolStripMenuItem
            // 
            this.kifuCopyToolStripMenuItem.Name = "kifuCopyToolStripMenuItem";
            this.kifuCopyToolStripMenuItem.Size = new System.Drawing.Size(201, 26);
            this.kifuCopyToolStripMenuItem.Text = "棋譜コピー(&C)";
            this.kifuCopyToolStripMenuItem.Click += new System.EventHandler(this.menuItem_Click);
            // 
            // exportToolStripMenuItem
            // 
            this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            this.exportToolStripMenuItem.Size = new System.Drawing.Size(201, 26);
            this.exportToolStripMenuItem.Text = "棋譜エクスポート(&X)";
            this.exportToolStripMenuItem.Click += new System.EventHandler(this.menuItem_Click);
            // 
            // exToolStripMenuItem
            // 
            this.exToolStripMenuItem.Enabled = false;
            this.exToolStripMenuItem.Name = "exToolStripMenuItem";
            this.exToolStripMenuItem.Size = new System.Drawing.Size(201, 26);
            this.exToolStripMenuItem.Text = "外部ツール(&E)";
            this.exToolStripMenuItem.Visible = false;
            this.exToolStripMenuItem.Click += new System.EventHandler(this.menuItem_Click);
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(198, 6);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(201, 26);
            this.deleteToolStripMenuItem.Text = "削除(&D)";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.menuItem_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.BackColor = System.Drawing.Color.Transparent;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel,
            this.pathStatusLabel,
            this.statusProgressBar});
            this.statusStrip1.Location = new System.Drawing.Point(4, 538);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(776, 22);
            this.statusStrip1.TabIndex = 1;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // statusLabel
            // 
            this.statusLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(77)))), ((int)(((byte)(155)))));
            this.statusLabel.ForeColor = System.Drawing.Color.White;
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(66, 17);
            this.statusLabel.Text = "statusLabel";
            // 
            // pathStatusLabel
            // 
            this.pathStatusLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(77)))), ((int)(((byte)(155)))));
            this.pathStatusLabel.ForeColor = System.Drawing.Color.White;
            this.pathStatusLabel.Name = "pathStatusLabel";
            this.pathStatusLabel.Size = new System.Drawing.Size(59, 17);
            this.pathStatusLabel.Text = "pathLabel";
            // 
            // statusProgressBar
            // 
            this.statusProgressBar.Name = "statusProgressBar";
            this.statusProgressBar.Size = new System.Drawing.Size(100, 18);
            this.statusProgressBar.Step = 1;
            this.statusProgressBar.Visible = false;
            // 
            // controlBox1
            // 
            this.controlBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.controlBox1.BackColor = System.Drawing.Color.Transparent;
            this.controlBox1.Font = new System.Drawing.Font("Marlett", 12F);
            this.controlBox1.ForeColor = System.Drawing.Color.Gray;
            this.controlBox1.Location = new System.Drawing.Point(674, 6);
            this.controlBox1.Name = "controlBox1";
            this.controlBox1.Size = new System.Drawing.Size(106, 26);
            this.controlBox1.TabIndex = 11;
            this.controlBox1.TabStop = false;
            // 
            // sortButton
            // 
            this.sortButton.BackColor = System.Drawing.Color.Transparent;
            this.sortButton.BackgroundImage = global::ShogiExplorer.Properties.Resources.sort;
            this.sortButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.sortButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(201)))), ((int)(((byte)(240)))));
            this.sortButton.FlatAppearance.BorderSize = 0;
            this.sortButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.sortButton.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.sortButton.ForeColor = System.Drawing.Color.Black;
            this.sortButton.Location = new System.Drawing.Point(170, 1);
            this.sortButton.Name = "sortButton";
            this.sortButton.NegaBackgroundImage = global::ShogiExplorer.Properties.Resources.sort_nega;
            this.sortButton.Size = new System.Drawing.Size(60, 50);
            this.sortButton.TabIndex = 2;
            this.sortButton.Text = "並べ替え";
            this.sortButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.sortButton.UseVisualStyleBackColor = false;
            this.sortButton.Click += new System.EventHandler(this.sortButton_Click);
            // 
            // statsButton
            // 
            this.statsButton.BackColor = System.Drawing.Color.Transparent;
            this.statsButton.BackgroundImage = global::ShogiExplorer.Properties.Resources.stats;
            this.statsButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.statsButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(201)))), ((int)(((byte)(240)))));
            this.statsButton.FlatAppearance.BorderSize = 0;
            this.statsButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.statsButton.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.statsButton.ForeColor = System.Drawing.Color.Black;
            this.statsButton.Location = new System.Drawing.Point(114, 1);
            this.statsButton.Name = "statsButton";
            this.statsButton.NegaBackgroundImage = global::ShogiExplorer.Properties.Resources.stats_nega;
            this.statsButton.Size = new System.Drawing.Size(50, 50);
            this.statsButton.TabIndex = 1;
            this.statsButton.Text = "統計";
            this.statsButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.statsButton.UseVisualStyleBackColor = false;
            this.statsButton.Click += new System.EventHandler(this.button_Click);
            // 
            // sortContextMenuStrip
            // 
            this.sortContextMenuStrip.Font = new System.Drawing.Font("Yu Gothic UI", 12F);
            this.sortContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sortNoneToolStripMenuItem,
            this.sortNumberToolStripMenuItem,
            this.sortDateToolStripMenuItem,
            this.sortBlackNameToolStripMenuItem,
            this.sortWhiteNameToolStripMenuItem,
            this.sortOpningToolStripMenuItem,
            this.toolStripMenuItem9,
            this.ascendingOrderToolStripMenuItem,
            this.descendingOrderToolStripMenuItem});
            this.sortContextMenuStrip.Name = "sortContextMenuStrip";
            this.sortContextMenuStrip.Size = new System.Drawing.Size(138, 218);
            this.sortContextMenuStrip.Opened += new System.EventHandler(this.sortContextMenuStrip_Opened);
            // 
            // sortNoneToolStripMenuItem
            // 
            this.sortNoneToolStripMenuItem.Name = "sortNoneToolStripMenuItem";
            this.sortNoneToolStripMenuItem.Size = new System.Drawing.Size(137, 26);
            this.sortNoneToolStripMenuItem.Text = "無し";
            this.sortNoneToolStripMenuItem.Click += new System.EventHandler(this.sortNoneToolStripMenuItem_Click);
            // 
            // sortNumberToolStripMenuItem
            // 
            this.sortNumberToolStripMenuItem.Name = "sortNumberToolStripMenuItem";
            this.sortNumberToolStripMenuItem.Size = new System.Drawing.Size(137, 26);
            this.sortNumberToolStripMenuItem.Text = "番号(&N)";
            this.sortNumberToolStripMenuItem.Click += new System.EventHandler(this.sortNoneToolStripMenuItem_Click);
            // 
            // sortDateToolStripMenuItem
            // 
            this.sortDateToolStripMenuItem.Name = "sortDateToolStripMenuItem";
            this.sortDateToolStripMenuItem.Size = new System.Drawing.Size(137, 26);
            this.sortDateToolStripMenuItem.Text = "日付(&D)";
            this.sortDateToolStripMenuItem.Click += new System.EventHandler(this.sortNoneToolStripMenuItem_Click);
            // 
            // sortBlackNameToolStripMenuItem
            // 
            this.sortBlackNameToolStripMenuItem.Name = "sortBlackNameToolStripMenuItem";
            this.sortBlackNameToolStripMenuItem.Size = new System.Drawing.Size(137, 26);
            this.sortBlackNameToolStripMenuItem.Text = "先手(&B)";
            this.sortBlackNameToolStripMenuItem.Click += new System.EventHandler(this.sortNoneToolStripMenuItem_Click);
            // 
            // sortWhiteNameToolStripMenuItem
            // 
            this.sortWhiteNameToolStripMenuItem.Name = "sortWhiteNameToolStripMenuItem";
            this.sortWhiteNameToolStripMenuItem.Size = new System.Drawing.Size(137, 26);
            this.sortWhiteNameToolStripMenuItem.Text = "後手(&W)";
            this.sortWhiteNameToolStripMenuItem.Click += new System.EventHandler(this.sortNoneToolStripMenuItem_Click);
            // 
            // sortOpningToolStripMenuItem
            // 
            this.sortOpningToolStripMenuItem.Name = "sortOpningToolStripMenuItem";
            this.sortOpningToolStripMenuItem.Size = new System.Drawing.Size(137, 26);
            this.sortOpningToolStripMenuItem.Text = "戦型(&S)";
            this.sortOpningToolStripMenuItem.Click += new System.EventHandler(this.sortNoneToolStripMenuItem_Click);
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(134, 6);
            // 
            // ascendingOrderToolStripMenuItem
            // 
            this.ascendingOrderToolStripMenuItem.Name = "ascendingOrderToolStripMenuItem";
            this.ascendingOrderToolStripMenuItem.Size = new System.Drawing.Size(137, 26);
            this.ascendingOrderToolStripMenuItem.Text = "昇順";
            this.ascendingOrderToolStripMenuItem.Click += new System.EventHandler(this.ascendingOrderToolStripMenuItem_Click);
            // 
            // descendingOrderToolStripMenuItem
            // 
            this.descendingOrderToolStripMenuItem.Name = "descendingOrderToolStripMenuItem";
            this.descendingOrderToolStripMenuItem.Size = new System.Drawing.Size(137, 26);
            this.descendingOrderToolStripMenuItem.Text = "降順";
            this.descendingOrderToolStripMenuItem.Click += new System.EventHandler(this.ascendingOrderToolStripMenuItem_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(4, 50);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.kifuListView);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.previewSplitter);
            this.splitContainer1.Size = new System.Drawing.Size(776, 488);
            this.splitContainer1.SplitterDistance = 258;
            this.splitContainer1.TabIndex = 10;
            // 
            // previewSplitter
            // 
            this.previewSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.previewSplitter.Location = new System.Drawing.Point(0, 0);
            this.previewSplitter.Name = "previewSplitter";
            this.previewSplitter.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // previewSplitter.Panel1
            // 
            this.previewSplitter.Panel1.Controls.Add(this.shogiBoard);
            // 
            // previewSplitter.Panel2
            // 
            this.previewSplitter.Panel2.Controls.Add(this.movesListView1);
            this.previewSplitter.Panel2.Controls.Add(this.controlPanel1);
            this.previewSplitter.Panel2.Resize += new System.EventHandler(this.previewSplitter_Panel2_Resize);
            this.previewSplitter.Size = new System.Drawing.Size(514, 488);
            this.previewSplitter.SplitterDistance = 171;
            this.previewSplitter.TabIndex = 11;
            // 
            // shogiBoard
            // 
            this.shogiBoard.ArrowAdapter = null;
            this.shogiBoard.BackColor = System.Drawing.SystemColors.Control;
            this.shogiBoard.BoardMode = ShogiBoard.Controls.ShogiBoardMode.NORMAL;
            this.shogiBoard.ContextMenuStrip = this.boardMenuStrip;
            this.shogiBoard.Dock = System.Windows.Forms.DockStyle.Fill;
            this.shogiBoard.Location = new System.Drawing.Point(0, 0);
            this.shogiBoard.Name = "shogiBoard";
            this.shogiBoard.Size = new System.Drawing.Size(514, 171);
            this.shogiBoard.TabIndex = 11;
            this.shogiBoard.VSync = false;
            this.shogiBoard.MouseEnter += new System.EventHandler(this.shogiBoard_MouseEnter);
            this.shogiBoard.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.shogiBoard_PreviewKeyDown);
            // 
            // boardMenuStrip
            // 
            this.boardMenuStrip.Font = new System.Drawing.Font("Yu Gothic UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.boardMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem10,
            this.toolStripMenuItem11});
            this.boardMenuStrip.Name = "boardMenuStrip";
            this.boardMenuStrip.Size = new System.Drawing.Size(181, 78);
            this.boardMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.boardMenuStrip_Opening);
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.kifCopyMenuItem,
            this.ki2CopyMenuItem,
            this.usiCopyMenuItem});
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            this.toolStripMenuItem10.Size = new System.Drawing.Size(180, 26);
            this.toolStripMenuItem10.Text = "棋譜コピー";
            // 
            // kifCopyMenuItem
            // 
            this.kifCopyMenuItem.Name = "kifCopyMenuItem";
            this.kifCopyMenuItem.Size = new System.Drawing.Size(180, 26);
            this.kifCopyMenuItem.Text = "KIF";
            this.kifCopyMenuItem.Click += new System.EventHandler(this.menuItem_Click);
            // 
            // ki2CopyMenuItem
            // 
            this.ki2CopyMenuItem.Name = "ki2CopyMenuItem";
            this.ki2CopyMenuItem.Size = new System.Drawing.Size(180, 26);
            this.ki2CopyMenuItem.Text = "KI2";
            this.ki2CopyMenuItem.Click += new System.EventHandler(this.menuItem_Click);
            // 
            // usiCopyMenuItem
            // 
            this.usiCopyMenuItem.Name = "usiCopyMenuItem";
            this.usiCopyMenuItem.Size = new System.Drawing.Size(180, 26);
            this.usiCopyMenuItem.Text = "USI";
            this.usiCopyMenuItem.Click += new System.EventHandler(this.menuItem_Click);
            // 
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sfenCopyMenuItem,
            this.bodCopyMenuItem});
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            this.toolStripMenuItem11.Size = new System.Drawing.Size(180, 26);
            this.toolStripMenuItem11.Text = "局面コピー";
            // 
            // sfenCopyMenuItem
            // 
            this.sfenCopyMenuItem.Name = "sfenCopyMenuItem";
            this.sfenCopyMenuItem.Size = new System.Drawing.Size(180, 26);
            this.sfenCopyMenuItem.Text = "SFEN";
            this.sfenCopyMenuItem.Click += new System.EventHandler(this.menuItem_Click);
            // 
            // bodCopyMenuItem
            // 
            this.bodCopyMenuItem.Name = "bodCopyMenuItem";
            this.bodCopyMenuItem.Size = new System.Drawing.Size(180, 26);
            this.bodCopyMenuItem.Text = "BOD";
            this.bodCopyMenuItem.Click += new System.EventHandler(this.menuItem_Click);
            // 
            // movesListView1
            // 
            this.movesListView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.movesListView1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.movesListView1.CurrentColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(228)))), ((int)(((byte)(255)))));
            this.movesListView1.DispThinkInfo = false;
            this.movesListView1.DispTime = false;
            this.movesListView1.Font = new System.Drawing.Font("ＭＳ ゴシック", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.movesListView1.FullRowSelect = true;
            this.movesListView1.HideSelection = false;
            this.movesListView1.Location = new System.Drawing.Point(0, 35);
            this.movesListView1.MoveColumnWidth = 300;
            this.movesListView1.MultiSelect = false;
            this.movesListView1.Name = "movesListView1";
            this.movesListView1.OwnerDraw = true;
            this.movesListView1.Size = new System.Drawing.Size(511, 277);
            this.movesListView1.TabIndex = 13;
            this.movesListView1.UseCompatibleStateImageBehavior = false;
            this.movesListView1.View = System.Windows.Forms.View.Details;
            this.movesListView1.NotationEdit += new System.EventHandler<ShogiLib.NotationEditEventArgs>(this.movesListView1_NotationEdit);
            this.movesListView1.Resize += new System.EventHandler(this.movesListView1_Resize);
            // 
            // controlPanel1
            // 
            this.controlPanel1.Font = new System.Drawing.Font("MS UI Gothic", 9F);
            this.controlPanel1.Location = new System.Drawing.Point(0, 0);
            this.controlPanel1.Name = "controlPanel1";
            this.controlPanel1.Size = new System.Drawing.Size(306, 32);
            this.controlPanel1.TabIndex = 12;
            this.controlPanel1.ControlEvent += new System.EventHandler<ShogiBoard.Controls.ControlPanelEventArgs>(this.controlPanel1_ControlEvent);
            // 
            // refreshButton
            // 
            this.refreshButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.refreshButton.BackColor = System.Drawing.Color.Transparent;
            this.refreshButton.BackgroundImage = global::ShogiExplorer.Properties.Resources.refresh;
            this.refreshButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.refreshButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(201)))), ((int)(((byte)(240)))));
            this.refreshButton.FlatAppearance.BorderSize = 0;
            this.refreshButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.refreshButton.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.refreshButton.Location = new System.Drawing.Point(628, 2);
            this.refreshButton.Name = "refreshButton";
            this.refreshButton.NegaBackgroundImage = global::ShogiExplorer.Properties.Resources.refresh_nega;
            this.refreshButton.Size = new System.Drawing.Size(27, 30);
            this.refreshButton.TabIndex = 4;
            this.refreshButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip1.SetToolTip(this.refreshButton, "更新(F5)");
            this.refreshButton.UseVisualStyleBackColor = false;
            this.refreshButton.Click += new System.EventHandler(this.button_Click);
            // 
            // kifuSaveFileDialog
            // 
            this.kifuSaveFileDialog.Filter = "棋譜ファイル|*.kif;*.kifu;*.ki2;*.ki2u;*.csa|すべてのファイル(*.*)|*.*";
            // 
            // cancelButton
            // 
            this.cancelButton.BackColor = System.Drawing.Color.Transparent;
            this.cancelButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.cancelButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(201)))), ((int)(((byte)(240)))));
            this.cancelButton.FlatAppearance.BorderSize = 0;
            this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cancelButton.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.cancelButton.ForeColor = System.Drawing.Color.Black;
            this.cancelButton.Location = new System.Drawing.Point(230, 1);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(50, 49);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "解除";
            this.cancelButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cancelButton.UseVisualStyleBackColor = false;
            this.cancelButton.Visible = false;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // ListForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.refreshButton);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.statsButton);
            this.Controls.Add(this.sortButton);
            this.Controls.Add(this.controlBox1);
            this.Controls.Add(this.findButton);
            this.Controls.Add(this.statusStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimumSize = new System.Drawing.Size(660, 480);
            this.Name = "ListForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.MyKeyDown += new System.EventHandler<ShogiExplorer.Dialogs.MyKeyEventArgs>(this.ListForm_MyKeyDown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ListForm_FormClosed);
            this.Load += new System.EventHandler(this.ListForm_Load);
            this.Controls.SetChildIndex(this.statusStrip1, 0);
            this.Controls.SetChildIndex(this.findButton, 0);
            this.Controls.SetChildIndex(this.controlBox1, 0);
            this.Controls.SetChildIndex(this.sortButton, 0);
            this.Controls.SetChildIndex(this.statsButton, 0);
            this.Controls.SetChildIndex(this.splitContainer1, 0);
            this.Controls.SetChildIndex(this.refreshButton, 0);
            this.Controls.SetChildIndex(this.cancelButton, 0);
            this.kifuContextMenuStrip.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.sortContextMenuStrip.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.previewSplitter.Panel1.ResumeLayout(false);
            this.previewSplitter.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.previewSplitter)).EndInit();
            this.previewSplitter.ResumeLayout(false);
            this.boardMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Controls.MyButton findButton;
        private Controls.CustomStatusBar statusStrip1;
        private Controls.KifuListView kifuListView;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;
        private System.Windows.Forms.ToolStripStatusLabel pathStatusLabel;
        private System.Windows.Forms.ToolStripProgressBar statusProgressBar;
        private Controls.ControlBox controlBox1;
        private Controls.MyButton sortButton;
        private Controls.MyButton statsButton;
        private Controls.MyContextMenuStrip sortContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem sortNoneToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sortNumberToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sortDateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sortBlackNameToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sortWhiteNameToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sortOpningToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem9;
        private System.Windows.Forms.ToolStripMenuItem ascendingOrderToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem descendingOrderToolStripMenuItem;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer previewSplitter;
        private ShogiBoard.Controls.ShogiBoardControl shogiBoard;
        private Controls.MyControlPanel controlPanel1;
        private Controls.MyMovesListView movesListView1;
        private Controls.MyContextMenuStrip kifuContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem kifuOpenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private Controls.MyButton refreshButton;
        private System.Windows.Forms.ToolTip toolTip1;
        private Controls.MyContextMenuStrip boardMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem10;
        private System.Windows.Forms.ToolStripMenuItem kifCopyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ki2CopyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem usiCopyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem11;
        private System.Windows.Forms.ToolStripMenuItem sfenCopyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bodCopyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem kifuCopyToolStripMenuItem;
        private System.Windows.Forms.SaveFileDialog kifuSaveFileDialog;
        private Controls.MyButton cancelButton;
    }
}
