/*
 * Loads and saves the Container items that belong to one invoice, using the data portal for
 * fetches and a single database transaction for saves. Get builds a Criteria and passes it to the
 * portal, which calls DataPortal_Fetch; that method selects container rows and wraps each one
 * through Container.Get. DataPortal_Update opens a transaction and hands it to Update. Update
 * saves removed items as Deleted before it saves the live list, and every container writes through
 * the same transaction.
 */
using System;
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{

    #region Container Collection
    [Serializable]
    public class ContainerCollection : PmsBusinessCollectionBase<Container>
    {
        /// <summary>
        /// Private, so code outside the class obtains collections only through New or Get.
        /// </summary>
        private ContainerCollection() { }
        public static ContainerCollection New()
        {
            return new ContainerCollection();
        }

        /// <summary>
        /// Public lookup that lets the caller choose whether containers with Deleted status come
        /// back; the portal returns an object, and the as cast gives null if it is not a
        /// ContainerCollection.
        /// </summary>
        public static ContainerCollection Get(double invoiceId, bool includeDeleted)
        {
            Norvedex.Common.Log.DebugFormat("Getting containers for invoice {0}", invoiceId);
            return ClientDataPortal.Fetch(new Criteria(invoiceId, includeDeleted))
                as ContainerCollection;
        }

        /// <summary>
        /// Uses the single-argument Criteria constructor, so IncludeDeleted keeps its default of
        /// false and Deleted containers are filtered out.
        /// </summary>
        internal static ContainerCollection Get(double invoiceId)
        {
            Norvedex.Common.Log.DebugFormat("Getting containers for invoice {0}", invoiceId);
            return ClientDataPortal.Fetch(new Criteria(invoiceId))
                as ContainerCollection;
        }

        /// <summary>
        /// Saves the collection inside the caller's transaction; DataPortal_Update calls it, and so
        /// can a parent that already holds an open transaction.
        /// </summary>
        internal void Update(bool saveEntityHistory, bool ignoreCascade, IDbTransaction trans)
        {
            Norvedex.Common.Log.DebugFormat("Update called on ContainersCollection.  saveEntityHistory={0}, ignoreCascade={1}",
                saveEntityHistory, ignoreCascade);

            //Remove all the items in the deleted list and mark them deleted.
            foreach (Container container in deletedList)
            {
                Norvedex.Common.Log.DebugFormat("Marking container {0} for invoice {1} as Deleted",
                    container.ID,
                    container.InvoiceID);
                // Removal is a soft delete: the container is stored with Deleted status rather
                // than having its row removed, which is why the includeDeleted fetch can still
                // return it.
                container.Status = LineItem.LineItemStatus.Deleted;
                container.Update(saveEntityHistory, ignoreCascade, trans);
            }
            // Emptying the list stops a second Update from marking and saving the same containers
            // again.
            deletedList.Clear();

            //Update every one of the containersin the list whether the status is new, old, deleted etc.
            foreach (Container containerSave in List)
            {
                Norvedex.Common.Log.DebugFormat("Updating container {0} for invoice {1}",
                    containerSave.ID,
                    containerSave.InvoiceID);
                // Every container in the list is passed to its own Update regardless of state, all
                // on the shared trans.
                containerSave.Update(saveEntityHistory, ignoreCascade, trans);
            }
        }

        #region Data Portal
        protected override void DataPortal_Update(object criteria)
        {

            // The portal passes the update options as UpdateCriteriaBase; the cast throws
            // InvalidCastException for any other criteria type.
            UpdateCriteriaBase myCriteria = (UpdateCriteriaBase)criteria;
            using (IDbTransaction trans = Norvedex.Common.Data.Db.BeginTransaction())
            {
                Update(myCriteria.SaveEntityHistory, myCriteria.IgnoreCascadeOperations, trans);
                // Reached only if every container update returns normally, so an exception from
                // Update skips the commit.
                Norvedex.Common.Data.Db.CommitTransaction(trans);
            }
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            // The pushed log context carries the method name for every log line below and is
            // disposed when the fetch ends.
            using (IDisposable logContext = Norvedex.Common.Log.PushContext(System.Reflection.MethodBase.GetCurrentMethod().Name))
            {
                Model.ContainersDataTable containerTable = new Model.ContainersDataTable();
                try
                {
                    if (criteria is Criteria)
                    {
                        Criteria myCriteria = (Criteria)criteria;
                        Norvedex.Common.Log.DebugFormat("Selecting container collection for invoice {0}", myCriteria.InvoiceId);
                        // By default the query adds Status <> @Deleted, so soft-deleted containers
                        // stay hidden unless the caller asked for them.
                        if (!myCriteria.IncludeDeleted)
                        {                           
                            Norvedex.Common.Data.Db.Select(containerTable, Container.QueryBuilder.Select("InvoiceId = @InvoiceID AND Status <> @Deleted"),
                                DbParam.DoubleIn("@InvoiceId", myCriteria.InvoiceId),
                                DbParam.StringIn("@Deleted", Status.Deleted));
                        }
                        else
                        {                 
                            Norvedex.Common.Data.Db.Select(containerTable, Container.QueryBuilder.Select("InvoiceId = @InvoiceID"),
                                DbParam.DoubleIn("@InvoiceId", myCriteria.InvoiceId));
                        }
                        // Picks the plural by count, for example 1 gives "1 row selected" and 3
                        // gives "3 rows selected".
                        Norvedex.Common.Log.DebugFormat("{0} row{1} selected for invoice {2}",
                           containerTable.Rows.Count,
                           containerTable.Rows.Count == 1 ? "" : "s",
                           myCriteria.InvoiceId);
                    }
                    else if (criteria is AllCriteria)
                    {
                        // Selects by the portal account id carried in the token instead of by
                        // invoice.
                        AllCriteria myCriteria = (AllCriteria)criteria;
                        Norvedex.Common.Log.DebugFormat("Selecting container collection for PAID {0}", myCriteria.Token.PortalAccountId);
                        Norvedex.Common.Data.Db.Select(containerTable, LineItem.QueryBuilder.Select("PAID = @Paid"),
                          DbParam.IntegerIn("@Paid", myCriteria.Token.PortalAccountId)
                          );
                        Norvedex.Common.Log.DebugFormat("{0} row{1} selected for PAID {2}",
                            containerTable.Rows.Count,
                            containerTable.Rows.Count == 1 ? "" : "s",
                            myCriteria.Token.PortalAccountId);
                    }
                    else
                    {
                        // Any criteria type other than Criteria or AllCriteria ends up here.
                        throw new InvalidSelectionCriteriaException("Unexpected criteria type");
                    }

                    // Each selected row becomes a Container through Container.Get, in the order
                    // the query returned them.
                    foreach (Model.ContainersRow row in containerTable)
                    {
                        List.Add(Container.Get(row));
                    }
                }
                catch (InvalidSelectionCriteriaException e)
                {
                    Norvedex.Common.Log.Error("InvalidSelectionCriteriaException fetching ContainerCollection", e);
                    // A bare throw rethrows with the original stack trace after the error is
                    // logged.
                    throw;
                }
                catch (Exception e)
                {
                    Norvedex.Common.Log.Error("Exception fetching ContainerCollection", e);
                    throw;
                }
            }
        }
        #endregion

        #region Child / Parent Criteria

        /// <summary>
        /// Fetch criteria keyed by invoice id; fields that a constructor does not set keep their
        /// defaults (IncludeDeleted false, Types null).
        /// </summary>
        [Serializable]
        public class Criteria
        {
            public double InvoiceId;
            public bool IncludeDeleted;
            public LineItem.LineItemType[] Types;
            public Criteria(double invoiceId, LineItem.LineItemType[] types)
            {
                this.InvoiceId = invoiceId;
                this.Types = types;
            }

            public Criteria(double invoiceId)
            {
                this.InvoiceId = invoiceId;
            }

            public Criteria(double invoiceId, bool includeDeleted)
            {
                this.InvoiceId = invoiceId;
                this.IncludeDeleted = includeDeleted;
            }
        }

        /// <summary>
        /// Criteria for fetching by portal account through the token rather than by invoice.
        /// </summary>
        [Serializable]
        private class AllCriteria
        {
            public StateToken Token;
            public AllCriteria(StateToken token)
            {
                this.Token = token;
            }
        }
        #endregion
        /// <summary>
        /// Evaluated in the static initializer, so DeclaringType is this class and the value is its
        /// name.
        /// </summary>
        private static readonly string LogContext = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;
    }
    #endregion
}
