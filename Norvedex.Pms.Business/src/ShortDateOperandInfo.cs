/*
 * Carries no data; only its type distinguishes this filter operand.
 */
using System;

namespace Norvedex.Pms.Business
{
	[Serializable]
	public class ShortDateOperandInfo : IFilterOperandInfo
	{
	}
}
