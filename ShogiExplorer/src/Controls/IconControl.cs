/*
 * Draws an assignable Icon stretched over the whole control, with a transparent background so the
 * parent shows around it. When no icon is set, nothing is drawn.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ShogiExplorer.Controls
{
    /// <summary>
    /// 表示するアイコンを変更できるコントロール
    /// </summary>
    public class IconControl : Control
    {
        private IContainer components;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public IconControl()
        {
            this.InitializeComponent();
            // Transparent-background support must be turned on before BackColor is set to
            // Color.Transparent, because WinForms throws ArgumentException for a transparent back
            // color on a control without this style.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.BackColor = Color.Transparent;
        }

        /// <summary>
        /// アイコン
        /// </summary>
        public Icon Icon
        {
            // Setting Icon does not call Invalidate, so a new icon appears only at the next
            // repaint.
            get;
            set;
        }

        /// <summary>
        /// 描画処理
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            if (this.Icon != null)
            {
                // The icon is scaled to the control's size; for example, a 16×16 icon in a 32×32
                // control is drawn at twice its size.
                pe.Graphics.DrawIcon(this.Icon, new Rectangle(0, 0, this.Width, this.Height));
            }
        }

        /// <summary>
        /// 破棄処理
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
