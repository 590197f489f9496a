/*
 * Keeps a running decimal sum: Add adds each value through Lib.CastTo and ignores values that
 * throw InvalidCastException, and Clear resets the sum to zero.
 */
using System;

namespace Norvedex.Common.Reporting
{
	public class DecimalSumAggregate : IReportAggregate
	{
		private decimal _value;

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
				_value += Lib.CastTo<decimal>(value, 0);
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
