using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Data;

namespace Norvedex.Common.Data
{
    /// <summary>
    /// Utility Class to help construct SQL commands
    /// </summary>
    public class SqlHelper
    {
        /// <summary>
        /// Represent Database Instance object, Used to access database
        /// </summary>
        private DbInstance db = Db.Instance ;
        /// <summary>
        /// DbInstance Object, Used to access database
        /// </summary>
        public DbInstance DB
        {
            get { return db; }
            set {db = value; }
        }

        /// <summary>
        /// The instance whose annotated properties are mapped; fixed at construction.
        /// </summary>
        private readonly object obj;
        /// <summary>
        /// Represent DbColumnManager Objects, which are generated for assigned object
        /// </summary>
        private DbColumnManager[] columnManagers;
        /// <summary>
        /// Collection of DbColumnManager Objects, which are column definitions of given class
        /// </summary>
        internal DbColumnManager[] ColumnManagers
        {
            get { return columnManagers; }
            set { columnManagers = value; }
        }

        /// <summary>
        /// Represent DbParam Objects, which are generated for the assigned object
        /// </summary>
        private DbParam[] parameters;

        /// <summary>
        /// Represent DbParam Objects, which are generated for the assigned object
        /// </summary>
        public DbParam[] Parameters
        {
            get
            {
                // Built on first read and kept, so property changes on obj after that are not seen
                // until RefreshParameters is called.
                if (parameters == null)
                {
                    LoadParameters();
                }

                return parameters;
            }
            set { parameters = value; }
        }

        /// <summary>
        /// Constructor, Takes object and populate SqlParameters collection and Column Manager detail
        /// </summary>
        /// <param name="obj">,Object to be mapped with database table</param>
        public SqlHelper(object obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            this.obj = obj;
            LoadManagers();
        }

        public SqlHelper(object obj, DbInstance dbInstance)
            : this(obj)
        {
            DB = dbInstance;
        }

        /// <summary>
        /// Loads the column managers, Interpriting Attributes attached to the fields
        /// </summary>
        private void LoadManagers()
        {

            Type type = obj.GetType();
            List<DbColumnManager> list = new List<DbColumnManager>();

            // Non-public properties are included, so a private property carrying DbColumnAttribute
            // is mapped too.
            foreach (PropertyInfo prop in type.GetProperties(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public))
            {
                foreach (object att in prop.GetCustomAttributes(true))
                {
                    DbColumnAttribute attr = att as DbColumnAttribute;
                    if (attr != null)
                    {
                        DbColumnManager man;

                        // Storage, when set, names the database column; otherwise the property
                        // name is used.
                        if (String.IsNullOrEmpty(attr.Storage))
                        {
                            man = new DbColumnManager(prop.Name, prop);
                        }
                        else
                        {
                            man = new DbColumnManager(attr.Storage, prop);
                        }

                        if (man.CanRead)
                        {
                            list.Add(man);
                        }
                    }
                }
            }

            ColumnManagers = list.ToArray();
        }

