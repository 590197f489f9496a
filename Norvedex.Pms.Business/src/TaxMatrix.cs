/*
 * Keeps one row per day of a tax's effective amount in the TaxMatrix table, and either reads a
 * date range of those rows or brings a range in line with new settings. Every update starts with
 * GetTaxes, which fills the list and the parallel _dates index. DetermineDayRanges then splits the
 * requested weekdays into days with no row, which are inserted, and rows whose amount, type or
 * calculation differ, which are updated. The generated SQL is batched and adds one EntityHistory
 * row per touched record, and GenerateAndRunQueries runs it under a global lock in one
 * transaction, rolling back on any error.
 */
namespace Norvedex.Pms.Business
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Resources;
    using System.Text;

    using Norvedex.Pms.Business;
    using Norvedex.Common.Data;
    using Norvedex.Common;
    
    /// <summary>
    /// This class is responsible for providing the effective taxes for a certain date range
    /// </summary>
    [Serializable]
    public class TaxMatrix : PmsReadOnlyCollectionBase<EffectiveTaxSubsetInfo>
    {
        /// <summary>
        /// Holds the date part of each loaded row, in the same order as InnerList, so an index
        /// found here is the index of that row in List.
        /// </summary>
        private List<DateTime> _dates;
        /// <summary>
        /// Caps the rows in one multi-row INSERT; longer runs are split into several queries of
        /// this size.
        /// </summary>
        private readonly int UnionsPerQuery = 30;

        #region Data Access - Constructors

        private TaxMatrix() { }

        public static TaxMatrix Get(DateTime fromDate, DateTime toDate, double taxId)
        {
            // Read only: returns the non-deleted rows of taxId between the two dates, ordered by
            // date.
            return (TaxMatrix)ClientDataPortal.Fetch(new Criteria(fromDate, toDate, taxId));
        }

        public static TaxMatrix UpdateTaxes(UpdateCriteria criteria)
        {
            // Goes through DataPortal_Fetch, which applies the changes in its own committed
            // transaction and returns the matrix reloaded when anything was written.
            return (TaxMatrix)ClientDataPortal.Fetch(criteria);
        }

        /// <summary>
        /// Applies the changes in the caller's transaction without committing it; on failure that
        /// transaction is rolled back before the exception is rethrown.
        /// </summary>
        internal static void UpdateTaxes(UpdateCriteria criteria, IDbTransaction trans)
        {
            TaxMatrix matrix = new TaxMatrix();
            // Loading must come first, because the query builders work from the loaded rows and
            // _dates.
            matrix.GetTaxes(criteria, trans);
            matrix.GenerateAndRunQueries(criteria, trans);
        }

        #endregion

        #region Data Access - Fetch

        protected override void DataPortal_Fetch(object criteria)
        {
            // The collection is unlocked so GetTaxes can fill it, and locked again before it is
            // handed back.
            base.locked = false;
            GetTaxes((Criteria)criteria, null);
            UpdateCriteria updateCriteria = criteria as UpdateCriteria;
            if (updateCriteria != null)
            {
                List<MatrixQuery> queries;
                using (IDbTransaction trans = Db.BeginTransaction())
                {
                    queries = GenerateAndRunQueries(updateCriteria, trans);
                    Db.CommitTransaction(trans);
                }
                // Reloads only when queries ran, so the returned list shows the inserted and
                // updated rows.
                if (queries.Count > 0)
                    GetTaxes(updateCriteria, null);
            }
            base.locked = true;
        }

        internal static void DeleteAllTaxes(StateToken token, double taxId, IDbTransaction trans)
        {
            TaxMatrix matrix = new TaxMatrix();
            // The Criteria setter can raise FromDate, but ToDate stays DateTime.MaxValue, so
            // GetTaxes applies no date filter and every non-deleted row of the tax is loaded. With
            // IncludeInserts false no days are added, and every loaded row is updated to Deleted.
            UpdateCriteria criteria = new UpdateCriteria(token, DateTime.MinValue, DateTime.MaxValue, taxId);
            criteria.StatusChange = StatusChange.Delete;
            criteria.IncludeInserts = false;
            matrix.GetTaxes(criteria, trans);
            matrix.GenerateAndRunQueries(criteria, trans);
        }

        private List<MatrixQuery> GenerateAndRunQueries(UpdateCriteria criteria, IDbTransaction trans)
        {
            List<MatrixQuery> updateQueries;

            try
            {
                updateQueries = GenerateUpdateTaxQueries(criteria, trans);
                if (criteria.Progress != null)
                    criteria.Progress.AddRecord(criteria.ProgressText, updateQueries.Count);
                // The global lock is taken in the same transaction after all queries are built and
                // before the first one runs.
                Db.SetGlobalLock(trans, _taxLock);
                foreach (MatrixQuery query in updateQueries)
                {
                    Db.Run(trans, query.Sql, query.Parameters);
                    if (criteria.Progress != null)
                        criteria.Progress.Tick();
                }
            }
            catch (Exception)
            {
                // Rolls back the transaction passed in, even one owned by a caller, then rethrows
                // the original exception.
                Db.RollbackTransaction(trans);
                throw;
            }

            return updateQueries;
        }

        private List<MatrixQuery> GenerateUpdateTaxQueries(UpdateCriteria criteria, IDbTransaction trans)
        {
            List<MatrixQuery> queries = new List<MatrixQuery>();
            List<DateTime> missing;
            List<int> existingIndexes = new List<int>();
            // Insert queries are generated first and update queries are appended after them, so
            // new rows are written before existing ones change.
            if (criteria.IncludeInserts)
            {
                DetermineDayRanges(criteria, out missing, out existingIndexes);
                queries = GenerateInsertQueries(missing, criteria, trans);
            }
            else
            {
                // Without inserts, every loaded row is updated, with no weekday filter and no
                // NeedsUpdate check.
                for (int i = 0; i < this.List.Count; i++)
                    existingIndexes.Add(i);
            }
            queries.AddRange(GenerateUpdateQueries(existingIndexes, criteria, trans));

            return queries;
        }

        /// <summary>
        /// Rebuilds InnerList and _dates from scratch with the rows whose status is not Deleted,
        /// ordered by date.
        /// </summary>
        private void GetTaxes(Criteria criteria, IDbTransaction trans)
        {
            base.InnerList.Clear();
            this._dates = new List<DateTime>();

            List<DbParam> parameters = new List<DbParam>();
            string sql = "SELECT " + EffectiveTax.QueryBuilder.SelectFields + " FROM TaxMatrix WHERE Status <> @Deleted AND TaxID = @TaxID";
            // The date filter is added only when both bounds lie inside the open range; otherwise
            // the whole history of the tax is read. The date parameters are added either way.
            if (criteria.FromDate > DateTime.MinValue && criteria.ToDate < DateTime.MaxValue)
                sql += " AND Date BETWEEN @FromDate and @ToDate";
            sql += " ORDER BY Date";

            parameters.Add(DbParam.DoubleIn("@TaxID", criteria.TaxId));
            parameters.Add(DbParam.StringIn("@Deleted", RateStatus.Deleted));
            parameters.Add(DbParam.DateTimeIn("@FromDate", criteria.FromDate));
            parameters.Add(DbParam.DateTimeIn("@ToDate", criteria.ToDate));

            using (IDataReader reader = Db.ExecuteReader(trans, sql, parameters.ToArray()))
            {
                EffectiveTaxSubsetInfo info;
                while (reader.Read())
                {
                    info = new EffectiveTaxSubsetInfo();
                    // info is a struct and is passed by ref, so the fields set there land in this
                    // variable rather than in a copy.
                    SetFields(ref info, reader);

                    _dates.Add(info.Date.Date);
                    base.InnerList.Add(info);
                }
            }
        }

        /// <summary>
        /// Walks each calendar day from FromDate to ToDate inclusive and keeps only the days whose
        /// weekday flag is set in ApplyToDays. A kept day with no row goes to missing; a day that
        /// has a row adds that row's index only if NeedsUpdate says its values differ. For example,
        /// Monday to Wednesday with Tuesday excluded, a Monday row that already matches and no
        /// Wednesday row give missing = [Wednesday] and no indexes.
        /// </summary>
        private void DetermineDayRanges(UpdateCriteria criteria, out List<DateTime> missing, out List<int> existingIndexes)
        {
            DateTime incrementedBegin = criteria.FromDate;
            missing = new List<DateTime>();
            existingIndexes = new List<int>();
            for (; incrementedBegin.Date <= criteria.ToDate.Date; incrementedBegin = incrementedBegin.AddDays(1))
            {
                DaysInWeek day = EnumHelper.ConvertDayOfWeek(incrementedBegin.DayOfWeek);
                if ((criteria.ApplyToDays & day) == day)
                {
                    if (!_dates.Contains(incrementedBegin.Date))
                    {
                        missing.Add(incrementedBegin.Date);
                    }
                    else
                    {
                        // If two rows share a date, IndexOf returns the first, so only that row is
                        // checked.
                        int index = _dates.IndexOf(incrementedBegin.Date);
                        if (NeedsUpdate((EffectiveTaxSubsetInfo)this.List[index], criteria))
                            existingIndexes.Add(index);
                    }
                }
            }
        }

        /// <summary>
        /// Each batch of up to UnionsPerQuery days yields two queries: first one inserting the
        /// TaxMatrix rows, then one inserting their EntityHistory rows. For example, 65 days give
        /// batches of 30, 30 and 5, which makes six queries.
        /// </summary>
        private List<MatrixQuery> GenerateInsertQueries(List<DateTime> days, UpdateCriteria criteria, IDbTransaction trans)
        {
            List<MatrixQuery> queries = new List<MatrixQuery>();
            if (days.Count <= 0)
                return queries;

            int batchCounter = 0;
            StringBuilder sb, ehSb;
            List<DbParam> entityBlobs, dateParams;
            SetupInsertQueryBatch(out sb, out ehSb, criteria, out entityBlobs, out dateParams);
            PmsIDGenerator idGen = PmsIDGenerator.Get(Sequence.TaxMatrix.ToString(), criteria.StateToken.PortalAccountId, 100, 100);

            foreach (DateTime day in days)
            {
                // A full batch is flushed before the next day is added, and fresh builders and
                // parameter lists are started.
                if (batchCounter == UnionsPerQuery)
                {
                    queries.Add(new MatrixQuery(sb.ToString(), dateParams.ToArray()));
                    queries.Add(new MatrixQuery(ehSb.ToString(), entityBlobs.ToArray()));
                    SetupInsertQueryBatch(out sb, out ehSb, criteria, out entityBlobs, out dateParams);
                    batchCounter = 0;
                }

                // Parameter names restart at @dateParam0 in each batch; each batch is its own
                // query, so the names do not clash.
                string dateParam = "@dateParam" + batchCounter;
                dateParams.Add(DbParam.DateTimeIn(dateParam, day.Date));

                // New TaxMatrix IDs come from the TaxMatrix sequence of the portal account.
                double id = idGen.GetNextID();
                // The INSERT names no columns, so these values must follow the TaxMatrix column
                // order: ID, portal account, status, tax, date, amount, amount type, calculation.
                // Amount is written with the invariant culture, so its decimal separator is a dot.
                sb.Append("SELECT ").Append(id).Append(", ").Append(criteria.StateToken.PortalAccountId).Append(", '").Append(Status.Active.ToString()).Append("', ");
                sb.Append(criteria.TaxId).Append(", ").Append(dateParam).Append(", ").Append(criteria.Amount.ToString(CultureInfo.InvariantCulture)).Append(", '").Append(criteria.AmountType.ToString()).Append("', '");
                sb.Append(criteria.Calculation.ToString()).Append("'");

                double entityHistoryID = PmsIDGenerator.Get(Sequence.EntityHistory.ToString(), PmsIDGenerator.GetClientID(id), 100, 100).GetNextID();
                // The first history ID made in a transaction also becomes its transaction ID,
                // which fills the BatchID column of every history row written in it.
                if (Db.GetTransactionID(trans) == null)
                    Db.SetTransactionID(trans, entityHistoryID);
                DbParam[] blobParams = EffectiveTax.CreateParameters(id, Status.Active, criteria.TaxId, day.Date, criteria.Amount, criteria.AmountType, criteria.Calculation);
                ehSb.Append("SELECT ");
                ehSb.Append(entityHistoryID);
                ehSb.Append(", ").Append(criteria.StateToken.PortalAccountId);
                ehSb.Append(", 'TaxMatrix', ");
                ehSb.Append(id);
                ehSb.Append(", ").Append(Db.GetTransactionID(trans));
                ehSb.Append(", @Now");
                DbParam codeParam = CreateEntityBlobParam(entityBlobs, entityHistoryID, blobParams, true);
                ehSb.Append(", ").Append(codeParam.Name).Append(", ");
                ehSb.Append("@PortalTime, ");
                ehSb.Append("NULL");

                // UNION ALL joins the rows, but it is not added after the last day overall or
                // after the last slot of a batch, since the batch is flushed there.
                if (day != days[days.Count - 1] && batchCounter != (UnionsPerQuery - 1))
                {
                    sb.Append(" UNION ALL ");
                    ehSb.Append(" UNION ALL ");
                }
                batchCounter++;
            }
            if (sb.Length > 0)
            {
                queries.Add(new MatrixQuery(sb.ToString(), dateParams.ToArray()));
                queries.Add(new MatrixQuery(ehSb.ToString(), entityBlobs.ToArray()));
            }
            return queries;
        }

        private static void SetupInsertQueryBatch(out StringBuilder sb, out StringBuilder ehSb, UpdateCriteria criteria, out List<DbParam> entityParams, out List<DbParam> dateParams)
        {
            sb = new StringBuilder();
            ehSb = new StringBuilder();
            entityParams = new List<DbParam>();
            entityParams.Add(DbParam.DateTimeIn("@Now", DateTime.Now));
            entityParams.Add(DbParam.DateTimeIn("@PortalTime", State.GetPortalTime(criteria.StateToken)));
            dateParams = new List<DbParam>();
            sb.Append("INSERT INTO TaxMatrix ");
            ehSb.Append("INSERT INTO EntityHistory( ID, PAID, TableName, RecordID, BatchID, LocalTime, EntityBlob, PortalTime, ReplicationTime )");
        }

        /// <summary>
        /// Builds one UPDATE covering every index, with no batching, and inserts the history rows
        /// in batches of UnionsPerQuery.
        /// </summary>
        private List<MatrixQuery> GenerateUpdateQueries(List<int> indexes, UpdateCriteria criteria, IDbTransaction trans)
        {
            List<MatrixQuery> queries = new List<MatrixQuery>();
            if (indexes.Count <= 0)
                return queries;

            StringBuilder updateSb = new StringBuilder();
            updateSb.Append("UPDATE TaxMatrix SET Amount = ").Append(criteria.Amount.ToString(CultureInfo.InvariantCulture)).Append(", ");
            string status = "";
            // StatusChange None writes the Status column back to itself, keeping each row's
            // status; Delete sets the quoted Deleted name.
            switch (criteria.StatusChange)
            {
                case StatusChange.None:
                    status = "Status";
                    break;
                case StatusChange.Delete:
                    status = Str.Quote(Status.Deleted.ToString(), '\'');
                    break;
            }
            updateSb.Append("Status = ").Append(status).Append(", ");
            updateSb.Append("AmountType = '").Append(criteria.AmountType.ToString()).Append("', ");
            updateSb.Append("Calculation = '").Append(criteria.Calculation.ToString()).Append("' WHERE ID IN (");

            int batchCounter = 0;
            List<DbParam> entityBlobs;
            StringBuilder insertSb = SetupUpdateQueryBatch(criteria, out entityBlobs);
            foreach (int i in indexes)
            {
                EffectiveTaxSubsetInfo info = (EffectiveTaxSubsetInfo)this.List[i];
                updateSb.Append(info.ID);

                // This check runs after the row's ID has gone into the UPDATE, so only the history
                // rows are batched.
                if (batchCounter == UnionsPerQuery)
                {
                    queries.Add(new MatrixQuery(insertSb.ToString(), entityBlobs.ToArray()));
                    insertSb = SetupUpdateQueryBatch(criteria, out entityBlobs);
                    batchCounter = 0;
                }

                double entityHistoryID = PmsIDGenerator.Get(Sequence.EntityHistory.ToString(), PmsIDGenerator.GetClientID(info.ID), 100, 100).GetNextID();
                if (Db.GetTransactionID(trans) == null)
                    Db.SetTransactionID(trans, entityHistoryID);
                insertSb.Append("SELECT ").Append(entityHistoryID).Append(", ").Append(criteria.StateToken.PortalAccountId).Append(", 'TaxMatrix', ");
                insertSb.Append(info.ID).Append(", ").Append(Db.GetTransactionID(trans)).Append(", @Now, ");
                // The history blob records the row as it will be after the update: the new amount,
                // type and calculation, and Deleted status when deleting.
                Status finalStatus = criteria.StatusChange == StatusChange.Delete ? Status.Deleted : info.Status;
                DbParam[] blobParams = EffectiveTax.CreateParameters(info.ID, finalStatus, criteria.TaxId, info.Date, criteria.Amount, criteria.AmountType, criteria.Calculation);
                DbParam codeParam = CreateEntityBlobParam(entityBlobs, entityHistoryID, blobParams, false);
                insertSb.Append(codeParam.Name).Append(", ");
                // As in the insert path, portal time here is passed as the @PortalTime parameter.
                insertSb.Append("@PortalTime, ").Append("NULL");

                // A comma follows every ID but the last; UNION ALL is skipped where the history
                // batch will be flushed next.
                if (i != indexes[indexes.Count - 1])
                {
                    updateSb.Append(",");
                    if (batchCounter != (UnionsPerQuery - 1))
                        insertSb.Append(" UNION ALL ");
                }
                batchCounter++;
            }
            updateSb.Append(")");
            queries.Add(new MatrixQuery(updateSb.ToString()));
            if (insertSb.Length > 0)
                queries.Add(new MatrixQuery(insertSb.ToString(), entityBlobs.ToArray()));
            return queries;
        }

        private static DbParam CreateEntityBlobParam(List<DbParam> entityBlobs, double entityHistoryID, DbParam[] parameters, bool isNew)
        {
            // Serialises the record values to XML, then to a blob, and names the parameter from
            // the history ID with '-' turned into 'P' and '.' into 'A'; an ID printed as -12.5
            // gives @EhP12A5.
            string xml = PmsBusinessBase<BusinessBase>.CreateEntityHistoryXml(parameters, isNew);
            byte[] blob = EntityHistory.GenerateEntityBlob(xml);
            DbParam blobParam = DbParam.BlobIn("@Eh" + entityHistoryID.ToString().Replace("-", "P").Replace(".", "A"), blob);
            entityBlobs.Add(blobParam);
            return blobParam;
        }

        private static StringBuilder SetupUpdateQueryBatch(UpdateCriteria criteria, out List<DbParam> entityParams)
        {
            StringBuilder sb = new StringBuilder();
            entityParams = new List<DbParam>();
            entityParams.Add(DbParam.DateTimeIn("@Now", DateTime.Now));
            entityParams.Add(DbParam.DateTimeIn("@PortalTime", State.GetPortalTime(criteria.StateToken)));
            sb.Append("INSERT INTO EntityHistory ( ID, PAID, TableName, RecordID, BatchID, LocalTime, EntityBlob, PortalTime, ReplicationTime )");
            return sb;
        }
        
        private static void SetFields(ref EffectiveTaxSubsetInfo info, IDataReader reader)
        {
            // Each .Value throws if its column is NULL, and Enum.Parse throws if a stored name is
            // not a member of its enum.
            NullableDataReader ndr = new NullableDataReader(reader);
            info.ID = ndr.GetDouble().Value;
            info.Status = (Status)Enum.Parse(typeof(Status), ndr.GetString());
            info.TaxId = ndr.GetDouble().Value;
            info.Date = ndr.GetDateTime().Value;
            info.Amount = ndr.GetDecimal().Value;
            info.AmountType = (AmountType)Enum.Parse(typeof(AmountType), ndr.GetString());
            info.Calculation = (TaxCalculation)Enum.Parse(typeof(TaxCalculation), ndr.GetString());
        }

        /// <summary>
        /// Status and date are not compared, so a row with the same amount, amount type and
        /// calculation is left as it is.
        /// </summary>
        private static bool NeedsUpdate(EffectiveTaxSubsetInfo tax, UpdateCriteria criteria)
        {
            return (
                tax.Amount != criteria.Amount ||
                tax.AmountType != criteria.AmountType ||
                tax.Calculation != criteria.Calculation
                );
        }
        #endregion

        #region Types

        [Serializable]
        public class Criteria : CriteriaBase
        {
            private DateTime _fromDate;
            private DateTime _toDate;

            public DateTime FromDate
            {
                get { return _fromDate; }
                // Dates earlier than the database's minimum are raised to it; there is no upper
                // clamp, so DateTime.MaxValue passes through unchanged.
                set { _fromDate = (value < ClientBusinessProcess.DatabaseInfo.DateTimeMinValue) ? ClientBusinessProcess.DatabaseInfo.DateTimeMinValue : value; }
            }
            public DateTime ToDate
            {
                get { return _toDate; }
                set { _toDate = (value < ClientBusinessProcess.DatabaseInfo.DateTimeMinValue) ? ClientBusinessProcess.DatabaseInfo.DateTimeMinValue : value; }
            }
            public double TaxId;

            public Criteria(DateTime fromDate, DateTime toDate, double taxId) : base(typeof(TaxMatrix))
            {
                // Rejects a reversed range, then keeps only the date part of each bound.
                if (toDate < fromDate)
                    throw new ArgumentException("toDate");
                this.FromDate = fromDate.Date;
                this.ToDate = toDate.Date;
                this.TaxId = taxId;
            }
        }

        [Serializable]
        public class UpdateCriteria : Criteria
        {
            /// <summary>
            /// Optional; when set, it gets one record sized to the number of queries and one tick
            /// per query run.
            /// </summary>
            public Norvedex.Common.ProgressReport Progress;
            public string ProgressText;

            public StateToken StateToken;
            /// <summary>
            /// Defaults are every weekday, PercentageAdjust, no status change and inserts on.
            /// </summary>
            public DaysInWeek ApplyToDays = DaysInWeek.All;
            public decimal Amount;
            public AmountType AmountType = AmountType.PercentageAdjust;
            public TaxCalculation Calculation;
            public StatusChange StatusChange;
            public bool IncludeInserts = true;

            public UpdateCriteria(StateToken token, DateTime fromDate, DateTime toDate, double taxId) : base(fromDate, toDate, taxId) { this.StateToken = token; }
        }

        /// <summary>
        /// None keeps each row's current status; Delete marks the updated rows Deleted.
        /// </summary>
        public enum StatusChange
        {
            None = 0,
            Delete
        }

        /// <summary>
        /// Lock type passed to Db.SetGlobalLock before any matrix query runs.
        /// </summary>
        private static DbLockType _taxLock = new DbLockType(LockTable.LockGlobal.ToString());

        #endregion
    }

    /// <summary>
    /// Being a struct, each item read from List is a copy, and changing it does not change the
    /// stored item.
    /// </summary>
    [Serializable]
    public struct EffectiveTaxSubsetInfo
    {
        private double _id;
        private Status _status;
        private double _taxId;
        private DateTime _date;
        private decimal _amount;
        private AmountType _amountType;
        private TaxCalculation _calculation;

        public double ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public Status Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public double TaxId
        {
            get { return _taxId; }
            set { _taxId = value; }
        }

        public DateTime Date
        {
            get { return _date; }
            set { _date = value; }
        }

        public decimal Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }

        public AmountType AmountType
        {
            get { return _amountType; }
            set { _amountType = value; }
        }

        public TaxCalculation Calculation
        {
            get { return _calculation; }
            set { _calculation = value; }
        }
    }
}
