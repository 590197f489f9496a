/*
 * Keeps a running single-precision sum: Add adds each value through Lib.CastTo and ignores values
 * that throw InvalidCastException, and Clear resets the sum to zero.
 */
using System;

namespace Norvedex.Common.Reporting
{
	public class FloatSumAggregate : IReportAggregate
	{
		private Single _value;

		public object Value
		{
			get
			{
				return _value;
			}
		}

		public void Add(object value)
		{
			try
			{
				_value += Lib.CastTo<Single>(value, 0);
			}
			catch (InvalidCastException)
			{
			}
		}

		public void Clear()
		{
			_value = 0;
		}
	}
}
