/*
 * Option that carries a control Type fixed at construction. Key always reads empty and ignores
 * writes, and Reset and NotifyValueChanged do nothing.
 */
using System;

namespace ShogiExplorer.Controls
{
	public class OptionCtl : IOption
	{
		public OptionCtl(Type type)
		{
			control = type;
		}

		public string Key
		{
			get
			{
				return string.Empty;
			}
			set
			{

			}
		}

		public object Value { get; set; }

		public void Reset()
		{
		}

		public string Description { get; set; }

		public string Title { get; set; }

		private Type control;

		public Type Control
		{
			get
			{
				return control;
			}
		}

		public void NotifyValueChanged()
		{
		}
	}
}
