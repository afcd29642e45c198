/*
 * Lays out a form derived from BaseForm that holds assorted custom controls and buttons, all built
 * and positioned in InitializeComponent. Only button6 does any work: it opens a modal MyMessageBox
 * with OK/Cancel buttons and a warning icon, with the OK button relabeled.
 */
using System;
using System.Windows.Forms;
using ShogiExplorer.Dialogs;

namespace ShogiExplorer
{
    public class TestDialog : BaseForm
    {
        private System.ComponentModel.IContainer components;
        private Controls.MyGroupBox groupPanel1;
        private System.Windows.Forms.Button button1;
        private Controls.Expander expander1;
        private System.Windows.Forms.Button button3;
        private Controls.VStackPanel vStackPanel1;
        private System.Windows.Forms.Button button2;
        private Controls.Expander expander2;
        private Controls.CheckBoxControl checkBoxControl1;
        private Controls.NameControl nameControl1;
        private Controls.ComboControl comboControl1;
        private Controls.ComboControl comboControl2;
        private Controls.HeaderLabel headerLabel1;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Button button5;
        private ShogiExplorer.Controls.ControlBox controlBox1;
        private Button button6;

        public TestDialog()
        {
            // Set before InitializeComponent so the font-based autoscaling at its end compares the
            // 20-point font against the recorded 9x17 dimensions.
            Font = new System.Drawing.Font("MS UI Gothic", 20f);
            InitializeComponent();
        }

        private void vStackPanel1_MouseMove(object sender, MouseEventArgs e)
        {
        }

        private void button5_Click(object sender, EventArgs e)
        {
        }