        /// <summary>
        /// Loads parameters
        /// </summary>
        private void LoadParameters()
        {
            List<DbParam> parameters = new List<DbParam>();

            foreach (DbColumnManager man in columnManagers)
            {
                Type type = man.MemberType;

                // Matched on the type's full name; a nullable type prints as
                // "System.Nullable`1[T]", which is why both spellings are listed.
                switch (type.ToString())
                {
                    case "System.Char":
                        // Char properties produce no parameter at all, unlike the default branch
                        // below, which adds null.
                        break;

                    case "System.Int16":
                    case "System.Nullable`1[System.Int16]":

                    case "System.Int32":
                    case "System.Nullable`1[System.Int32]":

                    case "System.Int64":
                    case "System.Nullable`1[System.Int64]":

                        // All integer widths are converted to int?, and a null value becomes a
                        // null parameter.
                        parameters.Add(DB.Param.IntegerIn(man.DbColumn, man.GetValue(obj) == null ? (int?)null : Convert.ToInt32(man.GetValue(obj))));
                        break;

                    case "System.Single":
                    case "System.Nullable`1[System.Single]":

                    case "System.Double":
                    case "System.Nullable`1[System.Double]":

                        parameters.Add(DB.Param.DoubleIn(man.DbColumn, man.GetValue(obj) == null ? (double?)null : Convert.ToDouble(man.GetValue(obj))));
                        break;

                    case "System.Decimal":
                    case "System.Nullable`1[System.Decimal]":



                        parameters.Add(DB.Param.DecimalIn(man.DbColumn, (decimal?)man.GetValue(obj)));
                        break;

                    case "System.DateTime":
                    case "System.Nullable`1[System.DateTime]":

                        parameters.Add(DB.Param.DateTimeIn(man.DbColumn, (DateTime?)man.GetValue(obj)));
                        break;

                    case "System.String":

                        parameters.Add(DB.Param.StringIn(man.DbColumn, (string)man.GetValue(obj)));
                        break;

                    case "System.Boolean":

                        parameters.Add(DB.Param.BooleanIn(man.DbColumn, (bool?)man.GetValue(obj)));
                        break;

                    case "System.Guid":

                        // Unboxed as a non-nullable Guid, so this case only matches a plain Guid
                        // property.
                        parameters.Add(DB.Param.GuidIn(man.DbColumn, (Guid)man.GetValue(obj)));
                        break;

                    case "System.Byte[]":

                        parameters.Add(DB.Param.BlobIn(man.DbColumn, (byte[])man.GetValue(obj)));
                        break;

                    default:
                        // A nullable enum has Nullable as its BaseType, not Enum, so it falls to
                        // the else branch. A null enum value would throw on ToString.
                        if (type.BaseType.Equals(typeof(Enum)))
                        {
                            parameters.Add(DB.Param.StringIn(man.DbColumn, man.GetValue(obj).ToString()));
                        }
                        else
                        {
                            // A null entry keeps the parameter array in step with columnManagers,
                            // one slot per column.
                            parameters.Add(null);
                        }
                        break;
                }
            }

            this.parameters = parameters.ToArray();
        }

        /// <summary>
        /// Refreshes Parameters
        /// </summary>
        public void RefreshParameters()
        {
            parameters = null;
        }

        /// <summary>
        /// Generates Insert Command Query
        /// </summary>
        /// <param name="skipFields"></param>
        /// <returns>Insert Query String</returns>
        public string GetValuesStatement(params string [] skipFields)
        {
            StringBuilder columns = new StringBuilder();
            StringBuilder values = new StringBuilder();

            bool isSkipped;
            foreach (DbColumnManager man in columnManagers)
            {
                isSkipped = false;
                foreach (string str in skipFields)
                {
                    if (man.DbColumn == str)
                    {
                        isSkipped = true;
                        break;
                    }
                }

                if (!isSkipped)
                {
                    if (columns.Length > 0)
                    {
                        columns.Append(", ");
                        values.Append(", ");
                    }

                    columns.AppendFormat("{0}", man.DbColumn);
                    values.AppendFormat("@{0}", man.DbColumn);
                }
            }
            // If every column is skipped, the result is " () VALUES ()".
            return string.Format(" ({0}) VALUES ({1})", columns, values);
        }

        /// <summary>
        /// Generates Update command query
        /// </summary>
        /// <param name="skipFields"></param>
        /// <returns>Update Query String</returns>
        public string GetSetStatement(params string[] skipFields)
        {
            StringBuilder sets = new StringBuilder();
            bool isSkipped;
            foreach (DbColumnManager man in columnManagers)
            {
                isSkipped = false;
                foreach (string str in skipFields)
                {
                    if (man.DbColumn == str)
                    {
                        isSkipped = true;
                        break;
                    }
                }

                if (!isSkipped)
                {
                    if (sets.Length == 0)
                    {
                        sets.Append(" SET ");
                    }
                    else
                    {
                        sets.Append(", ");
                    }

                    sets.AppendFormat("{0} = @{0}", man.DbColumn);
                }
            }

            return sets.ToString();
        }

        /// <summary>
        /// Returns DbParam's which exits in the given query string (SQL)
        /// </summary>
        public DbParam [] ParametersForSql(string sql)
        {
            List<DbParam> list = new List<DbParam>();

            // The match below is a plain substring test on the parameter name after '@' is
            // replaced with ':'. Because of that, a name that is the start of another name, such
            // as "ID" and "IDX", matches both.
            string str = sql.Replace('@', ':');

            // Going through the Parameters property builds the list if it is not built yet. A null
            // entry from the default branch of LoadParameters is skipped.
            foreach (DbParam p in this.Parameters)
            {
                if (p != null && str.IndexOf(p.Name) > -1)
                {
                    list.Add(p);
                }
            }

            return list.ToArray();
        }
    }
}
