/*
 * Implements a panel that folds down to its header row and unfolds back to a stored height; an
 * ExpandCheck and a label form the header. A left click on either, or Enter pressed while the
 * check has focus, flips Expanded. The setter updates the check's chevron and calls Expand, which
 * resizes the panel and disables or restores the other child controls. Before collapsing, the
 * current size goes into realSize and each other child's Enabled flag into childControlState, so
 * expanding can put both back. Hovering the label or the check highlights the check, and Paint
 * draws a one-pixel border.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ShogiExplorer.Controls
{
    public class Expander : Panel , IMyStyle
    {
        private bool expanded = true;
        /// <summary>
        /// Height to return to on expand. It is set at construction, replaced on each collapse and
        /// rescaled by ScaleControl, but not updated by resizes made while expanded.
        /// </summary>
        private Size realSize = new Size(0, 0);
        private MyStyle mystyle;
        /// <summary>
        /// Enabled state of each non-header child as it was when the panel last collapsed.
        /// </summary>
        private Dictionary<Control, bool> childControlState = new Dictionary<Control, bool>();
        private IContainer components = null;
        private ExpandCheck expandCheck;
        private Label headerLabel;

        public Expander()
        {
            InitializeComponent();
            // Captures the size right after InitializeComponent as the first expanded height.
            realSize = Size;
        }

        [Category("My Style")]
        public Color BorderColor { get; set; } = Color.FromArgb(150, 150, 150);

        [Category("My Style")]
        [DefaultValue(MyStyle.Light)]
        public MyStyle Style
        {
            get => mystyle;
            set
            {
                if (mystyle != value)
                {
                    mystyle = value;
                    this.UpdateStyle(mystyle);
                }
            }
        }

        [Bindable(true) , Browsable(true) , DesignerSerializationVisibility(DesignerSerializationVisibility.Visible) , EditorBrowsable(EditorBrowsableState.Always)]
        public override string Text { get => headerLabel.Text; set => headerLabel.Text = value; }

        [DefaultValue(true)]
        public bool Expanded
        {
            get => expanded;
            set
            {
                // Only a real change runs Expand. Setting the same value does not resize the panel
                // or touch child states, and so does not overwrite realSize.
                if (expanded != value)
                {
                    expanded = value;
                    expandCheck.Expanded = expanded;
                    Expand();
                }
            }
        }

        [DefaultValue(20)]
        public int CheckSize
        {
            get => expandCheck.Width;
            set
            {
                // Keeps the check square and moves the label 4 pixels past its width. For example,
                // 20 gives a 20x20 check and a label Left of 24.
                if (expandCheck.Width != value)
                {
                    expandCheck.Width = value;
                    expandCheck.Height = value;
                    headerLabel.Left = value + 4;
                }
            }
        }

        public void ApplyStyle(MyStyle style, Theme themeComp)
        {
            switch (style)
            {
                case MyStyle.Dark:
                    ForeColor = Color.FromArgb(170, 170, 170);
                    BackColor = Color.FromArgb(30, 30, 30);
                    BorderColor = Color.FromArgb(110, 110, 110);
                    this.Invalidate();
                    break;
                // Custom leaves colors as they are and repaints only when a theme is given.
                case MyStyle.Custom:
                    if (!(themeComp is null))
                    {
                        this.Invalidate();
                    }
                    break;
                case MyStyle.Light:
                default:
                    ForeColor = Color.Black;
                    BackColor = Color.White;
                    BorderColor = Color.FromArgb(150, 150, 150);
                    this.Invalidate();
                    break;
            }
        }

        private void Expand()
        {
            if (expanded)
            {
                // Restores the remembered height, then re-enables the children.
                Height = realSize.Height;
                ChildControlEnable();
            }
            else
            {
                // The size must be saved before Height changes. The collapsed height sits just
                // below the check: a check at y 2 sized 22 has Bottom 24, giving Height 26.
                realSize = Size;
                Height = expandCheck.Bottom + 2;
                ChildControlDisable();
            }
            Invalidate();
        }

        private void ChildControlEnable()
        {
            foreach(Control control in Controls)
            {
                // Header controls are skipped. A child with no recorded state, such as one added
                // while collapsed, is enabled.
                if (control != expandCheck && control != headerLabel)
                {
                    if (childControlState.TryGetValue(control , out var enabled))
                    {
                        control.Enabled = enabled;
                    }
                    else
                    {
                        control.Enabled = true;
                    }
                }
            }
        }

        private void ChildControlDisable()
        {
            // Clearing first matters because expanding never removes the entries from the last
            // collapse, and Dictionary.Add throws on a duplicate key.
            childControlState.Clear();
            foreach (Control control in Controls)
            {
                if (control != expandCheck && control != headerLabel)
                {
                    childControlState.Add(control, control.Enabled);
                    control.Enabled = false;
                }
            }
        }

        private void expandCheck_Click(object sender, EventArgs e)
        {
            expandCheck.Focus();
            Expanded = !Expanded;
        }

        /// <summary>
        /// Shared by the check and the header label. Focus moves to the check on any button, but
        /// only the left button toggles.
        /// </summary>
        private void expandCheck_MouseClick(object sender, MouseEventArgs e)
        {
            expandCheck.Focus();
            if (e.Button == MouseButtons.Left)
            {
                Expanded = !Expanded;
            }
        }

        private void expandCheck_MouseDown(object sender, MouseEventArgs e)
        {
            // Focusing on mouse down shows the focus outline and lets Enter toggle by keyboard
            // afterwards.
            expandCheck.Focus();
        }

        /// <summary>
        /// Also wired to the check's own mouse enter and leave, so hovering either part of the
        /// header highlights the check.
        /// </summary>
        private void headerLabel_MouseEnter(object sender, EventArgs e)
        {
            expandCheck.Hilighted = true;
        }

        private void headerLabel_MouseLeave(object sender, EventArgs e)
        {
            expandCheck.Hilighted = false;
        }

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);
            // realSize is scaled by the same factor as the control, so a collapsed panel expands
            // to a correctly scaled height. For example, a factor of 1.5 turns a stored 100 into
            // 150, with fractions truncated.
            realSize.Width = (int)(factor.Width * realSize.Width);
            realSize.Height = (int)(factor.Height * realSize.Height);
        }

        private void expandCheck_KeyPress(object sender, KeyPressEventArgs e)
        {
            // '\r' is the character the Enter key produces.
            if (e.KeyChar == '\r')
            {
                Expanded = !Expanded;
            }
        }

        private void Expander_Paint(object sender, PaintEventArgs e)
        {
            int lineWidth = 1;
            // The rectangle is inset by the line width. For a 200x100 panel it is (1,1,198,98), so
            // the border is drawn from x 1 to 199 and from y 1 to 99.
            var borderRect = new Rectangle(lineWidth, lineWidth, Width - lineWidth * 2, Height - lineWidth * 2);
            using (var pen = new Pen(BorderColor, lineWidth))
            {
                e.Graphics.DrawRectangle(pen, borderRect);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.headerLabel = new Label();
            this.expandCheck = new ExpandCheck();
            this.SuspendLayout();
            // 
            // headerLabel
            // 
            this.headerLabel.AutoSize = true;
            this.headerLabel.Location = new Point(24, 2);
            this.headerLabel.Name = "headerLabel";
            this.headerLabel.Size = new Size(35, 12);
            this.headerLabel.TabIndex = 1;
            this.headerLabel.Text = "label1";
            this.headerLabel.MouseClick += new MouseEventHandler(this.expandCheck_MouseClick);
            this.headerLabel.MouseDown += new MouseEventHandler(this.expandCheck_MouseDown);
            this.headerLabel.MouseEnter += new EventHandler(this.headerLabel_MouseEnter);
            this.headerLabel.MouseLeave += new EventHandler(this.headerLabel_MouseLeave);
            // 
            // expandCheck
            // 
            this.expandCheck.DisableForeColor = Color.Gray;
            this.expandCheck.ForeColor = Color.Black;
            this.expandCheck.Location = new Point(2, 2);
            this.expandCheck.Name = "expandCheck";
            this.expandCheck.Size = new Size(22, 22);
            this.expandCheck.TabIndex = 0;
            this.expandCheck.KeyPress += new KeyPressEventHandler(this.expandCheck_KeyPress);
            this.expandCheck.MouseClick += new MouseEventHandler(this.expandCheck_MouseClick);
            this.expandCheck.MouseDown += new MouseEventHandler(this.expandCheck_MouseDown);
            this.expandCheck.MouseEnter += new EventHandler(this.headerLabel_MouseEnter);
            this.expandCheck.MouseLeave += new EventHandler(this.headerLabel_MouseLeave);
            // 
            // Expander
            // 
            this.Controls.Add(this.expandCheck);
            this.Controls.Add(this.headerLabel);
            this.Paint += new PaintEventHandler(this.Expander_Paint);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
