/*
 * Stores the option values and their labels exactly as passed in.
 */
using System;
using System.Collections.Generic;

namespace Norvedex.Pms.Business
{
	[Serializable]
	public class DropDownOperandInfo : IFilterOperandInfo
	{
		/// <summary>
		/// The lists are kept as given, with no copy and no length check against each other.
		/// </summary>
		public IList<object> _options;
		public IList<string> _labels;
		
		public DropDownOperandInfo(IList<object> options, IList<string> labels)
		{
			_options = options;
			_labels = labels;
		}
	}
}
