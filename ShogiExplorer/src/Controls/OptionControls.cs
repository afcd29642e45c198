/*
 * Builds the rows of an options page, each binding one IOption to a label and an editor control.
 * Assigning Option shows its title, description and value with the showing flag set, so change
 * events raised by that display are not written back. Later edits go through SetValue or the combo
 * handler into the option's Value, followed by NotifyValueChanged. VStackPanel asks an IAdapter
 * for the row controls and rebuilds them on the adapter's events, and GroupPanel wraps one such
 * panel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ShogiExplorer.Controls
{
    /// <summary>
    /// オプション項目
    /// </summary>
    public interface IOption
    {
        string Key { get; set; }
        /// <summary>
        /// Untyped so each control stores its own kind: a string, a bool or an int.
        /// </summary>
        object Value { get; set; }
        void Reset();
        string Description { get; set; }
        string Title { get; set; }
        void NotifyValueChanged();
    }

    /// <summary>
    /// 選択肢を持つオプション
    /// </summary>
    public interface IOptionCombo
    {
        int Index { get; set; }
        List<string> Entrys { get; }
    }

    /// <summary>
    /// オプションを表示するコントロール
    /// </summary>
    public interface IOptionControl
    {
        IOption Option { get; set; }
    }

    /// <summary>
    /// 文字列のオプション
    /// </summary>
    public class OptionName : IOption
    {
        private string name;

        public string Key { get; set; }

        public object Value
        {
            get { return name; }
            // A cast, so assigning anything but a string or null throws InvalidCastException.
            set { name = (string)value; }
        }

        public string DefaultValue { get; set; }

        public void Reset()
        {
            name = DefaultValue;
        }

        public string Description { get; set; }

        public string Title { get; set; }

        public event EventHandler<EventArgs> ValueChanged;

        public void NotifyValueChanged()
        {
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public static class TypeExtensions
    {
        /// <summary>
        /// コントロールの型からコントロールを生成する
        /// </summary>
        public static Control Create(this Type type)
        {
            // Needs a public parameterless constructor, and a type that is not a Control throws
            // InvalidCastException here.
            return (Control)Activator.CreateInstance(type);
        }
    }

    /// <summary>
    /// 名前ラベルと編集部品を横に並べるオプションの行. The label takes SplitPosition pixels, the
    /// editor the rest; an edit writes the option's Value and calls NotifyValueChanged.
    /// </summary>
    public class OptionControlBase : UserControl, IOptionControl
    {
        /// <summary>
        /// Static, so one tooltip serves the labels of every row.
        /// </summary>
        private static readonly ToolTip toolTip = new ToolTip();
        private IOption option;
        private int splitPosition = 100;
        private string description;
        private Control editor;
        protected readonly Label label = new Label { TextAlign = ContentAlignment.MiddleLeft, AutoEllipsis = true };
        protected bool showing;

        public OptionControlBase()
        {
            Controls.Add(label);
            Height = 30;
        }

        [DefaultValue(null)]
        [Browsable(false)]
        public IOption Option
        {
            get { return option; }
            set
            {
                // Null changes nothing shown: the label and editor keep the previous option's
                // content.
                option = value;
                if (option != null)
                {
                    label.Text = option.Title;
                    Description = option.Description;
                    showing = true;
                    ShowValue();
                    showing = false;
                }
            }
        }

        /// <summary>
        /// 説明(ラベルのツールチップ)
        /// </summary>
        public string Description
        {
            get { return description; }
            set
            {
                description = value;
                // A null or empty text removes the label's tooltip.
                toolTip.SetToolTip(label, value);
            }
        }

        [DefaultValue(100)]
        public int SplitPosition
        {
            get { return splitPosition; }
            set
            {
                splitPosition = value;
                // Lays out again at once, so the label and editor move to the new split.
                PerformLayout();
            }
        }

        protected Control Editor
        {
            get { return editor; }
            set
            {
                editor = value;
                // OnLayout places the editor only once this is set.
                Controls.Add(editor);
            }
        }

        /// <summary>
        /// オプションの値を編集部品に表示する
        /// </summary>
        protected virtual void ShowValue()
        {
        }

        /// <summary>
        /// 編集された値をオプションに書く(表示中の変更は書かない)
        /// </summary>
        protected void SetValue(object value)
        {
            if (option != null && !showing)
            {
                // Value is assigned before the notification, so ValueChanged handlers read the new
                // value.
                option.Value = value;
                option.NotifyValueChanged();
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (editor != null)
            {
                label.SetBounds(0, 0, splitPosition, Height);
                // Example: width 250, height 30, split 100 and an editor 23 high put the editor at
                // x 100, y 3, 150 wide. A row narrower than the split gives it width 0.
                editor.SetBounds(splitPosition, (Height - editor.Height) / 2, Math.Max(Width - splitPosition, 0), editor.Height);
            }
            else
            {
                label.SetBounds(0, 0, Width, Height);
            }
        }
    }

    /// <summary>
    /// 選択肢のオプション(OptionCombo, OptionIntCombo)
    /// </summary>
    public class ComboControl : OptionControlBase
    {
        /// <summary>
        /// DropDownList, so only the listed entries can be chosen.
        /// </summary>
        private readonly ComboBox comboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

        public ComboControl()
        {
            Editor = comboBox;
            comboBox.SelectedIndexChanged += (s, e) =>
            {
                IOptionCombo combo = Option as IOptionCombo;
                // SelectedIndex is -1 after Items.Clear or with nothing selected; that case is
                // skipped, so this handler never writes -1 to Index.
                if (combo != null && !showing && comboBox.SelectedIndex >= 0)
                {
                    combo.Index = comboBox.SelectedIndex;
                    Option.NotifyValueChanged();
                }
            };
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ComboBox.ObjectCollection Items => comboBox.Items;

        public int SelectedIndex
        {
            get { return comboBox.SelectedIndex; }
            set { comboBox.SelectedIndex = value; }
        }

        /// <summary>
        /// 選択肢と選択位置をオプションから作り直す
        /// </summary>
        public void OptionLayout()
        {
            // Setting Option does not fill the list because ShowValue is not overridden here, so
            // the owner calls this after Option is set. A non-combo option leaves the list as it
            // is.
            IOptionCombo combo = Option as IOptionCombo;
            if (combo == null)
            {
                return;
            }
            // The clear and re-select below fire SelectedIndexChanged, and showing keeps those
            // from being written back.
            showing = true;
            comboBox.Items.Clear();
            comboBox.Items.AddRange(combo.Entrys.ToArray());
            // An Index outside -1..Count-1 makes the ComboBox throw ArgumentOutOfRangeException.
            comboBox.SelectedIndex = combo.Index;
            showing = false;
        }
    }

    /// <summary>
    /// 文字列のオプション
    /// </summary>
    public class NameControl : OptionControlBase
    {
        private readonly TextBox textBox = new TextBox();

        public NameControl()
        {
            Editor = textBox;
            textBox.TextChanged += (s, e) => SetValue(textBox.Text);
        }

        public string Value
        {
            get { return textBox.Text; }
            // Goes through TextChanged, so outside the showing flag this also writes the option.
            set { textBox.Text = value; }
        }

        protected override void ShowValue()
        {
            textBox.Text = (string)Option.Value;
        }
    }

    /// <summary>
    /// ファイル名のオプション(参照ボタン付き)
    /// </summary>
    public class FileNameControl : NameControl
    {
        private readonly Button button = new Button { Text = "...", Width = 30 };

        public FileNameControl()
        {
            Controls.Add(button);
            // Kept in front of the text box wherever the two could overlap.
            button.BringToFront();
            button.Click += (s, e) =>
            {
                using (var dlg = new OpenFileDialog())
                {
                    // The filter comes from an OptionFileName option; other options, or a null
                    // Filter, open an unfiltered dialog.
                    dlg.Filter = (Option as OptionFileName)?.Filter ?? string.Empty;
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        // Written through Value, so the chosen path reaches the option like a
                        // typed one. Cancel changes nothing.
                        Value = dlg.FileName;
                    }
                }
            };
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (Editor == null)
            {
                return;
            }
            // Base layout gave the text box all the width right of the split; this takes the
            // button's width back. Example: with split 100, a 150-wide box becomes 120 and the
            // button sits at x 220.
            Editor.Width = Math.Max(Editor.Width - button.Width, 0);
            button.SetBounds(Editor.Right, Editor.Top, button.Width, Editor.Height);
        }
    }

    /// <summary>
    /// 真偽のオプション
    /// </summary>
    public class CheckBoxControl : OptionControlBase
    {
        private readonly CheckBox checkBox = new CheckBox { AutoSize = true };

        public CheckBoxControl()
        {
            // The check box shows the title itself, so the label is hidden. The check box is not
            // the Editor, so the base layout still gives the label the full row.
            label.Visible = false;
            Controls.Add(checkBox);
            checkBox.CheckedChanged += (s, e) => SetValue(checkBox.Checked);
        }

        protected override void ShowValue()
        {
            checkBox.Text = Option.Title;
            // A null or non-bool value shows unchecked.
            checkBox.Checked = Option.Value is bool && (bool)Option.Value;
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            checkBox.Location = new Point(0, (Height - checkBox.Height) / 2);
        }
    }

    /// <summary>
    /// 整数のオプション(OptionInt の Min, Max, Incriment, UnitText)
    /// </summary>
    public class IntControl : OptionControlBase
    {
        private readonly NumericUpDown numeric = new NumericUpDown();

        public IntControl()
        {
            Editor = numeric;
            // The cast truncates the decimal value to an int.
            numeric.ValueChanged += (s, e) => SetValue((int)numeric.Value);
        }

        protected override void ShowValue()
        {
            OptionInt opt = Option as OptionInt;
            if (opt != null)
            {
                // Limits go in before the value because NumericUpDown throws for a Value outside
                // Minimum..Maximum. Narrowing the range may itself move the value, and showing
                // keeps that event from reaching the option.
                numeric.Minimum = opt.Min;
                numeric.Maximum = opt.Max;
                numeric.Increment = opt.Incriment;
                label.Text = string.IsNullOrEmpty(opt.UnitText) ? opt.Title : opt.Title + " (" + opt.UnitText + ")";
            }
            // Clamped so a stored value outside the range can't throw, and Convert.ToDecimal turns
            // null into 0. Example: Min 1, Max 10 and a stored 25 shows 10, while the option keeps
            // 25 until edited.
            numeric.Value = Math.Max(numeric.Minimum, Math.Min(numeric.Maximum, Convert.ToDecimal(Option.Value)));
        }
    }

    /// <summary>
    /// アダプターの行を上から縦に並べるパネル
    /// </summary>
    public class VStackPanel : Panel
    {
        private IAdapter adapter;

        /// <summary>
        /// 行の SplitPosition を揃える
        /// </summary>
        [DefaultValue(false)]
        public bool UseSplitter { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IAdapter Adapter
        {
            get { return adapter; }
            set
            {
                // The old adapter is unhooked first, so its later changes no longer rebuild this
                // panel.
                if (adapter != null)
                {
                    adapter.DataSetChangeHandler -= Adapter_Changed;
                    adapter.DataSetUpdateHandler -= Adapter_Changed;
                }
                adapter = value;
                if (adapter != null)
                {
                    adapter.DataSetChangeHandler += Adapter_Changed;
                    adapter.DataSetUpdateHandler += Adapter_Changed;
                }
                // Rebuilds at once; a null adapter leaves the panel empty.
                MakeItems();
            }
        }

        private void Adapter_Changed(object sender, EventArgs e)
        {
            MakeItems();
        }

        /// <summary>
        /// Rebuilds the rows, passing each old row to the adapter for reuse.
        /// </summary>
        private void MakeItems()
        {
            // Rows are copied before Controls.Clear, so the adapter can be offered the row at the
            // same index for reuse.
            var old = new List<Control>();
            foreach (Control c in Controls)
            {
                old.Add(c);
            }
            SuspendLayout();
            Controls.Clear();
            // Starts at the scroll offset, zero or negative, so a rebuilt list keeps its scrolled
            // position.
            int top = AutoScrollPosition.Y;
            int split = 0;
            // Checking the adapter in the loop condition makes a null adapter add no rows.
            for (int i = 0; adapter != null && i < adapter.Count; i++)
            {
                Control c = adapter.GetControl(i, i < old.Count ? old[i] : null);
                c.SetBounds(0, top, ClientSize.Width, c.Height);
                c.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                Controls.Add(c);
                top += c.Height;
                if (c is OptionControlBase)
                {
                    split = Math.Max(split, ((OptionControlBase)c).SplitPosition);
                }
            }
            // Example: option rows split at 100 and 140 all get 140, lining their editors up.
            // Other rows are left alone.
            if (UseSplitter)
            {
                foreach (Control c in Controls)
                {
                    if (c is OptionControlBase)
                    {
                        ((OptionControlBase)c).SplitPosition = split;
                    }
                }
            }
            // Layout was suspended while the rows were added and runs once here.
            ResumeLayout();
        }
    }

    /// <summary>
    /// オプションのグループ: its rows stacked in InnerPanel, the panel as high as its rows.
    /// </summary>
    [Designer(typeof(GroupPanelDesigner))]
    public class GroupPanel : UserControl
    {
        private readonly VStackPanel innerPanel = new VStackPanel { Dock = DockStyle.Fill };

        public GroupPanel()
        {
            Controls.Add(innerPanel);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IAdapter Adapter
        {
            get { return innerPanel.Adapter; }
            set
            {
                innerPanel.Adapter = value;
                // Runs after the adapter has built the rows synchronously, so the height is their
                // sum. Later adapter events that rebuild the rows don't change it.
                int height = 0;
                foreach (Control c in innerPanel.Controls)
                {
                    height += c.Height;
                }
                Height = height;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Panel InnerPanel => innerPanel;
    }
}
