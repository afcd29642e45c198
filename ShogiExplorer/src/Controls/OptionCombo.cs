/*
 * String-valued choice option for a combo box: Value holds the selected string, and Index maps it
 * to a position among the choices. Entrys lists the displayed choices. When entryValues is
 * non-empty, it holds the values actually used, and Index works against that list instead.
 * OptionRadio inherits all of this unchanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ShogiExplorer.Controls
{
    /// <summary>
    /// コンボボックスでの指定用.
    /// </summary>
    public class OptionCombo : IOption, IOptionCombo
    {
        private string currentValue;

        /// <summary>
        /// <see cref="IOption.Key"/>
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// <see cref="IOption.Value"/>
        /// </summary>
        public object Value
        {
            get { return currentValue; }
            // Any non-string value throws InvalidCastException; null is accepted.
            set { currentValue = (string)value; }
        }

        /// <summary>
        /// 現在の値
        /// </summary>
        public int Index
        {
            get
            {
                // Example: with Entrys ["Low","High"] and no entryValues, a current value of
                // "High" gives 1, and a value found in neither list gives -1 from IndexOf.
                if (entryValues.Count != 0)
                {
                    return entryValues.IndexOf(currentValue);
                }
                else
                {
                    return entrys.IndexOf(currentValue);
                }
            }
            set
            {
                if (entryValues.Count != 0)
                {
                    // An index outside the list throws ArgumentOutOfRangeException from the List
                    // indexer.
                    currentValue = entryValues[value];
                }
                else
                {
                    currentValue = entrys[value];
                }
            }
        }

        /// <summary>
        /// <see cref="IOption.DefaultValue"/>
        /// </summary>
        public string DefaultValue { get; set; }

        /// <summary>
        /// <see cref="IOption.Reset"/>
        /// </summary>
        public void Reset()
        {
            // Reset and the setters do not raise ValueChanged; callers must call
            // NotifyValueChanged themselves.
            currentValue = DefaultValue;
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
        /// The property only returns the reference, but callers can still fill or clear the
        /// returned list.
        /// </summary>
        private List<string> entrys = new List<string>();
        public List<string> Entrys
        {
            get { return entrys; }
        }

        /// <summary>
        /// 選択肢と実行用の値が異なる場合は、ここに実行用の値を入れる.
        /// </summary>
        private List<string> entryValues = new List<string>();

        /// <summary>
        /// <see cref="IOption.ValueChanged"/>
        /// </summary>
        public event EventHandler<EventArgs> ValueChanged;

        /// <summary>
        /// <see cref="IOption.NotifyValueChanged"/>
        /// </summary>
        public void NotifyValueChanged()
        {
            // The event is raised with the option itself as sender and empty event args.
            if (ValueChanged != null)
            {
                ValueChanged(this, new EventArgs());
            }
        }
    }

    /// <summary>
    /// ラジオボタンで表示する.
    /// </summary>
    public class OptionRadio : OptionCombo
    {
    }
}
