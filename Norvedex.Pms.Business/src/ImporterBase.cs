/*
 * Shared base for importing data from an external source into the PMS. It holds the token, the
 * progress report and the import process, loads the company and system user at construction, and
 * keeps dictionaries that map source integer IDs to created entities, names or new IDs. Field
 * initializers load the meta attribute collections for holidays, sources, amenities and custom
 * fields before the constructor body runs. Helpers create room types, fill enumerations, build
 * payment accounts and tidy strings; Error throws DbImporterException, and Info writes to both the
 * log and the import process.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Norvedex.Common;
using Norvedex.Common.Data;
using CreditCard = Norvedex.Common.CreditCard;

namespace Norvedex.Pms.Business
{
	class ImporterBase
	{
		private static readonly string LogContext = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;

		protected static DateTime minDate = new DateTime(1990, 1, 1);
		protected static DateTime maxDate = new DateTime(2020, 1, 1);

		protected StateToken _token;
		protected SubState _subState;

		protected ProgressReport _progressReport;
		protected InitProcess _initProcess;
		protected User _systemUser;
		protected Company _propertyCompany;

		public static void SetMinMaxMatrixDate(StateToken token, DateTime min, DateTime max)
		{
			// A minimum before the first bound or a maximum after the second is rejected with its
			// own exception before anything is stored.
			if (min < new DateTime(1990, 1, 1))
				throw new InvalidMinimumDateException(min);
			if (max > new DateTime(2020, 1, 1))
				throw new InvalidMaximumDateException(max);

			DbHelper.SetMinMaxMatrixDate(token, min, max);
		}

		private int _updateStatisticsCounter = 0;
		/// <summary>
		/// Each call increments the counter, and when the counter reaches the target, the target
		/// doubles and a statistics update is forced. After ResetCounterUpdateStatistics(10),
		/// updates happen on the 10th, 20th, 40th and 80th calls, because the counter itself is not
		/// reset.
		/// </summary>
		protected void CounterUpdateStatistics()
		{
			_updateStatisticsCounter++;
			if (_updateStatisticsCounter == _updateStatisticsTarget)
			{
				_updateStatisticsTarget <<= 1; // x 2;
				DbHelper.ForceUpdateStatistics();
			}
		}

		private int _updateStatisticsTarget = 0;
		/// <summary>
		/// Restarts the doubling schedule, so the first statistics update comes after interval
		/// calls.
		/// </summary>
		protected void ResetCounterUpdateStatistics(int interval)
		{
			_updateStatisticsCounter = 0;
			_updateStatisticsTarget = interval;
		}

		/// <summary>
		/// CreateRoomTypes stores each saved ProductType here under its scanned room type ID.
		/// </summary>
		protected Dictionary<int, ProductType> _ptLookup = new Dictionary<int, ProductType>();
		public List<double> WaitListInvoiceIds = new List<double>();
		public List<Invoice> Invoices = new List<Invoice>();
		public List<LineItem> LineItems = new List<LineItem>();
		public List<TaxPlan> TaxPlans = new List<TaxPlan>();
		public List<Tax> Taxes = new List<Tax>();
		public UserCollection Users = UserCollection.New();
		/// <summary>
		/// These collections load as soon as an importer is constructed, each filtered to one
		/// enumerator type.
		/// </summary>
		protected MetaAttributeCollection Holidays = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(null, MetaCategory.Enumerators.ToString(), EnumeratorType.HolidayType.ToString()));
		protected MetaAttributeCollection Sources = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(null, MetaCategory.Enumerators.ToString(), EnumeratorType.SourceType.ToString()));
		protected MetaAttributeCollection Interests = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(null, MetaCategory.Enumerators.ToString(), EnumeratorType.InterestType.ToString()));
		protected MetaAttributeCollection Reasons = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(null, MetaCategory.Enumerators.ToString(), EnumeratorType.ReasonType.ToString()));
		protected MetaAttributeCollection Amenities = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(null, MetaCategory.Enumerators.ToString(), EnumeratorType.AmenityType.ToString()));
		protected MetaAttributeCollection CustomUserBooleans = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(true, null, MetaCategory.Enumerators.ToString(), EnumeratorType.CustomUserBooleanType.ToString()));
		protected MetaAttributeCollection CustomUserFields = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(true, null, MetaCategory.Enumerators.ToString(), EnumeratorType.CustomUserFieldType.ToString()));
		protected MetaAttributeCollection CustomInvoiceBooleans = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(true, null, MetaCategory.Enumerators.ToString(), EnumeratorType.CustomInvoiceBooleanType.ToString()));
		protected MetaAttributeCollection CustomInvoiceFields = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(true, null, MetaCategory.Enumerators.ToString(), EnumeratorType.CustomInvoiceFieldType.ToString()));
		protected OccasionCollection Occasions = OccasionCollection.New();

		protected Dictionary<int, string> _amenityAssignments = new Dictionary<int, string>();
		protected Dictionary<int, string> _reasonAssignments = new Dictionary<int, string>();
		protected Dictionary<int, string> _sourceAssignments = new Dictionary<int, string>();
		protected Dictionary<int, string> _interestAssignments = new Dictionary<int, string>();
		protected Dictionary<int, string> _occasionAssignments = new Dictionary<int, string>();
		protected Dictionary<int, string> _holidayAssignments = new Dictionary<int, string>();

		protected Dictionary<int, string> _customUserBooleanAssignments = new Dictionary<int, string>();
		protected Dictionary<int, string> _customUserFieldAssignments = new Dictionary<int, string>();
		protected Dictionary<int, string> _customInvoiceBooleanAssignments = new Dictionary<int, string>();
		protected Dictionary<int, string> _customInvoiceFieldAssignments = new Dictionary<int, string>();

		protected Dictionary<int, LineItem> _lineItemAssignments = new Dictionary<int, LineItem>();
		protected Dictionary<int, Invoice> _invoiceAssignments = new Dictionary<int, Invoice>();
		protected Dictionary<int, TaxPlan> _taxPlanAssignments = new Dictionary<int, TaxPlan>();
		protected Dictionary<int, Tax> _taxTypeAssignments = new Dictionary<int, Tax>();
		protected Dictionary<int, double> _productTypeAssignments = new Dictionary<int, double>();

		protected Dictionary<int, double> _roomIntToDouble = new Dictionary<int, double>();
		protected Dictionary<int, double> _extraIntToDouble = new Dictionary<int, double>();

		protected Dictionary<int, double> _userIntToDouble = new Dictionary<int, double>();
		protected Dictionary<int, double> _invoiceIntToDouble = new Dictionary<int, double>();
		protected Dictionary<double, Invoice> _invoiceLookup = new Dictionary<double, Invoice>();
		protected Dictionary<double, User> _userLookup = new Dictionary<double, User>();
		protected RevenueAccount _raLodging;

		/// <summary>
		/// Credit card accounts created so far for each user, searched by GetOrCreateUserAccount
		/// before a new card is made.
		/// </summary>
		private Bag<User, CreditCardAccount> _cardsForUser = new Bag<User, CreditCardAccount>();

		#region Constructors, general helper methods

		/// <summary>
		/// Loads the property company, whose encryption key GetOrCreateUserAccount uses, and the
		/// system user for the state's token.
		/// </summary>
		public ImporterBase(SubState state, ProgressReport progressReport, InitProcess initProcess)
		{
			_subState = state;
			_token = state.Token;
			_initProcess = initProcess;

			_progressReport = progressReport;
			_propertyCompany = Company.Get(_token);
			_systemUser = State.GetSystemUser(_token);
		}

		/// <summary>
		/// Creates and saves the Lodging revenue account only once per importer. SetupProductType
		/// assigns _raLodging, so this must run before any product type is set up.
		/// </summary>
		protected void EnsureLodgingRevenueAccount()
		{
			if (_raLodging == null)
			{
				_raLodging = RevenueAccount.New(_token);
				_raLodging.Name = "Lodging";
				_raLodging.Type = "Lodging";
				_raLodging.Save();
			}
		}
		#endregion

		/// <summary>
		/// I create room *type* entities with ONE T
		/// </summary>
		public void CreateRoomTypes()
		{
			EnsureLodgingRevenueAccount();

			// Scenario 1 stops once the revenue account exists and creates no room types.
			if (_initProcess.Scenario == 1)
			{
				return;
			}

			InitProcess.ScanInfo info = _initProcess.GetScanInfo();

			// establish some room *types* if there are none of them yet
			_progressReport.AddRecord("Creating Room Types", info.RoomTypes.Count);
			// Each scanned room type becomes one saved ProductType with capacity 2; a repeated
			// scanned ID overwrites the earlier lookup entry.
			foreach (InitProcess.ScannedRoomType rt in info.RoomTypes.Values)
			{
				Log.InfoFormat("Creating ProductType...");
				ProductType pt = ProductType.New(_token);
				pt.SupressIsValid();
				SetupProductType(pt, rt.Name, 2);
				pt = (ProductType)pt.Save();
				Log.InfoFormat("Finished creating ProductType.");
				_ptLookup[rt.ID] = pt; // lookup for product id --> product obj
				_progressReport.Tick();
			}
		}

		/// <summary>
		/// Capacity sets the maximum adults, children and total, while standard adults is always 2
		/// and standard children 0.
		/// </summary>
		protected void SetupProductType(ProductType pt, string name, int capacity)
		{
			pt.Name = name;
			pt.RevenueAccount = _raLodging;
			pt.MaximumCapacity = capacity;
			pt.StandardAdults = 2;
			pt.MaximumChildren = capacity;
			pt.MaximumAdults = capacity;
			pt.StandardChildren = 0;
		}

		protected static string CleanString(string str)
		{
			// Form feeds are trimmed from both ends only, then the text is cut before the first
			// character found in GarbageChars, so "Room" followed by U+0001 and "xx" becomes
			// "Room". Tab, line feed and carriage return are not in that array, so they survive.
			// Null or empty input is returned unchanged.
			if (String.IsNullOrEmpty(str)) return str;

			// if the string has form feed we are going to nip, since we found this char in MPR.mdb
			str = str.Trim(new char[] { (char)12 });

			// ALSO ADDED 2.9.3
			int i = str.IndexOfAny(GarbageChars);

			return (i == -1) ? str : Str.Left(str, i);
		}

		/// <summary>
		/// web uses C# control chars
		/// http://en.wikipedia.org/wiki/C0_and_C1_control_codes
		/// 
		/// 0 '\0' NUL
		/// 1 '\u0001' SOM
		/// 2 '\u0002' EOA
		/// 3 '\u0003' EOM
		/// 4 '\u0004' EOT
		/// 5 '\u0005' WRU
		/// 6 '\u0006' RU
		/// 7 '\a' BEL
		/// 8 '\b' BS
		/// 9 '\t' HT
		/// 10 '\n' LF
		/// 11 '\v' VT
		/// 12 '\f' FF
		/// 13 '\r' CR
		/// 14 '\u000E' SO
		/// 15 '\u000F' SI
		/// 16 '\u0010' DLE
		/// 17 '\u0011' DC1
		/// 18 '\u0012' DC2
		/// 19 '\u0013' DC3
		/// 20 '\u0014' DC4
		/// 21 '\u0015' ERR
		/// 22 '\u0016' SYNC
		/// 23 '\u0017' LEM
		/// 24 '\u0018' S0
		/// 25 '\u0019' S1
		/// 26 '\u001A' S2
		/// 27 '\u001B' S3
		/// 28 '\u001C' S4
		/// 29 '\u001D' S5
		/// 30 '\u001E' S6
		/// 31 '\u001F' S7
		/// </summary>
		public static readonly char[] GarbageChars = {
			'\0',
			'\u0001',
			'\u0002',
			'\u0003',
			'\u0004',
			'\u0005',
			'\u0006',
			'\u0007',
			'\u0008',
			'\u000B',
			'\u000C',
			'\u000E',
			'\u000F',
			'\u0010',
			'\u0011',
			'\u0012',
			'\u0013',
			'\u0014',
			'\u0015',
			'\u0016',
			'\u0017',
			'\u0018',
			'\u0019',
			'\u001A',
			'\u001B',
			'\u001C',
			'\u001D',
			'\u001E',
			'\u001F'
		};

		protected void Error(string message)
		{
			throw new DbImporterException(message);
		}

		protected void Error(string message, params object[] args)
		{
			throw new DbImporterException(String.Format(message, args));
		}

		/// <summary>
		/// Writes the message to the log with an import prefix and also passes it, without the
		/// prefix, to the import process.
		/// </summary>
		public void Info(string message)
		{
			Log.Info ("Import info: " + message);

			_initProcess.LogMessage(message);
		}

		public void Info(string message, params object[] args)
		{
			Info(String.Format(message, args));
		}

		protected void ImportEnum(MetaAttributeCollection metaCollection, Dictionary<int, string> lookup, DataTable dt, EnumeratorType enumType, string idColumn, string nameColumn, string dateTimeColumn)
		{
			// Adds one attribute per row and saves the collection once at the end, so an exception
			// on any row skips the save entirely.
			int progress = 0;
			foreach (DataRow dr in dt.Rows)
			{
				MetaAttribute ma = metaCollection.AddNew(_token);
				ma.Category = MetaCategory.Enumerators.ToString();
				ma.Name = enumType.ToString();
				// A missing or non-string name becomes "n/a"; a date column is parsed with
				// invariant culture and its time of day dropped.
				ma.StringValue = dr[nameColumn] as string ?? "n/a";
				if (dateTimeColumn != null)
				{
					ma.DateTimeValue = Str.ParseDateTimeInvariant((string)dr[dateTimeColumn]).Date;
				}

				// The ID may arrive as a Decimal, which Decimal.ToInt32 converts by dropping the
				// fraction, or as a boxed int; any other type fails the cast. A repeated ID
				// overwrites the earlier lookup entry, but both attributes are still added.
				if (dr[idColumn] is Decimal)
				{
					Decimal d = (Decimal)dr[idColumn];
					lookup[Decimal.ToInt32(d)] = ma.StringValue; // I use mpr ID as lookup to StringValue here.
				}
				else
				{
					lookup[(int)dr[idColumn]] = ma.StringValue; // I use mpr ID as lookup to StringValue here.
				}

				_progressReport.SetProgress(++progress);
			}

			metaCollection.Save();
		}

		protected void ImportFlatPremadeEnums(MetaAttributeCollection metaCollection, Dictionary<int, string> lookup, Dictionary<int, double> idlookup, DataRow dr, EnumeratorType enumType, string columnFormat, int min, int max)
		{
			// Column names come from i while the collection index nMc starts at 0. With format
			// "Amenity{0}", min 1 and max 3, columns Amenity1 to Amenity3 update items 0 to 2, so
			// the collection must already hold max - min + 1 items.
			int i = min;
			int nMc = 0;
			while (i <= max)
			{
				string colname = String.Format(columnFormat, i);
				string currentValue = dr[colname] as string;
				// An empty column deactivates the item and keeps its old StringValue; a filled
				// column activates the item and replaces the value.
				if (String.IsNullOrEmpty(currentValue))
				{
					metaCollection[nMc].Status = Status.Inactive;
				}
				else
				{
					metaCollection[nMc].Status = Status.Active;
					metaCollection[nMc].StringValue = currentValue;
				}

				_progressReport.Tick();

				// idlookup is keyed by collection index, not by the column number.
				if (idlookup != null)
				{
					idlookup[nMc] = metaCollection[nMc].ID; // enables a lookup by room id later
				}
				i++;
				nMc++;
			}

			metaCollection.Save();
		}

		private static string MaskCardNumber(string number)
		{
			// "123456789" is logged as "****6789"; null, or four characters or fewer, gives just
			// "****".
			if (String.IsNullOrEmpty(number) || number.Length <= 4) return "****";
			return "****" + number.Substring(number.Length - 4);
		}

		protected PaymentAccountBase GetOrCreateUserAccount(User user, string CCType, string ccn, string CCDate, string CCMonth, string CCYear, string CheckNumber, GiftCertificateAccount giftCertificateAccount, string nameOnAccount)
		{
			// The card number is masked before logging, and the other fields are written as given.
			Log.DebugFormat("PaymentAccountBase.GetOrCreateUserAccount >> CCType: {0} | ccn: {1} | CCDate: {2} | CCMonth: {3} | CCYear: {4} | CheckNumber: {5} | nameOnAccount {6}", CCType, MaskCardNumber(ccn), CCDate, CCMonth, CCYear, CheckNumber, nameOnAccount);

			if (user == null)
			{
				Log.DebugFormat("User is null...which isn't good");
			}
			if (giftCertificateAccount == null)
			{
				Log.DebugFormat("GiftCertificateAccount is null...which isn't good");
			}

			// A null type becomes "OTHER", which matches no case and so ends as an OtherAccount
			// named "OTHER".
			if (CCType == null) CCType = "OTHER";

			CreditCardAccount.CreditCardType? requestedType = null;

			// ToUpper makes the match case-insensitive. Checks, gift certificates and cash return
			// at once, card names set requestedType, and anything else falls through to
			// OtherAccount.
			switch (CCType.ToUpper())
			{
				case "CHECK":
					// Check number 123 gives the name "Check #123"; an empty number leaves just
					// "Check".
					CheckAccount caCheck = CheckAccount.New(_token, user);
					caCheck.CheckNumber = CheckNumber;
					caCheck.Name = "Check";
					if (!string.IsNullOrEmpty(CheckNumber))
					{
						caCheck.Name += " #" + CheckNumber;
					}
					return (CheckAccount)caCheck.Save();
				case "GIFTCERTIFICATE":
					return giftCertificateAccount;
				case "CASH":
					return user.CashAccount;
				case "AMEX":
				case "AMERICAN EXPRESS":
					requestedType = CreditCardAccount.CreditCardType.AmericanExpress;
					break;
				case "MASTERCARD":
				case "MASTER CARD":
					requestedType = CreditCardAccount.CreditCardType.MasterCard;
					break;
				case "VISA":
					requestedType = CreditCardAccount.CreditCardType.Visa;
					break;
				case "DISCOVER":
					requestedType = CreditCardAccount.CreditCardType.Discover;
					break;
				case "UNKNOWN CARD":
				case "DINERS CLUB":
					requestedType = CreditCardAccount.CreditCardType.Other;
					break;
			}

			if (requestedType.HasValue)
			{
				// check if someone else has the same account (ccn)
				foreach (CreditCardAccount pa in _cardsForUser[user])
				{
					if (pa.GetDecryptedAccountNumber(_propertyCompany.CreditCardEncryptionKey) == ccn)
					{
						return pa;
					}
				}

				// construct a new one
				CreditCardAccount.CreditCardType creditCardType = CreditCardAccount.CreditCardType.Other;

				try
				{
					// Sometimes imported CreditCards have a problem because they don't have complete data like CC number.  We need to actually catch the exception
					// and try to create an OtherCreditCardAccount type based on the CCType -- we will just create an OtherAccount
					
					if (Str.IsEmpty(ccn))
					{
						creditCardType = requestedType.Value;
						ccn = "?";
					}
					else
					{
						ccn = CreditCard.Helper.CleanCreditCardNumber(ccn);
						creditCardType = CreditCardAccount.ClassifyCardType(ccn);
					}

					CreditCardAccount cca = CreditCardAccount.New(_token, user, creditCardType, ccn, _propertyCompany.CreditCardEncryptionKey);
					cca.MakeHapi(_subState, HapiUsage.Throughout);

					if (nameOnAccount != null)
					{
						cca.NameOnAccount = nameOnAccount;
					}
					else
					{
						cca.NameOnAccount = "";
					}

					// Apparently people screw up credit card stuff
					// Who'd a thunk it?
					// This method determines credit card expiration date
					// by trying three different things
					DateTime date;

					Log.DebugFormat("GetOrCreateUserAccount: {0} {1} {2}", CCDate, CCMonth, CCYear);

					// Expiry is tried three ways with invariant culture: CCDate as a whole, then
					// month-1-year, then the same with a trailing slash removed from the month, so
					// a CCMonth of "07/" still parses. If all three fail, the expiry stays unset.
					if (DateTime.TryParse(CCDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
						cca.ExpirationMonth = date;
					else if (DateTime.TryParse(CCMonth + "-1-" + CCYear, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
						cca.ExpirationMonth = date;
					else if (CCMonth != null)
					{
						if (DateTime.TryParse(CCMonth.TrimEnd('/') + "-1-" + CCYear, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
							cca.ExpirationMonth = date;
					}

					// An expiry earlier than the database's minimum date is cleared to null.
					if (cca.ExpirationDate != null && cca.ExpirationDate < Db.GetDateTimeMinValue())
						cca.ExpirationDate = null;

					cca.EncryptionKey = _propertyCompany.CreditCardEncryptionKey;
					cca.AccountNumber = cca.AccountNumber;
					cca.Name = cca.TypeFullName + " " + cca.DisplayAccountNumber;

					cca = (CreditCardAccount)cca.Save();
					cca.IsValidating = false;

					// Caching the saved card lets a later call for the same user and number return
					// it instead of creating another.
					_cardsForUser.Add(user, cca);
					Log.DebugFormat("good cc: {0}", MaskCardNumber(ccn));

					return cca;
					
				}
				catch (Exception e)
				{
					// Any failure is reported through Info and the log, then control falls through
					// to the OtherAccount below. creditCardType may still be Other if the failure
					// came before classification.
					Info(String.Format("Could not import credit card of type '{0}' #{1} with name on account '{2}'", creditCardType, MaskCardNumber(ccn), nameOnAccount ?? ""));
					Log.Error("Problem importing credit card", e);
				}
			}

			// Empty type text becomes "Unknown Account"; otherwise the raw CCType names the
			// fallback account.
			string cctype = CCType;
			if (String.IsNullOrEmpty(cctype))
				cctype = "Unknown Account";

			return (OtherAccount)OtherAccount.New(_token, user, cctype).Save();
		}

		protected string[] SplitName( string name )
		{
			// Splits at the last space, so "a b c" gives first "a b" and second "c". With no
			// space, everything goes in the first slot; null or empty input leaves both slots
			// null.
			string[] values = new string[2];

			if( String.IsNullOrEmpty( name ) ) return values;

			int i = name.LastIndexOf( ' ' );
			if( i == -1 )
			{
				values[0] = name;
			}
			else
			{
				values[1] = name.Substring( i + 1, name.Length - i - 1);
				values[0] = name.Substring( 0, i );
			}

			return values;
		}
	}
}
