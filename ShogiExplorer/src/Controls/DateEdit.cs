/*
 * A date-range editor made of two short-format pickers around a tilde label. The chosen dates live
 * in startDate and endDate. A user edit in a picker copies that picker's date into its field,
 * while the properties store the given value first and then display it. A flag keeps that display
 * step from writing a clipped value back into the field. OnLayout splits the width between the two
 * pickers.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ShogiExplorer.Controls
{
    /// <summary>
    /// 期間の入力(開始日～終了日). The dates are kept as set, also outside what the pickers can show
    /// (1600-01-01, DateTime.MaxValue); the pickers show them clipped to their range.
    /// </summary>
    public class DateEdit : UserControl
    {
        private readonly DateTimePicker startPicker = new DateTimePicker { Format = DateTimePickerFormat.Short };
        private readonly DateTimePicker endPicker = new DateTimePicker { Format = DateTimePickerFormat.Short };
        private readonly Label label = new Label { Text = "～", AutoSize = true };
        /// <summary>
        /// The initial range covers everything the pickers can show.
        /// </summary>
        private DateTime startDate = DateTimePicker.MinimumDateTime;
        private DateTime endDate = DateTimePicker.MaximumDateTime;
        /// <summary>
        /// True only while Show sets a picker, so the ValueChanged handlers ignore the clamped
        /// value being displayed.
        /// </summary>
        private bool showing;

        public DateEdit()
        {
            Controls.Add(startPicker);
            Controls.Add(label);
            Controls.Add(endPicker);
            // A user change keeps only the date part and drops any time of day.
            startPicker.ValueChanged += (s, e) => { if (!showing) startDate = startPicker.Value.Date; };
            endPicker.ValueChanged += (s, e) => { if (!showing) endDate = endPicker.Value.Date; };
        }

        public DateTime StartDate
        {
            get { return startDate; }
            set
            {
                startDate = value;
                Show(startPicker, value);
            }
        }

        public DateTime EndDate
        {
            get { return endDate; }
            set
            {
                endDate = value;
                Show(endPicker, value);
            }
        }

        private void Show(DateTimePicker picker, DateTime value)
        {
            showing = true;
            // Clamps into the range the picker can show, because assigning DateTimePicker.Value
            // outside it throws. DateTime.MaxValue, for example, is shown as MaximumDateTime while
            // endDate keeps MaxValue.
            picker.Value = value < DateTimePicker.MinimumDateTime ? DateTimePicker.MinimumDateTime
                : value > DateTimePicker.MaximumDateTime ? DateTimePicker.MaximumDateTime : value;
            showing = false;
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // Each picker gets half the width left after the label, capped at 140 and never
            // negative. With Width 300 and a 16-wide label each picker is 140 wide; with Width 200
            // each is 92.
            int w = Math.Max(Math.Min((Width - label.Width) / 2, 140), 0);
            startPicker.SetBounds(0, (Height - startPicker.Height) / 2, w, startPicker.Height);
            label.Location = new System.Drawing.Point(w, (Height - label.Height) / 2);
            endPicker.SetBounds(w + label.Width, (Height - endPicker.Height) / 2, w, endPicker.Height);
        }
    }
}
