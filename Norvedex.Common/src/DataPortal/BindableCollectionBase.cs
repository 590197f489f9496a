/*
 * Gives a non-generic list the change notification and optional sort and search that data binding
 * expects. Each insert, remove, set and clear hook of CollectionBase raises ListChanged with the
 * matching change type and index. Sorting and searching go through the explicit IBindingList
 * members, which throw NotSupportedException unless AllowSort or AllowFind is set. A sort reorders
 * InnerList directly, records the sort property and direction, then raises one Reset. AddNew
 * always throws, and the index methods do nothing.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace Norvedex.Common
{
	/// <summary>
	/// A collection that data binding can use: it reports its changes through ListChanged and can be
	/// sorted and searched by a property when AllowSort / AllowFind are set.
	/// </summary>
	[Serializable]
	public abstract class BindableCollectionBase : CollectionBase, IBindingList
	{
		/// <summary>
		/// Handlers are kept out of serialization, so a deserialized copy starts with no
		/// subscribers.
		/// </summary>
		[NonSerialized] private ListChangedEventHandler _listChanged;
		[NonSerialized] private PropertyDescriptor _sortProperty;
		private ListSortDirection _sortDirection;
		private bool _isSorted;

		public bool AllowNew { get; set; }
		public bool AllowEdit { get; set; }
		public bool AllowRemove { get; set; }
		public bool AllowSort { get; set; }
		public bool AllowFind { get; set; }

		public event ListChangedEventHandler ListChanged
		{
			add { _listChanged += value; }
			remove { _listChanged -= value; }
		}

		protected virtual void OnListChanged(ListChangedEventArgs e)
		{
			if (_listChanged != null) _listChanged(this, e);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
		}

		protected override void OnClearComplete()
		{
			OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
		}

		/// <summary>
		/// Sorts the items by the property's values.
		/// </summary>
		protected virtual void IBindingList_ApplySort(PropertyDescriptor property, ListSortDirection direction)
		{
			// The sign flips each comparison for descending order: 2 against 5 compares as -1,
			// becomes 1, and so 5 comes first.
			int sign = direction == ListSortDirection.Ascending ? 1 : -1;
			object[] items = InnerList.ToArray();
			// Comparer.Default orders null before any value; property values that cannot be
			// compared to each other make the sort throw.
			Array.Sort(items, delegate(object x, object y) { return sign * Comparer.Default.Compare(property.GetValue(x), property.GetValue(y)); });
			// Refilling InnerList bypasses the CollectionBase hooks, so subclasses see no per-item
			// insert or clear and no item events are raised.
			InnerList.Clear();
			InnerList.AddRange(items);
		}

		#region IBindingList

		bool IBindingList.AllowNew { get { return AllowNew; } }
		bool IBindingList.AllowEdit { get { return AllowEdit; } }
		bool IBindingList.AllowRemove { get { return AllowRemove; } }
		bool IBindingList.SupportsChangeNotification { get { return true; } }
		bool IBindingList.SupportsSearching { get { return AllowFind; } }
		bool IBindingList.SupportsSorting { get { return AllowSort; } }
		bool IBindingList.IsSorted { get { return _isSorted; } }
		PropertyDescriptor IBindingList.SortProperty { get { return _sortProperty; } }
		ListSortDirection IBindingList.SortDirection { get { return _sortDirection; } }

		object IBindingList.AddNew()
		{
			throw new NotSupportedException("AddNew is not supported; use the collection's own AddNew");
		}

		void IBindingList.AddIndex(PropertyDescriptor property) { }
		void IBindingList.RemoveIndex(PropertyDescriptor property) { }

		void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
		{
			if (!AllowSort) throw new NotSupportedException("Sorting is not allowed on this collection");
			IBindingList_ApplySort(property, direction);
			_sortProperty = property;
			_sortDirection = direction;
			_isSorted = true;
			// One Reset, because every position may have changed.
			OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
		}

		void IBindingList.RemoveSort()
		{
			// The items stay in their sorted order and no event is raised; only the recorded sort
			// is cleared.
			_sortProperty = null;
			_isSorted = false;
		}

		int IBindingList.Find(PropertyDescriptor property, object key)
		{
			if (!AllowFind) throw new NotSupportedException("Searching is not allowed on this collection");
			// A linear scan returns the first match; object.Equals lets a null key match a null
			// property value.
			for (int i = 0; i < InnerList.Count; i++)
				if (Equals(property.GetValue(InnerList[i]), key)) return i;
			return -1;
		}

		#endregion
	}
}
