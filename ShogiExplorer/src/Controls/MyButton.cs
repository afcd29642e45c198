/*
 * Style-aware buttons for light and dark display. MyButton saves its designer image and text
 * colour the first time a style is applied, then switches between those values and its dark image.
 * ThemeColorButton adds a fill and border from the colour table. StyledButton switches between the
 * system look and a flat look coloured from the table. Each Style setter acts only when the value
 * changes and hands it to UpdateStyle.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ShogiExplorer.Controls
{
    /// <summary>
    /// スタイル対応ボタン. In Dark style it shows NegaBackgroundImage and the table's text colour;
    /// Light brings back the image and text colour it had before.
    /// </summary>
    public class MyButton : Button, IMyStyle
    {
        private MyStyle mystyle;
        /// <summary>
        /// Set on the first ApplyStyle so the light image and text colour are saved only once.
        /// </summary>
        private bool saved;
        private Image lightImage;
        private Color lightForeColor;

        /// <summary>
        /// Dark スタイルでの背景画像
        /// </summary>
        [DefaultValue(null)]
        public Image NegaBackgroundImage { get; set; }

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
                    this.UpdateStyle(mystyle);
                }
            }
        }

        public virtual void ApplyStyle(MyStyle style, Theme theme)
        {
            mystyle = style;
            // Saving only once matters: a later call made after Dark would otherwise save the dark
            // image and colour as the light ones.
            if (!saved)
            {
                saved = true;
                lightImage = BackgroundImage;
                lightForeColor = ForeColor;
            }
            if (style == MyStyle.Dark)
            {
                // Without a dark image, the saved light image stays.
                BackgroundImage = NegaBackgroundImage ?? lightImage;
                ForeColor = ThemeColor.Dark.ForeColor;
            }
            else
            {
                BackgroundImage = lightImage;
                ForeColor = lightForeColor;
            }
            if (theme != null)
            {
                // The theme's Dialog section decides the final text colour, with the colour chosen
                // above for either style passed as the fallback.
                ForeColor = theme.Dialog.GetColor("ForeColor", ForeColor, theme);
            }
        }
    }

    /// <summary>
    /// 色テーブルの色で塗るボタン(Shade2 の地に Shade4 の枠)
    /// </summary>
    public class ThemeColorButton : MyButton
    {
        public override void ApplyStyle(MyStyle style, Theme theme)
        {
            // Calls the base first so the image and text colour are settled before the fill and
            // border are set.
            base.ApplyStyle(style, theme);
            ThemeColorTable table = ThemeColor.GetColorTable(theme, style);
            BackColor = table.Shade2;
            FlatAppearance.BorderColor = table.Shade4;
        }
    }

    /// <summary>
    /// ダイアログ用のスタイル対応ボタン: flat in the table's colours when Dark, the system look when Light.
    /// </summary>
    public class StyledButton : Button, IMyStyle
    {
        private MyStyle mystyle;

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
                    this.UpdateStyle(mystyle);
                }
            }
        }

        public void ApplyStyle(MyStyle style, Theme theme)
        {
            mystyle = style;
            if (style == MyStyle.Light)
            {
                // Standard style, reset colours and the visual-style back colour together bring
                // back the system look.
                FlatStyle = FlatStyle.Standard;
                ResetBackColor();
                ResetForeColor();
                UseVisualStyleBackColor = true;
            }
            else
            {
                // Any style other than Light takes its colours from the table. The button is made
                // flat because FlatAppearance's border colour is drawn only in flat style.
                ThemeColorTable table = ThemeColor.GetColorTable(theme, style);
                FlatStyle = FlatStyle.Flat;
                BackColor = table.Shade2;
                ForeColor = table.ForeColor;
                FlatAppearance.BorderColor = table.Shade4;
            }
        }
    }
}
