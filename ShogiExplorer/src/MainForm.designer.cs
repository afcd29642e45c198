using System;

namespace ShogiExplorer
{
    partial class MainForm
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ShogiExplorer.Controls.FolderViewControl folderViewControl;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.SplitContainer horizontalSplitContainer;
        private ShogiExplorer.Controls.TextBoxEx pathTextBox;
        private ShogiExplorer.Controls.ThemeColorButton upButton;
        private ShogiExplorer.Controls.FileViewControl fileViewControl;
        private ShogiExplorer.Controls.KifuListView kifuListView;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;
        private System.Windows.Forms.ToolStripProgressBar statusProgressBar;
        private System.Windows.Forms.ToolStripStatusLabel pathStatusLabel;
        private ShogiExplorer.Controls.MyContextMenuStrip folderContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem exploerToolStripMenuItem;
        private ShogiExplorer.Controls.MyContextMenuStrip fileContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileCmExplorerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem layoutMenuItem;
        private System.Windows.Forms.ToolStripMenuItem layoutLargeIconMenuItem;
        private System.Windows.Forms.ToolStripMenuItem layoutSmallIconMenuItem;
        private System.Windows.Forms.ToolStripMenuItem layoutDetailsMenuItem;
        private ShogiExplorer.Controls.CustomStatusBar statusStrip;
        private ShogiExplorer.Controls.MyButton settingsButton;
        private ShogiExplorer.Controls.MyButton newDBButton;
        private ShogiExplorer.Controls.MyButton openDBButton;
        private ShogiExplorer.Controls.MyButton menuButton;
        private ShogiExplorer.Controls.MyContextMenuStrip mainMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem debugToolStripMenuItem;
        private ShogiExplorer.Controls.MyButton findButton;
        private System.Windows.Forms.ToolStripMenuItem テストダイアログToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem versionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fileCmOpenToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private ShogiExplorer.Controls.ThemeColorButton refreshButton;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private ShogiExplorer.Controls.MyButton favoritButton;
        private System.Windows.Forms.ToolStripMenuItem favoriteDelToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem filecmFavoriteDeleteToolStripMenuItem;
        private ShogiExplorer.Controls.MyContextMenuStrip kifuContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem;
        private System.Windows.Forms.SplitContainer rightSplitContainer;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem treeViewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem previewToolStripMenuItem;
        private ShogiBoard.Controls.ShogiBoardControl ShoigBoard;
        private System.Windows.Forms.SplitContainer previewSplitContainer;
        private ShogiExplorer.Controls.MyMovesListView movesListView1;
        private ShogiExplorer.Controls.MyControlPanel controlPanel1;
        private System.Windows.Forms.ToolStripMenuItem テストフォームToolStripMenuItem;
        private ShogiExplorer.Controls.ControlBox controlBox1;
        private System.Windows.Forms.SplitContainer verticalSplitContainer;
        private System.Windows.Forms.ToolStripMenuItem kifuOpenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
        private ShogiExplorer.Controls.MyButton sortButton;
        private ShogiExplorer.Controls.MyContextMenuStrip sortContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem sortNumberToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sortDateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sortBlackNameToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sortWhiteNameToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sortOpningToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem9;
        private System.Windows.Forms.ToolStripMenuItem ascendingOrderToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem descendingOrderToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sortNoneToolStripMenuItem;
        private ShogiExplorer.Controls.MyButton statsButton;
        private ShogiExplorer.Controls.MyContextMenuStrip boardMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem10;
        private System.Windows.Forms.ToolStripMenuItem kifCopyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ki2CopyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem usiCopyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem11;
        private System.Windows.Forms.ToolStripMenuItem sfenCopyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bodCopyMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem12;
        private System.Windows.Forms.ToolStripMenuItem propertyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem テストリストビューToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem darkToolStripMenuItem;
        private ShogiExplorer.Controls.ThemeComponent themeComp1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem7;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem13;
        private System.Windows.Forms.ToolStripMenuItem 処理中ダイアログToolStripMenuItem;
        private System.Windows.Forms.SaveFileDialog kifuSaveFileDialog;
        private System.Windows.Forms.ToolStripMenuItem kifuCopyToolStripMenuItem;
        private ShogiExplorer.Controls.MyButton cancelButton;
        private System.Windows.Forms.ToolStripMenuItem ファイルシステムベンチToolStripMenuItem;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true。それ以外の場合は false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.verticalSplitContainer = new System.Windows.Forms.SplitContainer();
            this.folderViewControl = new ShogiExplorer.Controls.FolderViewControl(this.components);
            this.folderContextMenuStrip = new ShogiExplorer.Controls.MyContextMenuStrip(this.components);
            this.exploerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.favoriteDelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rightSplitContainer = new System.Windows.Forms.SplitContainer();
            this.horizontalSplitContainer = new System.Windows.Forms.SplitContainer();
            this.favoritButton = new ShogiExplorer.Controls.MyButton();
            this.refreshButton = new ShogiExplorer.Controls.ThemeColorButton();
            this.fileViewControl = new ShogiExplorer.Controls.FileViewControl(this.components);
            this.fileContextMenuStrip = new ShogiExplorer.Controls.MyContextMenuStrip(this.components);
            this.fileCmOpenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileCmExplorerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.layoutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.layoutLargeIconMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.layoutSmallIconMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.layoutDetailsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.filecmFavoriteDeleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
            this.propertyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pathTextBox = new ShogiExplorer.Controls.TextBoxEx(this.components);
            this.upButton = new ShogiExplorer.Controls.ThemeColorButton();
            this.kifuListView = new ShogiExplorer.Controls.KifuListView();
            this.kifuContextMenuStrip = new ShogiExplorer.Controls.MyContextMenuStrip(this.components);
            this.kifuOpenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.kifuCopyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.previewSplitContainer = new System.Windows.Forms.SplitContainer();
            this.ShoigBoard = new ShogiBoard.Controls.ShogiBoardControl();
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
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.settingsButton = new ShogiExplorer.Controls.MyButton();
            this.newDBButton = new ShogiExplorer.Controls.MyButton();
            this.openDBButton = new ShogiExplorer.Controls.MyButton();
            this.menuButton = new ShogiExplorer.Controls.MyButton();
            this.mainMenuStrip = new ShogiExplorer.Controls.MyContextMenuStrip(this.components);
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.treeViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.previewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.debugToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.テストダイアログToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.テストフォームToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.テストリストビューToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.darkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripMenuItem();
            this.処理中ダイアログToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.versionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.findButton = new ShogiExplorer.Controls.MyButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.statusStrip = new ShogiExplorer.Controls.CustomStatusBar();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.pathStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.controlBox1 = new ShogiExplorer.Controls.ControlBox();
            this.sortButton = new ShogiExplorer.Controls.MyButton();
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
            this.statsButton = new ShogiExplorer.Controls.MyButton();
            this.themeComp1 = new ShogiExplorer.Controls.ThemeComponent(this.components);
            this.kifuSaveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.cancelButton = new ShogiExplorer.Controls.MyButton();
            this.ファイルシステムベンチToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.verticalSplitContainer)).BeginInit();
            this.verticalSplitContainer.Panel1.SuspendLayout();
            this.verticalSplitContainer.Panel2.SuspendLayout();
            this.verticalSplitContainer.SuspendLayout();
            this.folderContextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rightSplitContainer)).BeginInit();
            this.rightSplitContainer.Panel1.SuspendLayout();
            this.rightSplitContainer.Panel2.SuspendLayout();
            this.rightSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.horizontalSplitContainer)).BeginInit();
            this.horizontalSplitContainer.Panel1.SuspendLayout();
            this.horizontalSplitContainer.Panel2.SuspendLayout();
            this.horizontalSplitContainer.SuspendLayout();
            this.fileContextMenuStrip.SuspendLayout();
            this.kifuContextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.previewSplitContainer)).BeginInit();
            this.previewSplitContainer.Panel1.SuspendLayout();
            this.previewSplitContainer.Panel2.SuspendLayout();
            this.previewSplitContainer.SuspendLayout();
            this.boardMenuStrip.SuspendLayout();
            this.mainMenuStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.sortContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // verticalSplitContainer
            // 
            this.verticalSplitContainer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(100)))), ((int)(((byte)(172)))));
            this.verticalSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.verticalSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.verticalSplitContainer.Location = new System.Drawing.Point(4, 50);
            this.verticalSplitContainer.Name = "verticalSplitContainer";
            // 
            // verticalSplitContainer.Panel1
            // 
            this.verticalSplitContainer.Panel1.Controls.Add(this.folderViewControl);
            this.verticalSplitContainer.Panel1.Controls.Add(this.panel1);
            // 
            // verticalSplitContainer.Panel2
            // 
            this.verticalSplitContainer.Panel2.Controls.Add(this.rightSplitContainer);
            this.verticalSplitContainer.Size = new System.Drawing.Size(1272, 645);
            this.verticalSplitContainer.SplitterDistance = 223;
            this.verticalSplitContainer.TabIndex = 20;
            // 
            // folderViewControl
            // 
            this.folderViewControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.folderViewControl.BackColor = System.Drawing.SystemColors.Window;
            this.folderViewControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.folderViewControl.ContextMenuStrip = this.folderContextMenuStrip;
            this.folderViewControl.HideSelection = false;
            this.folderViewControl.IsSetCurrent = false;
            this.folderViewControl.ItemHeight = 22;
            this.folderViewControl.Location = new System.Drawing.Point(2, 2);
            this.folderViewControl.Margin = new System.Windows.Forms.Padding(2);
            this.folderViewControl.Name = "folderViewControl";
            this.folderViewControl.ShowRootLines = false;
            this.folderViewControl.Size = new System.Drawing.Size(221, 534);
            this.folderViewControl.TabIndex = 11;
            this.folderViewControl.ExpandEvent += new System.EventHandler<ShogiExplorer.Controls.TreeViewExpandEventArgs>(this.folderViewControl_ExpandEvent);
            this.folderViewControl.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.folderViewControl_AfterSelect);
            // 
            // folderContextMenuStrip
            // 
            this.folderContextMenuStrip.Font = new System.Drawing.Font("Yu Gothic UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.folderContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exploerToolStripMenuItem,
            this.toolStripMenuItem5,
            this.favoriteDelToolStripMenuItem});
            this.folderContextMenuStrip.Name = "folderContextMenuStrip";
            this.folderContextMenuStrip.Size = new System.Drawing.Size(211, 62);
            this.folderContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // exploerToolStripMenuItem
            // 
            this.exploerToolStripMenuItem.Name = "exploerToolStripMenuItem";
            this.exploerToolStripMenuItem.Size = new System.Drawing.Size(210, 26);
            this.exploerToolStripMenuItem.Text = "エクスプローラーで開く";
            this.exploerToolStripMenuItem.Click += new System.EventHandler(this.menuItem_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(207, 6);
            // 
            // favoriteDelToolStripMenuItem
            // 
            this.favoriteDelToolStripMenuItem.Name = "favoriteDelToolStripMenuItem";
            this.favoriteDelToolStripMenuItem.Size = new System.Drawing.Size(210, 26);
            this.favoriteDelToolStripMenuItem.Text = "お気に入りから除外";
            this.favoriteDelToolStripMenuItem.Click += new System.EventHandler(this.menuItem_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Location = new System.Drawing.Point(1, 543);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(220, 100);
            this.panel1.TabIndex = 1;
            // 
            // rightSplitContainer
            // 
            this.rightSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rightSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.rightSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.rightSplitContainer.Name = "rightSplitContainer";
            // 
            // rightSplitContainer.Panel1
            // 
            this.rightSplitContainer.Panel1.Controls.Add(this.horizontalSplitContainer);
            // 
            // rightSplitContainer.Panel2
            // 
            this.rightSplitContainer.Panel2.Controls.Add(this.previewSplitContainer);
            this.rightSplitContainer.Size = new System.Drawing.Size(1045, 645);
            this.rightSplitContainer.SplitterDistance = 731;
            this.rightSplitContainer.TabIndex = 9;
            // 
            // horizontalSplitContainer
            // 
            this.horizontalSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.horizontalSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.horizontalSplitContainer.Name = "horizontalSplitContainer";
            this.horizontalSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // horizontalSplitContainer.Panel1
            // 
            this.horizontalSplitContainer.Panel1.Controls.Add(this.favoritButton);
            this.horizontalSplitContainer.Panel1.Controls.Add(this.refreshButton);
            this.horizontalSplitContainer.Panel1.Controls.Add(this.fileViewControl);
            this.horizontalSplitContainer.Panel1.Controls.Add(this.pathTextBox);
            this.horizontalSplitContainer.Panel1.Controls.Add(this.upButton);
            this.horizontalSplitContainer.Panel1.Resize += new System.EventHandler(this.horizontalSplitContainer_Panel1_Resize);
            // 
            // horizontalSplitContainer.Panel2
            // 
            this.horizontalSplitContainer.Panel2.Controls.Add(this.kifuListView);
            this.horizontalSplitContainer.Panel2.Resize += new System.EventHandler(this.horizontalSplitContainer_Panel2_Resize);
            this.horizontalSplitContainer.Size = new System.Drawing.Size(731, 645);
            this.horizontalSplitContainer.SplitterDistance = 262;
            this.horizontalSplitContainer.TabIndex = 18;
            // 
            // favoritButton
            // 
            this.favoritButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.favoritButton.BackColor = System.Drawing.SystemColors.Window;
            this.favoritButton.BackgroundImage = global::ShogiExplorer.Properties.Resources.star;
            this.favoritButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.favoritButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(249)))), ((int)(((byte)(254)))));
            this.favoritButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.favoritButton.Location = new System.Drawing.Point(685, 5);
            this.favoritButton.Name = "favoritButton";
            this.favoritButton.Size = new System.Drawing.Size(21, 21);
            this.favoritButton.TabIndex = 14;
            this.toolTip1.SetToolTip(this.favoritButton, "お気に入りに追加");
            this.favoritButton.UseVisualStyleBackColor = false;
            this.favoritButton.Click += new System.EventHandler(this.favoritButton_Click);
            // 
            // refreshButton
            // 
            this.refreshButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.refreshButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(133)))), ((int)(((byte)(162)))), ((int)(((byte)(220)))));
            this.refreshButton.BackgroundImage = global::ShogiExplorer.Properties.Resources.refresh;
            this.refreshButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.refreshButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(77)))), ((int)(((byte)(155)))));
            this.refreshButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.refreshButton.Location = new System.Drawing.Point(709, 3);
            this.refreshButton.Name = "refreshButton";
            this.refreshButton.NegaBackgroundImage = global::ShogiExplorer.Properties.Resources.refresh_nega;
            this.refreshButton.Size = new System.Drawing.Size(25, 25);
            this.refreshButton.TabIndex = 15;
            this.toolTip1.SetToolTip(this.refreshButton, "更新\r\n");
            this.refreshButton.UseVisualStyleBackColor = false;
            this.refreshButton.Click += new System.EventHandler(this.button_Click);
            // 
            // fileViewControl
            // 
            this.fileViewControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fileViewControl.ContextMenuStrip = this.fileContextMenuStrip;
            this.fileViewControl.CountWidth = 60;
            this.fileViewControl.CursorColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.fileViewControl.DateWidth = 120;
            this.fileViewControl.DescriptionWidth = 60;
            this.fileViewControl.FileNameWidth = 350;
            this.fileViewControl.FullRowSelect = true;
            this.fileViewControl.HideSelection = false;
            this.fileViewControl.Location = new System.Drawing.Point(0, 30);
            this.fileViewControl.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.fileViewControl.MultiSelect = false;
            this.fileViewControl.Name = "fileViewControl";
            this.fileViewControl.OwnerDraw = true;
            this.fileViewControl.Pattern = "*.zip;*.kdb";
            this.fileViewControl.Size = new System.Drawing.Size(731, 230);
            this.fileViewControl.SizeWidth = 80;
            this.fileViewControl.TabIndex = 16;
            this.fileViewControl.UseCompatibleStateImageBehavior = false;
            this.fileViewControl.View = System.Windows.Forms.View.Details;
            this.fileViewControl.DragDropEvnet += new System.EventHandler<ShogiExplorer.Controls.FileViewDragDropEventArgs>(this.fileViewControl_DragDropEvnet);
            this.fileViewControl.ItemActivate += new System.EventHandler(this.fileViewControl_ItemActivate);
            this.fileViewControl.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.fileViewControl_ItemSelectionChanged);
            // 
            // fileContextMenuStrip
            // 
            this.fileContextMenuStrip.Font = new System.Drawing.Font("Yu Gothic UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.fileContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileCmOpenToolStripMenuItem,
            this.fileCmExplorerToolStripMenuItem,
            this.toolStripMenuItem4,
            this.layoutMenuItem,
            this.toolStripMenuItem6,
            this.filecmFavoriteDeleteToolStripMenuItem,
            this.toolStripMenuItem12,
            this.propertyToolStripMenuItem});
            this.fileContextMenuStrip.Name = "fileContextMenuStrip";
            this.fileContextMenuStrip.Size = new System.Drawing.Size(216, 152);
            this.fileContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // fileCmOpenToolStripMenuItem
            // 
            this.fileCmOpenToolStripMenuItem.Name = "fileCmOpenToolStripMenuItem";
            this.fileCmOpenToolStripMenuItem.Size = new System.Drawing.Size(215, 26);
            this.fileCmOpenToolStripMenuItem.Text = "別Windowで開く(&O)";
            this.fileCmOpenToolStripMenuItem.Click += new System.EventHandler(this.menuItem_Click);
            // 
            // fileCmExplorerToolStripMenuItem
            // 
            this.fileCmExplorerToolStripMenuItem.Name = "fileCmExplorerToolStripMenuItem";
            this.fileCmExplorerToolStripMenuItem.Size = new System.Drawing.Size(215, 26);
            this.fileCmExplorerToolStripMenuItem.Text = "エクスプローラーで開く";
            this.fileCmExplorerToolStripMenuItem.Click += new System.EventHandler(this.menuItem_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(212, 6);
            // 
            // layoutMenuItem
            // 
            this.layoutMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.layoutLargeIconMenuItem,
            this.layoutSmallIconMenuItem,
            this.layoutDetailsMenuItem});
            this.layoutMenuItem.Name = "layoutMenuItem";
            this.layoutMenuItem.Size = new System.Drawing.Size(215, 26);
            this.layoutMenuItem.Text = "レイアウト";
            this.layoutMenuItem.DropDownOpened += new System.EventHandler(this.layoutMenuItem_DropDownOpened);
            // 
            // layoutLargeIconMenuItem
            // 
            this.layoutLargeIconMenuItem.Name = "layoutLargeIconMenuItem";
            this.layoutLargeIconMenuItem.Size = new System.Drawing.Size(167, 26);
            this.layoutLargeIconMenuItem.Text = "大きいアイコン";
            this.layoutLargeIconMenuItem.Click += new System.EventHandler(this.largeIconMenuItem_Click);
            // 
            // layoutSmallIconMenuItem
            // 
            this.layoutSmallIconMenuItem.Name = "layoutSmallIconMenuItem";
            this.layoutSmallIconMenuItem.Size = new System.Drawing.Size(167, 26);
            this.layoutSmallIconMenuItem.Text = "小さいアイコン";
            this.layoutSmallIconMenuItem.Click += new System.EventHandler(this.largeIconMenuItem_Click);
            // 
            // layoutDetailsMenuItem
            // 
            this.layoutDetailsMenuItem.Name = "layoutDetailsMenuItem";
            this.layoutDetailsMenuItem.Size = new System.Drawing.Size(167, 26);
            this.layoutDetailsMenuItem.Text = "詳細";
            this.layoutDetailsMenuItem.Click += new System.EventHandler(this.largeIconMenuItem_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(212, 6);
            // 
            // filecmFavoriteDeleteToolStripMenuItem
            // 
            this.filecmFavoriteDeleteToolStripMenuItem.Name = "filecmFavoriteDeleteToolStripMenuItem";
            this.filecmFavoriteDeleteToolStripMenuItem.Size = new System.Drawing.Size(215, 26);
            this.filecmFavoriteDeleteToolStripMenuItem.Text = "お気に入りから除外";
            this.filecmFavoriteDeleteToolStripMenuItem.Click += new System.EventHandler(this.menuItem_Click);
            // 
            // toolStripMenuItem12
            // 
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            this.toolStripMenuItem12.Size = new System.Drawing.Size(212, 6);
            // 
            // propertyToolStripMenuItem
            // 
            this.propertyToolStripMenuItem.Name = "propertyToolStripMenuItem";
            this.propertyToolStripMenuItem.Size = new System.Drawing.Size(215, 26);
            this.propertyToolStripMenuItem.Text = "概要";
            this.propertyToolStripMenuItem.Click += new System.EventHandler(this.menuItem_Click);
            // 
            // pathTextBox
            // 
            this.pathTextBox.AllowDrop = true;
            this.pathTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pathTextBox.AutoSize = false;
            this.pathTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.pathTextBox.LeftPadding = 5;
            this.pathTextBox.Location = new System.Drawing.Point(35, 3);
            this.pathTextBox.Multiline = true;
            this.pathTextBox.Name = "pathTextBox";
            this.pathTextBox.Size = new System.Drawing.Size(681, 25);
            this.pathTextBox.TabIndex = 13;
            this.pathTextBox.DragDrop += new System.Windows.Forms.DragEventHandler(this.pathTextBox_DragDrop);
            this.pathTextBox.DragEnter += new System.Windows.Forms.DragEventHandler(this.pathTextBox_DragEnter);
            this.pathTextBox.Enter += new System.EventHandler(this.pathTextBox_Enter);
            this.pathTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.pathTextBox_KeyDown);
            this.pathTextBox.Leave += new System.EventHandler(this.pathTextBox_Leave);
            // 
            // upButton
            // 
            this.upButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(133)))), ((int)(((byte)(162)))), ((int)(((byte)(220)))));
            this.upButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(77)))), ((int)(((byte)(155)))));
            this.upButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.upButton.ForeColor = System.Drawing.Color.Black;
            this.upButton.Location = new System.Drawing.Point(3, 3);
            this.upButton.Name = "upButton";
            this.upButton.Size = new System.Drawing.Size(25, 25);
            this.upButton.TabIndex = 12;
            this.upButton.Text = "↑";
            this.upButton.UseVisualStyleBackColor = false;
            this.upButton.Click += new System.EventHandler(this.upButton_Click);
            // 
            // kifuListView
            // 
            this.kifuListView.AllowDrop = true;
            this.kifuListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kifuListView.BackColor = System.Drawing.SystemColors.Window;
            this.kifuListView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.kifuListView.ContextMenuStrip = this.kifuContextMenuStrip;
            this.kifuListView.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.kifuListView.ForeColor = System.Drawing.SystemColors.WindowText;
            this.kifuListView.Location = new System.Drawing.Point(0, 2);
            this.kifuListView.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.kifuListView.Name = "kifuListView";
            this.kifuListView.Size = new System.Drawing.Size(731, 376);
            this.kifuListView.SplitterPosition.AddRange(new int[] {
            0});
            this.kifuListView.TabIndex = 17;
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
            // previewSplitContainer
            // 
            this.previewSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.previewSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.previewSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.previewSplitContainer.Name = "previewSplitContainer";
            this.previewSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // previewSplitContainer.Panel1
            // 
            this.previewSplitContainer.Panel1.Controls.Add(this.ShoigBoard);
            // 
            // previewSplitContainer.Panel2
            // 
            this.previewSplitContainer.Panel2.Controls.Add(this.movesListView1);
            this.previewSplitContainer.Panel2.Controls.Add(this.controlPanel1);
            this.previewSplitContainer.Panel2.Resize += new System.EventHandler(this.previewSplitContainer_Panel2_Resize);
            this.previewSplitContainer.Size = new System.Drawing.Size(310, 645);
            this.previewSplitContainer.SplitterDistance = 261;
            this.previewSplitContainer.TabIndex = 1;
            // 
            // ShoigBoard
            // 
            this.ShoigBoard.ArrowAdapter = null;
            this.ShoigBoard.BackColor = System.Drawing.SystemColors.Control;
            this.ShoigBoard.BoardMode = ShogiBoard.Controls.ShogiBoardMode.Play;
            this.ShoigBoard.ContextMenuStrip = this.boardMenuStrip;
            this.ShoigBoard.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ShoigBoard.Location = new System.Drawing.Point(0, 0);
            this.ShoigBoard.Name = "ShoigBoard";
            this.ShoigBoard.Size = new System.Drawing.Size(310, 261);
            this.ShoigBoard.TabIndex = 19;
            this.ShoigBoard.VSync = false;
            this.ShoigBoard.MouseEnter += new System.EventHandler(this.ShoigBoard_MouseEnter);
            this.ShoigBoard.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.ShoigBoard_PreviewKeyDown);
            // 
            // boardMenuStrip
            // 
            this.boardMenuStrip.Font = new System.Drawing.Font("Yu Gothic UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.boardMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem10,
            this.toolStripMenuItem11});
            this.boardMenuStrip.Name = "boardMenuStrip";
            this.boardMenuStrip.Size = new System.Drawing.Size(145, 56);
            this.boardMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.boardMenuStrip_Opening);
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.kifCopyMenuItem,
            this.ki2CopyMenuItem,
            this.usiCopyMenuItem});
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            this.toolStripMenuItem10.Size = new System.Drawing.Size(144, 26);
            this.toolStripMenuItem10.Text = "棋譜コピー";
            // 
            // kifCopyMenuItem
            // 
            this.kifCopyMenuItem.Name = "kifCopyMenuItem";
            this.kifCopyMenuItem.Size = new System.Drawing.Size(104, 26);
            this.kifCopyMenuItem.Text = "KIF";
            this.kifCopyMenuItem.Click += new System.EventHandler(this.menuItem_Click);
            // 
            // ki2CopyMenuItem
            // 
            this.ki2CopyMenuItem.Name = "ki2CopyMenuItem";
            this.ki2CopyMenuItem.Size = new System.Drawing.Size(104, 26);
            this.ki2CopyMenuItem.Text = "KI2";
            this.ki2CopyMenuItem.Click += new System.EventHandler(this.menuItem_Click);
            // 
            // usiCopyMenuItem
            // 
            this.usiCopyMenuItem.Name = "usiCopyMenuItem";
            this.usiCopyMenuItem.Size = new System.Drawing.Size(104, 26);
            this.usiCopyMenuItem.Text = "USI";
            this.usiCopyMenuItem.Click += new System.EventHandler(this.menuItem_Click);
            // 
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sfenCopyMenuItem,
            this.bodCopyMenuItem});
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            this.toolStripMenuItem11.Size = new System.Drawing.Size(144, 26);
            this.toolStripMenuItem11.Text = "局面コピー";
            // 
            // sfenCopyMenuItem
            // 
            this.sfenCopyMenuItem.Name = "sfenCopyMenuItem";
            this.sfenCopyMenuItem.Size = new System.Drawing.Size(117, 26);
            this.sfenCopyMenuItem.Text = "SFEN";
            this.sfenCopyMenuItem.Click += new System.EventHandler(this.menuItem_Click);
            // 
            // bodCopyMenuItem
            // 
            this.bodCopyMenuItem.Name = "bodCopyMenuItem";
            this.bodCopyMenuItem.Size = new System.Drawing.Size(117, 26);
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
            this.movesListView1.Size = new System.Drawing.Size(311, 342);
            this.movesListView1.TabIndex = 22;
            this.movesListView1.UseCompatibleStateImageBehavior = false;
            this.movesListView1.View = System.Windows.Forms.View.Details;
            this.movesListView1.NotationEdit += new System.EventHandler<ShogiLib.NotationEditEventArgs>(this.movesListView1_NotationEdit);
            this.movesListView1.Resize += new System.EventHandler(this.movesListView1_Resize);
            // 
            // controlPanel1
            // 
            this.controlPanel1.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.controlPanel1.Location = new System.Drawing.Point(0, 0);
            this.controlPanel1.Margin = new System.Windows.Forms.Padding(4);
            this.controlPanel1.Name = "controlPanel1";
            this.controlPanel1.Size = new System.Drawing.Size(306, 34);
            this.controlPanel1.TabIndex = 21;
            this.controlPanel1.ControlEvent += new System.EventHandler<ShogiBoard.Controls.ControlPanelEventArgs>(this.controlPanel1_ControlEvent);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "DBファイル(*.kdb)|*.kdb|ZIPファイル(*.zip)|*.zip";
            // 
            // settingsButton
            // 
            this.settingsButton.BackColor = System.Drawing.Color.Transparent;
            this.settingsButton.BackgroundImage = global::ShogiExplorer.Properties.Resources.settings;
            this.settingsButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.settingsButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(201)))), ((int)(((byte)(240)))));
            this.settingsButton.FlatAppearance.BorderSize = 0;
            this.settingsButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.settingsButton.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.settingsButton.ForeColor = System.Drawing.Color.Black;
            this.settingsButton.Location = new System.Drawing.Point(419, 1);
            this.settingsButton.Name = "settingsButton";
            this.settingsButton.NegaBackgroundImage = global::ShogiExplorer.Properties.Resources.settings_nega;
            this.settingsButton.Size = new System.Drawing.Size(50, 50);
            this.settingsButton.TabIndex = 6;
            this.settingsButton.Text = "設定";
            this.settingsButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.settingsButton.UseVisualStyleBackColor = false;
            this.settingsButton.Click += new System.EventHandler(this.optionMenuItem_Click);
            // 
            // newDBButton
            // 
            this.newDBButton.BackColor = System.Drawing.Color.Transparent;
            this.newDBButton.BackgroundImage = global::ShogiExplorer.Properties.Resources.note;
            this.newDBButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.newDBButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(201)))), ((int)(((byte)(240)))));
            this.newDBButton.FlatAppearance.BorderSize = 0;
            this.newDBButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.newDBButton.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.newDBButton.ForeColor = System.Drawing.Color.Black;
            this.newDBButton.Location = new System.Drawing.Point(112, 1);
            this.newDBButton.Name = "newDBButton";
            this.newDBButton.NegaBackgroundImage = global::ShogiExplorer.Properties.Resources.note_nega;
            this.newDBButton.Size = new System.Drawing.Size(63, 50);
            this.newDBButton.TabIndex = 1;
            this.newDBButton.Text = "新規作成";
            this.newDBButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.newDBButton.UseVisualStyleBackColor = false;
            this.newDBButton.Click += new System.EventHandler(this.button_Click);
            // 
            // openDBButton
            // 
            this.openDBButton.BackColor = System.Drawing.Color.Transparent;
            this.openDBButton.BackgroundImage = global::ShogiExplorer.Properties.Resources.open;
            this.openDBButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.openDBButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(201)))), ((int)(((byte)(240)))));
            this.openDBButton.FlatAppearance.BorderSize = 0;
            this.openDBButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.openDBButton.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.openDBButton.ForeColor = System.Drawing.Color.Black;
            this.openDBButton.Location = new System.Drawing.Point(181, 1);
            this.openDBButton.Name = "openDBButton";
            this.openDBButton.NegaBackgroundImage = global::ShogiExplorer.Properties.Resources.open_nega;
            this.openDBButton.Size = new System.Drawing.Size(50, 50);
            this.openDBButton.TabIndex = 2;
            this.openDBButton.Text = "開く";
            this.openDBButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.openDBButton.UseVisualStyleBackColor = false;
            this.openDBButton.Click += new System.EventHandler(this.button_Click);
            // 
            // menuButton
            // 
            this.menuButton.BackColor = System.Drawing.Color.Transparent;
            this.menuButton.BackgroundImage = global::ShogiExplorer.Properties.Resources.menu;
            this.menuButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.menuButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(201)))), ((int)(((byte)(240)))));
            this.menuButton.FlatAppearance.BorderSize = 0;
            this.menuButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.menuButton.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.menuButton.ForeColor = System.Drawing.Color.Black;
            this.menuButton.Location = new System.Drawing.Point(58, 1);
            this.menuButton.Name = "menuButton";
            this.menuButton.NegaBackgroundImage = global::ShogiExplorer.Properties.Resources.menu_nega;
            this.menuButton.Size = new System.Drawing.Size(54, 50);
            this.menuButton.TabIndex = 0;
            this.menuButton.Text = "メニュー";
            this.menuButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.menuButton.UseVisualStyleBackColor = false;
            this.menuButton.Click += new System.EventHandler(this.menuButton_Click);
            // 
            // mainMenuStrip
            // 
            this.mainMenuStrip.Font = new System.Drawing.Font("Yu Gothic UI", 12F);
            this.mainMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.openToolStripMenuItem,
            this.toolStripMenuItem2,
            this.viewToolStripMenuItem,
            this.toolStripMenuItem3,
            this.debugToolStripMenuItem,
            this.settingsToolStripMenuItem,
            this.versionToolStripMenuItem,
            this.toolStripMenuItem1,
            this.exitToolStripMenuItem});
            this.mainMenuStrip.Name = "contextMenuStrip1";
            this.mainMenuStrip.Size = new System.Drawing.Size(250, 226);
            this.mainMenuStrip.Opened += new System.EventHandler(this.mainMenuStrip_Opened);
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(249, 26);
            this.newToolStripMenuItem.Text = "データベースの新規作成(&N)";
            this.newToolStripMenuItem.Click += new System.EventHandler(this.menuItem_Click);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(249, 26);
            this.openToolStripMenuItem.Text = "データベースを開く(&O)";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.menuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(246, 6);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.treeViewToolStripMenuItem,
            this.previewToolStripMenuItem});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(249, 26);
            this.viewToolStripMenuItem.Text = "表示(&V)";
            this.viewToolStripMenuItem.DropDownOpened += new System.EventHandler(this.viewToolStripMenuItem_DropDownOpened);
            // 
            // treeViewToolStripMenuItem
            // 
            this.treeViewToolStripMenuItem.Name = "treeViewToolStripMenuItem";
            this.treeViewToolStripMenuItem.Size = new System.Drawing.Size(185, 26);
            this.treeViewToolStripMenuItem.Text = "ツリービュー(&T)";
            this.treeViewToolStripMenuItem.Click += new System.EventHandler(this.treeViewToolStripMenuItem_Click);
            // 
            // previewToolStripMenuItem
            // 
            this.previewToolStripMenuItem.Name = "previewToolStripMenuItem";
            this.previewToolStripMenuItem.Size = new System.Drawing.Size(185, 26);
            this.previewToolStripMenuItem.Text = "棋譜プレビュー(&P)";
            this.previewToolStripMenuItem.Click += new System.EventHandler(this.previewToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(246, 6);
            // 
            // debugToolStripMenuItem
            // 
            this.debugToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.テストダイアログToolStripMenuItem,
            this.テストフォームToolStripMenuItem,
            this.テストリストビューToolStripMenuItem,
            this.darkToolStripMenuItem,
            this.toolStripMenuItem7,
            this.ファイルシステムベンチToolStripMenuItem});
            this.debugToolStripMenuItem.Name = "debugToolStripMenuItem";
            this.debugToolStripMenuItem.Size = new System.Drawing.Size(249, 26);
            this.debugToolStripMenuItem.Text = "デバッグ(&D)";
            this.debugToolStripMenuItem.Visible = false;
            // 
            // テストダイアログToolStripMenuItem
            // 
            this.テストダイアログToolStripMenuItem.Name = "テストダイアログToolStripMenuItem";
            this.テストダイアログToolStripMenuItem.Size = new System.Drawing.Size(221, 26);
            this.テストダイアログToolStripMenuItem.Text = "テストダイアログ";
            this.テストダイアログToolStripMenuItem.Click += new System.EventHandler(this.debugDialogTestToolStripMenuIte_Click);
            // 
            // テストフォームToolStripMenuItem
            // 
            this.テストフォームToolStripMenuItem.Name = "テストフォームToolStripMenuItem";
            this.テストフォームToolStripMenuItem.Size = new System.Drawing.Size(221, 26);
            this.テストフォームToolStripMenuItem.Text = "テストフォーム";
            this.テストフォームToolStripMenuItem.Click += new System.EventHandler(this.テストフォームToolStripMenuItem_Click);
            // 
            // テストリストビューToolStripMenuItem
            // 
            this.テストリストビューToolStripMenuItem.Name = "テストリストビューToolStripMenuItem";
            this.テストリストビューToolStripMenuItem.Size = new System.Drawing.Size(221, 26);
            this.テストリストビューToolStripMenuItem.Text = "テストリストビュー";
            this.テストリストビューToolStripMenuItem.Click += new System.EventHandler(this.テストリストビューToolStripMenuItem_Click);
            // 
            // darkToolStripMenuItem
            // 
            this.darkToolStripMenuItem.Name = "darkToolStripMenuItem";
            this.darkToolStripMenuItem.Size = new System.Drawing.Size(221, 26);
            this.darkToolStripMenuItem.Text = "Dark";
            this.darkToolStripMenuItem.Click += new System.EventHandler(this.darkToolStripMenuItem_Click);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem13,
            this.処理中ダイアログToolStripMenuItem});
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(221, 26);
            this.toolStripMenuItem7.Text = "メッセージボックステスト";
            // 
            // toolStripMenuItem13
            // 
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            this.toolStripMenuItem13.Size = new System.Drawing.Size(189, 26);
            this.toolStripMenuItem13.Text = "エラーダイアログ";
            this.toolStripMenuItem13.Click += new System.EventHandler(this.toolStripMenuItem13_Click);
            // 
            // 処理中ダイアログToolStripMenuItem
            // 
            this.処理中ダイアログToolStripMenuItem.Name = "処理中ダイアログToolStripMenuItem";
            this.処理中ダイアログToolStripMenuItem.Size = new System.Drawing.Size(189, 26);
            this.処理中ダイアログToolStripMenuItem.Text = "処理中ダイアログ";
            this.処理中ダイアログToolStripMenuItem.Click += new System.EventHandler(this.処理中ダイアログToolStripMenuItem_Click);
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(249, 26);
            this.settingsToolStripMenuItem.Text = "設定(&S)";
            this.settingsToolStripMenuItem.Click += new System.EventHandler(this.optionMenuItem_Click);
            // 
            // versionToolStripMenuItem
            // 
            this.versionToolStripMenuItem.Name = "versionToolStripMenuItem";
            this.versionToolStripMenuItem.Size = new System.Drawing.Size(249, 26);
            this.versionToolStripMenuItem.Text = "バージョン情報(&V)";
            this.versionToolStripMenuItem.Click += new System.EventHandler(this.versionMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(246, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(249, 26);
            this.exitToolStripMenuItem.Text = "終了(&X)";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.menuItem_Click);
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
            this.findButton.Location = new System.Drawing.Point(237, 1);
            this.findButton.Name = "findButton";
            this.findButton.NegaBackgroundImage = global::ShogiExplorer.Properties.Resources.find_nega;
            this.findButton.Size = new System.Drawing.Size(50, 50);
            this.findButton.TabIndex = 3;
            this.findButton.Text = "検索";
            this.findButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.findButton.UseVisualStyleBackColor = false;
            this.findButton.Click += new System.EventHandler(this.button_Click);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.Filter = "DBファイル(*.kdb)|*.kdb";
            // 
            // statusStrip
            // 
            this.statusStrip.AutoSize = false;
            this.statusStrip.BackColor = System.Drawing.Color.Transparent;
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel,
            this.pathStatusLabel,
            this.statusProgressBar});
            this.statusStrip.Location = new System.Drawing.Point(4, 695);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(1272, 24);
            this.statusStrip.TabIndex = 30;
            this.statusStrip.Text = "pathLabel";
            // 
            // statusLabel
            // 
            this.statusLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(77)))), ((int)(((byte)(155)))));
            this.statusLabel.ForeColor = System.Drawing.Color.White;
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(66, 19);
            this.statusLabel.Text = "statusLabel";
            // 
            // pathStatusLabel
            // 
            this.pathStatusLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(77)))), ((int)(((byte)(155)))));
            this.pathStatusLabel.ForeColor = System.Drawing.Color.White;
            this.pathStatusLabel.Name = "pathStatusLabel";
            this.pathStatusLabel.Size = new System.Drawing.Size(59, 19);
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
            this.controlBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.controlBox1.BackColor = System.Drawing.Color.Transparent;
            this.controlBox1.Font = new System.Drawing.Font("Marlett", 12F);
            this.controlBox1.ForeColor = System.Drawing.Color.Gray;
            this.controlBox1.Location = new System.Drawing.Point(1170, 6);
            this.controlBox1.Name = "controlBox1";
            this.controlBox1.Size = new System.Drawing.Size(106, 26);
            this.controlBox1.TabIndex = 12;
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
            this.sortButton.Location = new System.Drawing.Point(349, 1);
            this.sortButton.Name = "sortButton";
            this.sortButton.NegaBackgroundImage = global::ShogiExplorer.Properties.Resources.sort_nega;
            this.sortButton.Size = new System.Drawing.Size(60, 50);
            this.sortButton.TabIndex = 5;
            this.sortButton.Text = "並べ替え";
            this.sortButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.sortButton.UseVisualStyleBackColor = false;
            this.sortButton.Click += new System.EventHandler(this.sortButton_Click);
            // 
            // sortContextMenuStrip
            // 
            this.sortContextMenuStrip.Font = new System.Drawing.Font("Yu Gothic UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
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
            this.sortContextMenuStrip.Opened += new System.EventHandler(this.sortMenuItem_Opened);
            // 
            // sortNoneToolStripMenuItem
            // 
            this.sortNoneToolStripMenuItem.Name = "sortNoneToolStripMenuItem";
            this.sortNoneToolStripMenuItem.Size = new System.Drawing.Size(137, 26);
            this.sortNoneToolStripMenuItem.Text = "無し";
            this.sortNoneToolStripMenuItem.Click += new System.EventHandler(this.sortToolStripMenuItem_Click);
            // 
            // sortNumberToolStripMenuItem
            // 
            this.sortNumberToolStripMenuItem.Name = "sortNumberToolStripMenuItem";
            this.sortNumberToolStripMenuItem.Size = new System.Drawing.Size(137, 26);
            this.sortNumberToolStripMenuItem.Text = "番号(&N)";
            this.sortNumberToolStripMenuItem.Click += new System.EventHandler(this.sortToolStripMenuItem_Click);
            // 
            // sortDateToolStripMenuItem
            // 
            this.sortDateToolStripMenuItem.Name = "sortDateToolStripMenuItem";
            this.sortDateToolStripMenuItem.Size = new System.Drawing.Size(137, 26);
            this.sortDateToolStripMenuItem.Text = "日付(&D)";
            this.sortDateToolStripMenuItem.Click += new System.EventHandler(this.sortToolStripMenuItem_Click);
            // 
            // sortBlackNameToolStripMenuItem
            // 
            this.sortBlackNameToolStripMenuItem.Name = "sortBlackNameToolStripMenuItem";
            this.sortBlackNameToolStripMenuItem.Size = new System.Drawing.Size(137, 26);
            this.sortBlackNameToolStripMenuItem.Text = "先手(&B)";
            this.sortBlackNameToolStripMenuItem.Click += new System.EventHandler(this.sortToolStripMenuItem_Click);
            // 
            // sortWhiteNameToolStripMenuItem
            // 
            this.sortWhiteNameToolStripMenuItem.Name = "sortWhiteNameToolStripMenuItem";
            this.sortWhiteNameToolStripMenuItem.Size = new System.Drawing.Size(137, 26);
            this.sortWhiteNameToolStripMenuItem.Text = "後手(&W)";
            this.sortWhiteNameToolStripMenuItem.Click += new System.EventHandler(this.sortToolStripMenuItem_Click);
            // 
            // sortOpningToolStripMenuItem
            // 
            this.sortOpningToolStripMenuItem.Name = "sortOpningToolStripMenuItem";
            this.sortOpningToolStripMenuItem.Size = new System.Drawing.Size(137, 26);
            this.sortOpningToolStripMenuItem.Text = "戦型(&S)";
            this.sortOpningToolStripMenuItem.Click += new System.EventHandler(this.sortToolStripMenuItem_Click);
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
            this.statsButton.Location = new System.Drawing.Point(293, 1);
            this.statsButton.Name = "statsButton";
            this.statsButton.NegaBackgroundImage = global::ShogiExplorer.Properties.Resources.stats_nega;
            this.statsButton.Size = new System.Drawing.Size(50, 50);
            this.statsButton.TabIndex = 4;
            this.statsButton.Text = "統計";
            this.statsButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.statsButton.UseVisualStyleBackColor = false;
            this.statsButton.Click += new System.EventHandler(this.button_Click);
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
            this.cancelButton.Location = new System.Drawing.Point(477, 1);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(50, 49);
            this.cancelButton.TabIndex = 7;
            this.cancelButton.Text = "解除";
            this.cancelButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cancelButton.UseVisualStyleBackColor = false;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // ファイルシステムベンチToolStripMenuItem
            // 
            this.ファイルシステムベンチToolStripMenuItem.Name = "ファイルシステムベンチToolStripMenuItem";
            this.ファイルシステムベンチToolStripMenuItem.Size = new System.Drawing.Size(221, 26);
            this.ファイルシステムベンチToolStripMenuItem.Text = "ファイルシステムベンチ";
            this.ファイルシステムベンチToolStripMenuItem.Click += new System.EventHandler(this.ファイルシステムベンチToolStripMenuItem_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1280, 720);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.controlBox1);
            this.Controls.Add(this.verticalSplitContainer);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.settingsButton);
            this.Controls.Add(this.menuButton);
            this.Controls.Add(this.newDBButton);
            this.Controls.Add(this.openDBButton);
            this.Controls.Add(this.findButton);
            this.Controls.Add(this.statsButton);
            this.Controls.Add(this.sortButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimumSize = new System.Drawing.Size(640, 480);
            this.Name = "MainForm";
            this.Text = "";
            this.ThemeComponent = this.themeComp1;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.FontChanged += new System.EventHandler(this.MainForm_FontChanged);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
            this.Move += new System.EventHandler(this.MainForm_Move);
            this.Resize += new System.EventHandler(this.MainForm_Resize);
            this.Controls.SetChildIndex(this.sortButton, 0);
            this.Controls.SetChildIndex(this.statsButton, 0);
            this.Controls.SetChildIndex(this.findButton, 0);
            this.Controls.SetChildIndex(this.openDBButton, 0);
            this.Controls.SetChildIndex(this.newDBButton, 0);
            this.Controls.SetChildIndex(this.menuButton, 0);
            this.Controls.SetChildIndex(this.settingsButton, 0);
            this.Controls.SetChildIndex(this.statusStrip, 0);
            this.Controls.SetChildIndex(this.verticalSplitContainer, 0);
            this.Controls.SetChildIndex(this.controlBox1, 0);
            this.Controls.SetChildIndex(this.cancelButton, 0);
            this.verticalSplitContainer.Panel1.ResumeLayout(false);
            this.verticalSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.verticalSplitContainer)).EndInit();
            this.verticalSplitContainer.ResumeLayout(false);
            this.folderContextMenuStrip.ResumeLayout(false);
            this.rightSplitContainer.Panel1.ResumeLayout(false);
            this.rightSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.rightSplitContainer)).EndInit();
            this.rightSplitContainer.ResumeLayout(false);
            this.horizontalSplitContainer.Panel1.ResumeLayout(false);
            this.horizontalSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.horizontalSplitContainer)).EndInit();
            this.horizontalSplitContainer.ResumeLayout(false);
            this.fileContextMenuStrip.ResumeLayout(false);
            this.kifuContextMenuStrip.ResumeLayout(false);
            this.previewSplitContainer.Panel1.ResumeLayout(false);
            this.previewSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.previewSplitContainer)).EndInit();
            this.previewSplitContainer.ResumeLayout(false);
            this.boardMenuStrip.ResumeLayout(false);
            this.mainMenuStrip.ResumeLayout(false);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.sortContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
