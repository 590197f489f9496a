/*
 * Base for read-only collections of struct items on top of Norvedex.Common.ReadOnlyCollectionBase.
 * It adds typed IList<T> access and enumeration by unboxing the base's items, and sorting through
 * a typed copy of the list. It also adds helpers that read property values from MetaAttribute XML,
 * parsing each document once per id. The generic add, insert, remove and copy members forward to
 * the base's non-generic IList, so whether they succeed is decided there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using Norvedex.Common;

namespace Norvedex.Pms.Business
{
  [Serializable]
  public abstract class PmsReadOnlyCollectionBase<T> : Norvedex.Common.ReadOnlyCollectionBase, IList<T> where T : struct
  {
    /// <summary>
    /// The cache is not serialized, so it is null after deserialization; GetMetaPropertyArray
    /// recreates it when needed.
    /// </summary>
    [NonSerialized]
    private Dictionary<double, XmlDocument> _xmlCache = null;

    protected PmsReadOnlyCollectionBase()
      : base()
    {
      _xmlCache = new Dictionary<double, XmlDocument>();
      this.AllowSort = true;
    }

    #region List<T>
    public T this[int index]
    {
      get
      {
        return (T)base.List[index];
      }
      set
      {
        throw new NotSupportedException("The collection is read-only.");
      }
    }

    public bool Contains(T item)
    {
      // A linear scan using the struct's Equals on each boxed item.
      foreach (T thisItem in base.List)
        if (thisItem.Equals(item))
          return true;

      return false;
    }

    /// <summary>
    /// Counts by enumerating and casting every item, so an item that is not a T throws
    /// InvalidCastException.
    /// </summary>
    public int ItemCount
    {
      get
      {
        int count = 0;
        foreach (object obj in base.List)
        {
          T item = (T)obj;
          count++;
        }

        return count;
      }
    }

    #endregion

    #region Common Methods

    protected K GetMetaProperty<K>(double id, string xml, string property)
    {
      IList<K> result = GetMetaPropertyArray<K>(id, xml, property);

      // Returns the first match, or default(K) when there is none: null for string and nullable
      // types, false for bool, 0 for int.
      if (result.Count == 0)
        return default(K);
      else
        return result[0];
    }

    /// <summary>Return the property in the xml wrapped in the MetaAttribute of the same name.</summary>
    /// <typeparam name="K">The Type to return when Boxing the MetaAttribute result</typeparam>
    /// <param name="id">Key under which the parsed xml is cached</param>
    /// <param name="xml">Serialized Xml in the StringValue property of a MetaAttribute</param>
    /// <param name="property">The property to return</param>
    /// <returns>The matching values</returns>
    protected IList<K> GetMetaPropertyArray<K>(double id, string xml, string property)
    {
      XmlDocument xd = null;

      if (_xmlCache == null)
        _xmlCache = new Dictionary<double, XmlDocument>();

      // The cache is keyed only by id, so a later call with the same id reuses the first document
      // and ignores the xml passed in.
      if (!_xmlCache.TryGetValue(id, out xd))
      {
        _xmlCache[id] = xd = new XmlDocument();
        xd.LoadXml(xml);
      }

      String selector;

      if (typeof(K) == typeof(string))
      {
        selector = "str";
      }
      else if (typeof(K) == typeof(Boolean) || typeof(K) == typeof(Nullable<Boolean>))
      {
        selector = "str";
      }
      else if (typeof(K) == typeof(Int32) || typeof(K) == typeof(Nullable<Int32>))
      {
        selector = "num";
      }
      else
      {
        throw new UnsupportedMetaAttributeTypeException(typeof(K));
      }

      // For property Color and K string, the path is //mac[@p='Color']/ma/str. Booleans are read
      // from str nodes and are true only for exactly Y. Integers are read from num nodes, parsed
      // as decimal and truncated, so 12.7 gives 12.
      XmlNodeList nodes = xd.SelectNodes(String.Format("//mac[@p='{0}']/ma/" + selector, property));
      List<K> result = new List<K>();

      if (typeof(K) == typeof(string))
      {
        foreach (XmlNode xn in nodes)
          result.Add((K)(object)xn.InnerText);
      }
      else if (typeof(K) == typeof(bool) || typeof(K) == typeof(Nullable<Boolean>))
      {
        foreach (XmlNode xn in nodes)
          result.Add((K)(object)(xn.InnerText.Equals("Y")));
      }
      else if (typeof(K) == typeof(int) || typeof(K) == typeof(Nullable<Int32>))
      {
        foreach (XmlNode xn in nodes)
          result.Add((K)(object)(xn.InnerText != null ? (int?)(int)decimal.Parse(xn.InnerText) : null));
      }
      else
      {
        throw new UnsupportedMetaAttributeTypeException(typeof(K));
      }

      return result;
    }
    #endregion

    /// <summary>
    /// Copies the items into a typed List&lt;T&gt; and sorts it with GenericListSorter by the given
    /// property and direction. InnerList is then refilled in that order.
    /// </summary>
    protected override void IBindingList_ApplySort(System.ComponentModel.PropertyDescriptor property, System.ComponentModel.ListSortDirection direction)
    {
      //This code should be taking advantage of the JITS ability to determine the specific type of "item":
      List<T> list = new List<T>();
      foreach (T item in InnerList)
        list.Add(item);
      GenericListSorter<T>.Sort(list, property, direction);
      InnerList.Clear();
      foreach (T item in list)
        InnerList.Add(item);
    }

    #region IList<T> Members
    public int IndexOf(T item)
    {
      return ((IList)this).IndexOf(item);
    }

    public void Insert(int index, T item)
    {
      ((IList)this).Insert(index, item);
    }

    #endregion

    #region ICollection<T> Members
    public void Add(T item)
    {
      ((IList)this).Add(item);
    }

    public void CopyTo(T[] array, int arrayIndex)
    {
      ((ICollection)this).CopyTo(array, arrayIndex);
    }

    public bool IsReadOnly
    {
      get { return ((IList)this).IsReadOnly; }
    }

    public bool Remove(T item)
    {
      // Returns false for an absent item without calling the base Remove.
      if (this.IndexOf(item) == -1)
        return false;

      ((IList)this).Remove(item);

      return true;
    }

    #endregion

    #region IEnumerable<T> Members

    //Set it up, so indexing returns the specific type we expect from the list, not from the wrapper...
    public System.Collections.Generic.IEnumerator<T> GetEnumerator()
    {
      // Wraps the base's non-generic enumerator and casts each item to T.
      return new ThisEnumerator(this);
    }

    public class ThisEnumerator : System.Collections.Generic.IEnumerator<T>
    {
      System.Collections.IEnumerator _enumerator;

      public ThisEnumerator(IEnumerable source)
      {
        _enumerator = source.GetEnumerator();
      }

      public T Current
      {
        get { return (T)_enumerator.Current; }
      }

      public void Dispose()
      {
        
      }

      object System.Collections.IEnumerator.Current
      {
        get { return _enumerator.Current; }
      }

      public bool MoveNext()
      {
        return _enumerator.MoveNext();
      }

      public void Reset()
      {
        _enumerator.Reset();
      }
    }
    #endregion
  }
}
