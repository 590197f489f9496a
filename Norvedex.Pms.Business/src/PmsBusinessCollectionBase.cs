using System;
using System.ComponentModel;
using Norvedex.Common;
using System.Collections;
using System.Collections.Generic;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    /// <summary>
    /// Base list that fetches everything at startup. Geared towards fetching a small list of objects that will be selected from a list.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [Serializable()]
    public abstract class PmsBusinessCollectionBase<T> : BusinessCollectionBase, IList<T> where T : PmsBusinessBase<T>
    {
        /// <summary>
        ///     Count in list.
        /// </summary>
        private int _Count
        {
            get
            {
                return base.Count;
            }
        }

        /// <summary>
        ///     Copy of the list contents as an object array.
        /// </summary>
        private object[] _List
        {
            get
            {
                object[] items = new object[base.List.Count];
                base.List.CopyTo(items, 0);
                return items;
            }
        }

        /// <summary>
        ///     Gets the 'list of ids' represented by this collection.
        /// </summary>
        public double[] GetListOfIds()
        {
            double[] ids = new double[base.Count];
            for (int i = 0; i < base.Count; i++)
            {
                ids[i] = this[i].ID;
            }
            return ids;
        }

        /// <summary>
        /// Sorts this collection (for a single, straight ahead sort).
        /// </summary>
        /// <param name="propName">Property to sort on</param>
        /// <param name="direction">Ascending or descending?</param>
        public virtual void Sort(string propName, ListSortDirection direction)
        {
            GenericListSorter<T>.Sort(this, propName, direction);
        }

        /// <summary>
        ///   Save child objects.
        /// </summary>
        public override BusinessCollectionBase Save()
        {
            return Save(true, false);
        }

        /// <summary>
        /// Save this object on the data source.
        /// <param name="saveEntityHistory">True to save history.</param>
        /// <param name="ignoreCascades">True to ignore cascades.</param>
        /// </summary>
        /// <exception cref="ObjectStateNotValidForSaveException">If the <see cref="Norvedex.Pms.Business.GenericBizCollection&lt;T&gt;.IsValid"/> property is 
        /// <code>false</code>.</exception>
        /// <exception cref="SaveDuringActiveEditException">If the object is still
        /// in an <see cref="AbstractBaseCollection.EditLevel">Edit Level</see> that is greater than <code>0</code>.</exception>
        /// <exception cref="NotSupportedException">If <code>this object</code> is a child object (<see cref="AbstractBaseCollection.IsChild"/> returns
        /// <code>true</code>).</exception>
        /// <returns>the <c>saved</c> instance</returns>
        public BusinessCollectionBase Save(bool saveEntityHistory, bool ignoreCascades)
        {
            if (IsChild)
            {
                // can't save child objects
                throw new NotSupportedException("Can not directly save a child object");
            }

            if (EditLevel > 0)
            {
                // can't save objects that are still being editted
                throw new SaveDuringActiveEditException("Object is still being edited and can not be saved");
            }

            if (!IsValid)
            {
                // can't save invalid objects
                throw new ObjectStateNotValidForSaveException("Object is not valid and can not be saved");
            }

            // Only try to update the list if there's outstanding changes
            if (IsDirty)
            {
                // The data portal may return a different instance, so callers must use the return
                // value.
                return (BusinessCollectionBase)ClientDataPortal.Update(this, new UpdateCriteriaBase(saveEntityHistory, ignoreCascades));
            }
            // Nothing has changed, so the same instance is returned without a round trip.
            return this;
        }

        /// <summary>
        ///     Get or Set an Object.
        /// </summary>
        public T this[int index]
        {
            get { return (T)base.List[index]; }
            set { base.List[index] = value; }
        }

        /// <summary>
        /// Removes an element from this list.
        /// </summary>
        /// <param name="attribute">The element to remove</param>
        /// <returns><code>true</code> if the element was removed, <code>false</code> if the element wasn't in the list.</returns>
        public virtual bool Remove(T attribute)
        {
            // Uses the list's own equality check, so only an equal element is removed.
            if (List.Contains(attribute))
            {
                List.Remove(attribute);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds an element to this list.
        /// If the element is already in the list, it won't be added twice.
        /// <remarks>This is due to a limitation in the formatter. If an object in this list is added to the same list twice,
        /// the formatter will fail. Once it's fixed, we can remove this restriction.</remarks>
        ///<remarks>You should never <emph>create</emph> a PmsBusinessBase directly.  Rather you must always create it
        /// from the AddNew method of the appropriate BusinessCollection BusinessCollectionBase.</remarks>
        /// </summary>
        /// <param name="attribute">The element to add</param>
        public virtual void Add(T attribute)
        {
            // Duplicates are ignored silently, with no exception thrown.
            if (!List.Contains(attribute)) List.Add(attribute);
        }

        #region IList<T> Members
        /// <summary>
        /// Use just like you would Add.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="item"></param>
        public void Insert(int index, T item)
        {
            (this as IList).Insert(index, item);
        }

        /// <summary>
        /// This collection is always writable.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                // this collection is always writable
                return false;
            }
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return new Enumerator<T>(GetEnumerator());
        }

        /// <summary>
        /// Typed wrapper around a non-generic enumerator.
        /// </summary>
        /// <typeparam name="X"></typeparam>
        public class Enumerator<X> : IEnumerator<X>
        {
            private IEnumerator e;
            /// <summary>
            /// Wraps the given enumerator.
            /// </summary>
            /// <param name="e"></param>
            public Enumerator(IEnumerator e)
            {
                this.e = e;
            }
            #region IEnumerator<X> Members

            /// <summary>
            /// The current element.
            /// </summary>
            public X Current
            {
                get {
                    return (X)(e.Current);
                }
            }
            #endregion
            #region IEnumerator Members

            object IEnumerator.Current
            {
                get
                {
                    return this.Current;
                }
            }

            /// <summary>
            /// Advances to the next element.
            /// </summary>
            /// <returns></returns>
            public bool MoveNext()
            {
                return e.MoveNext();
            }

            /// <summary>
            /// Resets the wrapped enumerator.
            /// </summary>
            public void Reset()
            {
                e.Reset();
            }

            #endregion
            #region IDisposable Members

            /// <summary>
            /// Does nothing.
            /// </summary>
            public void Dispose()
            {
                
            }
            #endregion
        }

        /// <summary>
        /// Copies the elements to an array.
        /// </summary>
        /// <param name="array"></param>
        /// <param name="arrayIndex"></param>
        public void CopyTo(T[] array, int arrayIndex)
        {
            ((ICollection)this).CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Creates a new element, adds it to this list and returns it.
        /// <remarks>You should <strong>only</strong> create objects that will eventually be used with this syntax:
        /// <code> someBusinessCollection.AddNew();</code>
        /// This way should ensure that only valid objects get saved, and that they are added to the correct collection
        /// on the database. Note that this pattern should <em>always be</em> followed in case a model changes and this collection
        /// becomes a child of something else.</remarks>
        /// </summary>
        /// <returns></returns>
        public virtual T AddNew(StateToken state)
        {
            // The new item is created through the data portal with the given state and marked as a
            // child, so it cannot be saved on its own.
            T newAttribute = (T)ClientDataPortal.Create(new PmsBusinessBase<T>.CreateCriteriaBase(state));
            newAttribute.ForceMarkAsChild();
            // Appended directly, without the duplicate check in Add.
            List.Add(newAttribute);
            return newAttribute;
        }

        /// <summary>
        /// Gets the index of an item. Returns -1 if not found.
        /// </summary>
        /// <remarks>Items are checked with <code>object.Equals()</code>. Not that this may not be the right way to
        /// check if an object is in this list. If it isn't, you'll want to iterate thru the list and use what condition determines
        /// an object instance as a duplicate.</remarks>
        public int IndexOf(T attribute)
        {
            for (int i = 0; i < List.Count; i++)
            {
                if (List[i].Equals(attribute))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// True if an equal element is in this list.
        /// </summary>
        /// <param name="attribute"></param>
        /// <returns></returns>
        public bool Contains(T attribute)
        {
            // Each item's cast to PmsBusinessBase is needed to call its Equals override.
            foreach (T item in List)
                if(((PmsBusinessBase<T>)item).Equals(attribute))
                    return true;

            return false;
        }

        /// <summary>
        ///     Get an object by ID.
        /// </summary>
        public T GetByID(double ID)
        {
            foreach (PmsBusinessBase<T> item in List)
            {
                // This is an exact comparison of double values. Ids loaded from the database as
                // whole numbers compare reliably.
                if (item.ID == ID)
                    return item as T;
            }
            return null;
        }

        /// <summary>
        ///     Get the index of an object by ID.
        /// </summary>
        public int GetIndexOfID(double ID)
        {
            for (int i = 0; i < List.Count; i++)
            {
                if (ID == ((PmsBusinessBase<T>)List[i]).ID)
                    return i;
            }
            return -1;
        }

        /// <summary>
        ///     Return the data stored in this list as an array.
        /// </summary>
        /// <returns>an array containing the collection data</returns>
        public T[] ToArray()
        {
            T[] returnArray = new T[List.Count];
            List.CopyTo(returnArray, 0);
            return returnArray;
        }

        #endregion  //IList<T> Members
        /// <summary>
        /// Constructor
        /// </summary>
        protected PmsBusinessCollectionBase()
        {
            // Enables sorting, finding, editing, adding and removing for bound lists.
            AllowSort = true;
            AllowFind = true;
            AllowEdit = true;
            AllowNew = true;
            AllowRemove = true;
        }

        /// <summary>
        /// Do nothing
        /// </summary>
        public override void Dispose()
        {
        }
    }
}
