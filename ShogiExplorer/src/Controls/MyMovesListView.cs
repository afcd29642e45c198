/*
 * Style-aware versions of the moves list and the playback control panel. Both record the style,
 * take colours from the colour table for that theme and style, and then let the theme's ListView
 * section override them. The moves list also sets the colour of the current move. The panel swaps
 * each of its eight button images for its dark counterpart and restores the saved originals
 * otherwise.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ShogiBoard.Controls;
using ShogiExplorer.Properties;

namespace ShogiExplorer.Controls
{
    /// <summary>
    /// スタイル対応の指し手リスト
    /// </summary>
    public class MyMovesListView : MovesListView, IMyStyle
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
            ThemeColorTable table = ThemeColor.GetColorTable(theme, style);
            ForeColor = table.ControlForeColor;
            BackColor = table.BackColor;
            // The current-move highlight uses the dark menu highlight only for Dark and the light
            // one for every other style.
            CurrentColor = style == MyStyle.Dark ? ThemeColor.DarkMenuHilight : ThemeColor.LightMenuHilight;
            if (theme != null)
            {
                ForeColor = theme.ListView.GetColor("ForeColor", ForeColor, theme);
                BackColor = theme.ListView.GetColor("BackColor", BackColor, theme);
                // The theme's ItemSelected entry sets the current-move colour, with the style's
                // highlight as the fallback.
                CurrentColor = theme.ListView.GetColor("ItemSelected", CurrentColor, theme);
            }
            // Invalidate so the list redraws with the new colours at once.
            Invalidate();
        }
    }

    /// <summary>
    /// スタイル対応の操作パネル: the buttons show the _nega images in Dark style.
    /// </summary>
    public class MyControlPanel : ControlPanel, IMyStyle
    {
        private MyStyle mystyle;
        /// <summary>
        /// Light-style images saved on the first ApplyStyle, in the same order as the buttons
        /// array.
        /// </summary>
        private Image[] lightImages;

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
            Button[] buttons = { FirstButton, RewindButton, PrevButton, NextButton, ForwardButton, LastButton, ReverseButton, PlayButton };
            if (lightImages == null)
            {
                // Saved once, before any dark image is assigned, so later calls can restore the
                // originals.
                lightImages = System.Array.ConvertAll(buttons, b => b.BackgroundImage);
            }
            // The order must match the buttons array: nega[i] is the dark image for buttons[i].
            Image[] nega = { Resources.circle_skip_previous_nega, Resources.circle_rewind1_nega, Resources.circle_rplay_nega, Resources.circle_play_nega,
                Resources.circle_fast_forward_nega, Resources.circle_skip_next_nega, Resources.reverse_nega, Resources.play_nega };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].BackgroundImage = style == MyStyle.Dark ? nega[i] : lightImages[i];
            }
            // Light uses the system control colour rather than the table's back colour.
            BackColor = style == MyStyle.Light ? SystemColors.Control : ThemeColor.GetColorTable(theme, style).BackColor;
            if (theme != null)
            {
                BackColor = theme.ListView.GetColor("BackColor", BackColor, theme);
            }
        }
    }
}
