/*
 * Integer-valued choice option for a combo box. When EntryValues is non-empty, Index is the
 * position of the current value in that list. When it is empty, the value and the index are the
 * same number. Entrys holds the displayed labels, and both lists can be replaced wholesale through
 * their setters. OptionIntRadio inherits this unchanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ShogiExplorer.Controls
{
    /// <summary>
    /// 数値指定タイプのコンボボックス指定.
    /// </summary>
    public class OptionIntCombo : IOption, IOptionCombo
    {
        private int currentValue;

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
            // Unboxing requires a boxed int: a long, a string or null throws.
            set { currentValue = (int)value; }
        }

        /// <summary>
        /// 現在の値
        /// </summary>
        public int Index
        {
            get
            {
                // Example: EntryValues [100, 200, 400] with value 200 gives Index 1, and setting
                // Index 2 stores 400. A value absent from the list gives -1.
                if (entryValues.Count != 0)
                {
                    return entryValues.IndexOf(currentValue);
                }
                else
                {
                    // The value is returned as the index, so value 3 reads as Index 3, with no
                    // range check against Entrys.
                    return currentValue;
                }
            }
            set
            {
                if (entryValues.Count != 0)
                {
                    // An out-of-range index throws from the List indexer.
                    currentValue = entryValues[value];
                }
                else
                {
                    currentValue = value;
                }
            }
        }

        /// <summary>
        /// <see cref="IOption.DefaultValue"/>
        /// </summary>
        public int DefaultValue { get; set; }

        /// <summary>
        /// <see cref="IOption.Reset"/>
        /// </summary>
        public void Reset()
        {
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

        private List<string> entrys = new List<string>();
        public List<string> Entrys
        {
            get { return entrys; }
            set { entrys = value; }
        }

        private List<int> entryValues = new List<int>();
        public List<int> EntryValues
        {
            get { return entryValues; }
            set { entryValues = value; }
        }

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
    /// ラジオボタン.
    /// </summary>
    public class OptionIntRadio : OptionIntCombo
    {
    }
}
