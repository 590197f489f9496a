using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace Norvedex.Common.Data
{
    /// <summary>
    /// DataTable with one column per public instance property of T and one row per list item.
    /// </summary>
    public class ListBasedDataTable<T> : DataTable
    {

        public ListBasedDataTable(IList<T> list)
        {

            // We want to override every column with the exact Type specified in the object being converted,
            // to avoid having DbNull issues in DataTable transfer...
            PropertyInfo[] propInfoArr = typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public);

            foreach (PropertyInfo info in propInfoArr)
            {
                Type pType = info.PropertyType;

                //"Hack" to be able to work with nullable fields in DataTables: check if property is nullable, passing as instance of underlying type
                if (pType.IsGenericType && pType.GetGenericTypeDefinition() == typeof (Nullable<>))
                    Columns.Add(info.Name, pType.GetGenericArguments()[0]);
                else
                    Columns.Add(info.Name, info.PropertyType);
            }

            // Perform the following statement once, e.g. outside of the 2nd for loop to achieve maximun performance...
            int propIndexCount = propInfoArr.Length;

            // Reused for every row; Rows.Add copies the values into the new row.
            object[] objPropertiesArr = new object[propIndexCount];

            for (int i = 0; i < list.Count; i++)
            {
                for (int j = 0; j < propIndexCount; j++)
                {
                    objPropertiesArr[j] = propInfoArr[j].GetValue(list[i], null);
                }

                Rows.Add(objPropertiesArr);
            }
        }
    }
}
