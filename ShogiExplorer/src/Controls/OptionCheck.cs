using System;

namespace ShogiExplorer.Controls
{
    /// <summary>
    /// チェックボックス.
    /// </summary>
    public class OptionCheck : IOption
    {
        private bool check;

        /// <summary>
        /// <see cref="IOption.Key"/>
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// <see cref="IOption.Value"/>
        /// </summary>
        public object Value
        {
            get { return check; }
            // Throws if given anything but a boxed bool; null throws too.
            set { check = (bool)value; }
        }

        /// <summary>
        /// <see cref="IOption.DefaultValue"/>
        /// </summary>
        public bool DefaultValue { get; set; }

        /// <summary>
        /// <see cref="IOption.Reset"/>
        /// </summary>
        public void Reset()
        {
            // Does not raise ValueChanged; callers call NotifyValueChanged themselves.
            check = DefaultValue;
        }

        /// <summary>
        /// <see cref="IOption.Description"/>
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// <see cref="IOption.Title"/>
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// <see cref="IOption.ValueChanged"/>
        /// </summary>
        public event EventHandler<EventArgs> ValueChanged;

        /// <summary>
        /// <see cref="IOption.NotifyValueChanged"/>
        /// </summary>
        public void NotifyValueChanged()
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, new EventArgs());
            }
        }
    }
}
