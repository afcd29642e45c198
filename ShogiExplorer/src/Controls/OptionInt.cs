/*
 * Integer option that keeps its value in a private int; Reset copies DefaultValue into it. Min,
 * Max (default int.MaxValue) and Incriment (default 1) are stored alongside.
 */
namespace ShogiExplorer.Controls
{
	public class OptionInt : IOption
	{
		public int Max { get; set; } = int.MaxValue;

		public int Incriment { get; set; } = 1;

		public OptionInt()
		{
		}

		public string Key { get; set; }

		public object Value
		{
			get
			{
				return val;
			}
			set
			{
				// Unboxing cast: a null value throws NullReferenceException, and any boxed type
				// other than int throws InvalidCastException.
				val = (int)value;
			}
		}

		public int DefaultValue { get; set; }

		public int Min { get; set; }

		public void Reset()
		{
			val = DefaultValue;
		}

		public string Description { get; set; }

		public string Title { get; set; }

		public string UnitText { get; set; }

		private int val;
	
		public void NotifyValueChanged()
		{

		}
	}
}
