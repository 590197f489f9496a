/*
 * Loads a read-only list of active users as lightweight structs holding ID, name, city and state,
 * leaving out the System and Innkeeper user types. Each static Get builds a criteria object and
 * passes it to ClientDataPortal.Fetch, then casts the result back to this collection.
 * DataPortal_Fetch takes such criteria and extends one base SQL query with an id list, a prefix
 * match on a named column, or a FilterCriteria condition. It then fills the list row by row
 * through SetFields. GetByID searches the rows already loaded.
 */
using System;
using System.Data;
using System.Text;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using Norvedex.Common;
using Norvedex.Common.Data;


namespace Norvedex.Pms.Business
{
    // returns collection of users, and uses a readonly struct for row rep
    [Serializable()]
    public class UserCollectionROLite : PmsReadOnlyCollectionBase<UserCollectionROLite.UserCollectionROInfo>
	{
        #region data bind object
        /// <summary>
        /// Row value type; being a struct, GetByID hands back a copy, so setting its properties
        /// does not change the row held in the list.
        /// </summary>
        [Serializable()]
        public struct UserCollectionROInfo
        {
            #region Backing Variables

            private double _id;
            private string _firstName;
            private string _lastName;
            private string _city;
            private string _state;

            #endregion

            #region Public Properties

            public double ID
            {
                get { return _id; }
                set { _id = value; }
            }
            public string FirstName
            {
                get { return _firstName; }
                set { _firstName = value; }
            }
            public string LastName
            {
                get { return _lastName; }
                set { _lastName = value; }
            }
            public string City
            {
                get { return _city; }
                set { _city = value; }
            }
            public string State
            {
                get { return _state; }
                set { _state = value; }
            }
            /// <summary>
            /// Joins first and last name through Str.SmartConcatenate with a single space as
            /// separator; computed on each read and not stored.
            /// </summary>
            public string FullName
            {
                get { return Norvedex.Common.Str.SmartConcatenate(" ", _firstName, _lastName); }
            }
            #endregion

        }
        #endregion

        #region Constructors
        /// <summary>
        /// Private so that instances come only from the Get factories.
        /// </summary>
        private UserCollectionROLite()
        {
        }

        #endregion

        #region Factory Methods

        public static UserCollectionROLite Get()
        {
            return (UserCollectionROLite) ClientDataPortal.Fetch(new Criteria());
        }
        public static UserCollectionROLite Get(CriteriaBase criteria)
        {
            return (UserCollectionROLite) ClientDataPortal.Fetch(criteria);
        }
        /// <summary>
        /// An empty list yields no rows, as DataPortal_Fetch shows; a null list leaves Ids null, so
        /// the result is the same as Get() with no filter.
        /// </summary>
        public static UserCollectionROLite Get(IList<double> ids)
        {
            return (UserCollectionROLite)ClientDataPortal.Fetch(new Criteria(ids));
        }
        /// <summary>
        /// field names a column of the users table, such as LastName; rows are filtered to values
        /// beginning with startsWith and sorted by that column instead of LastName.
        /// </summary>
        public static UserCollectionROLite Get(string field, string startsWith)
        {
            return (UserCollectionROLite)ClientDataPortal.Fetch(new Criteria(field, startsWith));
        }

        #endregion
        /// <summary>
        /// Linear scan over the loaded rows; when nothing matches it returns a default struct whose
        /// ID is 0 and whose strings are null, not an exception, so callers must check the ID.
        /// </summary>
        public UserCollectionROInfo GetByID(double ID)
        {
            foreach (UserCollectionROInfo u in this.List)
            {
                if (u.ID == ID) { return u; }
            }
            return new UserCollectionROInfo();
        }

        #region Data Access (Read Only)

        /// <summary>
        /// Ids takes precedence: when it is set, FieldToStartWith and StartsWith are ignored.
        /// </summary>
        [Serializable]
        public class Criteria : CriteriaBase
        {
            public IList<double> Ids;
            public string StartsWith;
            public string FieldToStartWith;

            public Criteria()
                : base(typeof(UserCollectionROLite))
            { }
            public Criteria(IList<double> ids)
                : base(typeof(UserCollectionROLite))
            {
                Ids = ids;
            }
            public Criteria(string field, string startsWith)
                : base(typeof(UserCollectionROLite))
            {
                StartsWith = startsWith;
                FieldToStartWith = field;
            }
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            this.locked = false;
            DbParamCollection dbpc = new DbParamCollection();
            // Only rows whose Status equals the Active enum name as text are returned, whatever
            // kind of criteria is given.
            dbpc.CreateStringParameter("@Active", Status.Active.ToString());
            // Default sort; only the prefix-match branch replaces it.
            string order = " ORDER BY LastName asc";

            string sql = @"
				SELECT ID,
                FirstName, LastName,
				AddrCity, AddrState
				FROM users
				WHERE Status = @Active and Type NOT IN ( " + Str.CommaSeparatedList("'", UserType.System, UserType.Innkeeper) + ") ";

            // FilterCriteria adds its own parameters to dbpc and returns a condition, which is
            // wrapped in parentheses so an OR inside it cannot bypass the fixed Status and Type
            // filters.
            if (criteria is FilterCriteria)
            {
                FilterCriteria fc = (FilterCriteria)criteria;
                String filter = fc.GenerateConditionsAndParameters(dbpc);
                sql = String.Format("{0} and ({1})", sql, filter);
            }
            else if (criteria is Criteria)
            {
                Criteria lc = (Criteria)criteria;
                //if we are given ids to find
                if (lc.Ids != null)
                {
                    // An empty id list would render as "id in ()", which is invalid SQL; adding 0
                    // keeps the query valid and, assuming no user has ID 0, returns no rows. The
                    // 0 goes into a local list, not the caller's.
                    IList<double> ids = lc.Ids;
                    if (ids.Count <= 0) { ids = new List<double>(); ids.Add(0); }
                    sql = String.Format("{0} and id in ({1})", sql, Str.CommaSeparatedList(ids));
                }
                else if (lc.FieldToStartWith != null)
                {
                    // The field name is wrapped as a bracketed identifier with any ] doubled, so
                    // a]b becomes [a]]b]; the prefix itself is passed as a parameter, not spliced
                    // into the text.
                    string column = "[" + lc.FieldToStartWith.Replace("]", "]]") + "]";
                    dbpc.CreateStringParameter("@StartsWith", lc.StartsWith);
                    // With field City and startsWith Sp, the clause becomes [City] like
                    // @StartsWith+'%', matching Springfield and Spokane.
                    sql = String.Format("{0} and {1} like @StartsWith+'%'", sql, column);
                    order = String.Format(" order by {0} asc", column);
                }
            }

            // The using block disposes the reader even if a row fails to map.
            using (IDataReader reader = Db.ExecuteReader(sql + order, dbpc.ToArray()))
            {
                while (reader.Read())
                {
                    UserCollectionROInfo member = new UserCollectionROInfo();
                    SetFields(ref member, reader);
                    this.InnerList.Add(member);
                }
            }
            this.locked = true;
        }

        private static void SetFields(ref UserCollectionROInfo user, IDataReader reader)
        {
            NullableDataReader r = new NullableDataReader(reader);

            // Columns are read in SELECT order without names, so this sequence must stay in step
            // with the SELECT list; calling .Value on ID means a null ID would throw.
            user.ID = r.GetDouble().Value;
            user.FirstName = r.GetString();
            user.LastName = r.GetString();
            user.City = r.GetString();
            user.State = r.GetString();
        }

        #endregion
    }
}
