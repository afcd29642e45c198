using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Text;

namespace ShogiExplorer.Controls
{
    /// <summary>
    /// ヘッダー付きラベル
    /// </summary>
    public class HeaderLabel : Control, IMyStyle
    {
        /// <summary>
        /// 色のテーマ
        /// </summary>
        private MyStyle mystyle;

        /// <summary>
        /// ユーザーコントロールのコンストラクター
        /// </summary>
        public HeaderLabel()
        {
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            HeaderColor1 = ThemeColor.LightShade0;
            HeaderColor2 = ThemeColor.LightShade0;
            InitializeComponent();
        }

        /// <summary>
        /// デザインで色のテーマを選んだときの処理
        /// </summary>
        [DefaultValue(MyStyle.Light), Category("My Style")]
        public MyStyle Style
        {
            get { return mystyle; }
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
        /// ヘッダーの色1
        /// </summary>
        [Category("My Style")]
        public Color HeaderColor1 { get; set; }

        /// <summary>
        /// ヘッダーの色2
        /// </summary>
        [Category("My Style")]
        public Color HeaderColor2 { get; set; }

        #region スタイル

        /// <summary>
        /// 色を再設定する
        /// </summary>
        /// <param name="style">色の名前</param>
        /// <param name="theme">テーマ</param>
        public void ApplyStyle(MyStyle style, Theme theme)
        {
            this.mystyle = style;
            ThemeColorTable tc = ThemeColor.GetColorTable(theme, style);
            HeaderColor1 = tc.Shade0;
            HeaderColor2 = tc.Shade0;
            ForeColor = tc.ForeColor;
            switch (style)
            {
                case MyStyle.Light:
                    break;
                case MyStyle.Dark:
                    break;
                case MyStyle.Custom:
                    break;
            }
            if (theme != null)
            {
                ForeColor = theme.Dialog.GetColor("LabelForeColor", ForeColor, theme);
                HeaderColor1 = theme.Dialog.GetColor("LabelBackColor", HeaderColor1, theme);
                HeaderColor2 = HeaderColor1;
            }
            Invalidate();
        }

        #endregion

        #region 描画関係

        protected override void OnPaint(PaintEventArgs pe)
        {
            pe.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            pe.Graphics.InterpolationMode = InterpolationMode.High;
            pe.Graphics.CompositingQuality = CompositingQuality.HighQuality;
            using (LinearGradientBrush br = new LinearGradientBrush(new Rectangle(0, 0, 10, Height), HeaderColor1, HeaderColor2, 90.0f))
            using (SolidBrush br2 = new SolidBrush(ForeColor))
            {
                pe.Graphics.FillRectangle(br, new Rectangle(0, 0, 10, Height));
                pe.Graphics.DrawString(Text, this.Font, br2, new Point(20, 3));
            }


        }

        #endregion

        #region メッセージ

        protected override void WndProc(ref System.Windows.Forms.Message message)
        {
            base.WndProc(ref message);
            if (DesignMode == false && message.Msg == 0x84)
            {
                //マウス操作を背後のウィンドウへ透過する
                message.Result = new System.IntPtr(-1);
            }
        }

        /// <summary>
        /// 文字列を再描画する
        /// </summary>
        private void HeaderLabel_TextChanged(object sender, System.EventArgs e)
        {
            Invalidate();
        }

        #endregion

        #region デザイナー用
        private IContainer components;
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // ベース クラスのメソッドを呼び出す
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // HeaderLabel
            // 
            this.TabStop = false;
            this.TextChanged += new System.EventHandler(this.HeaderLabel_TextChanged);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
