/*
 * Adds a SQL Server WITH(ROWLOCK) table hint to INSERT and UPDATE statements, switched on or off
 * by the ActivateROWLOCK app setting read once in the static constructor.
 */
using System;
using System.Configuration;
using System.Resources;
using System.Collections.Generic;
using Norvedex.Common;

namespace Norvedex.Pms.Business
{
	[Serializable]
	public class RowLockActivator
	{
		static public bool IsRowLockActive { get; protected set; }

		static RowLockActivator()
		{
			// Any value but exactly "N", including a missing key or "n", turns the hint on.
			string activateROWLOCK = ConfigurationManager.AppSettings["ActivateROWLOCK"];
			IsRowLockActive = activateROWLOCK == null || activateROWLOCK != "N";
		}

		public enum QueryTypes
		{
			INSERT,
			UPDATE
		}
		
		/// <summary>
		/// Without a tableName, the name is taken from the query itself. The hint then follows the
		/// first occurrence of that name.
		/// </summary>
		public static string AddRowLock(string tableName, QueryTypes type, string query)
		{
			if (IsRowLockActive)
			{
				if (string.IsNullOrEmpty(tableName))
				{
					switch (type)
					{
						case QueryTypes.INSERT:
							if (query.ToLower().StartsWith("insert"))
							{
								string tempStr = query.ToLower();
								// The name is the first word after the first "into" anywhere in
								// the query.
								int index = tempStr.IndexOf("into");

								if (index != -1)
								{
									tempStr = query.Substring(index + "into".Length);
									tempStr = tempStr.Trim();
									int index2 = tempStr.IndexOfAny(new char[] { ' ', '\t', '\r', '\n' });
									// The name ends at the first whitespace, or at the end of
									// the query.
									tableName = index2 == -1 ? tempStr : tempStr.Substring(0,index2); 
								}
							}
							break;
							case QueryTypes.UPDATE:
							if (query.ToLower().StartsWith("update"))
							{
								string tempStr = query.ToLower();
								// Only queries containing "set" are parsed, and the name is the
								// first word after "update". For example, "update Orders set x=1"
								// gives Orders and becomes "update Orders WITH(ROWLOCK)  set x=1".
								int index = tempStr.IndexOf("set");

								if (index != -1)
								{
									tempStr = query.Substring("update".Length);
									tempStr = tempStr.Trim();
									int index2 = tempStr.IndexOfAny(new char[] { ' ', '\t', '\r', '\n' });
									tableName = index2 == -1 ? tempStr : tempStr.Substring(0,index2);
								}
							}
							break;
					}
				}
			
				if (!string.IsNullOrEmpty(tableName))
				{
					// Equal positions mean the name occurs once, or not at all (both -1), in which
					// case Replace changes nothing. Otherwise only the first occurrence gets the
					// hint.
					if ( query.LastIndexOf(tableName) == query.IndexOf(tableName) )
					{
						return query.Replace(tableName, tableName + " WITH(ROWLOCK) ");
					}
					else
					{
						int index = query.IndexOf(tableName);
						query = query.Remove(index,tableName.Length);
						query = query.Insert(index, tableName + " WITH(ROWLOCK) ");
						return query;
					}
				}
			}

			return query;

		}
	
		
	}
}
