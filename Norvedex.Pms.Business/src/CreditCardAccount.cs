/*
 * Models a stored credit-card payment account whose number is kept either encrypted or as a
 * "HapiToken:" token form, with a masked copy for display. Static factories and Get overloads
 * create or load instances through ClientDataPortal, and EncryptAndSetAccountNumber is the single
 * path that encrypts, strips and masks a plain number. CreateBeginTransaction checks the number
 * locally with the prefix patterns and a Luhn checksum, then CreateCommitTransaction sends the
 * charge or credit through the transaction's gateway. Wipe replaces the stored value, and
 * OnUpdating then rewrites history blobs and the row itself inside the same database transaction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.HAPI;
using Norvedex.Pms.Business.Resources;
using Norvedex.Pms.ImmediateJobs;
using System.Web.UI.WebControls;

namespace Norvedex.Pms.Business
{
	[Serializable]
	public class CreditCardAccount : PaymentAccountBase
	{
		public enum CreditCardType
		{
			[NameAttribute("Visa")] Visa,
			[NameAttribute("MC")] MasterCard,
			[NameAttribute("AmEx")] AmericanExpress,
			[NameAttribute("Disc")] Discover,
			[NameAttribute("Other")] Other
		
		}
		/// <summary>
		/// Cached in declaration order (Visa, MasterCard, AmericanExpress, Discover, Other);
		/// ClassifyCardType walks this order and returns the first type that matches.
		/// </summary>
		private static readonly CreditCardType[] CreditCardTypes = (CreditCardType[])CreditCardType.GetValues(typeof(CreditCardType));

		/// <summary>
		/// Prefix that marks a stored value as token form; GetHapiAccountNum builds values as this
		/// prefix, a colon, then the pan name, and GetHapiPanName strips the prefix plus one
		/// character to undo it.
		/// </summary>
		public const string HapiAccountNumber = "HapiToken";
		/// <summary>
		/// Holds the stored value from just before Wipe ran, so OnUpdating can find and replace
		/// that value in history blobs.
		/// </summary>
		private string _wipedCardNumber;

		private static Dictionary<CreditCardType, string> _creditCardNames;
		/// <summary>
		/// Built on first access and then shared by every caller; GetCardTypeByName and
		/// SetCardTypeDataSource both read these names, so renaming an entry changes what they
		/// accept and show.
		/// </summary>
		public static Dictionary<CreditCardType, string> CreditCardNames 
		{
			get{
				if(_creditCardNames == null) {
					_creditCardNames = new Dictionary<CreditCardType, string>();
					_creditCardNames[CreditCardType.Visa] = "Visa";
					_creditCardNames[CreditCardType.MasterCard] = "Mastercard";
					_creditCardNames[CreditCardType.AmericanExpress] = "American Express";
					_creditCardNames[CreditCardType.Discover] = "Discover";
					_creditCardNames[CreditCardType.Other] = "Other";
				}
				return _creditCardNames;
			}
		}


		public CreditCardType CardType
		{
			get
			{
				// Parses the stored sub-type text back into the enum, so _subType must hold an
				// enum member name; the setter writes value.ToString() to keep that true.
				return (CreditCardType)Enum.Parse(typeof(CreditCardType), _subType);
			}
			set
			{
				SetProperty("CardType", ref _subType, value.ToString());
			}
		}

		public override string AccountNumber
		{
			get
			{
				// Decrypts on every read with this instance's key; a failed decryption reads as ""
				// rather than throwing.
				return GetDecryptedAccountNumber (_encryptionKey);
			}
			set
			{
				EncryptAndSetAccountNumber(value, _encryptionKey);
			}
		}

		public override string HapiDisplayAccountNumber
		{
			get
			{
				// A non-token account returns the full decrypted number here; only token accounts
				// fall back to the stored mask.
				if(!IsHapi)
					return AccountNumber;
				else
					return DisplayAccountNumber;
			}
		}
    
		private string _track2Data;
		public string Track2Data 
		{
			get 
			{
				return _track2Data;
			}
			set 
			{
				_track2Data = value;
			}
		}

		private string _avsStreet;
		public string AvsStreet 
		{
			get 
			{
				return _avsStreet;
			}
			set 
			{
				_avsStreet = value;
			}
		}

		private string _avsZip;
		public string AvsZip 
		{
			get 
			{
				return _avsZip;
			}
			set 
			{
				_avsZip = value;
			}
		}

    /// <summary>
    /// Read only by CreateBeginTransaction; setting it false skips the local number, checksum and
    /// type checks there.
    /// </summary>
    public bool IsValidating = true;

    public bool IsAccountNumberWiped
    {
      get
      {
        // Treats any non-token account whose decrypted number is not an integer as wiped, which
        // includes values written by Wipe.
        return !IsHapi && !Str.IsInt(AccountNumber);
      }
    }

		/// <summary>
		/// Tokenised and empty values are stored as they are and returned without decryption. If
		/// decryption throws, the stored value is kept and an empty string is returned, so
		/// callers see "" rather than an exception.
		/// </summary>
		public string GetDecryptedAccountNumber(string encryptionKey)
		{
			// The null-or-empty test must come first: IsHapi calls StartsWith on _accountNum,
			// which would throw on null.
			if (string.IsNullOrEmpty(_accountNum) || IsHapi)
			{
				return _accountNum;
			}

			var decryptedAccountNumber = "";

			try
			{
				decryptedAccountNumber = Lib.Decrypt(_accountNum, encryptionKey);
			}
			catch (Exception)
			{
				decryptedAccountNumber = "";
			}

			return decryptedAccountNumber;
		}

		public void EncryptAndSetAccountNumber(string unencryptedAccountNumber, string encryptionKey)
		{
			// A null input clears both the stored value and the mask; it must be handled before
			// StartsWith below, which would throw on null.
			if (unencryptedAccountNumber == null)
			{
				base.AccountNumber = null;
				DisplayAccountNumber = null;
				return;
			}

			if (unencryptedAccountNumber.StartsWith(HapiAccountNumber))
			{
				// Token values are stored unencrypted, and the current mask is saved before the
				// base setter and written back after it so it survives.
				var displayAccountNumber = DisplayAccountNumber;
				base.AccountNumber = unencryptedAccountNumber;
				DisplayAccountNumber = displayAccountNumber;
				return;
			}

			// Separators are dropped before encrypting, so "4111-1111-1111-1111" is stored and
			// masked as its 16 digits alone.
			unencryptedAccountNumber = Str.RemoveNonNumericCharacters(unencryptedAccountNumber);

			base.AccountNumber = Lib.Encrypt(unencryptedAccountNumber, encryptionKey);

			DisplayAccountNumber = GenerateDisplayAccountNumber(unencryptedAccountNumber);
		}

		public override string TypeShortName
		{
			get
			{
				return NameAttribute.GetValue(CardType);
			}
		}

		public string TypeFullName
		{
			get
			{
				return CreditCardNames[CardType];
			}
		}

		/// <summary>
		/// Keeps the last four characters and stars the rest: 16 digits give 12 stars plus the last
		/// four. Four or fewer characters always give "****"; a null input throws on Length.
		/// </summary>
		public static string GenerateDisplayAccountNumber(string accountNumber)
		{
			if (accountNumber.Length > 4)
			{
				var starsLength = accountNumber.Length - 4;
				return Regex.Replace(accountNumber.Substring(0, starsLength), ".", "*") + accountNumber.Substring(accountNumber.Length - 4);
			}

			return "****";
		}

		public void OverrideDisplayAccountNumber(string displayAccountNumber)
		{
			DisplayAccountNumber = displayAccountNumber;
		}

		/// <summary>
		/// Private, so instances come from the New, Get and GetRow paths, which set the fields
		/// those paths need.
		/// </summary>
		private CreditCardAccount()
		{
		}

		internal override bool IsValidPaymentAccountType(PaymentAccountType type)
		{
			return type== PaymentAccountType.CreditCard;
		}

		public static CreditCardAccount New(StateToken state, User owner, CreditCardType cardType, string accountNumber, string encryptionKey)
		{
			var cc = New(state, owner, cardType);
			cc.EncryptAndSetAccountNumber(accountNumber, encryptionKey);
			// The account's name defaults to the masked number produced by the call above.
			cc.Name = cc.DisplayAccountNumber;
			return cc;
		}

		public static CreditCardAccount New(StateToken state, User owner, CreditCardType cardType)
		{
			return New(state, AccountReferenceTable.Users, owner.ID, AccountRole.ConsumerCharges, cardType);
		}

		public static CreditCardAccount New(StateToken state, double ownerID, CreditCardType cardType)
		{
			return New(state, AccountReferenceTable.Users, ownerID, AccountRole.ConsumerCharges, cardType);
		}

		public static CreditCardAccount New(StateToken state, AccountReferenceTable referenceTable, double referenceID, AccountRole role, CreditCardType cardType)
		{
			// Creates the object through the data portal, then fills ownership, role and type; the
			// expiration date starts at the first of next month.
			var cc = (CreditCardAccount)ClientDataPortal.Create(new CreateCriteriaBase(state, typeof(CreditCardAccount)));
			cc.ReferenceID = referenceID;
			cc.ReferenceTable = referenceTable;
			cc.Role = role;
			cc.CardType = cardType;
			cc.ExpirationDate = Lib.GetNextMonthStart(DateTime.Now);
			cc._type = PaymentAccountType.CreditCard;

			return cc;
		}

		public static CreditCardAccount Get(AccountRole role, AccountReferenceTable table, double referenceID)
		{
			var cc = (CreditCardAccount)ClientDataPortal.Fetch(new AccountByRoleCriteria(typeof(CreditCardAccount), PaymentAccountType.CreditCard, role, table, referenceID));
			// Fetch hands back a new, unsaved object when no row matched, which is turned into
			// null here; the other Get overloads do the same.
			return cc.IsNew ? null : cc;
		}

		public static CreditCardAccount Get(double paymentAccountID)
		{
			var cc = (CreditCardAccount)ClientDataPortal.Fetch(new Criteria(paymentAccountID, typeof(CreditCardAccount)));
			return cc.IsNew ? null : cc;
		}

		public static CreditCardAccount Get(double referenceID, string accountNumber, string encryptionKey)
		{
			// Token numbers are looked up by an ID derived from the token and the client ID; the
			// bare prefix with nothing after it has no pan name, so it returns null.
			if (IsHapiAccountNumber(accountNumber))
			{
				if (accountNumber == HapiAccountNumber) return null;
				return Get(HapiAccountId(accountNumber, PmsIDGenerator.GetClientID(referenceID)));
			}

			// Unlike EncryptAndSetAccountNumber, separators are not stripped here, so the number
			// is encrypted exactly as passed before it is compared with stored rows.
			accountNumber = Lib.Encrypt(accountNumber, encryptionKey);

			var cc = (CreditCardAccount)ClientDataPortal.Fetch(new AccountByUserAndNumber(referenceID, accountNumber, typeof(CreditCardAccount)));
			return cc.IsNew ? null : cc;
		}

		internal static CreditCardAccount GetRow(Model.PaymentAccountsRow row)
		{
			var cc = new CreditCardAccount();

			//load everything from the row
			SetFields(cc, row);
			// Marks the loaded object as already saved and as a child, so it is treated as an
			// existing row belonging to a parent collection.
			cc.MarkOld();
			cc.MarkAsChild();

			return cc;
		}

		public void CopyAttributesTo(CreditCardAccount to)
		{
			// AccountNumber is read through this object's decrypting getter and written through
			// the target's encrypting setter, so each side uses its own key.
			to.AccountNumber = AccountNumber;
			to.AddressCity = AddressCity;
			to.AddressCountry = AddressCountry;
			to.AddressState = AddressState;
			to.AddressStreet1 = AddressStreet1;
			to.AddressStreet2 = AddressStreet2;
			to.AddressZip = AddressZip;
			to.BankName = BankName;
			to.BankPhone = BankPhone;
			to.CardType = CardType;
			to.ExpirationDate = ExpirationDate;
			to.Name = Name;
			to.NameOnAccount = NameOnAccount;
			to.RoutingNumber = RoutingNumber;
			to.SecurityCode = SecurityCode;
			to.Status = Status;
		}

		public static int GetNumberOfCards(double referenceId)
		{
			// Runs the private counting method by name through the data portal; the method name
			// string must stay in step with the method below.
			return (int)ClientDataPortal.Invoke(new CreditCardAccount(), "DataPortal_GetNumberOfCards", new object[]{referenceId});
		}

		private int DataPortal_GetNumberOfCards(double referenceId)
		{
			// Counts only credit-card rows for this reference that are Active or DeletePending;
			// other statuses are not counted.
			return Db.SelectInteger("SELECT COUNT(*) FROM PaymentAccounts WHERE (Status = @Active or Status = @DeletePending) " +
			    " AND Type = @CC AND ReferenceID = @RefID",
			    DbParam.StringIn("@DeletePending", AccountStatus.DeletePending), 
			    DbParam.StringIn("@Active", AccountStatus.Active), 
			    DbParam.StringIn("@CC", PaymentAccountType.CreditCard),
			    DbParam.DoubleIn("@RefID", referenceId)
			    );
		}

		public override Transaction CreateBeginTransaction(Transaction.TransactionType type, decimal amount, CommerceGateway gateway, out string errorMessage)
		{
			var trans = base.CreateBeginTransaction(type, amount, gateway, out errorMessage);

			try
			{
        // Token and wiped numbers are not checked locally, since neither holds the real digits.
        if (IsValidating && !IsAccountNumberWiped && !IsHapi)
				{
          if (!Str.IsInt(AccountNumber))
					{
						errorMessage = Messages.CreditCardNumberInvalid;
					}
					// IsCardNumberValid checks the Luhn sum; the else branch runs the stricter
					// type match, which repeats the Luhn check and also needs the right prefix and
					// length.
					if (!IsCardNumberValid(AccountNumber))
					{
						errorMessage = Messages.CreditCardNumberInvalid;
					}
					else if(!IsCardNumberMatchingCardType(AccountNumber, CardType))
					{
						errorMessage = Messages.CreditCardNumberNotMatchType;
					}					
				}

				// The transaction succeeds exactly when no check above set a message; any
				// exception goes to the catch, which records it in Notes and marks failure.
				trans.Status = string.IsNullOrEmpty(errorMessage) ? Transaction.TransactionStatus.Success : Transaction.TransactionStatus.Failure;
			}
			catch (Exception e)
			{
				errorMessage = "CreateBeginTransaction failed. Exception was: " + e;
				Log.Debug(errorMessage);
				trans.Notes = errorMessage;
				trans.AutoCorrectRulesForProperty("Notes");
				trans.Status = Transaction.TransactionStatus.Failure;
			}

			return trans;
		}
		
		public Transaction CreateCommitTransaction(Transaction beginTransaction, out string errorMessage, Invoice invoice)
		{
			var trans = base.CreateCommitTransaction(beginTransaction, out errorMessage);

			// Gateway IDs from the begin step are carried onto the commit so capture and credit
			// can refer back to them.
			if(!string.IsNullOrEmpty(beginTransaction.CreditCardTransactionId))
			{
				trans.CreditCardTransactionId = beginTransaction.CreditCardTransactionId;
			}
			if(!string.IsNullOrEmpty(beginTransaction.ReferencingTransactionID))
			{
				trans.ReferencingTransactionID = beginTransaction.ReferencingTransactionID;
			}

			try
			{

				trans.Gateway.Initialize(PmsIDGenerator.GetClientID(_id));
				// Positive amounts capture: a Payment with a referencing ID captures a prior
				// authorization, a Payment without one authorizes and captures, and any other type
				// only authorizes. Negative amounts are credited, and zero sends nothing and ends
				// as Success.
				if(trans.Amount > 0)
				{
					var processType = CaptureType.AuthorizationOnly;
					if(trans.Type == Transaction.TransactionType.Payment)
					{
						processType = CaptureType.AuthorizationCapture;
						if(!string.IsNullOrEmpty(trans.ReferencingTransactionID))
						{
							processType = CaptureType.PriorAuthorizationCapture;
						}
					}
					trans.Gateway.ProcessCapture(trans, processType, out errorMessage);
				}
				else if(trans.Amount < 0)
				{
					trans.Gateway.ProcessCredit(trans, out errorMessage);
				}
				trans.Status = Transaction.TransactionStatus.Success;

				// Any message from the gateway turns the status to Failure; messages get the
				// gateway prefix except one fixed sentinel value, which is passed on unchanged.
				if(!string.IsNullOrEmpty(errorMessage))
				{
					trans.Status = Transaction.TransactionStatus.Failure;
					if(errorMessage != "INTUIT_IS_DOWN")
						errorMessage = "From Processing Gateway:  " + errorMessage;
				}
			}
			catch (Exception e)
			{
				errorMessage = "CreateCommitTransaction failed. Exception was: " + e;
				Log.Debug(errorMessage);
				trans.Notes = errorMessage;
				trans.AutoCorrectRulesForProperty("Notes");
				trans.Status = Transaction.TransactionStatus.Failure;
			}

			return trans;
		}

		public override Transaction CreateCommitTransaction(Transaction beginTransaction, out string errorMessage)
		{
			return CreateCommitTransaction(beginTransaction, out errorMessage, null);
		}

		public static bool IsCardNumberValid(string cardNumber)
		{
			//attempt to validate card using the Luhn/Mod10 algorithm
			ArrayList DblDigits;
			int TotalCardLength;
			int i;
			int Incrementer;
			int LoopCounter;
			int LengthLooper;
			int ValDigit;
			int DblDigitTotal;
			int DblDigSum;
			int NonDblDigitTotal;
			int ModulusCheck;
			bool valid;
			try
			{
				DblDigits = new ArrayList();

				// Doubles every second digit counting left from the second-last, as in Luhn; a
				// non-digit makes int.Parse throw and the catch returns false. An empty string
				// runs no loop, totals 0 and so passes.
				TotalCardLength = cardNumber.Length;
				for (i=TotalCardLength-2; i>=0; i-=2)
				{
					DblDigits.Add(int.Parse(cardNumber[i].ToString())*2);
				}
				DblDigitTotal = 0;
				for (Incrementer=0;Incrementer<=DblDigits.Count-1;Incrementer++)
				{
					DblDigSum = 0;
					// Determine if it requires adding the separate digits together
					if (((int) DblDigits[Incrementer])>9)
					{
						ValDigit = ((int) DblDigits[Incrementer]).ToString().Length;
						for (LoopCounter = 0;LoopCounter<ValDigit;LoopCounter++)
						{
							DblDigSum = DblDigSum + (int.Parse(((int) DblDigits[Incrementer]).ToString()[LoopCounter].ToString()));
						}
					}
					else
					{
						DblDigSum = (int) DblDigits[Incrementer];
					}
					// Add them up
					DblDigitTotal = DblDigitTotal + DblDigSum;
				}
				// Total all the non-doubled numbers together
				NonDblDigitTotal = 0;
				for (i=TotalCardLength-1;i>=0;i-=2)
				{
					NonDblDigitTotal += int.Parse(cardNumber[i].ToString());
				}
				// Total the two counts together
				ModulusCheck = NonDblDigitTotal + DblDigitTotal;
				// Divide by 10
				valid = ((ModulusCheck % 10) == 0);
			}
			catch (Exception)
			{
				valid = false;
			}

			return valid;
		}

        // prevent the update from running since our signature is for an account number we shouldn't have
        protected override void ConsiderRecreatingEntityForChangedAccountNumber(IDbTransaction trans)
        {
        }

        public static bool IsCardNumberMatchingCardType(string cardNumber, CreditCardType cardType)
		{
			return IsCardNumberMatchingCardType(cardNumber, cardType, true);
		}

		private static bool IsCardNumberMatchingCardType(string cardNumber, CreditCardType cardType, bool bomb)
		{
			// Uses the strict prefix patterns plus the Luhn check, so a number with a Visa prefix
			// but a bad checksum matches only Other.
			return GetCardTypeFromNumber(cardNumber) == cardType;
		}

		public static CreditCardType ClassifyCardType(string cardNumber)
		{
			// Other is last in the order, and any number matching none of the earlier types is
			// classified as Other anyway, so the loop always ends with a type.
			foreach (CreditCardType type in CreditCardTypes)
			{
				if (IsCardNumberMatchingCardType(cardNumber, type, false))
				{
					return type;
				}
			}

			return CreditCardType.Other;
		}

		public void Wipe()
		{
			// Token accounts hold no card digits, so they are left unchanged.
			if (IsHapi) return;

			_wipedCardNumber = _accountNum;

			var toWrite = (ID.ToString() + ID + ":" + ID + ":" + ID + "::" + ID + ":" + ID).Substring(0, 16);

			var toEncrypt = Lib.Encrypt(toWrite);
			// Encrypted twice, first with Lib.Encrypt's own key and then with this account's key,
			// so a decrypt with the account key yields non-digit text and IsAccountNumberWiped
			// becomes true.
			base.AccountNumber = Lib.Encrypt(toEncrypt, _encryptionKey);
		}

		protected override void OnUpdating(IDbTransaction trans, out bool updateHasBeenCompleted)
		{

			updateHasBeenCompleted = false;
			
			// Runs only after a Wipe whose previous value is known and actually differs from the
			// current stored value; otherwise the normal update path is left to run.
			if (!IsAccountNumberWiped) return;
			if (Str.IsEmpty(_wipedCardNumber) || Str.IsEmpty(_wipedCardNumber)) return;
			if (_accountNum.Equals(_wipedCardNumber)) return;

			var entityHistories = EntityHistoryCollection.Get (
				new EntityHistoryCollection.CompleteHistoryLookupCriteria(ID, EntityTypeMap.GetTableNameByEntityType (typeof(CreditCardAccount))));

			// Each history record for this account has the old stored value replaced by the new
			// one, inside the same database transaction as the row update below.
			foreach (EntityHistory history in entityHistories)
			{
				Db.Run(trans, "UPDATE EntityHistory SET EntityBlob = @EntityBlob WHERE ID = @ID",
				    DbParam.BlobIn("@EntityBlob", EntityHistory.GenerateEntityBlob(history.Entity.Replace(_wipedCardNumber, _accountNum))),
				    DbParam.DoubleIn("@ID", history.ID)
				    );
			}
			
			Db.Run(trans, "UPDATE PaymentAccounts SET AccountNumber = @NewHash WHERE ID=@ID", 
				DbParam.StringIn("@NewHash", _accountNum),
				DbParam.DoubleIn("@ID", ID)
			    );
			
			// Tells the caller this method has already written the row.
			updateHasBeenCompleted = true;
		}

		public static string GetCardNameByType(CreditCardType cardType)
		{
      // Throws KeyNotFoundException if the type has no entry; every current enum member has one.
      return CreditCardNames[cardType];
		}

		public static CreditCardType GetCardTypeByName(string creditCardName)
		{
			foreach (CreditCardType type in CreditCardNames.Keys)
			{
				// Names must match exactly, case included, such as "Mastercard" and not
				// "MasterCard"; no match throws CardTypeNotFoundException.
				if (CreditCardNames[type].Equals(creditCardName))
				{
					return type;
				}
			}

			throw new CardTypeNotFoundException("Credit card name '{0}' not found in CreditCardNames collection.", creditCardName);
		}

		public static ArrayList ExpirationMonths
		{
			get
			{
				// Two-digit month strings, which SetExpirationDataSources matches by zero-padding
				// the month.
				return new ArrayList(new[] { "01", "02", "03", "04", "05", "06", "07", "08", "09", "10", "11", "12" });
			}
		}

		public static ArrayList ExpirationYears
		{
		    get
			{
				// Starts one below the current year because the loop pre-increments, giving
				// fifteen years from the current year Y up to Y+14.
				var year = DateTime.Now.Year - 1;

				var arrayList = new ArrayList();
				for(var i = 0; i < 15; i++)
				{
					arrayList.Add((++year).ToString());
				}
				return arrayList;
			}
		}

		public static ArrayList ExpirationYearsIncludingPast
		{
		    get
			{
				// Same pre-increment pattern: twenty-five years from Y-10 to Y+14.
				var year = DateTime.Now.Year - 11;

				var arrayList = new ArrayList();
				for(var i = 0; i < 25; i++)
				{
				    arrayList.Add((++year).ToString());
				}
				return arrayList;
			}
		}


		public static void SetExpirationDataSources(ListControl cbMonth, ListControl cbYear, DateTime expDate)
		{
			var expYear = expDate.Year.ToString();
			var years = ExpirationYears;
			// A year outside the list, such as a past expiry, is added at the front so it can
			// still be selected.
			if(!years.Contains(expYear))
			{
				years.Insert(0, expYear);
			}
			var expMonth = expDate.Month.ToString();
			// Pads months to two digits, so March becomes "03" and matches an entry in
			// ExpirationMonths.
			if (expMonth.Length == 1) expMonth = "0" + expMonth;
			cbMonth.DataSource = ExpirationMonths;
			cbMonth.SelectedValue = expMonth;
			cbMonth.DataBind();

			cbYear.DataSource = years;
			cbYear.SelectedValue = expYear;
			cbYear.DataBind();
		}

		public static void SetCardTypeDataSource(ListControl cardTypes, bool includeVisa, bool includeMaster, bool includeAmex, bool includeDiscover, bool includeOther)
		{
			// SortedDictionary orders by enum value, so the list follows the enum declaration
			// order whichever types are kept.
			var typeDictionary = new SortedDictionary<CreditCardType, string>(CreditCardNames);

			if(!includeVisa) typeDictionary.Remove(CreditCardType.Visa);
			if(!includeMaster) typeDictionary.Remove(CreditCardType.MasterCard);
			if(!includeDiscover) typeDictionary.Remove(CreditCardType.Discover);
			if(!includeAmex) typeDictionary.Remove(CreditCardType.AmericanExpress);
			if(!includeOther) typeDictionary.Remove(CreditCardType.Other);

			cardTypes.DataSource = typeDictionary;
			cardTypes.DataTextField = "Value";
			// The bound value is the enum key's text, such as "MasterCard", while the shown text
			// is the display name.
			cardTypes.DataValueField = "Key";
			cardTypes.DataBind();
		}

		public static CreditCardType GetCardTypeFromNumber(string acctNum)
		{
			var cardType = GetCardTypeFromNumber(acctNum, true);

			// A number counts as a named type only if it matches that type's strict pattern and
			// also passes the Luhn check below.
			if (cardType == CreditCardType.Other ||!ValidCreditCardNumber(acctNum))
				return CreditCardType.Other;
		
			return cardType;
		}

		/// <returns>credit card type</returns>
		public static CreditCardType GetCardTypeFromNumber(string acctNum, bool strict)
		{
			if (string.IsNullOrEmpty(acctNum)) return CreditCardType.Other;

			// Dashes, commas, periods and spaces are removed first, so "4111 1111 1111 1111" is
			// tested as 16 digits.
			var stripped = Regex.Replace(acctNum, "[-,. ]", "");

			if (strict)
			{
				// Strict mode checks prefix and exact length: MasterCard 51–55 and 16 digits, Visa
				// 4 and 16, American Express 34 or 37 and 15, Discover 6011 or 65 and 16.
				if (Regex.IsMatch(stripped, "^5[1-5][0-9]{14}$")) return CreditCardType.MasterCard;
				if (Regex.IsMatch(stripped, "^4[0-9]{15}$")) return CreditCardType.Visa;
				if (Regex.IsMatch(stripped, "^3[47]{1}[0-9]{13}$")) return CreditCardType.AmericanExpress;
				if (Regex.IsMatch(stripped, "^6011[0-9]{12}$") || Regex.IsMatch(stripped, "^65[0-9]{14}$")) return CreditCardType.Discover;
			}
			else
			{
				// Loose mode looks only at the first four characters, so partial numbers can be
				// classified while being typed.
				if (stripped.Length < 4)
				{
					return CreditCardType.Other;
				}

				var firstFour = stripped.Substring(0, 4);

				if (Regex.IsMatch(firstFour, "^5[1-5]{1}[0-9]{2}$")) return CreditCardType.MasterCard;
				if (Regex.IsMatch(firstFour, "^4[0-9]{3}$")) return CreditCardType.Visa;
				if (Regex.IsMatch(firstFour, "^3[47]{1}[0-9]{2}$")) return CreditCardType.AmericanExpress;
				if (Regex.IsMatch(firstFour, "^6011$") || Regex.IsMatch(firstFour, "^65[0-9]{2}$")) return CreditCardType.Discover;
			}

			return CreditCardType.Other;
		}

		/// <summary>
		/// This is the Luhn check, which is done for every card type
		/// </summary>
		/// <param name="acctNum"></param>
		/// <returns></returns>
		public static bool ValidCreditCardNumber(string acctNum)
		{
			if (string.IsNullOrEmpty(acctNum)) return false;

			var stripped = Regex.Replace(acctNum, "[-,. ]", "");

			var checkSum = 0;
			// Sums, undoubled, the rightmost digit and every second digit to its left, using
			// 1-based positions. For "79927398713" the undoubled digits 7+9+7+9+7+3 give 42.
			for (var i = 2 - (stripped.Length % 2); i <= stripped.Length; i += 2)
			{
				checkSum += int.Parse(stripped[i - 1].ToString());
			}
			// Doubles the other digits and subtracts 9 from any result of 10 or more. For the same
			// number 9,2,3,8,1 become 9,4,6,7,2 = 28, and 42 + 28 = 70 is valid. A non-digit left
			// after stripping makes int.Parse throw.
			for (var i = (stripped.Length % 2) + 1; i < stripped.Length; i += 2)
			{
				var digit = int.Parse(stripped[i - 1].ToString())*2;
				if (digit < 10) { checkSum += digit; }
				else { checkSum += (digit - 9); }
			}

			return ((checkSum % 10) == 0);
		}

		public bool IsHapi
		{
			// True when the stored value starts with the token prefix; a null stored value makes
			// StartsWith throw.
			get { return IsHapiAccountNumber(_accountNum); }
		}

		public void MakeHapi(State state, HapiUsage usage)
		{
			MakeHapi(new SubState(state), usage);
		}

		public void MakeHapi(SubState state, HapiUsage usage)
		{
			// Tokenizes only when the state's usage level is at least the requested one; the
			// stored value is then replaced by the token form for this ID.
			if (state.HapiUsage >= usage)
			{
				var account = HapiUtilities.GetAccount(ID);
				ImmediateJobProcessor.HapiCreatePanPrivate(state, account, _accountNum);
				_accountNum = GetHapiAccountNum(ID);
			}
		}

		private static double HapiAccountId(string accountNumber, Int32 paid)
		{
			// Joins the parsed pan number and the client ID as "number.clientID": "HapiToken:P123"
			// with client 7 becomes "123.7", read back as 123.7.
			return Convert.ToDouble(GetHapiAccountNumber(accountNumber) + "." + paid);
		}

		private static Int32 GetHapiAccountNumber(string accountNumber)
		{
			// Drops every "P" and turns every "N" into a minus sign before parsing, so "N45"
			// parses as -45; any other non-digit makes Convert.ToInt32 throw.
			var acNum = GetHapiPanName(accountNumber).Replace("P", "").Replace("N", "-");
			return Convert.ToInt32(acNum);
		}

		public static string GetHapiPanName(string accountNumber)
		{
			return accountNumber.Substring(HapiAccountNumber.Length + 1);
		}

		public string GetHapiPanName()
		{
			return GetHapiPanName(_accountNum);
		}

		public static bool IsHapiAccountNumber(string accountNumber)
		{
			return accountNumber.StartsWith(HapiAccountNumber);
		}

		public static CreditCardAccount NewHapiCard(StateToken token, User owner)
		{
			// Unlike New, no card type is set, and the stored value is put straight into token
			// form for the new object's ID.
			var cc = (CreditCardAccount)ClientDataPortal.Create(new CreateCriteriaBase(token, typeof (CreditCardAccount)));
			cc.ReferenceID = owner.ID;
			cc.ReferenceTable = AccountReferenceTable.Users;
			cc.Role = AccountRole.ConsumerCharges;
			cc.ExpirationDate = Lib.GetNextMonthStart(DateTime.Now);
			cc._type = PaymentAccountType.CreditCard;
			cc._accountNum = GetHapiAccountNum(cc.ID);
			return cc;
		}

		private static string GetHapiAccountNum(double id)
		{
			var panName = HapiUtilities.GetPanName(id);
			return HapiAccountNumber + ":" + panName;
		}

		public void UpdateHapiCard(CreditCardType ccType, string displayAccountNumber)
		{
			CardType = ccType;
			DisplayAccountNumber = displayAccountNumber;
		}

		public void UpdateHapiCard(HapiPan pan)
		{
			// Takes the type and mask from the pan and re-derives the token form from this
			// account's ID.
			CardType = HapiCardType(pan.CardType);
			DisplayAccountNumber = pan.MaskedValue;
			_accountNum = GetHapiAccountNum(ID);
		}

		public static CreditCardType HapiCardType(string hapiType)
		{
			// Lower-cases first, so matching ignores case; names outside the listed aliases are
			// compared with the lower-cased enum names, and anything still unmatched becomes
			// Other. A null argument throws.
			hapiType = hapiType.ToLower();
			var ccType = CreditCardType.Other;
			switch (hapiType)
			{
				case "disc" :
				case "discover" :
					ccType = CreditCardType.Discover;
					break;
				case "amex":
				case "americanexpress":
				case "american express" :
					ccType = CreditCardType.AmericanExpress;
					break;
				case "mc" :
				case "mastercard":
				case "master card":
					ccType = CreditCardType.MasterCard;
					break;
				case "vi" :
				case "visa":
					ccType = CreditCardType.Visa;
					break;
				default  :
					foreach (CreditCardType card in Enum.GetValues(typeof (CreditCardType)))
					{
						if (hapiType == card.ToString().ToLower())
						{
							ccType = card;
							break;
						}
					}
					break;
			}

			return ccType;
		}

		public void SetHapiAccountNumber(string mask)
		{
			_accountNum = GetHapiAccountNum(ID);
			// An empty or null mask leaves the current display value in place.
			if (!string.IsNullOrEmpty(mask))
				DisplayAccountNumber = mask;
		}
	}
}
