/*
 * Maps object members to database columns. DbColumn is a plain holder: its constructors fill
 * either a property name or a direct value, plus the column name and an optional DbType, size,
 * precision and scale. DbColumnManager binds one reflected field or property to a column name and
 * a result-set ordinal. Through CanWrite, MemberType, GetValue and SetValue it lets row-mapping
 * code treat fields and properties alike.
 */
using System;
using System.Data;
using System.Reflection;

namespace Norvedex.Common.Data
{
    /// <summary>
    /// Summary description for DbColumn.
    /// Also has constructors for dynamic queries.
    /// </summary>
    public class DbColumn
    {
        #region Constructors

        #region Constructors For Explicit Objects

        public DbColumn() { }
        public DbColumn( string objectPropertyName, string dbColumn )
        {
            this.ObjectPropertyName = objectPropertyName;
            this.DbColumnName = dbColumn;
        }
        public DbColumn( string objectPropertyName, string dbColumn, DbType type )
            : this( objectPropertyName, dbColumn )
        {
            this.Type = type;
        }

        #endregion Constructors For Explicit Objects

        #region Constructors For Dynamic Objects

        /// <summary>
        /// Sets only the value and the column name, so ObjectPropertyName stays null; this form is
        /// for callers that already hold the value instead of reading it from a member.
        /// </summary>
        public DbColumn(object value, string dbName)
        {
            this.ObjectPropertyValue = value;
            this.DbColumnName = dbName;
        }

        public DbColumn(string objectPropertyName, string dbColumn, int size)
            : this(objectPropertyName, dbColumn)
        {
            this.Size = size;
        }
        public DbColumn(string objectPropertyName, string dbColumn, byte precision, byte scale)
            : this(objectPropertyName, dbColumn)
        {
            this.Precision = precision;
            this.Scale = scale;
        }
        public DbColumn(string objectPropertyName, string dbColumn, int size, byte precision, byte scale)
            : this(objectPropertyName, dbColumn)
        {
            this.Size = size;
            this.Precision = precision;
            this.Scale = scale;
        }

        #endregion Constructors For Dynamic Objects
        #endregion Constructors

        public string ObjectPropertyName;
        public Object ObjectPropertyValue;
        public string DbColumnName;
        public DbType Type = DbType.Object;
        public int Size;
        public byte Precision;
        public byte Scale;
    }

	class DbColumnManager
	{
		/// <summary>
		/// Ordinal of the matched column in the current result set. The value -1 means no column
		/// matched, and mapping code skips such managers.
		/// </summary>
		public int DbPosition = -1;
		/// <summary>
		/// Holds a FieldInfo or a PropertyInfo. Every accessor below tests for FieldInfo and
		/// otherwise casts to PropertyInfo, so any other MemberInfo kind makes them throw
		/// InvalidCastException.
		/// </summary>
		public object Member;
		public string DbColumn;

		public DbColumnManager( MemberInfo info, string column )
		{
			Member = info;
			DbColumn = column;
		}

		public bool CanWrite
		{
			get
			{
				if (Member is FieldInfo )
					return true;

				return ((PropertyInfo) Member).CanWrite;
			}
		}

		public Type MemberType
		{
			get
			{
				if (Member is FieldInfo )
					return ((FieldInfo) Member).FieldType;

				return ((PropertyInfo) Member).PropertyType;
			}
		}

		public void SetValue( object obj, object value )
		{
            // DBNull.Value from a data reader and a plain null are both written through reflection
            // as null.
            if (value == System.DBNull.Value || value == null)
            {
                if (Member is FieldInfo)
                    ((FieldInfo)Member).SetValue(obj, null);
                else
                    ((PropertyInfo)Member).SetValue(obj, null, null);
            }
            else
            {
                if (Member is FieldInfo)
                    ((FieldInfo)Member).SetValue(obj, value);
                else
                    ((PropertyInfo)Member).SetValue(obj, value, null);
            }
		}

		public object GetValue( object obj )
		{
			if ( Member is FieldInfo )
				return ((FieldInfo) Member).GetValue( obj );

			return ((PropertyInfo) Member).GetValue( obj, null );
		}
	}
}
