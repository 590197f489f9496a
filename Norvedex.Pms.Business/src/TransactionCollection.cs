/*
 * Holds transactions for a reference, a begin transaction or a date window, and offers filtered
 * views of them for display. The views keep only successful commits outside the commissions
 * account. They hide authorizations already captured by a payment and, when asked, the
 * transactions a void points at. DataPortal_Fetch builds its WHERE clause from whichever criteria
 * fields are set. Saving marks removed items deleted before updating the rest in one transaction.
 */
using System;
using System.Data;
using System.Collections;

using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business {
    [Serializable()]
    public class TransactionCollection : PmsBusinessCollectionBase<Transaction> {
        #region Filtered Collections
        /// <summary>
        /// Hides captured authorizations and voided transactions.
        /// </summary>
        public TransactionCollection FilteredForDisplay {
            get { return GetCollectionToDisplay(false, false); }
        }

        /// <summary>
        /// Keeps captured authorizations and voided transactions. The void entries themselves
        /// appear in all three views.
        /// </summary>
        public TransactionCollection FilteredForDisplayWithAuth {
            get { return GetCollectionToDisplay(true, true); }
        }

        /// <summary>
        /// Hides captured authorizations but keeps voided transactions.
        /// </summary>
        public TransactionCollection FilteredAuth {
            get { return GetCollectionToDisplay(false, true); }
        }

        /// <summary>
        /// includeAll keeps authorizations even when a payment has captured them. includeVoids
        /// keeps the transactions that voids reference, which are otherwise removed after the first
        /// pass.
        /// </summary>
        private TransactionCollection GetCollectionToDisplay(bool includeAll, bool includeVoids) {
            var tc = new TransactionCollection();
            var voidIds = new ArrayList();

            foreach (Transaction t in List) {
                //remove commissions
                if (t.IsSuccessfulCommit && t.PaymentAccount.Role != PaymentAccountBase.AccountRole.BeCommissions) {
                  if (t.Type == Transaction.TransactionType.Void) {
                    // A void's ReferencingTransactionID names the transaction it cancels. The void
                    // itself is still added below, since it is not an authorization.
                    voidIds.Add(t.ReferencingTransactionID);
                  }

                  // Non-authorizations are always kept; an authorization is kept if includeAll is
                  // set or no payment captures it.
                  if (t.Type != Transaction.TransactionType.Authorization || includeAll
                      || !IsAuthorizationCaptured(t)) tc.Add(t);
                }
            }

            if (voidIds.Count > 0 && !includeVoids) {
                // IDs are compared as text against ID.ToString(), and only the first matching
                // entry is removed per void.
                foreach (string voidId in voidIds) {
                  for (int i = 0; i < tc.Count; i++) {
                    var tr = tc[i];

                    if (tr.ID.ToString() == voidId) {
                      tc.Remove(tr);
                      break;
                    }
                  }
                }
            }
            return tc;
        }

        /// <summary>
        /// An authorization counts as captured when any successful payment in the whole collection,
        /// not only the filtered copy, references its ID. The reference text is parsed as a double
        /// and throws if it is not numeric.
        /// </summary>
        public bool IsAuthorizationCaptured(Transaction authTrans) {
            foreach (Transaction t in List) {
                if (t.IsSuccessfulCommit && Transaction.TransactionType.Payment == t.Type
                    && !string.IsNullOrEmpty(t.ReferencingTransactionID)
                    && double.Parse(t.ReferencingTransactionID) == authTrans.ID) return true;
            }
            return false;
        }

        /// <summary>
        /// Keeps successful non-commission payments that carry a credit card transaction ID.
        /// </summary>
        public TransactionCollection FilteredForProcessedCreditCards {
            get {
                var tc = new TransactionCollection();
                foreach (Transaction t in List) {
                  if (t.IsSuccessfulCommit && t.PaymentAccount.Role != PaymentAccountBase.AccountRole.BeCommissions
                        && Transaction.TransactionType.Payment == t.Type
                        && !string.IsNullOrEmpty(t.CreditCardTransactionId))  tc.Add(t);
                }
                return tc;
            }
        }

        #endregion

        #region ctors
        public TransactionCollection() { }
        #endregion

        #region Public methods
        /// <summary>
        /// Adds into the collection and changes 'MarkAsChild' flag to true
        /// </summary>
        /// <param name="attribute"></param>
        public new void Add(Transaction attribute) {
            // Marks the item as a child and skips it if the list already contains it. Being
            // declared with new, it runs only when called through a TransactionCollection
            // reference.
            attribute.ForceMarkAsChild();
            if (!List.Contains(attribute))
                List.Add(attribute);
        }

        /// <summary>
        /// Returns false instead of throwing when the item is absent.
        /// </summary>
        public override bool Remove(Transaction transaction) {
            if (List.Contains(transaction)) {
                List.Remove(transaction);
                return true;
            }
            return false;
        }

        public static TransactionCollection New() {
            return new TransactionCollection();
        }

        public static TransactionCollection Get(double referenceId, string referenceType) {
            return (TransactionCollection)ClientDataPortal.Fetch(new Criteria(referenceId, referenceType));
        }

        public static TransactionCollection Get(double referenceId, string referenceType, bool ReverseOrder) {
            return (TransactionCollection)ClientDataPortal.Fetch(new Criteria(referenceId, referenceType) {ReverseOrder = ReverseOrder});
        }

        public static TransactionCollection GetForFolio(double referenceId, string referenceType) {
            // ForFolio adds a filter that leaves out Hold transactions.
            return (TransactionCollection)ClientDataPortal.Fetch(new Criteria(referenceId, referenceType, true));
        }

        public static TransactionCollection Get(double beginTransactionId) {
            return (TransactionCollection)ClientDataPortal.Fetch(new Criteria(beginTransactionId));
        }

        public static TransactionCollection Get(Criteria criteria) {
          return (TransactionCollection)ClientDataPortal.Fetch(criteria);
        }
        #endregion

        #region Commands and Portals

        protected override void DataPortal_Fetch(object criteria) {
            var table = new Model.TransactionsDataTable();
            var paramHelper = new  DbParamHelper();

            var crit = ((Criteria) criteria);

            // Each Add pairs a condition with a filter and its parameter. Deleted transactions are
            // always excluded, and the ?? 0 values only fill parameters whose condition is false.
            paramHelper.Add(true, "Status <> @Deleted", DbParam.StringIn("@Deleted", Transaction.TransactionStatus.Deleted));
            paramHelper.Add(crit.BeginTransactionId.HasValue, "BeginTransactionID = @BeginTransID", DbParam.DoubleIn("@BeginTransID", crit.BeginTransactionId ?? 0));
            paramHelper.Add(!Str.IsEmpty(crit.ReferenceType), "ReferenceTable = @ReferenceTable", DbParam.StringIn("@ReferenceTable", crit.ReferenceType));
            paramHelper.Add(crit.ReferenceId.HasValue, "ReferenceID = @ReferenceID", DbParam.DoubleIn("@ReferenceID", crit.ReferenceId ?? 0));
            paramHelper.Add(crit.PaymentAccountId.HasValue, "PaymentAccountID = @PaymentAccountId", DbParam.DoubleIn("@PaymentAccountId", crit.PaymentAccountId ?? 0));
            paramHelper.Add(crit.OlderThanDate.HasValue, "InsertDate < @OlderThanDate", DbParam.DateTimeIn("@OlderThanDAte", crit.OlderThanDate));
            paramHelper.Add(crit.StartDate.HasValue, "InsertDate >= @StartDate", DbParam.DateTimeIn("@StartDate", crit.StartDate));
            // The end date is passed through Lib.GetEndOfDay before the <= comparison, so
            // transactions later on that day still match.
            if (crit.EndDate.HasValue)
                paramHelper.Add(true, "InsertDate <= @EndDate", DbParam.DateTimeIn("@EndDate", Lib.GetEndOfDay(crit.EndDate.Value)));
            paramHelper.Add(crit.ForFolio, "Type<>'Hold'");

            // Without ReverseOrder no ORDER BY is added, and rows come in whatever order the
            // database returns.
            Db.Select(table, "SELECT ID, Event, Status, Type, Amount, InsertDate, \r\n                  InsertedByUserID, PaymentAccountID, ReferenceTable, \r\n                  ReferenceID, BeginTransactionID, Notes, MetaXml, \r\n                  CreditCardTransactionId, AuthorizationCode, IntuitSessionTicket,\r\n                  IsCardPresent, ResultCode, ResultMessage, TxnAuthorizationTime   \r\n                  FROM Transactions" + paramHelper.FiltersWithWHERE + (crit.ReverseOrder ? " ORDER BY InsertDate DESC" : ""), paramHelper.DbParams);
            foreach (Model.TransactionsRow row in table) List.Add(Transaction.Get(row));
        }
        protected override void DataPortal_Update(object criteria) {
            var crit = (UpdateCriteriaBase)criteria;
            // The shared Update runs inside one transaction, which is committed only if no item's
            // save throws.
            using (var trans = Db.BeginTransaction()) {
               Update(crit.SaveEntityHistory, crit.IgnoreCascadeOperations, trans);
               Db.CommitTransaction(trans);
            }
        }

        /// <summary>
        /// Can be used with a caller's transaction. Deleted items get status Deleted and
        /// RedeemUsedAmounts before their own Update. The deleted list is then cleared, and each
        /// item still in the list is updated.
        /// </summary>
        internal void Update(bool saveEntityHistory, bool ignoreCascade, IDbTransaction trans) {
            // Execute updates in deleted list
            foreach (Transaction deleted in deletedList) {
                deleted.Status = Transaction.TransactionStatus.Deleted;
                deleted.RedeemUsedAmounts();
                deleted.Update(saveEntityHistory, ignoreCascade, trans);
            }
            deletedList.Clear();
            // Execute updates for all items that are dirty
          foreach (Transaction trx in List) trx.Update(saveEntityHistory, ignoreCascade, trans); 
        }

        #endregion

        /// <summary>
        /// Every field is optional; a null or empty value adds no filter in DataPortal_Fetch, and
        /// ForFolio and ReverseOrder default to false.
        /// </summary>
        [Serializable]
        public class Criteria {
            public double? ReferenceId;
            public string ReferenceType;
            public double? BeginTransactionId;
            public double? PaymentAccountId;
            public DateTime? OlderThanDate;
            public DateTime? StartDate;
            public DateTime? EndDate;
            public bool ForFolio;
            public bool ReverseOrder;

            public Criteria() { }

            public Criteria(double referenceId, string referenceType) {
                ReferenceId = referenceId;
                ReferenceType = referenceType;
            }
            public Criteria(double referenceId, string referenceType, bool forFolio) {
                ReferenceId = referenceId;
                ReferenceType = referenceType;
                ForFolio = forFolio;
            }
            public Criteria(double beginTransId) {
                BeginTransactionId = beginTransId;
            }
            /// <summary>
            /// Selects transactions inserted before this date.
            /// </summary>
            public Criteria(DateTime olderThanDate) {
               OlderThanDate = olderThanDate;   
            }
            /// <summary>
            /// Sets a date window over InsertDate that includes the whole end day.
            /// </summary>
            public Criteria(DateTime startDate, DateTime endDate) {
                StartDate = startDate;
                EndDate = endDate;
            }
        }
    }
}
