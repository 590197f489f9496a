using System;
using System.Collections;
using System.Collections.Generic;

namespace Norvedex.Common
{
    /// <summary>
    /// Provides a lightweight, read-only iterator around a dynamically-built listing based
    /// on a typed source (implements IEnumerable, IEnumerable of <<TO>> interfaces)
    /// </summary>
    /// <typeparam name="TO">Type of the destination object</typeparam>
    public class LightweightEnumerable<TO> : IEnumerable<TO>
        where TO : class
    {
        /// <summary>
        /// Source enumerable of IEnumerable typed elements
        /// </summary>
        private IEnumerable _fromEnumerable;

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="fromEnumerable">Source enumerable of IEnumerable typed elements</param>
        public LightweightEnumerable(IEnumerable fromEnumerable)
        {
            // The source is kept by reference, so each enumeration sees its contents as they are
            // at that moment.
            _fromEnumerable = fromEnumerable;
        }

        /// <summary>
        /// Gets enumerator for TO elements.
        /// </summary>
        IEnumerator<TO> IEnumerable<TO>.GetEnumerator()
        {
            // Every call wraps a fresh source enumerator, so separate enumerations do not share a
            // position.
            return new Enumerator(_fromEnumerable.GetEnumerator());
        }

        /// <summary>
        /// Gets enumerator for source elements.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return new Enumerator(_fromEnumerable.GetEnumerator());
        }
         
        /// <summary>
        /// Provides a default enumerator for the LightweightEnumerable class
        /// </summary>
        private class Enumerator : IEnumerator<TO>
        {
            /// <summary>
            /// Underlying enumerator from the source IEnumerable
            /// </summary>
            private IEnumerator _fromEnumerator;

            /// <summary>
            /// Enumerator constructor
            /// </summary>
            /// <param name="fromEnumerator">Underlying enumerator from the source IEnumerable</param>
            public Enumerator(IEnumerator fromEnumerator)
            {
                _fromEnumerator = fromEnumerator;
            }

            /// <summary>
            /// Gets the current element in the collection.
            /// </summary>
            TO IEnumerator<TO>.Current 
            {
                // An element that is not a TO comes back as null rather than throwing. MoveNext
                // still counts it, so the number of items never changes.
                get { return _fromEnumerator.Current as TO; }
            }

            /// <summary>
            /// Same as Dispose
            /// </summary>
            void IDisposable.Dispose() {}

            /// <summary>
            /// Gets the current element in the collection.
            /// </summary>
            object IEnumerator.Current 
            {
                // The non-generic view applies the same cast, so both interfaces yield identical
                // values.
                get { return _fromEnumerator.Current as TO; }
            }

            /// <summary>
            /// Advances the enumerator to the next element of the collection.
            /// </summary>
            bool IEnumerator.MoveNext()
            {
                return _fromEnumerator.MoveNext();
            }

            /// <summary>
            /// Sets the enumerator to its initial position, which is before the first element in the collection.
            /// </summary>
            void IEnumerator.Reset()
            {
                // Reset is passed straight to the source enumerator, so it works only as far as
                // that enumerator supports it.
                _fromEnumerator.Reset();
            }
        }
    }
}
