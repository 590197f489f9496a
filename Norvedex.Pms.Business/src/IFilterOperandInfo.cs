using System;
using System.Collections.Generic;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Marks the description of a filter operand; the client picks its input control by the concrete type.
	/// </summary>
	public interface IFilterOperandInfo
	{
	}

	[Serializable]
	public class PickListOperandInfo : IFilterOperandInfo
	{
		/// <summary>
		/// Maps each pick list value to its display text.
		/// </summary>
		public Dictionary<string, string> Values;

		public PickListOperandInfo(Dictionary<string, string> values)
		{
			Values = values;
		}
	}
	[Serializable]
	public class IntegerFieldOperandInfo : IFilterOperandInfo
	{
		/// <summary>
		/// Carries no data; the type itself marks an integer operand.
		/// </summary>
		public IntegerFieldOperandInfo()
		{ }
	}
	[Serializable]
	public class DateOperandInfo : IFilterOperandInfo
	{
		/// <summary>
		/// Carries no data; the type itself marks a date operand.
		/// </summary>
		public DateOperandInfo()
		{ }
	}
}
