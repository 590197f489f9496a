/*
 * Stores links between users and other records as UserLinks rows. Each row holds a UserID, a
 * ReferenceID and a ReferenceTable that carries a UserLinkType name such as LineItems. UserLink
 * loads, creates and reactivates single rows through a shared static QueryBuilder and the
 * inherited ManyToManyLink fields. UserLinkContainer holds the user ids linked to one reference
 * and, on Update, turns additions into new links and removals into Deleted-status links. Get and
 * GetIds consider Active rows only.
 */
using System;
using System.Collections.Generic;
using Norvedex.Common.Data;
using Norvedex.Common;
using static Norvedex.Pms.Business.Model;
using System.Data;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class UserLink : ManyToManyLink
    {
        public enum UserLinkType
        {
            ContainerAdults,
            ContainerChildren,
            LineItems
        }

        /// <summary>
        /// Built once by the static constructor and shared by every UserLink; its select covers ID,
        /// Status, UserID, ReferenceTable and ReferenceID.
        /// </summary>
        private static QueryBuilder _queryBuilder;
        internal override QueryBuilder QueryBuilder
        {
            get { return _queryBuilder; }
        }

        static UserLink()
        {
            _queryBuilder = new QueryBuilder(EntityTypeMap.GetTableNameByEntityType(typeof(UserLink)));
            _queryBuilder.AddSimpleFields("ID", "Status", "UserID", "ReferenceTable",
                "ReferenceID");
            _queryBuilder.Generate();
        }

        protected UserLink()
        {
        }

        /// <summary>
        /// _table1 is always the User table and _table2 is the link type's name, so the type
        /// round-trips through the ReferenceTable column.
        /// </summary>
        internal static UserLink New(StateToken token, double userId, double referenceId, UserLinkType type)
        {
            UserLink link = (UserLink) ClientDataPortal.Create(new CreateCriteriaBase(token, typeof(UserLink)));
            link._table1Id = userId;
            link._table2Id = referenceId;
            link._table1 = EntityTypeMap.GetTableNameByEntityType(typeof(User));
            link._table2 = type.ToString();
            return link;
        }

        /// <summary>
        /// primaryId is matched against UserID and foreignId against ReferenceID. If no Active row
        /// matches, the object is never marked old, so null is returned.
        /// </summary>
        internal static UserLink Get(double primaryId, string referenceTable, double foreignId, IDbTransaction trans)
        {
            UserLink link = new UserLink();
            UserLinksDataTable dt = new UserLinksDataTable();

            Db.Select(trans, dt, link.QueryBuilder.Select(
            @"Status = @Status AND UserID = @PrimaryID AND ReferenceTable = @ForeignTable AND ReferenceID = @ForeignID"),
                DbParam.StringIn("@Status", Status.Active.ToString()),
                DbParam.DoubleIn("@PrimaryID", primaryId),
                DbParam.StringIn("@ForeignTable", referenceTable),
                DbParam.DoubleIn("@ForeignID", foreignId));

            if (dt.Rows.Count > 0)
            {
                link.MarkOld();
                SetFields(link, dt[0]);
            }
            if (link.IsNew)
            {
                return null;
            }
            return link;
        }

        public static void UpdateUserLinkForInvoiceRestore(double linkID, IDbTransaction trans)
        {
            UserLink link = new UserLink();
            UserLinksDataTable dt = new UserLinksDataTable();

            // Selects by ID alone, whatever the row's status; the link is then set Active and
            // saved within trans.
            Db.Select(trans, dt, "Select * from UserLinks where ID=@ID",
                DbParam.StringIn("@Status", Status.Deleted.ToString()),
                DbParam.DoubleIn("@ID", linkID));

            if (dt.Rows.Count > 0)
            {
                link.MarkOld();
                SetFields(link, dt[0]);
            }
            link.Status = Status.Active;
            link.Update(true, true, trans);
        }

        /// <summary>
        /// The data portal is given the method by its string name, so DataPortal_GetUserIds must
        /// keep that name and its Criteria parameter.
        /// </summary>
        public static List<double> GetIds(double referenceId, UserLinkType linkType)
        {
            return (List<double>)ClientDataPortal.Invoke(new UserLink(),
                "DataPortal_GetUserIds", new object[] { new Criteria(referenceId, linkType) });
        }

        /// <summary>
        /// Returns the UserID of every Active row whose ReferenceTable equals the link type name
        /// and whose ReferenceID matches, or an empty list when none match.
        /// </summary>
        private List<double> DataPortal_GetUserIds(Criteria criteria)
        {
            List<double> ids = new List<double>();
            using (IDataReader reader = Db.ExecuteReader(
                "SELECT UserID FROM UserLinks WHERE Status = @Status AND ReferenceTable = @LinkType AND ReferenceID = @ReferenceID",
                DbParam.StringIn("@Status", Status.Active.ToString()),
                DbParam.DoubleIn("@ReferenceID", criteria.ReferenceId),
                DbParam.StringIn("@LinkType", criteria.LinkType.ToString())))
            {
                while (reader.Read())
                {
                    ids.Add(reader.GetDouble(0));
                }
            }
            return ids;
        }
        [Serializable]
        private class Criteria
        {
            public double ReferenceId;
            public UserLinkType LinkType;
            public Criteria() { }
            public Criteria(double referenceId, UserLinkType linkType)
            {
                ReferenceId = referenceId;
                LinkType = linkType;
            }
        }

        /// <summary>
        /// ReferenceTable is written from _table2, the link type name. _table1 has no parameter
        /// because it is always the User table.
        /// </summary>
        protected override DbParam[] CreateParameters()
        {
            return new DbParam[]
            {
                DbParam.DoubleIn("@ID", _id),
                DbParam.StringIn("@Status", _status.ToString()),
                DbParam.DoubleIn("@UserID", _table1Id),
                DbParam.StringIn("@ReferenceTable", _table2),
                DbParam.DoubleIn("@ReferenceID", _table2Id)
            };
        }

        private static void SetFields(UserLink link, UserLinksRow row)
        {
            link._id = row.ID;
            // Enum.Parse throws when the stored status text is not a Status member name. Rules are
            // checked only after all fields are set.
            link._status = (Status)Enum.Parse(typeof(Status), row.Status);
            link._table1Id = row.UserID;
            link._table1 = EntityTypeMap.GetTableNameByEntityType(typeof(User));
            link._table2Id = row.ReferenceID;
            link._table2 = row.ReferenceTable;
            link.BrokenRules.CheckRules();
        }
    }

    [Serializable]
    public class UserLinkContainer : ManyToManyLinkContainer
    {
        private UserLinkContainer() { }

        /// <summary>
        /// The container's primary id is the reference record and its child ids are user ids, e.g.
        /// the users linked to one line item.
        /// </summary>
        public static UserLinkContainer Get(StateToken token,
            double referenceId, UserLink.UserLinkType linkType)
        {
            UserLinkContainer container = new UserLinkContainer();
            container._token = token;
            container._primaryId = referenceId;
            container._primaryTable = EntityTypeMap.GetTableNameByEntityType(typeof(User));
            container._foreignTable = linkType.ToString();
            container.SetChildIds(UserLink.GetIds(referenceId, linkType));
            return container;
        }
        /// <summary>
        /// Compares original ids with current ids. With original {1, 2} and current {2, 3}, user
        /// 1's link is marked Deleted and a new link is created for user 3, all within trans.
        /// </summary>
        internal override void Update(bool saveEntityHistory, bool ignoreCascade, IDbTransaction trans)
        {
            //for removed items
            foreach (double removedId in OriginalChildIds)
            {
                if (!ChildIds.Contains(removedId))
                {
                    UserLink link = UserLink.Get(removedId, _foreignTable, _primaryId, trans);
                    link.Status = Status.Deleted;
                    link.Update(saveEntityHistory, ignoreCascade, trans);
                }
            }
            //for added items
            foreach (double newId in ChildIds)
            {
                if (!OriginalChildIds.Contains(newId))
                {
                    // The link type is recovered by parsing _foreignTable, which Get set from
                    // linkType.ToString().
                    UserLink link = UserLink.New(_token, newId, 
                        _primaryId, (UserLink.UserLinkType) Enum.Parse(
                        typeof(UserLink.UserLinkType), _foreignTable));
                    link.Update(saveEntityHistory, ignoreCascade, trans);
                }
            }
            // Calls SetChildIds, the same method Get uses to seed the container, here with the ids
            // just saved.
            SetChildIds(ChildIds);
        }
    }
}
