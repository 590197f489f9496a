/*
 * Wraps values so list-binding controls can reach them through properties: each wrapper exposes
 * the value and its ToString text. The helper fills a BindingList with such wrappers, either from
 * a generic list, where the wrapper type is built at run time by reflection, or from enum values
 * passed in directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Norvedex.Common.UI.Win
{
    // Позволяет биндить именованные константы enum 
    public class BindableArrayWrapper<T>
    {
         private T _obj;
         public T Value {
             get { return _obj; }
         }
         public string ValueString {
             get { return _obj.ToString(); }
         }

        public BindableArrayWrapper(T obj)
        {
            _obj = obj;
        }
    }

    public static class BindableArrayWrapperHelper
    {
        public static object CreateBindableIListWrapper(System.Collections.IList genericList)
        {
            // The wrapper's type argument comes from the list's runtime type, which must have
            // exactly one generic argument: a List<DayOfWeek> yields a
            // BindingList<BindableArrayWrapper<DayOfWeek>>.
            Type baseType = genericList.GetType();
            Type[] args = baseType.GetGenericArguments();
            Type wrapperType = typeof(BindableArrayWrapper<>);

            wrapperType = wrapperType.MakeGenericType(args);
            Type bindingListType = typeof(BindingList<>);
            bindingListType = bindingListType.MakeGenericType(new Type[] { wrapperType });

            object bindlist = Activator.CreateInstance(bindingListType);
            // Заполнить список
            System.Collections.IEnumerator en = genericList.GetEnumerator();
            while (en.MoveNext())
            {
                object wrapper = Activator.CreateInstance(wrapperType, new object[] { en.Current });
                ((System.Collections.IList)bindlist).Add(wrapper);
            }
            
            return bindlist;
        }

        /// <summary>
        /// All values share the wrapper type for Enum, so constants of different enum types can sit
        /// in one list; no arguments give an empty list.
        /// </summary>
        public static BindingList<BindableArrayWrapper<Enum>> CreateBindableEnumWrapper(params Enum[] enums)
        {
            BindingList<BindableArrayWrapper<Enum>> bl = new BindingList<BindableArrayWrapper<Enum>>();
            foreach (Enum e in enums)
                bl.Add(new BindableArrayWrapper<Enum>(e));
            return bl;
        }
    }
}
