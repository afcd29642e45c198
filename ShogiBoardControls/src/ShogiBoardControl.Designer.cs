using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ShogiBoard.Controls
{
	partial class ShogiBoardControl
	{
		/// <summary>
		/// メニュー用ストリップ
		/// </summary>
		private System.Windows.Forms.ContextMenuStrip choseMenu;

		/// <summary>
		///  駒選択用画像リスト
		/// </summary>
		private ImageList pieceImageList;
		/// <summary>
		/// 成を選択した
		/// </summary>
		private ToolStripMenuItem nariStripMenuItem;
		/// <summary>
		/// 不成を選択した
		/// </summary>
		private ToolStripMenuItem narazuTripMenuItem;

		/// <summary> 
		/// 必要なデザイナー変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region コンポーネント デザイナーで生成されたコード

		/// <summary> 
		/// デザイナー サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディターで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.choseMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.nariStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.narazuTripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.pieceImageList = new System.Windows.Forms.ImageList(this.components);
			this.choseMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// choseMenu
			// 
			this.choseMenu.ImageScalingSize = new System.Drawing.Size(30, 33);
			this.choseMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.nariStripMenuItem,
            this.narazuTripMenuItem});
			this.choseMenu.Name = "choseMenu";
			this.choseMenu.Size = new System.Drawing.Size(99, 48);
			this.choseMenu.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.choseMenu_Closed);
			// 
			// nariStripMenuItem
			// 
			this.nariStripMenuItem.Name = "nariStripMenuItem";
			this.nariStripMenuItem.Size = new System.Drawing.Size(98, 22);
			this.nariStripMenuItem.Text = "成り";
			this.nariStripMenuItem.Click += new System.EventHandler(this.nariStripMenuItem_Click);
			// 
			// narazuTripMenuItem
			// 
			this.narazuTripMenuItem.Name = "narazuTripMenuItem";
			this.narazuTripMenuItem.Size = new System.Drawing.Size(98, 22);
			this.narazuTripMenuItem.Text = "不成";
			this.narazuTripMenuItem.Click += new System.EventHandler(this.narazuTripMenuItem_Click);
			// 
			// pieceImageList
			// 
			this.pieceImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.pieceImageList.ImageSize = new System.Drawing.Size(16, 16);
			this.pieceImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ShogiBoardControl
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Name = "ShogiBoardControl";
			this.Load += new System.EventHandler(this.ShogiBoardControl_Load);
			this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ShogiBoardControl_MouseClick);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ShogiBoardControl_MouseDown);
			this.MouseLeave += new System.EventHandler(this.ShogiBoardControl_MouseLeave);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ShogiBoardControl_MouseMove);
			this.Resize += new System.EventHandler(this.ShogiBoardControl_Resize);
			this.choseMenu.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

	}
}