        private void button6_Click(object sender, EventArgs e)
        {
            // The using block disposes the message box once the modal ShowDialog call returns.
            using (var dlg = new MyMessageBox("メッセージタイトル", Properties.Resources.confirm_Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning))
            {
                // Must be set before ShowDialog, since that call blocks until the box closes.
                dlg.OkButtonText = Properties.Resources.delete_Text;
                dlg.ShowDialog(this);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // disposing is true only on explicit disposal, so the container is released then and
            // not from the finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーによって生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.button2 = new System.Windows.Forms.Button();
            this.headerLabel1 = new ShogiExplorer.Controls.HeaderLabel();
            this.comboControl2 = new ShogiExplorer.Controls.ComboControl();
            this.nameControl1 = new ShogiExplorer.Controls.NameControl();
            this.checkBoxControl1 = new ShogiExplorer.Controls.CheckBoxControl();
            this.vStackPanel1 = new ShogiExplorer.Controls.VStackPanel();
            this.expander1 = new ShogiExplorer.Controls.Expander();
            this.button3 = new System.Windows.Forms.Button();
            this.groupPanel1 = new ShogiExplorer.Controls.MyGroupBox();
            this.comboControl1 = new ShogiExplorer.Controls.ComboControl();
            this.expander2 = new ShogiExplorer.Controls.Expander();
            this.button1 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.button5 = new System.Windows.Forms.Button();
            this.controlBox1 = new ShogiExplorer.Controls.ControlBox();
            this.button6 = new System.Windows.Forms.Button();
            this.expander1.SuspendLayout();
            this.groupPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(22, 552);
            this.button2.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(171, 41);
            this.button2.TabIndex = 17;
            this.button2.Text = "button2";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // headerLabel1
            // 
            this.headerLabel1.BackColor = System.Drawing.Color.Transparent;
            this.headerLabel1.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.headerLabel1.HeaderColor1 = System.Drawing.Color.FromArgb(65, 177, 225);
            this.headerLabel1.HeaderColor2 = System.Drawing.Color.FromArgb(65, 177, 225);
            this.headerLabel1.Location = new System.Drawing.Point(0, 7);
            this.headerLabel1.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.headerLabel1.Name = "headerLabel1";
            this.headerLabel1.Size = new System.Drawing.Size(153, 26);
            this.headerLabel1.TabIndex = 22;
            this.headerLabel1.TabStop = false;
            this.headerLabel1.Text = "TESTテストTest";
            // 
            // comboControl2
            // 
            this.comboControl2.BackColor = System.Drawing.Color.White;
            this.comboControl2.Description = null;
            this.comboControl2.ForeColor = System.Drawing.Color.Black;
            this.comboControl2.Items.AddRange(new object[] {
            "項目1",
            "項目2",
            "項目3"});
            this.comboControl2.Location = new System.Drawing.Point(40, 398);
            this.comboControl2.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.comboControl2.Name = "comboControl2";
            this.comboControl2.Option = null;
            this.comboControl2.SelectedIndex = -1;
            this.comboControl2.Size = new System.Drawing.Size(330, 34);
            this.comboControl2.SplitPosition = 100;
            this.comboControl2.TabIndex = 20;
            // 
            // nameControl1
            // 
            this.nameControl1.BackColor = System.Drawing.Color.White;
            this.nameControl1.Description = null;
            this.nameControl1.ForeColor = System.Drawing.Color.Black;
            this.nameControl1.Location = new System.Drawing.Point(22, 75);
            this.nameControl1.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.nameControl1.Name = "nameControl1";
            this.nameControl1.Option = null;
            this.nameControl1.Size = new System.Drawing.Size(246, 34);
            this.nameControl1.SplitPosition = 100;
            this.nameControl1.TabIndex = 19;
            this.nameControl1.Value = "値";
            // 
            // checkBoxControl1
            // 
            this.checkBoxControl1.AutoSize = true;
            this.checkBoxControl1.BackColor = System.Drawing.Color.White;
            this.checkBoxControl1.Description = "";
            this.checkBoxControl1.ForeColor = System.Drawing.Color.Black;
            this.checkBoxControl1.Location = new System.Drawing.Point(12, 152);
            this.checkBoxControl1.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.checkBoxControl1.Name = "checkBoxControl1";
            this.checkBoxControl1.Option = null;
            this.checkBoxControl1.Size = new System.Drawing.Size(200, 30);
            this.checkBoxControl1.TabIndex = 18;
            // 
            // vStackPanel1
            // 
            this.vStackPanel1.AutoScroll = true;
            this.vStackPanel1.Cursor = System.Windows.Forms.Cursors.Default;
            this.vStackPanel1.Location = new System.Drawing.Point(358, 48);
            this.vStackPanel1.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.vStackPanel1.Name = "vStackPanel1";
            this.vStackPanel1.Size = new System.Drawing.Size(326, 196);
            this.vStackPanel1.TabIndex = 10;
            this.vStackPanel1.UseSplitter = true;
            // 
            // expander1
            // 
            this.expander1.BackColor = System.Drawing.Color.White;
            this.expander1.BorderColor = System.Drawing.Color.FromArgb(150, 150, 150);
            this.expander1.CheckSize = 22;
            this.expander1.Controls.Add(this.button3);
            this.expander1.ForeColor = System.Drawing.Color.Black;
            this.expander1.Location = new System.Drawing.Point(358, 278);
            this.expander1.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.expander1.Name = "expander1";
            this.expander1.Size = new System.Drawing.Size(297, 101);
            this.expander1.TabIndex = 8;
            this.expander1.Text = "expander";
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(50, 41);
            this.button3.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(90, 28);
            this.button3.TabIndex = 2;
            this.button3.Text = "button3";
            this.button3.UseVisualStyleBackColor = true;
            // 
            // groupPanel1
            // 
            this.groupPanel1.Checked = true;
            // 
            // 
            // 
            this.groupPanel1.GroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupPanel1.GroupBox.Enabled = false;
            this.groupPanel1.GroupBox.Location = new System.Drawing.Point(0, 0);
            this.groupPanel1.GroupBox.Name = "GroupBox";
            this.groupPanel1.GroupBox.Size = new System.Drawing.Size(150, 152);
            this.groupPanel1.GroupBox.TabIndex = 0;
            this.groupPanel1.GroupBox.TabStop = false;
            this.groupPanel1.Location = new System.Drawing.Point(62, 186);
            this.groupPanel1.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.groupPanel1.Name = "groupPanel1";
            this.groupPanel1.Size = new System.Drawing.Size(150, 152);
            this.groupPanel1.TabIndex = 5;
            this.groupPanel1.Text = "groupPanel1";
            // 
            // comboControl1
            // 
            this.comboControl1.BackColor = System.Drawing.Color.White;
            this.comboControl1.Description = null;
            this.comboControl1.ForeColor = System.Drawing.Color.Black;
            this.comboControl1.Location = new System.Drawing.Point(32674, 32504);
            this.comboControl1.Margin = new System.Windows.Forms.Padding(0);
            this.comboControl1.Name = "comboControl1";
            this.comboControl1.Option = null;
            this.comboControl1.SelectedIndex = -1;
            this.comboControl1.Size = new System.Drawing.Size(65535, 34);
            this.comboControl1.SplitPosition = 100;
            this.comboControl1.TabIndex = 4;
            // 
            // expander2
            // 
            this.expander2.BackColor = System.Drawing.Color.White;
            this.expander2.BorderColor = System.Drawing.Color.FromArgb(150, 150, 150);
            this.expander2.CheckSize = 22;
            this.expander2.ForeColor = System.Drawing.Color.Black;
            this.expander2.Location = new System.Drawing.Point(32674, 32504);
            this.expander2.Margin = new System.Windows.Forms.Padding(0);
            this.expander2.Name = "expander2";
            this.expander2.Size = new System.Drawing.Size(65535, 65535);
            this.expander2.TabIndex = 2;
            this.expander2.Text = "expander2";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(32674, 32504);
            this.button1.Margin = new System.Windows.Forms.Padding(0);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(65535, 65535);
            this.button1.TabIndex = 1;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // button4
            // 
            this.button4.BackgroundImage = global::ShogiExplorer.Properties.Resources.favorite1;
            this.button4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.button4.FlatAppearance.BorderSize = 0;
            this.button4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button4.ForeColor = System.Drawing.Color.Black;
            this.button4.Location = new System.Drawing.Point(529, 409);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(108, 69);
            this.button4.TabIndex = 24;
            this.button4.Text = "button4";
            this.button4.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.button4.UseVisualStyleBackColor = true;
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(705, 437);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(75, 23);
            this.button5.TabIndex = 25;
            this.button5.Text = "button5";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // controlBox1
            // 
            this.controlBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.controlBox1.BackColor = System.Drawing.Color.Transparent;
            this.controlBox1.Font = new System.Drawing.Font("Marlett", 12F);
            this.controlBox1.ForeColor = System.Drawing.Color.Gray;
            this.controlBox1.Location = new System.Drawing.Point(695, 1);
            this.controlBox1.Name = "controlBox1";
            this.controlBox1.Size = new System.Drawing.Size(106, 26);
            this.controlBox1.TabIndex = 26;
            this.controlBox1.TabStop = false;
            // 
            // button6
            // 
            this.button6.Location = new System.Drawing.Point(17, 37);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(136, 32);
            this.button6.TabIndex = 27;
            this.button6.Text = "メッセージBox";
            this.button6.UseVisualStyleBackColor = true;
            this.button6.Click += new System.EventHandler(this.button6_Click);
            // 
            // TestDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(249)))), ((int)(((byte)(254)))));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(800, 623);
            this.Controls.Add(this.button6);
            this.Controls.Add(this.controlBox1);
            this.Controls.Add(this.button5);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.headerLabel1);
            this.Controls.Add(this.comboControl2);
            this.Controls.Add(this.nameControl1);
            this.Controls.Add(this.checkBoxControl1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.vStackPanel1);
            this.Controls.Add(this.expander1);
            this.Controls.Add(this.groupPanel1);
            this.HeaderColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(249)))), ((int)(((byte)(254)))));
            this.Location = new System.Drawing.Point(0, 0);
            this.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.Name = "TestDialog";
            this.Padding = new System.Windows.Forms.Padding(12, 91, 12, 11);
            this.Text = "TESTDIALOG";
            this.Controls.SetChildIndex(this.groupPanel1, 0);
            this.Controls.SetChildIndex(this.expander1, 0);
            this.Controls.SetChildIndex(this.vStackPanel1, 0);
            this.Controls.SetChildIndex(this.button2, 0);
            this.Controls.SetChildIndex(this.checkBoxControl1, 0);
            this.Controls.SetChildIndex(this.nameControl1, 0);
            this.Controls.SetChildIndex(this.comboControl2, 0);
            this.Controls.SetChildIndex(this.headerLabel1, 0);
            this.Controls.SetChildIndex(this.button4, 0);
            this.Controls.SetChildIndex(this.button5, 0);
            this.Controls.SetChildIndex(this.controlBox1, 0);
            this.Controls.SetChildIndex(this.button6, 0);
            this.expander1.ResumeLayout(false);
            this.expander1.PerformLayout();
            this.groupPanel1.ResumeLayout(false);
            this.groupPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
