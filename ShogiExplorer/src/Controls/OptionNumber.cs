using System;

namespace ShogiExplorer.Controls
{
    /// <summary>
    /// 数値指定クラス.
    /// </summary>
    public class OptionNumberBase<T> : IOption
    {
        private T number;

        /// <summary>
        /// <see cref="IOption.Key"/>
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// <see cref="IOption.Value"/>
        /// </summary>
        public object Value
        {
            get { return number; }
            // The cast requires exactly a boxed T; for OptionNumberLong a boxed int throws.
            set { number = (T)value; }
        }

        /// <summary>
        /// <see cref="IOption.DefaultValue"/>
        /// </summary>
        public T DefaultValue { get; set; }

        /// <summary>
        /// 値の最小.
        /// </summary>
        public T Min { get; set; }

        /// <summary>
        /// 値の最大.
        /// </summary>
        public T Max { get; set; }

        public void Reset()
        {
            // Does not raise ValueChanged; callers call NotifyValueChanged themselves.
            number = DefaultValue;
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

    /// <summary>
    /// 数字タイプ
    /// </summary>
    public class OptionNumber : OptionNumberBase<int>
    {
    }

    /// <summary>
    /// Same as OptionNumber but for values beyond the int range.
    /// </summary>
    public class OptionNumberLong : OptionNumberBase<long>
    {
    }

    /// <summary>
    /// spin用.
    /// </summary>
    public class OptionSpin : OptionNumberBase<int>
    {
    }
}
