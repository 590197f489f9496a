/*
 * Binds one reflected property to a database column name and a sort position that
 * DbColumnPositionComparer orders by. Values are read and written through the PropertyInfo with a
 * null index.
 */
namespace Norvedex.Common.Data
{
    using System;
    using System.Reflection;

    internal class DbColumnManager
    {
        #region Declarations

        /// <summary>
        /// Set only by the constructor, so the string.Empty default is always replaced by the
        /// argument, which may itself be null.
        /// </summary>
        private readonly string dbColumn = string.Empty;
        private PropertyInfo property;
        private int dbPosition;
        #endregion

        #region Properties

        public PropertyInfo Property
        {
            get { return property; }
            set { property = value; }
        }

        public string DbColumn
        {
            get { return dbColumn; }
        }
        public int DbPosition
        {
            get { return dbPosition; }
            set { dbPosition = value; }
        }

        public bool CanWrite
        {
            get { return Property.CanWrite; }
        }

        public bool CanRead
        {
            get { return Property.CanRead; }
        }

        public Type MemberType
        {
            get { return Property.PropertyType; }
        }

        #endregion

        #region Constructors

        public DbColumnManager(string dbColumn, PropertyInfo property)
        {
            // The null check matters because CanRead, CanWrite, MemberType, SetValue and GetValue
            // all dereference the property.
            if (property == null)
            {
                throw new ArgumentNullException("property");
            }

            Property = property;
            this.dbColumn = dbColumn;
        }

        #endregion

        #region Set and Get ValueProperties

        public void SetValue(object obj, object value)
        {
            // A null index works only for non-indexed properties, and PropertyInfo.SetValue throws
            // when the value cannot be assigned to MemberType.
            property.SetValue(obj, value, null);
        }

        public object GetValue(object obj)
        {
            return property.GetValue(obj, null);
        }
        #endregion
    }
}
