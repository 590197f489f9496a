/*
 * Abstract base for ID generators of any value type, holding the IDSequence they draw from.
 */
using System;

namespace Norvedex.Common.Data
{
	[Serializable()]
	public abstract class IDGeneratorBase<T> where T : struct
	{
		public abstract T GetNextID();

		public IDSequence Sequence
		{
			get{return _sequence;}
		}

		public IDGeneratorBase(IDSequence sequence)
		{
			_sequence = sequence;
		}

		private IDSequence _sequence;
	}
}
