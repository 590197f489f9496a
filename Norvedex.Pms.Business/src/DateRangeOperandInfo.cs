/*
 * Serializable filter operand type with no members of its own.
 */
using System;

namespace Norvedex.Pms.Business
{
	[Serializable]
	public class DateRangeOperandInfo : IFilterOperandInfo
	{
	}
}
