/*
 * Collects by reflection one DbColumnManager for each public instance field or non-indexed
 * property, inherited ones included, that carries a DbColumnAttribute with a non-null column name.
 * Managers are kept in the order GetMembers returns the members. ColumnManagers stays null when no
 * member qualifies.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;


namespace Norvedex.Common.Data
{
	class SqlHelper
	{
		public DbColumnManager[] ColumnManagers;

		public SqlHelper( object obj )
		{
			MemberInfo[] members = obj.GetType().GetMembers(
				BindingFlags.FlattenHierarchy | BindingFlags.Instance | BindingFlags.Public );

			foreach (MemberInfo info in members)
			{
				if (info is PropertyInfo)
				{
					if (((PropertyInfo ) info).GetIndexParameters().Length > 0)
						continue;
				}
				else if (!(info is FieldInfo ))
				{
					continue;
				}

				// Only the first DbColumnAttribute found on the member is used.
				IEnumerator attrsEnum = info.GetCustomAttributes( typeof (DbColumnAttribute), false).GetEnumerator();
				if (attrsEnum.MoveNext())
				{
					DbColumnAttribute attr = (DbColumnAttribute) attrsEnum.Current;

					if (attr.DbColumnName != null)
					{
						if (ColumnManagers == null)
							ColumnManagers = new DbColumnManager[] {new DbColumnManager( info, attr.DbColumnName ) };
						else
						{
							DbColumnManager[] temp = new DbColumnManager[ ColumnManagers.Length + 1 ];
							Array.Copy( ColumnManagers, temp, ColumnManagers.Length );
							temp[ temp.Length - 1 ] = new DbColumnManager( info, attr.DbColumnName );
							ColumnManagers = temp;
						}
					}
				}
			} 
		}


         
	}
}
