using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ShogiExplorer.Controls;

namespace ShogiExplorer.Dialogs
{
    /// <summary>
    /// スタイル対応の基本ウィンドウ(通常の枠付きウィンドウ). Style and ThemeComponent are applied to
    /// the form and every IMyStyle control in it.
    /// </summary>
    public class BaseForm : Form, IMyStyle
    {
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_SYSKEYDOWN = 0x0104;
        private MyStyle mystyle;
        private ThemeComponent themeComponent;
        private bool saved;
        private Keys heldKey;
        private Color lightBackColor;
        private Color lightForeColor;

        /// <summary>
        /// キー押下(フォーム内のどのコントロールにフォーカスがあっても). Handled stops the key.
        /// </summary>
        public event EventHandler<MyKeyEventArgs> MyKeyDown;

        [Category("My Style")]
        [DefaultValue(MyStyle.Light)]
        public MyStyle Style
        {
            get { return mystyle; }
            set
            {
                if (mystyle != value)
                {
                    mystyle = value;
                    UpdateStyle();
                }
            }
        }

        [DefaultValue(null)]
        public ThemeComponent ThemeComponent
        {
            get { return themeComponent; }
            set { themeComponent = value; }
        }

        /// <summary>
        /// 上端(Padding.Top の帯)の色
        /// </summary>
        public Color HeaderColor { get; set; }

        [Browsable(false)]
        public FormWindowState MinMaxState => WindowState;

        /// <summary>
        /// 上端にボタンの帯(高さ50)を空ける. The designers of MainForm and ListForm lay their docked
        /// content out inside this padding and place their buttons in the band.
        /// </summary>
        protected override Padding DefaultPadding => new Padding(4, 50, 4, 1);

        /// <summary>
        /// Load イベントの処理が終わったか
        /// </summary>
        [Browsable(false)]
        public bool Loaded { get; private set; }

        /// <summary>
        /// Takes the style and theme, and restyles unless it would stay the plain light look: the
        /// style is unchanged Light with no theme, and force is not set.
        /// </summary>
        public void UpdateStyle(MyStyle style, ThemeComponent theme, bool force = false)
        {
            bool changed = mystyle != style;
            mystyle = style;
            themeComponent = theme;
            if (force || changed || style != MyStyle.Light || !ThemeComponent.IsEmpty(theme))
            {
                UpdateStyle();
            }
        }

        /// <summary>
        /// 現在のスタイルとテーマをフォームとコントロールに適用する
        /// </summary>
        public void UpdateStyle()
        {
            ThemeControlExtensions.UpdateStyle(this, mystyle, ThemeComponent.IsEmpty(themeComponent) ? null : themeComponent.Theme);
        }

        public virtual void ApplyStyle(MyStyle style, Theme theme)
        {
            mystyle = style;
            if (!saved)
            {
                saved = true;
                lightBackColor = BackColor;
                lightForeColor = ForeColor;
            }
            if (style == MyStyle.Light)
            {
                BackColor = lightBackColor;
                ForeColor = lightForeColor;
            }
            else
            {
                ThemeColorTable table = ThemeColor.GetColorTable(theme, style);
                BackColor = table.BackColor;
                ForeColor = table.ForeColor;
            }
            if (theme != null)
            {
                BackColor = theme.Dialog.GetColor("BackColor", BackColor, theme);
                ForeColor = theme.Dialog.GetColor("ForeColor", ForeColor, theme);
            }
            Invalidate();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Loaded = true;
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            if (!HeaderColor.IsEmpty && Padding.Top > 0)
            {
                using (var brush = new SolidBrush(HeaderColor))
                {
                    e.Graphics.FillRectangle(brush, 0, 0, ClientSize.Width, Padding.Top);
                }
            }
        }

        /// <summary>
        /// Raises MyKeyDown for every key press; a second key-down of the same key before its key-up
        /// is a repeat of a held key (Mono sets bit 30 of lParam on every key-down, so it can't tell).
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                var e = new MyKeyEventArgs(keyData, keyData == heldKey);
                heldKey = keyData;
                MyKeyDown?.Invoke(this, e);
                if (e.Handled)
                {
                    return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// The held key is let go (reaches the form itself, or through KeyPreview).
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            heldKey = Keys.None;
            base.OnKeyUp(e);
        }
    }

    /// <summary>
    /// 基本ダイアログ: centred on its owner, not in the task bar.
    /// </summary>
    public class BaseDialog : BaseForm
    {
        public BaseDialog()
        {
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
        }
    }

    /// <summary>
    /// キー押下の引数(押しっぱなしの繰り返しか)
    /// </summary>
    public class MyKeyEventArgs : KeyEventArgs
    {
        public MyKeyEventArgs(Keys keyData, bool isKeyRepeat)
            : base(keyData)
        {
            IsKeyRepeat = isKeyRepeat;
        }

        public bool IsKeyRepeat { get; private set; }
    }
}
