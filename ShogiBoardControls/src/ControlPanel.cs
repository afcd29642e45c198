/*
 * A WinForms user control with eight buttons. Each button's click raises ControlEvent carrying an
 * integer command code taken from the matching *Command property, so the host decides what each
 * code means. Clicks flow from the private handlers through OnControlEvent to ControlEvent. The
 * host can highlight the play button through Play and disable the whole panel through ReadOnly.
 * Resizing the first button past 32 pixels wide switches every button to its 32-suffixed image.
 */
namespace ShogiBoard.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class ControlPanel : UserControl
    {
        /// <summary>
        /// Owns the tooltip, so Dispose can release it; the buttons are released as children in
        /// Controls.
        /// </summary>
        private IContainer components;
        private Button firstButton;
        private Button rewindButton;
        private Button prevButton;
        private Button nextButton;
        private Button forwardButton;
        private Button lastButton;
        private ToolTip toolTip1;
        private Button reverseButton;
        private Button playButton;

        /// <summary>
        /// Each button has its own code, default 0 to 7. They can be reassigned, and nothing stops
        /// two buttons from sharing a code, in which case their clicks cannot be told apart. The
        /// DefaultValue attributes match the initializers, so the designer writes only changed
        /// values.
        /// </summary>
        [DefaultValue(0)]
        public int FirstCommand { get; set; } = 0;
        [DefaultValue(1)]
        public int RewindCommand { get; set; } = 1;
        [DefaultValue(2)]
        public int PrevCommand { get; set; } = 2;
        [DefaultValue(3)]
        public int NextCommand { get; set; } = 3;
        [DefaultValue(4)]
        public int ForwardCommand { get; set; } = 4;
        [DefaultValue(5)]
        public int LastCommand { get; set; } = 5;
        [DefaultValue(6)]
        public int ReverseCommand { get; set; } = 6;
        [DefaultValue(7)]
        public int PlayCommand { get; set; } = 7;
        [DefaultValue(typeof(Color), "Green")]
        public Color PlayColor { get; set; } = Color.Green;

        public ControlPanel()
        {
            this.InitializeComponent();
        }

        public event EventHandler<ControlPanelEventArgs> ControlEvent;

        /// <summary>
        /// This property can only be set. True disables the control, which also disables every
        /// child button, so no further ControlEvent is raised.
        /// </summary>
        [Browsable(false)]
        public bool ReadOnly { set { this.Enabled = !value; } }
        [Browsable(false)]
        public bool Play
        {
            // Passing true paints the play button in PlayColor. Passing false copies both the back
            // color and the visual-style flag from the first button, so the play button again
            // matches its neighbours.
            set
            {
                if ( value )
                {
                    this.playButton.BackColor = this.PlayColor;
                }
                else
                {
                    this.playButton.BackColor = this.firstButton.BackColor;
                    this.playButton.UseVisualStyleBackColor = this.firstButton.UseVisualStyleBackColor;
                }
            }
        }
        protected virtual Button PlayButton { get { return this.playButton; } }
        protected virtual Button FirstButton { get { return this.firstButton; } }
        protected virtual Button RewindButton { get { return this.rewindButton; } }
        protected virtual Button PrevButton { get { return this.prevButton; } }
        protected virtual Button NextButton { get { return this.nextButton; } }
        protected virtual Button ForwardButton { get { return this.forwardButton; } }
        protected virtual Button LastButton { get { return this.lastButton; } }
        protected virtual Button ReverseButton { get { return this.reverseButton; } }
        /// <summary>
        /// Yields the button fields themselves in a fixed order, play first and reverse last, which
        /// differs from the order the click handlers are declared in. Overriding the virtual button
        /// properties has no effect on what this returns.
        /// </summary>
        protected IEnumerable<Button> Buttons
        {
            get
            {
                yield return this.playButton;
                yield return this.firstButton;
                yield return this.rewindButton;
                yield return this.prevButton;
                yield return this.nextButton;
                yield return this.forwardButton;
                yield return this.lastButton;
                yield return this.reverseButton;
            }
        }
        /// <summary>
        /// With no subscribers the event is skipped and the click has no effect. Subclasses can
        /// override this to intercept or translate codes.
        /// </summary>
        protected virtual void OnControlEvent(ControlPanelEventArgs e)
        {
            if ( this.ControlEvent != null )
            {
                this.ControlEvent(this, e);
            }
        }
        private void firstButton_Click(object sender, EventArgs e)
        {
            this.OnControlEvent(new ControlPanelEventArgs(this.FirstCommand));
        }

        private void nextButton_Click(object sender, EventArgs e)
        {
            this.OnControlEvent(new ControlPanelEventArgs(this.NextCommand));
        }

        private void prevButton_Click(object sender, EventArgs e)
        {
            this.OnControlEvent(new ControlPanelEventArgs(this.PrevCommand));
        }

        private void rewindButton_Click(object sender, EventArgs e)
        {
            this.OnControlEvent(new ControlPanelEventArgs(this.RewindCommand));
        }

        private void forwardButton_Click(object sender, EventArgs e)
        {
            this.OnControlEvent(new ControlPanelEventArgs(this.ForwardCommand));
        }

        private void lastButton_Click(object sender, EventArgs e)
        {
            this.OnControlEvent(new ControlPanelEventArgs(this.LastCommand));
        }

        private void reverseButton_Click(object sender, EventArgs e)
        {
            this.OnControlEvent(new ControlPanelEventArgs(this.ReverseCommand));
        }

        private void playButton_Click(object sender, EventArgs e)
        {
            this.OnControlEvent(new ControlPanelEventArgs(this.PlayCommand));
        }
        private void firstButton_Resize(object sender, EventArgs e)
        {
            // Only the first button's Resize event is hooked, so its width decides the image set
            // for all eight buttons. For example, a width of 40 switches them all to the
            // 32-suffixed images, while a width of 32 keeps the current ones.
            if ( this.firstButton.Width > 32 )
            {
                this.firstButton.BackgroundImage = Properties.Resources.circle_skip_previous32;
                this.rewindButton.BackgroundImage = Properties.Resources.circle_rewind132;
                this.prevButton.BackgroundImage = Properties.Resources.circle_rplay32;
                this.nextButton.BackgroundImage = Properties.Resources.circle_play32;
                this.forwardButton.BackgroundImage = Properties.Resources.circle_fast_forward32;
                this.lastButton.BackgroundImage = Properties.Resources.circle_skip_next32;
                this.reverseButton.BackgroundImage = Properties.Resources.reverse32;
                this.playButton.BackgroundImage = Properties.Resources.play32;
            }
        }

        /// <summary>
        /// Disposing components releases the tooltip; base.Dispose then handles the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if ( disposing && this.components != null )
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the eight buttons and hooks their Click handlers. Layout, text and tooltip
        /// strings come from this type's resources through ApplyResources, and each button first
        /// gets its small image. Layout is suspended while the buttons are built and added.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ControlPanel));
            this.toolTip1 = new ToolTip(this.components);
            this.playButton = new Button();
            this.reverseButton = new Button();
            this.lastButton = new Button();
            this.forwardButton = new Button();
            this.nextButton = new Button();
            this.prevButton = new Button();
            this.rewindButton = new Button();
            this.firstButton = new Button();
            this.SuspendLayout();
            // playButton
            this.playButton.BackgroundImage = Properties.Resources.play;
            resources.ApplyResources(this.playButton, "playButton");
            this.playButton.Name = "playButton";
            this.toolTip1.SetToolTip(this.playButton, resources.GetString("playButton.ToolTip"));
            this.playButton.UseVisualStyleBackColor = true;
            this.playButton.Click += new EventHandler(this.playButton_Click);
            // reverseButton
            this.reverseButton.BackgroundImage = Properties.Resources.reverse;
            resources.ApplyResources(this.reverseButton, "reverseButton");
            this.reverseButton.Name = "reverseButton";
            this.toolTip1.SetToolTip(this.reverseButton, resources.GetString("reverseButton.ToolTip"));
            this.reverseButton.UseVisualStyleBackColor = true;
            this.reverseButton.Click += new EventHandler(this.reverseButton_Click);
            // lastButton
            this.lastButton.BackgroundImage = Properties.Resources.circle_skip_next;
            resources.ApplyResources(this.lastButton, "lastButton");
            this.lastButton.Name = "lastButton";
            this.toolTip1.SetToolTip(this.lastButton, resources.GetString("lastButton.ToolTip"));
            this.lastButton.UseVisualStyleBackColor = true;
            this.lastButton.Click += new EventHandler(this.lastButton_Click);
            // forwardButton
            this.forwardButton.BackgroundImage = Properties.Resources.circle_fast_forward;
            resources.ApplyResources(this.forwardButton, "forwardButton");
            this.forwardButton.Name = "forwardButton";
            this.toolTip1.SetToolTip(this.forwardButton, resources.GetString("forwardButton.ToolTip"));
            this.forwardButton.UseVisualStyleBackColor = true;
            this.forwardButton.Click += new EventHandler(this.forwardButton_Click);
            // nextButton
            this.nextButton.BackgroundImage = Properties.Resources.circle_play;
            resources.ApplyResources(this.nextButton, "nextButton");
            this.nextButton.Name = "nextButton";
            this.toolTip1.SetToolTip(this.nextButton, resources.GetString("nextButton.ToolTip"));
            this.nextButton.UseVisualStyleBackColor = true;
            this.nextButton.Click += new EventHandler(this.nextButton_Click);
            // prevButton
            this.prevButton.BackgroundImage = Properties.Resources.circle_rplay;
            resources.ApplyResources(this.prevButton, "prevButton");
            this.prevButton.Name = "prevButton";
            this.toolTip1.SetToolTip(this.prevButton, resources.GetString("prevButton.ToolTip"));
            this.prevButton.UseVisualStyleBackColor = true;
            this.prevButton.Click += new EventHandler(this.prevButton_Click);
            // rewindButton
            this.rewindButton.BackgroundImage = Properties.Resources.circle_rewind1;
            resources.ApplyResources(this.rewindButton, "rewindButton");
            this.rewindButton.Name = "rewindButton";
            this.toolTip1.SetToolTip(this.rewindButton, resources.GetString("rewindButton.ToolTip"));
            this.rewindButton.UseVisualStyleBackColor = true;
            this.rewindButton.Click += new EventHandler(this.rewindButton_Click);
            // firstButton
            this.firstButton.BackgroundImage = Properties.Resources.circle_skip_previous;
            resources.ApplyResources(this.firstButton, "firstButton");
            this.firstButton.Name = "firstButton";
            this.toolTip1.SetToolTip(this.firstButton, resources.GetString("firstButton.ToolTip"));
            this.firstButton.UseVisualStyleBackColor = true;
            this.firstButton.Click += new EventHandler(this.firstButton_Click);
            this.firstButton.Resize += new EventHandler(this.firstButton_Resize);
            // ControlPanel
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.playButton);
            this.Controls.Add(this.reverseButton);
            this.Controls.Add(this.lastButton);
            this.Controls.Add(this.forwardButton);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(this.prevButton);
            this.Controls.Add(this.rewindButton);
            this.Controls.Add(this.firstButton);
            this.Name = "ControlPanel";
            this.ResumeLayout(false);
        }
    }
}
