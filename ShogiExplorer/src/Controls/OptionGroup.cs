using System.Collections.Generic;

namespace ShogiExplorer.Controls
{
    /// <summary>
    /// グループ化.
    /// </summary>
    public class OptionGroup : IOption
    {
        /// <summary>
        /// <see cref="IOption.Key"/>
        /// </summary>
        public string Key
        {
            // Always empty and ignores writes, so a group carries no key of its own and its
            // control is named with an empty string.
            get { return string.Empty; }
            set { }
        }

        /// <summary>
        /// <see cref="IOption.Value"/>
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// <see cref="IOption.Reset"/>
        /// </summary>
        public void Reset()
        {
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
        /// Child options shown inside the group panel; the list is fixed, so fill it rather than
        /// replace it.
        /// </summary>
        private List<IOption> options = new List<IOption>();
        public List<IOption> Items
        {
            get { return options; }
        }

        /// <summary>
        /// <see cref="IOption.NotifyValueChanged"/>
        /// </summary>
        public void NotifyValueChanged()
        {

        }
    }

    /// <summary>
    /// Trueを選択やUSI_Ownbookなど
    /// </summary>
    public class OptionCheckedGroup : IOption
    {
        private bool check;
        /// <summary>
        /// Never set in the shown code, so Reset always clears the check to false.
        /// </summary>
        private bool defaultValue;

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
            set
            {
                // Non-bool values are silently ignored, and a null value throws on GetType.
                if (value.GetType() == typeof(bool))
                {
                    check = (bool)(value);
                }
            }
        }

        /// <summary>
        /// <see cref="IOption.Reset"/>
        /// </summary>
        public void Reset()
        {
            check = defaultValue;
        }

        /// <summary>
        /// <see cref="IOption.Description"/>
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// <see cref="IOption.Title"/>
        /// </summary>
        public string Title { get; set; }

        private List<IOption> options = new List<IOption>();
        public List<IOption> Items
        {
            get { return options; }
        }

        /// <summary>
        /// <see cref="IOption.NotifyValueChanged"/>
        /// </summary>
        public void NotifyValueChanged()
        {

        }
    }
}
