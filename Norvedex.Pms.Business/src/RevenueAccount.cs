/*
 * Business object for one revenue account row holding status, type, name, number and a meta XML
 * blob, loaded and saved through the client data portal. The static constructor builds one shared
 * QueryBuilder over the mapped table, and its select, insert and update SQL serve every later
 * call. Get fetches by ID and turns an unmatched fetch into null. Update writes a dirty object
 * with a row-lock-wrapped INSERT or UPDATE, using the parameters from CreateParameters.
 * GetIsInUseMessage counts the non-deleted products that reference the account.
 */
using System;
using System.Data;

using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Pms.Business.Resources;
using static Norvedex.Pms.Business.Model;


namespace Norvedex.Pms.Business
{
	[Serializable]
	public class RevenueAccount : PmsBusinessBase<RevenueAccount>, IRelatedEntity
	{
		/// <summary>
		/// Shared by all instances. Its field names match the @ parameter names built in
		/// CreateParameters.
		/// </summary>
		internal static QueryBuilder QueryBuilder;

		static RevenueAccount()
		{
			QueryBuilder = new QueryBuilder(EntityTypeMap.GetTableNameByEntityType(typeof(RevenueAccount)));
			QueryBuilder.AddSimpleFields("ID", "Status", "Type", "Name", "Number", "MetaXml");
			QueryBuilder.Generate();
		}

		#region Variables

		private Status _status;
		private string _type;
		private string _name = string.Empty;
		private string _number;

		public const string QuickBooksAccountNotAssigned = "---";

		#endregion


		#region Properties
		public Status Status
		{
			get { return _status; }
			set { SetProperty("Status", ref _status, value); }
		}
		[LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 30)]
		public string Type
		{
			get { return _type; }
			set { SetProperty("Type", ref _type, value); }
		}

