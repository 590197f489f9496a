/*
 * Sorts an IList<T> in place by the value of a named public property. Sort looks up the property
 * and builds a Sorter closed over its type, so keys are compared with Comparer<K>.Default. That
 * sorter pairs each key with the item's original index and sorts those records. It then writes the
 * items back in ascending or reversed order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace Norvedex.Common
{
    public static class GenericListSorter<T>
    {
        public static void Sort(IList<T> list, PropertyDescriptor prop, ListSortDirection direction)
        {
            GenericListSorter<T>.Sort(list, prop.Name, direction);
        }
        
		public static void Sort(IList<T> list, string propName, ListSortDirection direction)
        {
            // An unknown property name gives null here, so the next line then throws.
            PropertyInfo keyProperty = typeof(T).GetProperty(propName);
            // Sorter<> is nested in a generic class, so its open form takes both T and K.
            Type sorterType = typeof(Sorter<>).MakeGenericType(typeof(T), keyProperty.PropertyType);
            ISorter sorter = (ISorter)Activator.CreateInstance(sorterType);

            sorter.Sort(keyProperty, list, direction);
        }

        private interface ISorter
        {
            void Sort(PropertyInfo keyProperty, IList<T> baseList, ListSortDirection direction);
        }

        private class Sorter<K>
			: ISorter
		{
			private List<SortRecord>										_list = new List<SortRecord>();
			private Comparer<K>												_comparer = Comparer<K>.Default;


			public void Sort(PropertyInfo keyProperty, IList<T> baseList, ListSortDirection direction)
			{
				int count = baseList.Count;
				SortRecord [] records = new SortRecord [count];
				// Items are copied first because baseList is overwritten while the sorted indices
				// still refer to original positions.
				T[] items = new T [count];

				for (int i=0; i < count; i++)
				{
                    T item = items[i] = baseList[i];
					records[i] = new SortRecord((K)keyProperty.GetValue(item, null), i);
				}

				// Array.Sort is not stable, so items with equal keys may change their relative
				// order.
				Array.Sort(records, delegate(SortRecord a, SortRecord b)
				                    	{
				                    		return _comparer.Compare(a.key, b.key);
				                    	});

				if (direction == ListSortDirection.Ascending)
				{
					for (int i = 0; i < count; i++)
					{
						baseList[i] = items[records[i].value];
					}
				}
				else
				{
					for (int i = 0; i < count; i++)
					{
						// Descending fills from the end, e.g. keys sorted as 1,2,3 put the item
						// with key 3 at index 0.
						baseList[count - i - 1] = items[records[i].value];
					}
				}
			}

			// This struct doesn't need to overide Equals - these are never tested
			// for equality.
			private struct SortRecord
			{
				public int value;
				public K key;

				public SortRecord(K k, int v)
				{
					value = v;
					key = k;
				}
			}
		}
    }
}
