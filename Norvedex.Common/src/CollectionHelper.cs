using System;
using System.Collections;
using System.Collections.Generic;

namespace Norvedex.Common
{
    /// <summary>
    /// Helper functions for sorting and moving collection elements.
    /// </summary>
    public sealed class CollectionHelper
    {
        /// <summary>
        /// Private so this class, which holds only static helpers, is never instantiated.
        /// </summary>
        private CollectionHelper()
        {
        }

        public delegate Decimal SumForEachDelegate<T>(T item);

        /// <summary>
        /// Sums the entries 1 by 1 in the collection using the supplied delegate
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="del"></param>
        /// <returns></returns>
        public static Decimal SumForEach<T>(IEnumerable<T> list, Func<T, Decimal> del)
        {
            // An empty sequence yields 0. Decimal addition is checked, so going past the decimal
            // range throws OverflowException. Example: items mapped to 1.5 and 2.25 give 3.75.
            Decimal total = new Decimal(0);

            foreach (T item in list)
                total += del(item);

            return total;
        }

        /// <summary>
        /// Returns true if passed value exists in the following params list.
        /// </summary>
        /// <param name="value">Untyped value.</param>
        /// <param name="list">The list of values to compare to.</param>
        /// <returns>
        /// true if passed value exists in the following params list;
        /// otherwise, false
        /// </returns>
        public static bool In(object value, params object[] list)
        {
            // A null array gives false even when value is null. In(x, null) binds null to the
            // array itself, so it lands here.
            if (list == null)
                return false;

            foreach (object o in list)
            {
                // A null value matches only a null entry and never calls Equals. Otherwise
                // value.Equals decides, so a boxed int 1 does not match a boxed long 1.
                if (value == null)
                {
                    if (o == null)
                        return true;

                    continue;
                }

                if (value.Equals(o))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true if passed value exists in the following params list.
        /// </summary>
        /// <param name="value">Typed value.</param>
        /// <param name="list">The list of values to compare to.</param>
        /// <returns>
        /// true if passed value exists in the following params list;
        /// otherwise, false
        /// </returns>
        /// <remarks>Type is determined by the callee and this should be preferred over the untyped function of the same name when possible.</remarks>
        public static bool In<T>(T value, params T[] list)
        {
            if (list == null)
                return false;

            foreach (T t in list)
            {
                // For a value type T, value is never null, so only Equals is used.
                if (value == null)
                {
                    if (t == null)
                        return true;

                    continue;
                }

                if (value.Equals(t))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns a copy of the collection sorted by the named public property.
        /// </summary>
        /// <param name="source">The source collection.</param>
        /// <param name="publicPropertyName">The public property to sort by.</param>
        /// <returns>The sorted collection.</returns>
        public static ArrayList SortByPublicProperty(ICollection source, string publicPropertyName)
        {
            return SortByPublicProperty(source, publicPropertyName, false);
        }
        /// <summary>
        /// Returns a copy of the collection sorted by the named public property.
        /// </summary>
        /// <param name="source">The source collection.</param>
        /// <param name="publicPropertyName">The public property to sort by.</param>
        /// <param name="descending"></param>
        /// <returns>The sorted collection.</returns>
        public static ArrayList SortByPublicProperty(ICollection source, string publicPropertyName, bool descending)
        {
            return new ArrayList(SortByPublicProperty<object>(source, publicPropertyName, descending == true ? SortDirection.Descending : SortDirection.Ascending));
        }
        ///<summary>
        /// Returns a copy of the collection sorted by the named public property.
        ///</summary>
        ///<param name="source">The source collection.</param>
        ///<param name="publicPropertyName">The public property to sort by.</param>
        ///<param name="sortOrder"></param>
        ///<typeparam name="T"></typeparam>
        /// <returns>The sorted collection.</returns>
        public static List<T> SortByPublicProperty<T>(ICollection source, string publicPropertyName, SortDirection sortOrder)
           where T : class
        {
            // A null source returns null rather than an empty list.
            if (source == null)
                return null;

            var arrayList = new ArrayList(source);
            // With zero or one element the comparer is never created, so nothing here touches the
            // named property.
            if (source.Count > 1)
            {
                var comparer = new ReflectedComparer(publicPropertyName);

                // ArrayList.Sort is not stable, so elements with equal keys may come back in any
                // order. Descending order is that same result reversed.
                arrayList.Sort(comparer);

                if (sortOrder == SortDirection.Descending)
                    arrayList.Reverse();
            }

            var list = new List<T>(arrayList.Count);

            // Elements that are not T become null instead of throwing, so the count always matches
            // the source. The non-generic overload uses object, which keeps every element.
            foreach (var o in arrayList)
                list.Add(o as T);

            return list;
        }
        ///<summary>
        /// Returns true if the specified collection is null or empty.
        ///</summary>
        ///<param name="array">The collection to test</param>
        /// <returns>true if the specified collection is null or empty; 
        /// otherwise, false.</returns>
        public static bool IsEmpty(ICollection array)
        {
            return array == null || array.Count == 0;
        }
        ///<summary>
        /// Returns true if the specified collection is null or empty.
        ///</summary>
        ///<param name="array">The collection to test</param>
        /// <returns>true if the specified collection is null or empty; 
        /// otherwise, false.</returns>
        public static bool IsEmpty(Array array)
        {
            return array == null || array.Length == 0;
        }
        /// <summary>
        /// Returns the specified DateTime value in a variable number of arguments,
        /// such that every other DateTime value passed in the list is greater than
        /// or equal to the returned value.
        /// </summary>
        /// <param name="args">The list of DateTime values.</param>
        /// <returns>The minimum DateTime value from the specified list.</returns>
        public static DateTime Min(params DateTime[] args)
        {
            // args must be non-null and non-empty. The strict comparison keeps the first of equal
            // values. Starting at index 0 only compares the first value with itself.
            if (args.Length == 0)
                throw new ArgumentException("args must not be empty", "args");

            Int32 dtx = 0;

            for (Int32 x = 0; x < args.Length; x++)
            {
                if (args[x] < args[dtx])
                    dtx = x;
            }

            return args[dtx];
        }
        /// <summary>
        /// Returns the specified DateTime value in a variable number of 
        /// arguments, such that every DateTime value passed is less than or
        /// equal to the returned value.
        /// </summary>
        /// <param name="args">The list of DateTime values.</param>
        /// <returns>The maximum DateTime value from the specified list.</returns>
        public static DateTime Max(params DateTime[] args)
        {
            if (args.Length == 0)
                throw new ArgumentException("args must not be empty", "args");

            Int32 dtx = 0;

            for (Int32 x = 0; x < args.Length; x++)
            {
                // As in Min, ties resolve to the earliest index.
                if (args[x] > args[dtx])
                    dtx = x;
            }

            return args[dtx];
        }

        /// <summary>
        /// Splits the specified list (ICollection) into separate lists at every index
        /// specified in the indexes list, where an index value of '0' would begin a new
        /// list. 
        /// </summary>
        /// <param name="sourceList">The list of objects to be split.</param>
        /// <param name="indexes">The indexes at which to split the source 
        /// list.</param>
        /// <returns>A new list composed of the split lists.</returns>
        /// <remarks>
        /// For instance, if your sourceList contains the following string
        /// values:
        /// 	"A", "B", "C", "D", "E", "F",
        /// 	"G", "H"
        /// 
        /// and you call CollectionHelper.SplitListByIndexes(sourceList, new List&lt;int&gt;{0, 6}), then
        /// your return list will contain the following lists of string values
        /// 	("A", "B", "C", "D", "E", "F"),
        /// 	("G", "H")
        /// 
        /// if however you called
        /// CollectionHelper.SplitListByIndexes(sourceList, new List&lt;int&gt;{0, 6, 7}), the result would be
        /// 	("A", "B", "C", "D", "E", "F"),
        /// 	("G"),
        /// 	("H")
        /// </remarks>
        public static List<List<object>> SplitListByIndexes(ICollection sourceList, List<int> indexes)
        {
            List<List<object>> returnList = new List<List<object>>();
            List<object> currentCollection = null;
            int cnt = 0;

            // Elements before the first listed index belong to no group and are dropped. Indexes
            // that are negative or not below the count never match. Example: A to H with indexes
            // {2, 5} give (C, D, E) and (F, G, H). The order of indexes and any duplicates do not
            // matter.
            foreach (object o in sourceList)
            {
                // Contains scans the whole index list for every element, so the cost grows with
                // items times indexes.
                if (indexes.Contains(cnt))
                {
                    currentCollection = new List<object>();
                    returnList.Add(currentCollection);
                    }

                if (currentCollection != null)
                    currentCollection.Add(o);
                cnt++;
            }

            return returnList;
        }

        /// <summary>
        /// Splits the specified list (ICollection) into separate lists of contiguous 
        /// data no longer than maxChunkSize
        /// </summary>
        /// <param name="sourceList">The list of objects to be split.</param>
        /// <param name="maxChunkSize">The maximium number of items you want in a list returned</param>
        /// <returns>A new list composed of the split lists.</returns>
        /// <remarks>
        /// For instance, if your sourceList contains the following string
        /// values:
        /// 	"A", "B", "C", "D", "E", "F",
        /// 	"G", "H"
        /// 
        /// and you call CollectionHelper.SplitListInChunks(sourceList, 5), then
        /// your return list will contain the following lists of string values
        /// 	("A", "B", "C", "D", "E")
        /// 	("F", "G", "H"),
        /// </remarks>
        public static List<List<object>> SplitListInChunks(ICollection sourceList, int maxChunkSize)
        {
            // Null gives null. An empty source gives an empty list.
            if (sourceList == null)
            {
                return null;
            }


            List<int> indexes = new List<int>();
            // maxChunkSize must be at least 1. Example: eight items with size 5 give start indexes
            // {0, 5}.
            for (int i = 0; i < sourceList.Count; i += maxChunkSize)
            {
                indexes.Add(i);
            }
            return SplitListByIndexes(sourceList, indexes);
        }

        /// <summary>
        /// Shuffles a specified range in an ArrayList (the given ArrayList is
        /// affected by this operation). Only the elements within the range are
        /// moved; all other elements keep their positions.
        /// </summary>
        /// <param name="source">The ArrayList to shuffle.</param>
        /// <param name="beginIndex">The beginning index for the range to shuffle</param>
        /// <param name="count">The count of elements to shuffle (beginning at beginIndex). 
        /// Passing in -1 to this parameter will cause the method to shuffle
        /// all elements from beginIndex -> the end of the list.
        /// </param>
        public static void ShuffleArrayListRange(ref ArrayList source, int beginIndex, int count)
        {
            int size = source.Count;

            // beginIndex must lie in 0 to Count-1, so an empty list always throws here.
            if (beginIndex < 0 || beginIndex >= size)
            {
                throw new ArgumentOutOfRangeException("beginIndex", beginIndex, string.Format(
                    "Invalid parameters in ShuffleArrayList: beginIndex value out of expected range ({0} to {1})", 0, size));
            }

            // Only -1 is translated; any other count is taken as given. A count reaching past the
            // end throws in the copy loop below, before source is written.
            if (count == -1)
                count = size - beginIndex;

            // Quick exit with no work if they specify count of 1
            if (count < 2)
                return;

            // The range is copied first because the writes below overwrite slots whose elements
            // may not have been picked yet.
            ArrayList temp = new ArrayList(count);

            //keep track of the original order of the range elements
            int i;
            for (i = 0; i < count; i++)
                temp.Add(source[i + beginIndex]);

            // The seed is the low 32 bits of the current tick count. Calls that read the same tick
            // value produce the same permutation.
            Random rnd = new Random((int)DateTime.Now.Ticks);

            for (i = 0; i < count; i++)
            {
                // j counts the elements not yet placed. Each pick is removed from temp, so every
                // element lands exactly once. Example with count 3: k is drawn from 0..2, then
                // 0..1, then 0.
                int j = count - i;
                int k = rnd.Next(j);
                source[beginIndex + i] = temp[k];
                temp.RemoveAt(k);
            }
        }
        ///<summary>
        /// Combines enumerables into a single IList{T}. This can be used to combine collections into a single collection by type.
        ///</summary>
        ///<param name="lonely"></param>
        ///<param name="args"></param>
        ///<typeparam name="T"></typeparam>
        ///<returns>A concatenated list of a sequence of values from a sequence of IEnumerable{T}</returns>
        public static IList<T> CombineEnumerableSets<T>(T lonely, params IEnumerable<T>[] args)
        {
            IList<T> collectedList = CombineEnumerableSets(args);
            // lonely is appended after all elements of args, not placed first.
            collectedList.Add(lonely);
            return collectedList;
        }
        ///<summary>
        /// Combines enumerables into a single IList{T}. This can be used to combine collections into a single collection by type.
        ///</summary>
        ///<param name="args"></param>
        ///<typeparam name="T"></typeparam>
        ///<returns>A concatenated list of a sequence of values from a sequence of IEnumerable{T}</returns>
        public static IList<T> CombineEnumerableSets<T>(params IEnumerable<T>[] args)
        {
          List<T> collectedList = new List<T>();

          // A null args array or a null sequence inside it throws. The result is a new List, so
          // callers may add to it.
          foreach (IEnumerable<T> enumerable in args)
          {
            foreach (T o in enumerable)
            {
              collectedList.Add(o);
            }
          }

          return collectedList;
        }

        public static IEnumerable<TO> CastIEnumerablesAs<TO>(IEnumerable from) where TO : class
        {
            return new LightweightEnumerable<TO>(from);
        }
    }



}