		/// <summary>
		/// Name is required and limited to 30 characters.
		/// </summary>
		[LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 30),
		RequiredRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "RevenueAccountNameRequired")]
		public string Name
		{
			get { return _name; }
			set { SetProperty("Name", ref _name, value); }
		}
		[LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public string Number
		{
			get { return _number; }
			set { SetProperty("Number", ref _number, value); }
		}

		public string QuickBooksSynchAccount
		{
			get
			{
				// Falls back to Name when no QuickBooksWcAccount meta value is set or the value is
				// empty.
				string value = GetMetaProperty<string>("QuickBooksWcAccount");
				if (string.IsNullOrEmpty(value))
					return Name;
				else
					return value;

			}
			set
			{
				SetMetaProperty("QuickBooksWcAccount", value);
			}
		}

		public string QuickBooksExportAccount
		{
			get
			{
				// Unlike QuickBooksSynchAccount, this has no fallback to Name.
				return GetMetaProperty<string>("QuickBooksAccount");
			}
			set
			{
				SetMetaProperty("QuickBooksAccount", value);
			}
		}

		#endregion

		#region Constructor/Factory Methods

		private RevenueAccount()
		{
		}

		public static RevenueAccount New(StateToken state)
		{
			return (RevenueAccount)ClientDataPortal.Create(new CreateCriteriaBase(state));
		}

		public static RevenueAccount Get(double accountId)
		{
			// DataPortal_Fetch leaves the object new when no row has the ID, so IsNew here means
			// not found and the caller gets null.
			RevenueAccount account = (RevenueAccount)ClientDataPortal.Fetch(new Criteria (accountId));

			if (account.IsNew)
			{
				account = null;
			}
			return account;
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Builds the account from an already loaded row without a database query. MarkOld makes a
		/// later save take the UPDATE path.
		/// </summary>
		internal static RevenueAccount Get(RevenueAccountsRow row)
		{
			RevenueAccount account = new RevenueAccount();
			SetFields(account, row);
			account.MarkOld();
			account.MarkAsChild();
			return account;
		}

		/// <summary>
		/// Returns any error messages if the revenue account is in use
		/// </summary>
		/// <returns></returns>
		public string GetIsInUseMessage()
		{
			// Runs DataPortal_GetUsageMessage through the portal with this account's ID. The
			// result is null when no product uses the account.
			return (string)ClientDataPortal.Invoke(this, "DataPortal_GetUsageMessage", ID);
		}

        #endregion

        #region DataAccess

        protected string DataPortal_GetUsageMessage(double id)
        {
            // Counts products of any status other than Deleted that point at this account.
            System.Int32 taApplicable = (int) Db.SelectInteger("SELECT COUNT(*) FROM Products WHERE Status <> @Deleted AND RevenueAccountID = @ID",
                DbParam.DoubleIn("@ID", id),
                DbParam.StringIn("@Deleted", Status.Deleted.ToString()));

            string message = null;
            if (taApplicable > 0)
            {
                // The format receives the count and Pluralize's result for that count; for
                // example, 3 products puts 3 into the message.
                message = string.Format(Messages.RevenueAccountInUseMessage, taApplicable, Common.Str.Pluralize(taApplicable));
            }
            return message;
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria c = (Criteria)criteria;

            using (RevenueAccountsDataTable dt = new RevenueAccountsDataTable())
            {
                Db.Select(dt, QueryBuilder.Select(
                    "ID = @ID"),
                    DbParam.DoubleIn("@ID", c.AccountId));
                if (dt.Rows.Count > 0)
                {
                    SetFields(this, (RevenueAccountsRow)dt.Rows[0]);
                    MarkOld();
                }
            }
        }
       

        internal void Update(bool saveEntityHistory, bool ignoreCascade, IDbTransaction trans)
        {
            Update(saveEntityHistory, ignoreCascade, null, trans, null);
        }

        internal override void Update(bool saveEntityHistory, bool ignoreCascade, DbParam[] parameters, IDbTransaction trans, DateTime? entityHistoryDate)
        {
            // A clean object is skipped entirely, including the base Update.
            if (!IsDirty)
                return;

            // The parameters are built once and shared by the base update and the insert or update
            // statement.
            parameters = parameters ?? CreateParameters();
            base.Update(saveEntityHistory, ignoreCascade, parameters, trans, entityHistoryDate);

            // IsNew still reflects the state before the save, so it chooses between INSERT and
            // UPDATE-by-ID. MarkOld afterwards sends the next save down the UPDATE path.
            if (IsNew)
            {
                Db.Run(trans, RowLockActivator.AddRowLock(QueryBuilder.Table, RowLockActivator.QueryTypes.INSERT, QueryBuilder.Insert()), parameters);
            }
            else
            {
                Db.Run(trans, RowLockActivator.AddRowLock(QueryBuilder.Table, RowLockActivator.QueryTypes.UPDATE, QueryBuilder.Update("ID = @ID")), parameters);
            }
            MarkOld();

        }

        protected override DbParam[] CreateParameters()
        {
            return new DbParam[]{
				DbParam.DoubleIn("@ID", _id),
				DbParam.StringIn("@Status", _status.ToString()),
				DbParam.StringIn("@Type", _type),
				DbParam.StringIn("@Name", _name),
				DbParam.StringIn("@Number", _number),
				DbParam.StringIn("@MetaXml", GetMetaXml()),
			};
        }

        private static void SetFields(RevenueAccount account, RevenueAccountsRow row)
        {
            account._id = row.ID;
            // Enum.Parse throws when the stored Status text is not a Status name.
            account._status = (Status)Enum.Parse(typeof(Status), row.Status);
            account._type = (row.IsTypeNull() ? null : row.Type);
            account._name = row.Name;
            account._number = (row.IsNumberNull() ? null : row.Number);
            // A null MetaXml column leaves the meta properties untouched.
            if (!row.IsMetaXmlNull())
                account.SetMetaXml(row.MetaXml);
            // Rules are rechecked so that loaded data breaking the length or required rules shows
            // up as broken.
            account.BrokenRules.CheckRules();
        }

        #endregion

        #region Criteria

        [Serializable()]
        private class Criteria
        {
            public double AccountId;

            public Criteria(double accountId)
            {
                this.AccountId = accountId;
            }
        }

        #endregion

    }
}
