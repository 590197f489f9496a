using System;

namespace Norvedex.Common
{
	/// <summary>
	/// Base class of the read-only lists. The list refuses changes while locked; a DataPortal_Fetch
	/// unlocks it to fill it (or fills InnerList directly).
	/// </summary>
	[Serializable]
	public abstract class ReadOnlyCollectionBase : BindableCollectionBase
	{
		protected bool locked = true;

		protected override void OnInsert(int index, object value)
		{
			if (locked) throw new NotSupportedException("Insert is invalid for a read-only collection");
		}

		protected override void OnRemove(int index, object value)
		{
			if (locked) throw new NotSupportedException("Remove is invalid for a read-only collection");
		}

		protected override void OnClear()
		{
			if (locked) throw new NotSupportedException("Clear is invalid for a read-only collection");
		}

		protected override void OnSet(int index, object oldValue, object newValue)
		{
			if (locked) throw new NotSupportedException("Items can not be changed in a read-only collection");
		}

		protected virtual void DataPortal_Fetch(object criteria)
		{
			throw new NotSupportedException("Invalid operation - fetch not allowed");
		}
	}
}
