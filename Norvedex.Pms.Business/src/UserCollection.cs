/*
 * Collection of User entities loaded and saved through ClientDataPortal. The static Get overloads
 * wrap their filters in a private Criteria, and DataPortal_Fetch turns whichever fields are set
 * into a WHERE clause that always limits results to active users, then builds each User from its
 * row. DataPortal_Update saves in one transaction: removed users are marked Deleted and updated
 * first, then every remaining user is updated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Norvedex.Common.Data;
using Norvedex.Common;
using Model = Norvedex.Pms.Business.Model;

namespace Norvedex.Pms.Business
{
	[Serializable]
    public class UserCollection : PmsBusinessCollectionBase<User>
	{
        #region Constructors

        /// <summary>
        /// Private, so instances come only from New or the Get overloads.
        /// </summary>
        private UserCollection() { }

        #endregion

        #region Methods

        public static UserCollection New()
        {
            return new UserCollection();
        }

        public static UserCollection Get(string emailAddress, int portalAccountID)
        {
            // Filters by email address and portal account ID together; this is the only overload
            // that sets PortalAccountID.
            return (UserCollection)ClientDataPortal.Fetch(new Criteria(emailAddress, portalAccountID));
        }

        /// <summary>
        /// A null or empty list adds no ID filter, so every active user is returned.
        /// </summary>
        public static UserCollection Get(IList<double> userIds)
        {
            return (UserCollection)ClientDataPortal.Fetch(new Criteria(userIds));
        }

        public static UserCollection Get()
        {
            return (UserCollection)ClientDataPortal.Fetch(new Criteria());
        }

        public static UserCollection Get(IList<UserType> userTypes)
        {
            return (UserCollection)ClientDataPortal.Fetch(new Criteria(userTypes));
        }


        /// <summary>
        /// Called with no types, Criteria leaves UserTypes null and the fetch returns every active
        /// user.
        /// </summary>
        public static UserCollection Get(params UserType[] userTypes)
        {
            return (UserCollection)ClientDataPortal.Fetch(new Criteria(userTypes));
        }

        protected override void DataPortal_Update(object criteria)
        {
            UpdateCriteriaBase criteriaUpdate = (UpdateCriteriaBase)criteria;
            // The commit runs only if Update finishes; an exception skips it and the transaction
            // is disposed without being committed.
            using (IDbTransaction trans = Db.BeginTransaction())
            {
                Update(criteriaUpdate.SaveEntityHistory, criteriaUpdate.IgnoreCascadeOperations, trans);
                Db.CommitTransaction(trans);
                
            }
        }


        public void Update(bool saveEntityHistory, bool ignoreCascade, IDbTransaction trans)
        {
            // Users flagged HACK_DO_NOT_PERSIST are not written, but Clear below still drops them
            // from deletedList.
            foreach (User entityBase in deletedList)
            {
                if (!entityBase.HACK_DO_NOT_PERSIST)
                {
                    entityBase.Status = Status.Deleted;
                    entityBase.Update(saveEntityHistory, ignoreCascade, trans);
                }
            }
            // Cleared so a second Update does not mark the same users Deleted again.
            deletedList.Clear();
            foreach (User entityBase in this)
            {
                entityBase.Update(saveEntityHistory, ignoreCascade, trans);
            }
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria crit = (Criteria)criteria;
            var users = new Model.UsersDataTable();
            // Each filter below appends " AND ...": email plus account ID gives " Users.Status =
            // @Status AND Email1 = @EmailAddress AND paid = @paid ".
            String whereSql = " Users.Status = @Status";
			var tableName = EntityTypeMap.GetTableNameByEntityType(typeof(User));
            var parms = new List<DbParam> {DbParam.StringIn("@Status", Status.Active.ToString())};
            if (crit.EmailAddress != null)
            {
                whereSql += " AND Email1 = @EmailAddress";
                parms.Add(DbParam.StringIn("@EmailAddress", crit.EmailAddress));
            }
            if (crit.UserIds != null && crit.UserIds.Count > 0)
            {
                // IDs are written into the SQL text as a comma-separated list rather than as
                // parameters; the type list passes "'" as a second argument so the type names are
                // quoted.
                whereSql += " AND ID IN (" + Str.CommaSeparatedList(crit.UserIds) + ")";
            }
            if (crit.UserTypes != null && crit.UserTypes.Count > 0)
            {
                whereSql += " AND Type IN (" + Str.CommaSeparatedList(crit.UserTypes, "'") + ") ";
            }
            if (crit.PortalAccountID.HasValue)
            {
                whereSql += " AND paid = @paid ";
                parms.Add(DbParam.DoubleIn("@paid", crit.PortalAccountID));
            }
            // SELECT list is generated from View Builder
            Db.Select(users, "SELECT " + User.QueryBuilder.SelectFields + " FROM " + tableName + " WHERE" + whereSql, parms.ToArray());
            foreach (Model.UsersRow row in users)
            {
                // Each row is turned into a User by User.Get and added to the inner list.
                List.Add(User.Get(row));
            }
        }

        #endregion

        #region Nested Classes

        [Serializable]
        private class Criteria
        {
            public string EmailAddress;
            /// <summary>
            /// Nullable so the paid filter applies only when the email overload sets it.
            /// </summary>
            public int? PortalAccountID;
            public IList<double> UserIds;
            public IList<UserType> UserTypes;

            public Criteria() { }
            
            public Criteria(string emailAddress, int accountID)
            {
                EmailAddress = emailAddress;
                PortalAccountID = accountID;
            }

            public Criteria(IList<double> userIds)
            {
                UserIds = userIds;
            }

            public Criteria(IList<UserType> userTypes)
            {
                UserTypes = userTypes;
            }

            public Criteria(params UserType[] userTypes)
            {

                // A null or empty array leaves UserTypes null, which the fetch treats as no type
                // filter.
                if (userTypes != null && userTypes.Length > 0)
                {
                    UserTypes = userTypes;
                }
            }
        }

        #endregion
    }
}
