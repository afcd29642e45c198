namespace ShogiExplorer.Dialogs
{
    partial class StatsDialog
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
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
            System.Windows.Forms.ListViewGroup listViewGroup1 = new System.Windows.Forms.ListViewGroup("グループ１", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup2 = new System.Windows.Forms.ListViewGroup("グループ２", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("1");
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("2");
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new string[] {
            "",
            "先手"}, -1);
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem(new string[] {
            "",
            "後手"}, -1);
            System.Windows.Forms.ListViewGroup listViewGroup3 = new System.Windows.Forms.ListViewGroup("ALL", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup4 = new System.Windows.Forms.ListViewGroup("#タグ", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup5 = new System.Windows.Forms.ListViewGroup("2001年度", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup6 = new System.Windows.Forms.ListViewGroup("戦型(2001)", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem(new string[] {
            "",
            "100"}, -1);
            System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem("先手");
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem("後手");
            System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem(new string[] {
            "",
            "１００"}, -1);
            System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem("四間飛車");
            System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem("先手");
            System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem("後手");
            System.Windows.Forms.ListViewItem listViewItem12 = new System.Windows.Forms.ListViewItem("先手");
            System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem("後手");
            System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem("三間飛車");
            System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem("先手");
            System.Windows.Forms.ListViewItem listViewItem16 = new System.Windows.Forms.ListViewItem("後手");
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.listView1 = new ShogiExplorer.Controls.StatsListViewBase();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.openingCheckBox = new System.Windows.Forms.CheckBox();
            this.termComboBox = new System.Windows.Forms.ComboBox();
            this.playersComboBox = new System.Windows.Forms.ComboBox();
            this.playerDetailsListView = new ShogiExplorer.Controls.StatsListViewBase();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.tagsListView = new ShogiExplorer.Controls.StatsListViewBase();
            this.closeButton = new ShogiExplorer.Controls.StyledButton();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Location = new System.Drawing.Point(2, 36);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(800, 362);
            this.tabControl1.TabIndex = 1;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.listView1);
            this.tabPage1.Location = new System.Drawing.Point(4, 27);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(792, 331);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "プレイヤー";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // listView1
            // 
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.FullRowSelect = true;
            listViewGroup1.Header = "グループ１";
            listViewGroup1.Name = "listViewGroup1";
            listViewGroup2.Header = "グループ２";
            listViewGroup2.Name = "listViewGroup2";
            this.listView1.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            listViewGroup1,
            listViewGroup2});
            this.listView1.HideSelection = false;
            listViewItem1.Group = listViewGroup1;
            listViewItem1.IndentCount = 1;
            listViewItem2.Group = listViewGroup2;
            listViewItem3.Group = listViewGroup1;
            listViewItem4.Group = listViewGroup1;
            this.listView1.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3,
            listViewItem4});
            this.listView1.Location = new System.Drawing.Point(0, 0);
            this.listView1.Name = "listView1";
            this.listView1.OwnerDraw = true;
            this.listView1.Size = new System.Drawing.Size(792, 331);
            this.listView1.TabIndex = 0;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.SortChanged += new System.EventHandler<System.EventArgs>(this.listView1_SortChanged);
            this.listView1.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.openingCheckBox);
            this.tabPage2.Controls.Add(this.termComboBox);
            this.tabPage2.Controls.Add(this.playersComboBox);
            this.tabPage2.Controls.Add(this.playerDetailsListView);
            this.tabPage2.Location = new System.Drawing.Point(4, 27);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(792, 331);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "プレイヤー詳細";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // openingCheckBox
            // 
            this.openingCheckBox.AutoSize = true;
            this.openingCheckBox.Checked = true;
            this.openingCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.openingCheckBox.Location = new System.Drawing.Point(569, 4);
            this.openingCheckBox.Name = "openingCheckBox";
            this.openingCheckBox.Size = new System.Drawing.Size(94, 22);
            this.openingCheckBox.TabIndex = 3;
            this.openingCheckBox.Text = "戦型のみ";
            this.openingCheckBox.UseVisualStyleBackColor = true;
            this.openingCheckBox.Click += new System.EventHandler(this.openingCheckBox_Click);
            // 
            // termComboBox
            // 
            this.termComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.termComboBox.FormattingEnabled = true;
            this.termComboBox.Items.AddRange(new object[] {
            "年度別",
            "月別",
            "週別"});
            this.termComboBox.Location = new System.Drawing.Point(365, 3);
            this.termComboBox.Name = "termComboBox";
            this.termComboBox.Size = new System.Drawing.Size(177, 25);
            this.termComboBox.TabIndex = 2;
            this.termComboBox.Visible = false;
            // 
            // playersComboBox
            // 
            this.playersComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.playersComboBox.Location = new System.Drawing.Point(6, 3);
            this.playersComboBox.Name = "playersComboBox";
            this.playersComboBox.Size = new System.Drawing.Size(316, 25);
            this.playersComboBox.TabIndex = 1;
            this.playersComboBox.DropDown += new System.EventHandler(this.playersComboBox_DropDown);
            this.playersComboBox.DropDownClosed += new System.EventHandler(this.playersComboBox_DropDownClosed);
            // 
            // playerDetailsListView
            // 
            this.playerDetailsListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.playerDetailsListView.GridLines = true;
            listViewGroup3.Header = "ALL";
            listViewGroup3.Name = "group0";
            listViewGroup4.Header = "#タグ";
            listViewGroup4.Name = "listViewGroup1";
            listViewGroup5.Header = "2001年度";
            listViewGroup5.Name = "grpup1";
            listViewGroup6.Header = "戦型(2001)";
            listViewGroup6.Name = "listViewGroup2";
            this.playerDetailsListView.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            listViewGroup3,
            listViewGroup4,
            listViewGroup5,
            listViewGroup6});
            this.playerDetailsListView.HideSelection = false;
            listViewItem5.Group = listViewGroup3;
            listViewItem6.Group = listViewGroup3;
            listViewItem7.Group = listViewGroup3;
            listViewItem8.Group = listViewGroup5;
            listViewItem9.Group = listViewGroup4;
            listViewItem10.Group = listViewGroup4;
            listViewItem11.Group = listViewGroup4;
            listViewItem12.Group = listViewGroup5;
            listViewItem13.Group = listViewGroup5;
            this.playerDetailsListView.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem5,
            listViewItem6,
            listViewItem7,
            listViewItem8,
            listViewItem9,
            listViewItem10,
            listViewItem11,
            listViewItem12,
            listViewItem13});
            this.playerDetailsListView.Location = new System.Drawing.Point(0, 28);
            this.playerDetailsListView.Name = "playerDetailsListView";
            this.playerDetailsListView.OwnerDraw = true;
            this.playerDetailsListView.Size = new System.Drawing.Size(792, 306);
            this.playerDetailsListView.TabIndex = 4;
            this.playerDetailsListView.UseCompatibleStateImageBehavior = false;
            this.playerDetailsListView.View = System.Windows.Forms.View.Details;
            this.playerDetailsListView.SortChanged += new System.EventHandler<System.EventArgs>(this.playerDetailsListView_SortChanged);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.tagsListView);
            this.tabPage3.Location = new System.Drawing.Point(4, 27);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(792, 331);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "#タグ";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // tagsListView
            // 
            this.tagsListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tagsListView.FullRowSelect = true;
            this.tagsListView.HideSelection = false;
            this.tagsListView.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem14,
            listViewItem15,
            listViewItem16});
            this.tagsListView.Location = new System.Drawing.Point(0, 0);
            this.tagsListView.Name = "tagsListView";
            this.tagsListView.OwnerDraw = true;
            this.tagsListView.Size = new System.Drawing.Size(792, 331);
            this.tagsListView.TabIndex = 0;
            this.tagsListView.UseCompatibleStateImageBehavior = false;
            this.tagsListView.View = System.Windows.Forms.View.Details;
            this.tagsListView.SortChanged += new System.EventHandler<System.EventArgs>(this.tagsListView_SortChanged);
            // 
            // closeButton
            // 
            this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.closeButton.Location = new System.Drawing.Point(707, 405);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 33);
            this.closeButton.TabIndex = 0;
            this.closeButton.Text = "OK";
            this.closeButton.UseVisualStyleBackColor = true;
            // 
            // StatsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.tabControl1);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "StatsDialog";
            this.Text = "統計";
            this.Load += new System.EventHandler(this.StatsDialog_Load);
            this.Controls.SetChildIndex(this.tabControl1, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private ShogiExplorer.Controls.StyledButton closeButton;
        private System.Windows.Forms.ComboBox termComboBox;
        private System.Windows.Forms.ComboBox playersComboBox;
        private ShogiExplorer.Controls.StatsListViewBase listView1;
        private ShogiExplorer.Controls.StatsListViewBase playerDetailsListView;
        private ShogiExplorer.Controls.StatsListViewBase tagsListView;
        private System.Windows.Forms.CheckBox openingCheckBox;
    }
}
