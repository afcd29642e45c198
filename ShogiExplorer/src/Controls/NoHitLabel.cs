/*
 * A transparent Label that, outside the designer, replaces the base result of window message 0x84
 * with -1, and draws a blue outline only in the designer so it can be seen there.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ShogiExplorer.Controls
{
	/// <summary>
	/// Windowsメッセージを処理しない拡張ラベルクラス
	/// </summary>
	public class NoHitLabel : Label
	{
		#region win32メッセージへの対応

		/// <summary>
		/// Windowsメッセージへの処理
		/// </summary>
		/// <param name="message">メッセージ</param>
		protected override void WndProc(ref Message message)
		{
			base.WndProc(ref message);

			// The base handler runs first and its result is then overwritten; in the designer the
			// base result is kept.
			if (this.DesignMode == false && message.Msg == 0x84)
			{
				message.Result = new IntPtr(-1);
			}
		}

		#endregion

		/// <summary>コンストラクタ</summary>
		public NoHitLabel()
		{
			this.BackColor = Color.Transparent;
		}

		/// <summary>
		/// 描画する
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// The blue outline appears only at design time; at run time only the label itself is
			// drawn.
			if (this.DesignMode)
			{
				Rectangle rect = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
				e.Graphics.DrawRectangle(Pens.Blue, rect);
			}
		}
	}
}
