using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ShogiExplorer.Controls
{
    partial class KifuInfoControl
    {
        /// <summary> 
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースを破棄する場合は true を指定します。その他の場合は false を指定します。</param>
		protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナーで生成されたコード

        /// <summary> 
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // KifuInfoControl
            // 
			this.BackColor = Color.FromArgb(247, 249, 254);
			this.MinimumSize = new Size(620, 76);
            this.Name = "KifuListViewItemControl";
			this.Size = new Size(620, 76);
			this.Paint += new PaintEventHandler(this.KifuInfoControl_Paint);
			this.MouseEnter += new EventHandler(this.KifuInfoControl_MouseEnter);
			this.MouseLeave += new EventHandler(this.KifuInfoControl_MouseLeave);
			this.MouseMove += new MouseEventHandler(this.KifuInfoControl_MouseMove);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
