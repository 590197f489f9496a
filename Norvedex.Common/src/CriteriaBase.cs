/*
 * Holds the Type of the object that a criteria value refers to.
 */
using System;

namespace Norvedex.Common
{
	[Serializable()]
	public class CriteriaBase
	{
		public Type ObjectType;

		public CriteriaBase(Type type)
		{
			this.ObjectType = type;
		}

		public CriteriaBase()
		{
		}

	}
}
