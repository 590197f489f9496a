/*
 * Models a stored payment account: its fields and change tracking, its load and save against the
 * PaymentAccounts table, and the Begin, Commit and Rollback transaction records made against it.
 * Loading goes through DataPortal_Fetch or the static Get overloads. Get picks a concrete subclass
 * from the row's Type text, and SetFields fills it. Saving goes through Update, which writes the
 * values from CreateParameters with an insert or update built by the shared static QueryBuilder.
 * When Name or AccountNumber was set since the last save and the stored row already has committed
 * successful transactions, Update gives the account a new ID and inserts it as a new row, so the
 * old row stays with its past transactions. Enum values are written and queried as member names,
 * so renaming a member changes both what is stored and what existing rows parse to.
 */
using System;
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Data;
using static Norvedex.Pms.Business.Model;
using Norvedex.Pms.Business.Resources;
using Norvedex.Pms.Business.Settings;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Subclasses supply IsValidPaymentAccountType and are chosen by the stored Type in Get(row).
	/// The virtual members let a subclass reshape the account number, name and transaction
	/// handling.
	/// </summary>
	[Serializable]
	public abstract class PaymentAccountBase : PmsBusinessBase<PaymentAccountBase>
	{
		#region Shared properties

		public virtual PaymentAccountType Type { get { return this._type; } }
		/// <summary>
		/// SetFields calls this with the Type read from a row and throws
		/// InvalidPaymentAccountTypeException when it returns false, so each subclass decides which
		/// stored types it accepts.
		/// </summary>
		internal abstract bool IsValidPaymentAccountType(PaymentAccountType type);
		/// <summary>
		/// Starts as Cash until SetFields stores the row's type; with no public setter, only code
		/// in this assembly can change it.
		/// </summary>
		internal PaymentAccountType _type = PaymentAccountType.Cash;
		protected AccountStatus _status;
		protected string _subType;
		protected AccountRole _role;
		protected double? _referenceId;
		protected AccountReferenceTable _referenceTable;
		/// <summary>
		/// Both flags are set by their setters even when the value is unchanged. Update clears them
		/// only after running the account number check, and they decide whether Update may move the
		/// account to a new ID.
		/// </summary>
		private bool _nameHasChanged = false;
		protected bool _accountNumHasChanged = false;
		protected string _name = "";
		protected string _nameOnAcct;
		protected string _accountNum="";
		protected string _displayAccountNum="";
		protected string _securityCode;
		protected DateTime? _expireDate = null;
		protected string _addrStreet1;
		protected string _addrStreet2;
		protected string _addrCity;
		protected string _addrState;
		protected string _addrZip;
		protected string _addrCountry;
		protected string _bankName;
		protected string _bankPhone;
		protected string _routingNum;
		protected decimal? _balance;
		protected double? _productId;
		/// <summary>
		/// Shared by every instance and built once in the static constructor; it supplies the
		/// select, insert and update texts for the PaymentAccounts table.
		/// </summary>
		private static QueryBuilder QueryBuilder;
		public AccountStatus Status 
		{
			get { return this._status; }
			set 
			{
				this.SetProperty( "Status", ref this._status, value );
			}
		}
		public double? ReferenceID
		{
			get { return this._referenceId; }
			set 
			{
				this.SetProperty( "ReferenceID", ref this._referenceId, value ); 
			}
		}
		public AccountReferenceTable ReferenceTable
		{
			get { return this._referenceTable; }
			set 
			{
				this.SetProperty( "ReferenceTable", ref this._referenceTable, value ); 
			}
		}
		public AccountRole Role
		{
			get { return this._role; }
			set 
			{
				this.SetProperty( "Role", ref this._role, value ); 
			}
		}

		[LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		[RequiredRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "PaymentAccountNameRequired")]
		public virtual string Name
		{
			get { return this._name; }
			set 
			{
				this.SetProperty( "Name", ref this._name, value );
				// Set after SetProperty whether or not the value differs, so assigning the current
				// name still makes the next dirty Update run the account number check.
				this._nameHasChanged = true; 
			}
		}
		public bool NameHasChanged { get { return this._nameHasChanged; } }

		[LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 200)]
		public virtual string AccountNumber
		{
			get 
			{
				return this._accountNum; 
			}
			set 
			{ 
				this.SetProperty("AccountNumber", ref this._accountNum, value);
				this._accountNumHasChanged = true;
				// Copies the same value into DisplayAccountNumber. Because that setter fills an
				// empty Name, a first account number on a nameless account also sets Name and the
				// name-changed flag.
				DisplayAccountNumber = value;
			}
		}
		/// <summary>
		/// Reads the same field as DisplayAccountNumber, but it is read-only and carries no length
		/// rule.
		/// </summary>
		public virtual string HapiDisplayAccountNumber { get { return this._displayAccountNum; } }
		[LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 200)]
		public virtual string DisplayAccountNumber
		{
			get
			{
				return this._displayAccountNum; 
			} 
			protected set
			{ 
				this.SetProperty("DisplayAccountNumber", ref this._displayAccountNum, value); 
				// When Str.IsEmpty holds for the current name, the Name setter runs, with its own
				// change notification and its changed flag.
				if(Str.IsEmpty(this.Name)) {this.Name = value;}
			}
		}

		protected string _encryptionKey;
		/// <summary>
		/// Write-only; the value is kept in a protected field for subclasses and is not part of
		/// CreateParameters, so it is not written with the account row.
		/// </summary>
		public string EncryptionKey { set { _encryptionKey = value; } }

		public string Notes 
		{	
			// Kept in the meta property store rather than a field, so it is saved through the
			// @MetaXml parameter and restored when SetFields finds meta XML in the row.
			get { return this.GetMetaProperty<string>( "Notes" ); }
			set { this.SetMetaProperty<string>( "Notes", value );}
		}

		[LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 200)]
		public string NameOnAccount 
		{
			get { return this._nameOnAcct; }
			set 
			{ 
				this.SetProperty("NameOnAccount", ref this._nameOnAcct, value);
			}

		}

		[LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 20)]
		public string SecurityCode 
		{
			get { return this._securityCode; }
			set 
			{ 
				// Uses SilentSetProperty where the other setters use SetProperty; the code is also
				// absent from CreateParameters, so it is not written with the row.
				this.SilentSetProperty("SecurityCode", ref this._securityCode, value);
			}
		}
		public DateTime? ExpirationDate 
		{
			get { return this._expireDate; }
			set 
			{ 
				this.SetProperty("ExpirationDate", ref this._expireDate, value);
			}
		}
		/// <summary>
		/// Month-level view of ExpirationDate. The getter trims the stored date to day 1 of its
		/// month, so a stored date on the 17th gives the 1st of that month and year. The setter
		/// stores whatever Lib.GetThisMonthEnd returns for the given date, and null clears the
		/// date.
		/// </summary>
		public DateTime? ExpirationMonth
		{
			get 
			{
				if(!this._expireDate.HasValue) {return null;}
				else {return new DateTime(this._expireDate.Value.Year, this._expireDate.Value.Month, 1);}
			}
			set 
			{
				if(value.HasValue) { SetProperty("ExpirationDate", ref this._expireDate, Lib.GetThisMonthEnd(value.Value)); }
				else { SetProperty("ExpirationDate", ref this._expireDate, null); }
			}
		}
		[LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public string AddressStreet1 
		{
			get { return this._addrStreet1; }
			set 
			{ 
				this.SetProperty("AddressStreet1", ref this._addrStreet1, value);
			}
		}
		[LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public string AddressStreet2 
		{
			get { return this._addrStreet2; }
			set 
			{ 
				this.SetProperty("AddressStreet2", ref this._addrStreet2, value);
			}
		}
		[LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public string AddressCity 
		{
			get { return this._addrCity; }
			set 
			{ 
				this.SetProperty("AddressCity", ref this._addrCity, value);
			}
		}
		[LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public string AddressState 
		{
			get { return this._addrState; }
			set 
			{ 
				this.SetProperty("AddressState", ref this._addrState, value);
			}
		}
		[LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public string AddressZip 
		{
			get { return this._addrZip; }
			set 
			{ 
				this.SetProperty("AddressZip", ref this._addrZip, value);
			}
		}
		[LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public string AddressCountry 
		{
			get { return this._addrCountry; }
			set 
			{ 
				this.SetProperty("AddressCountry", ref this._addrCountry, value);
			}
		}
		[LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public string BankName 
		{
			get { return this._bankName; }
			set 
			{ 
				this.SetProperty("BankName", ref this._bankName, value);
			}
		}
		[LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public string BankPhone 
		{
			get { return this._bankPhone; }
			set 
			{ 
				this.SetProperty("BankPhone", ref this._bankPhone, value);
			}
		}
		[LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 30)]
		public virtual string RoutingNumber 
		{
			get { return this._routingNum; }
			set 
			{ 
				this.SetProperty("RoutingNumber", ref this._routingNum, value);
			}
		}

		/// <summary>
		/// Reads the Name attribute of the field's enum member, so PrePaid gives "Pre-Paid". It
		/// uses _type directly, not an overridden Type property.
		/// </summary>
		public virtual string TypeShortName { get { return NameAttribute.GetValue(_type); } }

		/// <summary>
		/// Filled only by SetFields from the row's LastUsed column and never recomputed here,
		/// whereas GetLastUsedDate queries the Transactions table on each call.
		/// </summary>
		public DateTime? LastUsed { get { return this._lastUsed; } }
		protected DateTime? _lastUsed = null;
		#endregion

		#region Transaction Creation

		/// <summary>
		/// Creates a <see cref="Transaction">Transaction</see> with the specified
		/// type, amount and event. This method should not be called directly.
		/// Instead you should call one of the derived classes create methods.
		/// </summary>
		/// <param name="type">One of the <see cref="TransactionType">Transaction Types</see>,
		/// <see cref="TransactionType.Charge">Charge</see>, <see cref="TransactionType.Payment">Payment</see>, 
		/// <see cref="TransactionType.Refund">Refund</see> or <see cref="TransactionType.Void">Void</see>.</param>
		/// <param name="amount">The amount for the transaction</param>
		/// <param name="gateway">One of the <see cref="CommerceGateway">Commerce Gateways</see></param>
		/// <param name="errorMessage"></param>
		/// <returns></returns>
		public virtual Transaction CreateBeginTransaction(Transaction.TransactionType type, decimal amount, CommerceGateway gateway, out string errorMessage)
		{
			// Created against this account's state token. Here the record always reports Success
			// with an empty error message; overrides can report other outcomes.
			Transaction transaction = Transaction.New(this.StateToken, this);
			transaction.Type = type;
			transaction.Event = Transaction.TransactionEvent.Begin;
			transaction.Amount = amount;
			transaction.Status =  Transaction.TransactionStatus.Success;
			transaction.Gateway = gateway;
			errorMessage = "";
			return transaction;
		}

		public virtual Transaction CreateCommitTransaction(Transaction beginTransaction, out string errorMessage)
		{
 			// Only a Begin record is accepted; a Commit or Rollback record throws before anything
 			// is copied.
 			if (beginTransaction.Event != Transaction.TransactionEvent.Begin) {throw new ArgumentException("beginTransaction","Only a phase-one transaction may be passed.");}
 			// The commit takes the begin record's amount, references and gateway data through
 			// CopyTransaction; only Event and Status are set here.
 			Transaction transaction = CopyTransaction(beginTransaction);
			transaction.Event = Transaction.TransactionEvent.Commit;
			errorMessage = "";
			transaction.Status =  Transaction.TransactionStatus.Success;
			return transaction;
		}

		/// <summary>
		/// Same precondition and copy as CreateCommitTransaction, differing only in the Rollback
		/// event; being internal, it can be called only from this assembly.
		/// </summary>
		internal virtual Transaction CreateRollbackTransaction(Transaction beginTransaction, out string errorMessage)
		{
 			if (beginTransaction.Event != Transaction.TransactionEvent.Begin) {throw new ArgumentException("beginTransaction","Only a phase-one transaction may be passed.");}
			errorMessage = "";
 			Transaction transaction = CopyTransaction(beginTransaction);
			transaction.Event = Transaction.TransactionEvent.Rollback;
			transaction.Status =  Transaction.TransactionStatus.Success;
			return transaction;
		}

		protected Transaction CopyTransaction(Transaction source)
		{
			// Makes a fresh record for this account and then copies the listed fields, including
			// PaymentAccount from the source. Event and Status are not copied, so every caller
			// sets them. A Transaction field not listed here is absent from the commit and
			// rollback records.
			Transaction result = Transaction.New(this.StateToken, this);
			result.Type = source.Type;
			result.Amount = source.Amount;
			result.ReferenceTable = source.ReferenceTable;
			result.ReferenceID = source.ReferenceID;
			result.PaymentAccount = source.PaymentAccount;
			result.User = source.User;
			result.UserNotes = source.UserNotes;
			result.Gateway = source.Gateway;
			result.GatewayReferenceID = source.GatewayReferenceID;
			result.IsCardPresent = source.IsCardPresent;
			result.CreditCardTransactionId = source.CreditCardTransactionId;
			result.IntuitBatchId = source.IntuitBatchId;
			result.AuthorizationCode = source.AuthorizationCode;
			result.IntuitSessionTicket = source.IntuitSessionTicket;

			return result;
		}

		#endregion


		#region Create and Load

		/// <summary>
		/// Stored and queried by member name, alongside ReferenceID, in the ReferenceTable column.
		/// </summary>
		public enum AccountReferenceTable
		{
			Users = 0,
			Companies = 1
		}

		/// <summary>
		/// Stored by member name; the role query in DataPortal_Fetch matches it together with type,
		/// reference table, reference ID and Active status.
		/// </summary>
		public enum AccountRole
		{
			ConsumerCharges = 0,
			BeCommissions = 1,
			BePropertyPayments = 2
		}

		/// <summary>
		/// The Type column holds these member names, and Get(row) and SetFields parse that text
		/// back; the Name attributes feed TypeShortName.
		/// </summary>
		public enum PaymentAccountType
		{
			[Name("Credit Card")] CreditCard=0, 
			[Name("Gift Certificate")] GiftCertificate=1, 
			[Name("Direct Deposit")] DirectDeposit=2, 
			[Name("Cash")] Cash=3, 
			[Name("Check")] Check=4, 
			[Name("Pre-Paid")] PrePaid=5,
			[Name("Other")] Other=6,
            [Name("Group Account")] GroupAccount=7
		};
			

		/// <summary>Gets a payment account from the datastore.</summary>
		/// <param name="accountId">The account to get.</param>
		/// <returns>A PaymentAccountBase object.</returns>
		public static PaymentAccountBase Get(double accountId)
		{
			// The filter is built by concatenating the ID's ToString text into the select. The
			// proxy then calls GetForProxy with the filled table, and Get(row) picks the subclass.
			return (PaymentAccountBase)PmsBusinessProxy<PaymentAccountsDataTable>.Get(
				new PmsBusinessProxy<PaymentAccountsDataTable>.GetFromTableDelegate(GetForProxy),
				QueryBuilder.Select("ID = " + accountId.ToString()));
		}
		internal static object GetForProxy(PaymentAccountsDataTable table)
		{
			// Uses only the first row of the table.
			return PaymentAccountBase.Get((PaymentAccountsRow)table.Rows[0]);
		}

		[Serializable]
		protected class Criteria : CriteriaBase
		{
			/// <summary>
			/// Primary-key criteria; DataPortal_Fetch falls back to a cast to this type for any
			/// criteria object it does not otherwise recognise.
			/// </summary>
			public double ID;
			public Criteria(double ID, Type type) : base(type) {this.ID = ID;}
		}


		[Serializable]
		protected class AccountByUserAndNumber : CriteriaBase
		{
			/// <summary>
			/// Compared with the stored ReferenceId and AccountNumber of Active rows; no
			/// transformation is applied to the number here.
			/// </summary>
			public double _referenceId;
			public string _accountNumber;
			public AccountByUserAndNumber(double referenceId, string accountNumber,Type type):base(type)
			{
				this._referenceId = referenceId;
				this._accountNumber = accountNumber;
			}
		}


		/// <summary>
		/// Query payment accounts by reference id and type
		/// </summary>
		[Serializable]	
		internal class SingleAccountCriteria : CriteriaBase
		{
			/// <summary>
			/// Matches ReferenceID and Type only, with no status filter, so inactive accounts can
			/// be returned.
			/// </summary>
			public double ReferenceID;
			public PaymentAccountType accountType;
			public SingleAccountCriteria(double ReferenceID, Type type, PaymentAccountType accountType) : base(type) 
			{
				this.ReferenceID = ReferenceID;
				this.accountType = accountType;
			}
		}

		/// <summary>
		/// Query payment accounts by type and role
		/// </summary>
		[Serializable]	
		internal class AccountByRoleCriteria : CriteriaBase 
		{
			public PaymentAccountType Type;
			public AccountRole Role;
			public AccountReferenceTable ReferenceTable;
			public double ReferenceID;
			public PaymentAccountType accountType;

			public AccountByRoleCriteria(Type type, PaymentAccountType accountType, AccountRole role, AccountReferenceTable table, double referenceID):base(type)
			{
				// The query reads this Type field, which is filled from the accountType argument.
				this.Type = accountType;
				this.Role = role;
				this.ReferenceTable = table;
				this.ReferenceID = referenceID;
			}
		}

		/// <summary>
		/// Query payment accounts by product
		/// </summary>
		[Serializable]	
		protected class AccountByProductCriteria : CriteriaBase 
		{
			/// <summary>
			/// Matched against the ProductID of Active rows only.
			/// </summary>
			public double ProductID;

			public AccountByProductCriteria(double productID, Type type):base(type)
			{
				this.ProductID = productID;
				
			}
		}

		static PaymentAccountBase()
		{	
			// The three field groups list 24 columns; their names match the 24 parameters in
			// CreateParameters with an @ prefix, and the insert and update run with that array.
			QueryBuilder = new QueryBuilder("PaymentAccounts");
			QueryBuilder.AddSimpleFields(new string[]
				{
					"ID","Status","Type","Role",
					"ReferenceTable","ReferenceID","Name",
					"AccountNumber","DisplayAccountNumber"
				});

			QueryBuilder.AddSimpleFields(new string[]
				{
					"NameOnAccount","ExpirationDate",
					"AddrStreet1","AddrStreet2","AddrCity"
				});

			QueryBuilder.AddSimpleFields(new string[]
				{
					"AddrState","AddrZip","AddrCountry",
					"BankName","BankPhone","RoutingNumber",
					"MetaXml","Balance","SubType","ProductID"
				});

			QueryBuilder.Generate();
		}

		/// <summary>Loads the fields from the data layer into this account object.</summary>
		/// <param name="criteria">
		/// Can be a <see cref="SingleAccountCriteria">SingleAccountCriteria</see>,
		/// <see cref="AccountByRoleCriteria">AccountByRoleCriteria</see>,
		/// <see cref="AccountByProductCriteria">AccountByProductCriteria</see>,
		/// <see cref="AccountByUserAndNumber">AccountByUserAndNumber</see>
		/// or a <see cref="Criteria">Criteria</see> holding the primary key.
		/// </param>
		protected override void DataPortal_Fetch(object criteria) 
		{
			// Each branch fills the same table; at most the first row is copied into this object.
			using (PaymentAccountsDataTable data = new PaymentAccountsDataTable())
			{
				// We have to check the incoming criteria of load to determine how to proceed.
				if (criteria is SingleAccountCriteria) 
				{
					SingleAccountCriteria accountCriteria = (SingleAccountCriteria)criteria;

					// Type is passed as the enum member name, the same form CreateParameters
					// stores.
					Db.Select(data, 
						QueryBuilder.Select("ReferenceID = @ReferenceID and Type = @Type"),
						DbParam.DoubleIn ("@ReferenceID", accountCriteria.ReferenceID),
						DbParam.StringIn("@Type",accountCriteria.accountType.ToString()));
				} 
				else if (criteria is AccountByRoleCriteria) 
				{
					AccountByRoleCriteria accountCriteria = criteria as AccountByRoleCriteria;
					// This branch and the next two require Active status; the
					// SingleAccountCriteria and primary-key branches do not.
					Db.Select(data, 
						QueryBuilder.Select("Type = @Type and Role = @Role and ReferenceTable = @ReferenceTable and ReferenceID = @ReferenceID and Status=@Active"),
						DbParam.StringIn("@Type",accountCriteria.Type.ToString()),
						DbParam.StringIn("@Role",accountCriteria.Role.ToString()),
						DbParam.StringIn("@ReferenceTable",accountCriteria.ReferenceTable.ToString()),
						DbParam.DoubleIn ("@ReferenceID", accountCriteria.ReferenceID),
						DbParam.StringIn("@Active",Norvedex.Pms.Business.Status.Active));
				}
				else if (criteria is AccountByProductCriteria) 
				{
					AccountByProductCriteria accountCriteria = criteria as AccountByProductCriteria;
					Db.Select(data, 
						QueryBuilder.Select("ProductID = @ProductID and Status=@Active"),
						DbParam.DoubleIn ("@ProductID", accountCriteria.ProductID),
						DbParam.StringIn("@Active",Norvedex.Pms.Business.Status.Active));
				}
				else if (criteria is AccountByUserAndNumber) 
				{
					AccountByUserAndNumber accountCriteria = criteria as AccountByUserAndNumber;
					Db.Select(data, 
						QueryBuilder.Select("ReferenceId = @ReferenceId and AccountNumber = @AccountNumber and Status=@Active"),
						DbParam.DoubleIn ("@ReferenceID", accountCriteria._referenceId),
						DbParam.StringIn("@AccountNumber",accountCriteria._accountNumber),
						DbParam.StringIn("@Active",Norvedex.Pms.Business.Status.Active));
				}
				else 
				{
					// Any criteria not matched above reaches this cast, which throws
					// InvalidCastException unless the object is a Criteria.
					Criteria accountCriteria = (Criteria)criteria;
					Db.Select(data,
						QueryBuilder.Select("ID = @ID"),
						DbParam.DoubleIn("@ID", accountCriteria.ID));
				}

				// With no row, MarkOld and SetFields are skipped and the object keeps its current
				// state; with several rows, only the first is used.
				if (data.Rows.Count > 0)
				{
					MarkOld();
					// SetFields writes the fields directly rather than through the setters, so no
					// change flags are raised, and it ends by rechecking the validation rules.
					SetFields(this, data[0]);
				}
			}
		}

		/// <summary>
		/// Called by the Update sequence to determine if a the account number has changed, in which
		/// case the Data Layer Key must change and we must update all children.
		/// </summary>
		protected virtual void ConsiderRecreatingEntityForChangedAccountNumber(System.Data.IDbTransaction trans)
		{
			// Counts one only when the stored AccountNumber differs from the in-memory value and
			// at least one Success Commit transaction uses the account. A new name with an
			// unchanged account number gives zero and keeps the ID.
			if (0 < Db.SelectInteger(trans,@"
                    SELECT count(*) FROM PaymentAccounts A WHERE A.ID = @AccountID and A.AccountNumber <> @Encrypted 
                    AND exists( SELECT * FROM Transactions WHERE Status='Success' and Event='Commit' and PaymentAccountID = A.ID )",
				DbParam.DoubleIn("@AccountID",this.ID),
				DbParam.StringIn("@Encrypted",this._accountNum)))
			{
				// Takes the next ID from the global sequence for the client
				// PmsIDGenerator.GetClientID finds for the current ID. MarkNew then makes Update
				// insert a row under that ID, leaving the old row with its transactions.
				OverrideID(PmsIDGenerator.Get(Sequence.Global.ToString(), PmsIDGenerator.GetClientID(ID)).GetNextID());
				MarkNew();	
			}
		}
		
		public void Update(bool saveEntityHistory, bool ignoreCascade, IDbTransaction trans)
		{
			// Passes no parameters and no history date, so the full overload builds the parameter
			// array itself.
			Update(saveEntityHistory, ignoreCascade, null, trans, null);
		}

		internal override void Update(bool saveEntityHistory, bool ignoreCascade, DbParam[] parameters, IDbTransaction trans, DateTime? entityHistoryDate)
		{
			// A clean object returns at once, leaving the name and account number flags set until
			// the next dirty save.
			if(!this.IsDirty) {return;}
			if(!IsNew) 
			{
				bool updateHasBeenCompleted;
				// A subclass may do the whole save here. When it reports completion, the object is
				// marked old and nothing below runs, including the flag reset.
				this.OnUpdating(trans, out updateHasBeenCompleted);
				if(updateHasBeenCompleted) 
				{
					this.MarkOld();
					return;
				}

				// If the primary key has changed, we need to override the original key with a new one.
				// This will result in a retention of the original information in the database for past 
				// transactions and a new set of payment account and charges information.
				if(this._nameHasChanged || this._accountNumHasChanged) 
				{
					// This is reached only when the Name or AccountNumber setter ran since the last save.
					// AccountNumber reaches Name only through DisplayAccountNumber, and only while
					// Name is empty.
					ConsiderRecreatingEntityForChangedAccountNumber(trans);
					// Rebuilt after the check because the check may have replaced the ID and
					// CreateParameters reads _id; any parameters the caller passed are discarded
					// here.
					parameters = this.CreateParameters();
					this._nameHasChanged = false;
					this._accountNumHasChanged = false;
				}
			}
			// New objects and updates without a name or number change use the caller's parameters
			// when given, otherwise a fresh set.
			parameters = parameters ?? CreateParameters();

			// The base update runs first, with the same parameters as this row's own statement.
			base.Update(saveEntityHistory, ignoreCascade, parameters, trans, entityHistoryDate);

			// Inserts/update the actual payment account to/from the database
			if(IsNew) 
			{
				// IsNew is read after base.Update, so a MarkNew from the account number check
				// turns this save into an insert.
				Db.Run(trans,
					RowLockActivator.AddRowLock(QueryBuilder.Table, RowLockActivator.QueryTypes.INSERT, QueryBuilder.Insert()),
					parameters);
			} 
			else 
			{
				Db.Run(trans,RowLockActivator.AddRowLock(QueryBuilder.Table, RowLockActivator.QueryTypes.UPDATE, QueryBuilder.Update("ID = @ID")),
					parameters);
			}

			MarkOld();
		}

		/// <summary>
		/// The default hook does nothing, so the normal save runs.
		/// </summary>
		protected virtual void OnUpdating(IDbTransaction trans, out bool updateHasBeenCompleted)
		{
			updateHasBeenCompleted = false;
		}
		protected override DbParam[] CreateParameters() 
		{
			// Enums go in as member names and the meta store goes in as XML through @MetaXml;
			// nullable fields such as ReferenceID, ExpirationDate, Balance and ProductID are
			// passed as they are.
			return new DbParam[]
				{
					DbParam.DoubleIn("@ID",_id),
					DbParam.StringIn("@Status",_status.ToString()),
					DbParam.StringIn("@Type",_type.ToString()),					
					DbParam.StringIn("@Role",_role.ToString()),
					DbParam.DoubleIn("@ReferenceID",_referenceId),
					DbParam.StringIn("@ReferenceTable",_referenceTable.ToString()),
					DbParam.StringIn("@Name",_name),
					DbParam.StringIn("@AccountNumber",_accountNum),
					DbParam.StringIn("@DisplayAccountNumber",_displayAccountNum),
					DbParam.StringIn("@NameOnAccount",_nameOnAcct),
					DbParam.DateTimeIn("@ExpirationDate",_expireDate),
					DbParam.StringIn("@AddrStreet1",_addrStreet1),
					DbParam.StringIn("@AddrStreet2",_addrStreet2),
					DbParam.StringIn("@AddrCity",_addrCity),
					DbParam.StringIn("@AddrState",_addrState),
					DbParam.StringIn("@AddrZip",_addrZip),
					DbParam.StringIn("@AddrCountry",_addrCountry),
					DbParam.StringIn("@BankName",_bankName),
					DbParam.StringIn("@BankPhone",_bankPhone),
					DbParam.StringIn("@RoutingNumber",_routingNum),
					DbParam.DecimalIn("@Balance",_balance),
					DbParam.StringIn("@SubType", this._subType),
					DbParam.DoubleIn("@ProductID",_productId),
					DbParam.StringIn("@MetaXml",GetMetaXml())
				};
		}

		#endregion

		#region Load

		/// <summary>
		/// Protected, so instances come only from subclasses.
		/// </summary>
		protected PaymentAccountBase() {}
		
		protected static void SetFields(PaymentAccountBase account, PaymentAccountsRow row) 
		{
			account._id = row.ID;
			account._status = Str.ToEnum<AccountStatus>(row.Status);
			PaymentAccountType type = Str.ToEnum<PaymentAccountType>(row.Type);
			// The check runs before _type is assigned, so a row meant for another subclass throws
			// and the earlier type is kept.
			if(!account.IsValidPaymentAccountType(type)) {throw new InvalidPaymentAccountTypeException(type);}
			account._type = type;
			account._referenceId = row.ReferenceID;
			account._referenceTable = Str.ToEnum<AccountReferenceTable>(row.ReferenceTable);
			account._role = Str.ToEnum<AccountRole>(row.Role);

			account._name = row.Name;
			// Nullable columns become null fields, while Name is read without a null check.
			account._accountNum = row.IsAccountNumberNull() ? null : row.AccountNumber;
			account._displayAccountNum = row.IsDisplayAccountNumberNull() ? null : row.DisplayAccountNumber;
			account._nameOnAcct = row.IsNameOnAccountNull() ? null : row.NameOnAccount;
			account._expireDate = row.IsExpirationDateNull() ? null : (DateTime?) row.ExpirationDate;
			account._addrStreet1 = row.IsAddrStreet1Null() ? null : row.AddrStreet1;
			account._addrStreet2 = row.IsAddrStreet2Null() ? null : row.AddrStreet2;
			account._addrCity = row.IsAddrCityNull() ? null : row.AddrCity;
			account._addrState = row.IsAddrStateNull() ? null : row.AddrState;
			account._addrZip = row.IsAddrZipNull() ? null : row.AddrZip;
			account._addrCountry = row.IsAddrCountryNull() ? null : row.AddrCountry;
			account._bankName = row.IsBankNameNull() ? null : row.BankName;
			account._bankPhone = row.IsBankPhoneNull() ? null : row.BankPhone;
			account._routingNum = row.IsRoutingNumberNull() ? null : row.RoutingNumber;
			account._subType = row.IsSubTypeNull() ? null : row.SubType;
			account._balance = row.IsBalanceNull() ? null : (decimal?) row.Balance;
			account._productId = row.IsProductIDNull() ? null : (double?) row.ProductID;
			account._lastUsed = row.IsLastUsedNull() ? null : (DateTime?) row.LastUsed;
			// Meta properties such as Notes come only from this column; when it is null, the meta
			// store is not touched.
			if (!row.IsMetaXmlNull()) {account.SetMetaXml(row.MetaXml);}
			// Rules are checked once every field is set, so broken rules reflect the loaded data
			// even though no setter ran.
			account.BrokenRules.CheckRules();
		}

		internal static PaymentAccountBase Get(PaymentAccountsRow row)
		{
			// Enum.Parse throws for text that is neither a member name nor a number. Numeric text
			// parses to any value, so "9" reaches the default branch, as would a parsed member
			// with no case below.
			PaymentAccountBase.PaymentAccountType type = (PaymentAccountType) System.Enum.Parse(typeof(PaymentAccountType), row.Type);
			switch(type)
			{
				case PaymentAccountType.CreditCard:
					return CreditCardAccount.GetRow(row);
				case PaymentAccountType.Cash:
                    return CashAccount.GetRow(row);
				case PaymentAccountType.Check:
					return CheckAccount.GetRow(row);
				case PaymentAccountType.GiftCertificate:
					return GiftCertificateAccount.GetRow(row);
				case PaymentAccountType.PrePaid:
					return PrePaidAccount.GetRow(row);
				case PaymentAccountType.DirectDeposit:
					return DirectDepositAccount.GetRow(row);
                case PaymentAccountType.GroupAccount:
                    return GroupAccount.GetRow(row);
                case PaymentAccountType.Other:
                    return OtherAccount.GetRow(row);
				default: 
					throw new NotImplementedException("Class for payment account type " + row.Type 
						+ " has not been implemented.");
			}
		}


		/// <summary>Gets the last used date of this payment account based on when the
		/// last transaction for this account was inserted.</summary>
		/// <returns>The last used date, if any.</returns>
		public DateTime? GetLastUsedDate()
		{
			// The target method is named by a string, so renaming DataPortal_GetLastUsedDate means
			// changing this text as well.
			return (DateTime?)ClientDataPortal.Invoke(this, "DataPortal_GetLastUsedDate", new object[0]);
		}

		protected virtual DateTime? DataPortal_GetLastUsedDate()
		{
			DateTime? result = null;
			// Because of GROUP BY, an account with no transactions returns no rows and the result
			// stays null. ISNULL turns an all-null InsertDate into a fixed placeholder date
			// instead of null.
			using (IDataReader reader = Db.ExecuteReader(@"SELECT ISNULL(MAX(InsertDate), CAST('1/1/1900' AS DATETIME)) FROM Transactions 
				WHERE PaymentAccountID = @AcctID GROUP BY PaymentAccountID",
				DbParam.DoubleIn("@AcctID", this.ID)))
			{
				while (reader.Read())
				{
					if (!reader.IsDBNull(0)) {result = (DateTime) reader[0];}
				}
			}
			return result;
		}

		#endregion

		/// <summary>
		/// Adjusts this payment account's balance with the difference of the original
		/// and new transaction amounts
		/// </summary>
		public void ManualAdjustBalanceForTransaction(decimal originalAmount, decimal newAmount)
		{
			// Both amounts are negated before subtracting, so a larger new amount lowers the
			// balance: original 100 and new 120 give -120 - (-100) = -20. A null _balance stays
			// null after the addition.
			newAmount *= -1;
			originalAmount *= -1;
			decimal diff = newAmount-originalAmount;

			this.SetProperty<decimal?>("Balance",ref _balance, (_balance) + diff);
		}

		public string GetQuickBooksMapping(Settings.Accounting settings)
		{
			// Each type reads its own setting and throws a UserReadableException naming the type
			// when that setting is empty; PrePaid and GroupAccount both read
			// QuickBooksAccount4PrepaidLiability.
			switch (this._type)
			{
				case PaymentAccountType.Cash:
					if(Str.IsEmpty(settings.QuickBooksAccount4Cash))
						throw new UserReadableException(string.Format(Messages.QuickBooksMappingMissing,"Cash"));
					return settings.QuickBooksAccount4Cash;
				case PaymentAccountType.Check:
					if(Str.IsEmpty(settings.QuickBooksAccount4Checks))
						throw new UserReadableException(string.Format(Messages.QuickBooksMappingMissing,"Checks"));
					return settings.QuickBooksAccount4Checks;
				case PaymentAccountType.CreditCard:
					if(Str.IsEmpty(settings.QuickBooksAccount4Cards))
						throw new UserReadableException(string.Format(Messages.QuickBooksMappingMissing,"Credit Cards"));
					// With sub-accounts on, the card type follows a colon and a space: setting
					// "Cards" and card type "X" give "Cards: X". The cast expects a
					// CreditCard-typed account to be a CreditCardAccount.
					if(settings.QuickBooksUseCCSubAccounts)
						return settings.QuickBooksAccount4Cards+": "+((CreditCardAccount)this).CardType;
					return settings.QuickBooksAccount4Cards;
				case PaymentAccountType.DirectDeposit:
					if(Str.IsEmpty(settings.QuickBooksAccount4DirectDeposits))
						throw new UserReadableException(string.Format(Messages.QuickBooksMappingMissing,"Direct Deposits"));
					return settings.QuickBooksAccount4DirectDeposits;
				case PaymentAccountType.GiftCertificate:
					if(Str.IsEmpty(settings.QuickBooksAccount4GCLiability))
						throw new UserReadableException(string.Format(Messages.QuickBooksMappingMissing,"Gift Certificates"));
					return settings.QuickBooksAccount4GCLiability;
				case PaymentAccountType.Other:
					if(Str.IsEmpty(settings.QuickBooksAccount4Other))
						throw new UserReadableException(string.Format(Messages.QuickBooksMappingMissing,"Other"));
					return settings.QuickBooksAccount4Other;
                case PaymentAccountType.PrePaid:
					if(Str.IsEmpty(settings.QuickBooksAccount4PrepaidLiability))
						throw new UserReadableException(string.Format(Messages.QuickBooksMappingMissing,"Pre-Paid Accounts"));
					return settings.QuickBooksAccount4PrepaidLiability;
				case PaymentAccountType.GroupAccount:
					if(Str.IsEmpty(settings.QuickBooksAccount4PrepaidLiability))
						throw new UserReadableException(string.Format(Messages.QuickBooksMappingMissing,"Group Accounts"));
					return settings.QuickBooksAccount4PrepaidLiability;
				default:
					// Reached for any type without a case above.
					throw new SwitchCaseNotFoundException(this._type);
			}
		}
    }
}
