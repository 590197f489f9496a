/*
 * Defines the guest and staff user business object: its fields, the queries that load and save it,
 * user merging, stay and sales lookups, and a permission matrix held in metadata. Factory methods
 * pass a private Criteria object through ClientDataPortal into DataPortal_Fetch, which builds a
 * filtered SELECT with the static QueryBuilder and copies the first matching row in through
 * SetFields. Saving goes through Save, which checks the emails, then into Update, which inserts or
 * updates the row using the parameters from CreateParameters. Several values, such as the
 * password, interests, custom fields and permissions, live in the meta XML rather than in their
 * own columns, so they reach the database only through the MetaXml parameter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Norvedex.Common;
using Norvedex.Common.Data;

using Norvedex.Pms.Business.Entities;
using static Norvedex.Pms.Business.Model;

using System.Diagnostics;
using System.Collections;
using System.Text.RegularExpressions;
using Norvedex.Pms.Business.Resources;
using System.Xml;
using System.Reflection;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// User
	/// </summary>
	[Serializable]
	public class User : PmsBusinessBase<User>, IRelatedEntity
	{
		#region Properties

		#region Construction
		/// <summary>
		/// Shared by every User instance; it is bound to the table mapped for the User type and is
		/// configured once in the static constructor.
		/// </summary>
		internal static QueryBuilder QueryBuilder = new QueryBuilder(EntityTypeMap.GetTableNameByEntityType(typeof(User)));

		static User()
		{
			// These column names must match the @-prefixed parameter names built in
			// CreateParameters, since the generated INSERT and UPDATE statements bind them by
			// name; adding a column means changing both lists.
			QueryBuilder.AddSimpleFields(
				"ID", "Status", "Type", "CompanyID", "LoginName",
				"Email1", "Email2", "Prefix", "FirstName", "LastName", "AddrStreet1", "AddrStreet2",
				"AddrCity", "AddrState", "AddrZip", "AddrCountry", "Phone1", "Phone2", "Phone3",
				"Fax", "Addr2Street1", "Addr2Street2", "Addr2City", "Addr2State", "Addr2Zip",
				"Addr2Country", "Notes", "MetaXml", "MarketingPermission", "CompanyName", "OtherNames", "Source");
			// Generate has to run after all fields are added and before any Select, Insert or
			// Update call uses the builder.
			QueryBuilder.Generate();
		}
		#endregion // Construction

		#region Permissions Related
		/// <summary>
		/// Not serialized, so after the object crosses the data portal the matrix is rebuilt lazily
		/// from the meta XML by the Permissions getter.
		/// </summary>
		[NonSerialized()]
		private PermissionMatrix _permissions;
		#endregion // Permissions Related

		#region HACK_DO_NOT_PERSIST

		private bool _HACK_DO_NOT_PERSIST;

		#endregion
		/// <summary>
		/// Each email goes through Lib.TryValidateEmail by ref, so a value the validator rewrites
		/// is stored in its rewritten form. An address that fails is appended to Notes with an
		/// explanatory line and then cleared, so a bad address never stops the save; the base Save
		/// then runs with the adjusted values.
		/// </summary>
		public User Save()
		{
			string localEmail;

			localEmail = Email1;
			if ( Lib.TryValidateEmail( ref localEmail ) )
			{
				Email1 = localEmail;
			}
			else
			{
				// The old notes are kept and the message goes on a new line after them.
				StringBuilder notesBuilder = new StringBuilder( Notes );
				notesBuilder.AppendLine( );
				notesBuilder.AppendLine( "Current User Email address is invalid : " + Email1 );
				Notes = notesBuilder.ToString( );
				Email1 = null;
			}
			localEmail = Email2;
			if ( Lib.TryValidateEmail( ref localEmail ) )
			{
				Email2 = localEmail;
			}
			else
			{
				StringBuilder notesBuilder = new StringBuilder( Notes );
				notesBuilder.AppendLine( );
				notesBuilder.AppendLine( "Current User Email 2 address is invalid : " + Email2 );
				Notes = notesBuilder.ToString();
				Email2 = null;
			}
			return base.Save() as User;
		}

		/// <summary>
		/// Lazily builds the matrix from the PermissionMatrix meta property. A missing document
		/// becomes an empty XmlDocument before deserializing, and any exception while reading or
		/// parsing falls back to a new empty matrix, so callers always get a non-null matrix.
		/// </summary>
		protected PermissionMatrix Permissions
		{
			get
			{
				if ( _permissions == null )
				{
					try 
					{
						XmlDocument permDoc = GetMetaProperty<XmlDocument>(MetaName.PermissionMatrix);
						if ( permDoc == null )
						{
							permDoc = new XmlDocument();
						}
						_permissions = PermissionMatrix.Deserialize(permDoc);
					}
					catch ( Exception )
					{
						_permissions = new PermissionMatrix();
					}
				}
				return _permissions;
			}
		}

		public bool HACK_DO_NOT_PERSIST
		{
			get { return _HACK_DO_NOT_PERSIST; }
			set { _HACK_DO_NOT_PERSIST = value; }
		}

		#region Fields
		private Status _status;
        /// <summary>
        /// User's status
        /// </summary>
        public Status Status
		{
			get { return _status; }
			set { SetProperty<Status>("Status", ref _status, value); }
		}

		private UserType _type;
        /// <summary>
        /// User's type
        /// </summary>
        public UserType Type
		{
			get { return _type; }
			set { SetProperty<UserType>("Type", ref _type, value); }
		}

		private string _loginName = String.Empty;
        /// <summary>
        /// User's LoginName
        /// </summary>
        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 30)]
		public string LoginName
		{
			get { return _loginName; }
			set { SetProperty<string>("LoginName", ref _loginName, value); }
		}

		/// <summary>
		/// Not a table column: the value is kept encrypted in the meta XML, decrypted on every read
		/// and encrypted on every write.
		/// </summary>
		public string Password
		{
			get { return Lib.Decrypt(GetMetaProperty<string>(MetaName.Password)); }
			set { SetMetaProperty<string>(MetaName.Password, Lib.Encrypt(value)); }
		}

		private double? _companyID = null;
        /// <summary>
        /// CompanyID
        /// </summary>
        public double? CompanyID
		{
			get { return _companyID; }
			// CompanyID and Company share both backing fields through the dual-ID helpers, so the
			// ID and the cached Company object are set together.
			set { SetDualID(ref _company, "CompanyID", ref _companyID, value); }
		}

		private Company _company;
        /// <summary>
        /// Company
        /// </summary>
        public Company Company
		{
			// On read the Company is resolved from the stored ID with Company.Get when it is not
			// already cached.
			get { return GetDualEntity(ref _company, "CompanyID", ref _companyID, Norvedex.Pms.Business.Company.Get); }
			set { SetDualEntity(ref _company, "CompanyID", ref _companyID, value); }
		}

		private string _companyName;
        /// <summary>
        /// CompanyName
        /// </summary>
        public string CompanyName
		{
			get { return _companyName; }
			set { SetProperty<string>("CompanyName", ref _companyName, value); }
		}

		/// <summary>
		/// True only when a login name is set and does not end with the user's ID. For ID 123, a
		/// login of "guest123" counts as not assigned, while "jsmith" counts as assigned.
		/// </summary>
		public bool IsLoginNameAssigned
		{
			get
			{
				return ( Str.IsEmpty(_loginName) == false && _loginName.EndsWith(ID.ToString()) == false );
			}
		}

		private string _lastName = String.Empty;
        /// <summary>
        /// LastName
        /// </summary>
        [RequiredRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "UserLastNameRequired")]
		[LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public string LastName
		{
			get { return _lastName; }
			set { SetProperty<string>("LastName", ref _lastName, value); }
		}
		
		private string _email1;
        /// <summary>
        /// Email1
        /// </summary>
        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		[RegularExpressionRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "EmailInvalid", "\\w+([-+.]\\w+)*@\\w+([-.]\\w+)*\\.\\w+([-.]\\w+)*")]
        public string Email1
		{
			get { return _email1; }
			set { SetProperty<string>("Email1", ref _email1, value); }
		}

		private string _email2;
        /// <summary>
        /// Email2
        /// </summary>
        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		[RegularExpressionRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "EmailInvalid", "\\w+([-+.]\\w+)*@\\w+([-.]\\w+)*\\.\\w+([-.]\\w+)*")]
        public string Email2
		{
			get { return _email2; }
			set { SetProperty<string>("Email2", ref _email2, value); }
		}

		public string EmailList
		{
			// Joins both addresses with a space.
			get { return Str.SmartConcatenate(" ", _email1, _email2); }
		}

		private string _prefix;
        /// <summary>
        /// Prefix
        /// </summary>
        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 30)]
		public string Prefix
		{
			get { return _prefix; }
			set { SetProperty<string>("Prefix", ref _prefix, value); }
		}

		private string _firstName;
        /// <summary>
        /// FirstName
        /// </summary>
        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public string FirstName
		{
			get { return _firstName; }
			set { SetProperty<string>("FirstName", ref _firstName, value); }
		}

		private string _addrStreet1;
        /// <summary>
        /// AddressStreet1
        /// </summary>
        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public string AddressStreet1
		{
			get { return _addrStreet1; }
			set { SetProperty<string>("AddressStreet1", ref _addrStreet1, value); }
		}

		private string _addrStreet2;
        /// <summary>
        /// AddressStreet2
        /// </summary>
        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public string AddressStreet2
		{
			get { return _addrStreet2; }
			set { SetProperty<string>("AddressStreet2", ref _addrStreet2, value); }
		}

		private string _addrCity;
        /// <summary>
        /// AddressCity
        /// </summary>
        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public string AddressCity
		{
			get { return _addrCity; }
			set { SetProperty<string>("AddressCity", ref _addrCity, value); }
		}

		private string _addrState;
        /// <summary>
        /// AddressState
        /// </summary>
        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public string AddressState
		{
			get { return _addrState; }
			set { SetProperty<string>("AddressState", ref _addrState, value); }
		}

        /// <summary>
        /// Tries the stored state as a full name first and then as an abbreviation, both within the
        /// stored country, and returns the abbreviation of whichever matches. No match or any
        /// lookup exception gives an empty string.
        /// </summary>
        public string AddressStateCode
        {
            get
            {
                string retVal = String.Empty;

                try
                {
                    Geopoli.State state = Geopoli.FindStateByName(_addrCountry, _addrState);
                    if (state == null)
                    {
                        state = Geopoli.FindStateByAbbreviation(_addrCountry, _addrState);
                    }
                    if (state != null)
                    {
                        retVal = state.Abbreviation;
                    }
                }
                catch (Exception)
                {
                    // don't worry about it
                }
                return retVal;
            }
        }
        
        /// <summary>
        /// Uses the same two-step lookup as AddressStateCode but returns the full state name, or an
        /// empty string when nothing matches or the lookup throws.
        /// </summary>
        public string AddressStateLong
        {
            get
            {
                string retVal = String.Empty;

                try
                {
                    Geopoli.State state = Geopoli.FindStateByName(_addrCountry, _addrState);
                    if (state == null)
                    {
                        state = Geopoli.FindStateByAbbreviation(_addrCountry, _addrState);
                    }
                    if (state != null)
                    {
                        retVal = state.Name;
                    }
                }
                catch(Exception)
                {
                    // don't worry about it
                }
                return retVal;
            }
        }

		private string _addrZip;
        /// <summary>
        /// AddressZip
        /// </summary>
        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public string AddressZip
		{
			get { return _addrZip; }
			set { SetProperty<string>("AddressZip", ref _addrZip, value); }
		}

		private string _addrCountry;
        /// <summary>
        /// AddressCountry
        /// </summary>
        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public string AddressCountry
		{
			get { return _addrCountry; }
			set { SetProperty<string>("AddressCountry", ref _addrCountry, value); }
		}

		public string Address1
		{
			// Whole primary address on one line, street through country, separated by spaces.
			get { return Str.SmartConcatenate(" ", _addrStreet1, _addrStreet2, _addrCity, _addrState, _addrZip, AddressCountry); }
		}

		public string Address1Line1
		{
			get { return _addrStreet1; }
		}

		public string Address1Line2
		{
			get { return _addrStreet2; }
		}

		public string Address1Line3
		{
			// City, state and zip joined by spaces, for the third line of a mailing label.
			get { return Str.SmartConcatenate(" ", _addrCity, _addrState, _addrZip); }
		}

		public string FullName
		{
			// Last name first with a comma, such as "Smith, Anna".
			get { return Str.SmartConcatenate(", ", _lastName, _firstName); }
		}

		public string FullNameFirstFirst
		{
			get { return Str.SmartConcatenate(" ", _firstName, _lastName); }
		}

        public string LoginListDisplayName
        {
            // For FirstName "Anna", LastName "Smith" and login "asmith" this gives "Anna Smith
            // (asmith)".
            get { return string.Format("{0} ({1})", this.FullNameFirstFirst, this.LoginName); }
        }

		private string _phone1;
        /// <summary>
        /// Phone1
        /// </summary>
        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 30)]
		public string Phone1
		{
			get { return _phone1; }
			set { SetProperty<string>("Phone1", ref _phone1, value); }
		}

		private string _phone2;
        /// <summary>
        /// Phone2
        /// </summary>
        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 30)]
		public string Phone2
		{
			get { return _phone2; }
			set { SetProperty<string>("Phone2", ref _phone2, value); }
		}

		private string _phone3;
        /// <summary>
        /// Phone3
        /// </summary>
        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 30)]
		public string Phone3
		{
			get { return _phone3; }
			set { SetProperty<string>("Phone3", ref _phone3, value); }
		}

		public string PhoneList
		{
			// Each label goes in only when its number is non-empty, so a missing number leaves no
			// orphan label. With only Phone1 and Phone3 set, the parts are "Work", Phone1,
			// "Mobile", Phone3.
			get { return Str.SmartConcatenate(" ", String.IsNullOrEmpty(_phone1) ? "" : "Work", _phone1, String.IsNullOrEmpty(_phone2) ? "" : "Home", _phone2, String.IsNullOrEmpty(_phone3) ? "" : "Mobile", _phone3); }
		}

		private string _fax;
        /// <summary>
        /// Fax
        /// </summary>
        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 30)]
		public string Fax
		{
			get { return _fax; }
			set { SetProperty<string>("Fax", ref _fax, value); }
		}

		private string _addr2Street1;
        /// <summary>
        /// Address2Street1
        /// </summary>
        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public string Address2Street1
		{
			get { return _addr2Street1; }
			set { SetProperty<string>("Address2Street1", ref _addr2Street1, value); }
		}

		private string _addr2Street2;
        /// <summary>
        /// Address2Street2
        /// </summary>
        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public string Address2Street2
		{
			get { return _addr2Street2; }
			set { SetProperty<string>("Address2Street2", ref _addr2Street2, value); }
		}

		private string _addr2City;
        /// <summary>
        /// Address2City
        /// </summary>
        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public string Address2City
		{
			get { return _addr2City; }
			set { SetProperty<string>("Address2City", ref _addr2City, value); }
		}

		private string _addr2State;
        /// <summary>
        /// Address2State
        /// </summary>
        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public string Address2State
		{
			get { return _addr2State; }
			set { SetProperty<string>("Address2State", ref _addr2State, value); }
		}

		private string _addr2Zip;
        /// <summary>
        /// Address2Zip
        /// </summary>
        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public string Address2Zip
		{
			get { return _addr2Zip; }
			set { SetProperty<string>("Address2Zip", ref _addr2Zip, value); }
		}

		private string _addr2Country;
        /// <summary>
        /// Address2Country
        /// </summary>
        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public string Address2Country
		{
			get { return _addr2Country; }
			set { SetProperty<string>("Address2Country", ref _addr2Country, value); }
		}

		private string _notes;
        /// <summary>
        /// Notes
        /// </summary>
        public string Notes
		{
			// Both accessors pass a 2000-character limit and the LongNotes meta name to the base
			// class note helpers.
			get { return GetNotes(_notes, 2000, MetaName.LongNotes); }
			set { SetNotes(value, ref _notes, "Notes", 2000, MetaName.LongNotes); }
		}

		private bool _marketingPermission;
        /// <summary>
        /// MarketingPermission
        /// </summary>
        public bool MarketingPermission
		{
			get { return _marketingPermission; }
			set { SetProperty<bool>("MarketingPermission", ref _marketingPermission, value); }
		}

		public override bool IsValid
		{
			// Child collections that were never loaded are null and do not affect validity; loaded
			// ones must also be valid.
			get { return base.IsValid && ( _occasions == null || _occasions.IsValid == true ) && ( _correspondence == null || _correspondence.IsValid == true ); }
		}

		public override bool IsDirty
		{
			// A loaded Occasions or Correspondence collection with changes makes the user dirty
			// even when no field of the user changed, so Update still runs and saves the children.
			get { return base.IsDirty || ( _occasions == null ? false : _occasions.IsDirty == true ) || ( _correspondence == null ? false : _correspondence.IsDirty == true ); }
		}

		public bool IsNotNew
		{
			get { return ! IsNew; }
		}

		private OccasionCollection _occasions;
        /// <summary>
        /// Occasions
        /// </summary>
        public OccasionCollection Occasions
		{
			// Loaded on first access by this user's ID, which costs a database fetch; for a new
			// user the ID may not yet point at stored rows.
			get
			{
				if ( _occasions == null )
					_occasions = OccasionCollection.Get( ID );

				return _occasions;
			}
			set { _occasions = value; }
		}

		private ActivityCollection _correspondence;
        /// <summary>
        /// Collection of Correspondence
        /// </summary>
        public ActivityCollection Correspondence
		{
			get
			{
				// Loaded on first access by this user's ID and type; the same collection then
				// collects activities moved in by MergeCorrespondence.
				if ( _correspondence == null )
					_correspondence = ActivityCollection.Get( ID, GetType() );

				return _correspondence;
			}
			set { _correspondence = value; }
		}

		private string _otherNames;
        /// <summary>
        /// OtherNames
        /// </summary>
        public string OtherNames
		{
			get { return _otherNames; }
			set { SetProperty<string>("OtherNames", ref _otherNames, value); }
		}

		private string _source;
        /// <summary>
        /// Source
        /// </summary>
        public string Source
		{
			get { return _source; }
			set { SetProperty<string>("Source", ref _source, value); }
		}

		public IList<string> Interests
		{
			// Interests are kept as an array in the meta XML. The setter stores the whole list, so
			// changing the returned list alone does not reach the meta XML; assign it back, as
			// MergeInterests does.
			get { return GetMetaPropertyArray<string>(MetaName.Interests); }
			set { SetMetaPropertyArray<string>(MetaName.Interests, (IList)value); }
		}

		public IList<string> CustomFields
		{
			// Custom field values are positional: index i lines up with the i-th entry of the
			// custom user field enumerator that MergeStringLists uses for labels.
			get { return GetCustomMetaPropertyArray<string>(MetaName.CustomFields); }
			set { SetCustomMetaPropertyArray<string>(MetaName.CustomFields, (IList)value); }
		}

		public IList<bool> CustomBooleans
		{
			get { return GetCustomMetaPropertyArray<bool>(MetaName.CustomBooleans); }
			set { SetCustomMetaPropertyArray<bool>(MetaName.CustomBooleans, (IList)value); }
		}

		public UserCreatedOn CreatedOn
		{
			get { return GetMetaProperty<UserCreatedOn>(MetaName.CreatedOn); }
			set { SetMetaProperty<UserCreatedOn>(MetaName.CreatedOn, value); }
		}
		#endregion // Fields

		#region For special queries in support
		/// <summary>
		/// Cached by the CashAccount getter after the first lookup.
		/// </summary>
		private CashAccount _cashAcct;
		#endregion // For special queries in support


		/// <summary>
		/// Returns the later of the base entity's update time and the earliest history time of this
		/// user's newest invoice, so creating an invoice counts as an update of its primary
		/// contact.
		/// </summary>
		public override DateTime LastUpdateDate
		{
			get
			{
				DateTime clientLastUpdt = GetClientLastInvoice();
				DateTime lastUpdt = base.LastUpdateDate;
				return (clientLastUpdt > lastUpdt) ? clientLastUpdt : lastUpdt;
			}
		}
		/// <summary>
		/// Runs on the server side through ClientDataPortal.Invoke by method name, so renaming it
		/// breaks GetClientLastInvoice. For each invoice of this user that is not Deleted or
		/// Cancelled it takes the earliest EntityHistory time as its creation time, then returns
		/// the largest of those. With no such invoice, or a NULL result, parsing fails and the
		/// default DateTime is returned.
		/// </summary>
		protected DateTime GetServerLastInvoice()
		{
			string sqlQuery = @" select MAX(E.Created) LastUpdate from
                                            (SELECT PrimaryContactID,ID from Invoices where Status not in (@Deleted, @Cancelled) ) I 
                                        join
                                            (SELECT RecordID, MIN(LocalTime) Created FROM EntityHistory WHERE TableName = 'Invoices' GROUP BY RecordId) E
                                        on I.ID = E.RecordID where I.PrimaryContactID = @User";

			using (System.Data.IDataReader dr = Db.ExecuteReader(sqlQuery
					, DbParam.DoubleIn("@User", ID),
					DbParam.StringIn("@Deleted", Invoice.InvoiceStatus.Deleted),
					DbParam.StringIn("@Cancelled", Invoice.InvoiceStatus.Cancelled)))
			{
				DateTime lastDate = new DateTime();
				if (dr.Read())
				{
					DateTime.TryParse(dr.GetValue(0).ToString(), out lastDate);
				}
				return lastDate;
			}
		}
		public DateTime GetClientLastInvoice()
		{
			// The method is named by string, so the call is resolved at run time and the result is
			// cast back from object.
			return (DateTime)ClientDataPortal.Invoke(this, "GetServerLastInvoice", null);
		}

		public CashAccount CashAccount
		{
			get
			{
				// Fetched once per instance and then cached; a stale account stays cached until
				// the User object is rebuilt.
				if ( _cashAcct == null )
					_cashAcct = CashAccount.GetByUser( StateToken, this );
				return _cashAcct;
			}
		}

		public OtherAccount ImportedCreditCardAccount
		{
			get
			{
				// Not cached: every access runs a new lookup by user ID.
				return OtherAccount.GetByUserID(_id);
				}
		}
		#endregion // Properties

		#region Criteria
		/// <summary>
		/// Built up by MergeUser and the merge helpers, then appended to Notes at the end of the
		/// merge.
		/// </summary>
		private string _mergeNotes;
		#endregion // Criteria

		#region Constructors
		/// <summary>
		/// Private so that instances come only from the factory methods or the data portal.
		/// </summary>
		private User()
		{
			// use New or Get methods from factory.
		}
		#endregion // Constructors

		#region Factory Methods

		/// <summary>
		/// Returns the User's unique SSO token
		/// </summary>
		/// <returns></returns>
		public string GetSSOToken()
		{
			// The encryption key is the password with a fixed suffix, or a fixed default key when
			// no password is set, so changing the password changes every token issued for the
			// user. Only the user's ID is encrypted, and the result is URL-encoded so it can
			// travel in a query string.
			string plainTextPassw = Str.IsEmpty(this.Password) ? "<SSO_DEFAULT_KEY>" : this.Password + "<SSO_PASSWORD_SUFFIX>";
			string toEncode = this.ID.ToString();
			return System.Web.HttpUtility.UrlEncode(Lib.Encrypt(toEncode, plainTextPassw));
		}

		/// <summary>
		/// Returns baseName when it is free; otherwise tries baseName2 up to baseName98 and returns
		/// the first that is free. If all of them are taken, the loop ends and baseName98 is
		/// returned anyway.
		/// </summary>
		public static string MakeUniqueLoginName( string baseName )
		{
			string loginName = baseName;

			if ( LoginNameExists( baseName ) )
			{
				for ( short i = 2; i < 99; i++ )
				{
					loginName = baseName + i.ToString();
					if ( LoginNameExists( loginName ) == false )
						break;
				}
			}
			return loginName;
		}

		/// <summary>
		/// The Criteria(string) constructor also filters on Active status, so a name held only by
		/// inactive or deleted users counts as free.
		/// </summary>
		public static bool LoginNameExists( string name )
		{
			Criteria crit = new Criteria( name );
			User retVal = (User)ClientDataPortal.Fetch( crit );

			return ( retVal != null && retVal.IsNew == false );
		}

		/// <summary>
		/// Looks up an active user by login name and compares the decrypted stored password with
		/// pw, case-sensitive. A missing user (the fetch leaves the object new) or a wrong password
		/// both give null, so callers cannot tell the two apart.
		/// </summary>
		public static User Login( string userName, string pw )
		{
			User retVal = (User)(ClientDataPortal.Fetch(new Criteria( userName )));
			if ( retVal != null )
			{
				if ( retVal.IsNew == true || retVal.Password != pw )
				{
					retVal = null;
				}
			}

			return retVal;
		}

		/// <summary>
		/// Deletable only when the usage check returns no message, which happens only when the user
		/// has no invoices outside the Deleted status.
		/// </summary>
		public bool CanBeDeleted
		{
			get
			{
				return String.IsNullOrEmpty(GetIsInUseMessage());
			}
		}

		/// <summary>
		/// Determines if this user can merge two users
		/// </summary>
		public bool CanBeMerged
		{
			get { return CanUpdatePmsData; }
		}

		/// <summary>
		/// Creates a New User with the specified state.
		/// <param name="state">State/settings for this new users</param>
		/// </summary>
		public static User New( StateToken state )
		{
			// After the portal creates the user, marketing permission is set from the
			// property-level AllowDefaultMarketing setting, which Ensure creates with false when
			// it is absent.
			User newUser = (User)ClientDataPortal.Create(new CreateCriteriaBase(state));
			newUser.MarketingPermission = MetaAttribute.Ensure(newUser.StateToken, MetaCategory.PropertySettings, MetaName.AllowDefaultMarketing, false).BoolValue;
			return newUser;
		}

		/// <summary>
		/// DataPortal_Fetch leaves the object new when no row matches, so IsNew is how every Get
		/// overload detects "not found" and returns null. This overload also requires Active
		/// status.
		/// </summary>
		public static User Get(string userName, int propertyAccountID)
		{
			User user = (User)ClientDataPortal.Fetch(new Criteria(userName, propertyAccountID));
			if ( user.IsNew )
				user = null;

			return user;
		}

		/// <summary>
		/// Matches Email1 only, with no status filter, and adds the property account filter only
		/// when one is given. When several users share the address, whichever row the query returns
		/// first is used.
		/// </summary>
		public static User Get(int? propertyAccountID, string email)
		{
			Criteria crit = new Criteria();
			if ( propertyAccountID.HasValue )
				crit.PropertyAccountID = propertyAccountID;
			crit.Email = email;
			User user = (User)ClientDataPortal.Fetch(crit);
			if ( user.IsNew )
				user = null;

			return user;
		}

		/// <summary>
		/// Active users only, because the Criteria(string) constructor sets the status filter.
		/// </summary>
		public static User Get(string userName)
		{
			Criteria crit = new Criteria(userName);
			User user = (User)ClientDataPortal.Fetch(crit);
			if ( user.IsNew )
				user = null;

			return user;
		}

		/// <summary>
		/// No status filter, so deleted and inactive users are found by ID as well.
		/// </summary>
		public static User Get(double userId)
		{
			User user = (User)ClientDataPortal.Fetch(new Criteria(userId));
			if ( user.IsNew )
				user = null;

			return user;
		}

		/// <summary>
		/// Returns the first active user of the given type in the company, or null.
		/// </summary>
		public static User Get(UserType userType, double companyID)
		{
			User user = (User)ClientDataPortal.Fetch(new Criteria(userType, companyID));
			if (user.IsNew)
				user = null;

			return user;
		}

		/// <summary>
		/// Builds a user straight from an already-loaded row without a database call, marks it as
		/// existing (so a save updates rather than inserts) and as a child of the object that
		/// loaded it.
		/// </summary>
		internal static User Get(UsersRow row)
		{
			User user = new User();
			SetFields(user, row);
			user.MarkOld();
			user.MarkAsChild();
			
			return user;
		}

		public string GetIsInUseMessage()
		{
			// Runs DataPortal_GetUsageMessage on the server by name; the ID travels as the single
			// argument.
			return (string)ClientDataPortal.Invoke(this, "DataPortal_GetUsageMessage", new object[] { ID });
		}

		protected string DataPortal_GetUsageMessage(double id)
		{
			int invoiceCount = DataPortal_GetInvoiceCount(id);
			string usageMessage = null;
			if (invoiceCount > 0)
			{
				// The message resource takes the count and a plural suffix, for example 3 and its
				// plural form.
				usageMessage = String.Format(Messages.UserInUseMessage, invoiceCount, Str.Pluralize(invoiceCount));
			}

			return usageMessage;
		}

		public int GetInvoiceCount()
		{
			return (int)ClientDataPortal.Invoke(this, "DataPortal_GetInvoiceCount", new object[] { ID });
		}

		/// <summary>
		/// Counts invoices whose primary contact is this ID and whose status is not Deleted;
		/// cancelled invoices are still counted.
		/// </summary>
		public int DataPortal_GetInvoiceCount(double id)
		{
			return Db.SelectInteger("SELECT COUNT(*) FROM Invoices WHERE Status <> @Deleted AND PrimaryContactID = @ID",
				DbParam.DoubleIn("@ID", id),
				DbParam.StringIn("@Deleted", Status.Deleted.ToString()));
		}
		#endregion // Factory Methods

		#region DataPortal Methods

		[Serializable]
		private class Criteria
		{
			public string UserName = null;
			public int? PropertyAccountID = null;
			public double? UserID = null;
			public UserType? TypeOfUser = null;
			public double? CompanyID = null;
			public string Email = null;
			public string Password = null;
			public Status? Status = null;

			public Criteria(UserType userType, double companyID)
			{
				TypeOfUser = userType;
				CompanyID = companyID;
				this.Status = Pms.Business.Status.Active;
			}

			public Criteria(string userName)
			{
				UserName = userName;
				this.Status = Pms.Business.Status.Active;
			}

			public Criteria(double userID)
			{
				UserID = userID;
			}

			public Criteria(string userName, int propertyAccountID)
			{
				UserName = userName;
				PropertyAccountID = propertyAccountID;
				this.Status = Pms.Business.Status.Active;
			}

			public Criteria()
			{
			}

			public Criteria(string userName, string password)
			{
				UserName = userName;
				Password = password;
				this.Status = Pms.Business.Status.Active;
			}
		}


		/// <summary>
		/// Each criteria field that is set adds an ANDed condition with its parameter, and
		/// QueryBuilder fills in the SELECT over the registered columns. Only the first returned
		/// row is used; with no rows, the object keeps its newly created state, which the callers
		/// read as "not found".
		/// </summary>
		protected override void DataPortal_Fetch(object criteria)
		{
			Criteria crit = (Criteria)criteria;

			using (UsersDataTable table = new UsersDataTable())
			{
				DbParamHelper paramHelper = new DbParamHelper();
				paramHelper.Add(Str.IsEmpty(crit.UserName) == false, "LoginName = @LoginName", DbParam.StringIn("@LoginName", crit.UserName));
				paramHelper.Add(String.IsNullOrEmpty(crit.Password) == false, "Password = @Password", DbParam.StringIn("@Password", crit.Password));
				paramHelper.Add(Str.IsEmpty(crit.Email) == false, "Email1 = @Email", DbParam.StringIn("@Email", crit.Email));
				paramHelper.Add(crit.UserID.HasValue, "ID = @ID", DbParam.DoubleIn("@ID", crit.UserID));
				paramHelper.Add(crit.PropertyAccountID.HasValue, "PAID=@PAID", DbParam.IntegerIn("@PAID", crit.PropertyAccountID));
				// GetValueOrDefault keeps the parameter build from throwing when the type is not
				// set; in that case the condition flag is false and the filter is not used.
				paramHelper.Add(crit.TypeOfUser.HasValue, "Type=@Type", DbParam.StringIn("@Type", crit.TypeOfUser.GetValueOrDefault().ToString()));
				paramHelper.Add(crit.CompanyID.HasValue, "CompanyID=@CompanyID", DbParam.DoubleIn("@CompanyID", crit.CompanyID));
				paramHelper.Add(crit.Status.HasValue, "Status=@Status", DbParam.StringIn("@Status", crit.Status.GetValueOrDefault().ToString()));
				Db.Select(table, QueryBuilder.Select(paramHelper.Filters), paramHelper.DbParams);

				if (table.Rows.Count > 0)
				{
					SetFields(this, table[0]);
					MarkOld();
				}

			}
		}

		/// <summary>
		/// Invoked by name through the data portal from GetSample. It picks one active guest's ID
		/// and then loads that user by ID, so a missing guest yields null through Get.
		/// </summary>
		protected User GetSampleUser()
		{
			double guestID = 0;
			guestID = Db.SelectDouble("select top 1 ID " +
						" from Users where Status = 'Active' " +
						" and Type = 'Guest'");
			return Get(guestID);
		}

		public static User GetSample()
		{
			// A throwaway instance is created only so the portal has an object to invoke
			// GetSampleUser on.
			object user = ClientDataPortal.Invoke(new User(), "GetSampleUser", null);
			if (user == null)
			{
				return null;
			}
			return (User)user;

		}

		#endregion // DataPortal Methods

		#region Persistence
		/// <summary>
		/// Convenience overload used by parents that save users inside their own transaction;
		/// parameters are built fresh and no history date is passed.
		/// </summary>
		internal void Update( bool saveEntityHistory, bool ignoreCascade, IDbTransaction trans )
		{
			Update( saveEntityHistory, ignoreCascade, null, trans, null);
		}

		/// <summary>
		/// Does nothing when neither the user nor its loaded child collections changed. The base
		/// Update runs first, before the INSERT or UPDATE for the user row; both pass through
		/// RowLockActivator. Children are saved in the same transaction after the row, and MarkOld
		/// comes last so that the next save updates instead of inserting again.
		/// </summary>
		internal override void Update(bool saveEntityHistory, bool ignoreCascade, DbParam[] parameters, IDbTransaction trans, DateTime? entityHistoryDate )
		{
			if ( IsDirty == false )
				return;

			// A caller may pass prebuilt parameters; otherwise they are built from the current
			// field values.
			if ( parameters == null )
				parameters = CreateParameters();

			base.Update( saveEntityHistory, ignoreCascade, parameters, trans, entityHistoryDate );

			if ( IsNew )
			{
				string query = RowLockActivator.AddRowLock(QueryBuilder.Table, RowLockActivator.QueryTypes.INSERT, QueryBuilder.Insert());
				Db.Run(trans, query,
				parameters );
			}
			else
			{
				string query = RowLockActivator.AddRowLock(QueryBuilder.Table, RowLockActivator.QueryTypes.UPDATE, QueryBuilder.Update("ID = @ID"));
				Db.Run(trans, query, parameters);
			}

			// Only collections that were actually loaded are saved; unloaded ones have nothing
			// pending.
			if ( _occasions != null )
				_occasions.Update(saveEntityHistory, ignoreCascade,  trans );
			if ( _correspondence != null )
				_correspondence.Update(saveEntityHistory, ignoreCascade, trans);

			MarkOld();
		}

		/// <summary>
		/// The parameter names must match the columns given to QueryBuilder.AddSimpleFields. Enum
		/// values are stored by name, and the meta XML carries the password, permissions, interests
		/// and other meta properties.
		/// </summary>
		protected override DbParam[] CreateParameters()
		{
			return new DbParam[]
				{
					DbParam.DoubleIn("@ID", _id),
					DbParam.StringIn("@Status", _status.ToString()),
					DbParam.StringIn("@Type", _type.ToString()),
					DbParam.DoubleIn("@CompanyID", _companyID),
					DbParam.StringIn("@LoginName", _loginName),
					DbParam.StringIn("@Email1", _email1),
					DbParam.StringIn("@Email2", _email2),
					DbParam.StringIn("@Prefix", _prefix),
					DbParam.StringIn("@FirstName", _firstName),
					DbParam.StringIn("@LastName", _lastName),
					DbParam.StringIn("@AddrStreet1", _addrStreet1),
					DbParam.StringIn("@AddrStreet2", _addrStreet2),
					DbParam.StringIn("@AddrCity", _addrCity),
					DbParam.StringIn("@AddrState", _addrState),
					DbParam.StringIn("@AddrZip", _addrZip),
					DbParam.StringIn("@AddrCountry", _addrCountry),
					DbParam.StringIn("@Phone1", _phone1),
					DbParam.StringIn("@Phone2", _phone2),
					DbParam.StringIn("@Phone3", _phone3),
					DbParam.StringIn("@Fax", _fax),
					DbParam.StringIn("@Addr2Street1", _addr2Street1),
					DbParam.StringIn("@Addr2Street2", _addr2Street2),
					DbParam.StringIn("@Addr2City", _addr2City),
					DbParam.StringIn("@Addr2State", _addr2State),
					DbParam.StringIn("@Addr2Zip", _addr2Zip),
					DbParam.StringIn("@Addr2Country", _addr2Country),
					DbParam.StringIn("@Notes", _notes),
					DbParam.StringIn("@MetaXml", GetMetaXml()),
					DbParam.BooleanIn("@MarketingPermission", _marketingPermission),
					DbParam.StringIn("@CompanyName", _companyName),
					DbParam.StringIn("@OtherNames", _otherNames),
					DbParam.StringIn("@Source", _source)
				};
		}
		#endregion // Persistence

		#region Merging Users Related Functions
		/// <summary>
		/// The line reports that the merged user's value was kept out, naming the field by its
		/// human-readable description.
		/// </summary>
		private void AddMergeCommentToNote(string mergeInValue, string description)
		{
			this._mergeNotes += "   Merged user's " + description + " of '" + mergeInValue + "' different and not merged in.\r\n";
		}

		/// <summary>
		/// Sets the property named fieldName through reflection only when this user's value is
		/// empty; a differing non-empty value is recorded in the merge notes instead, and equal
		/// values are left alone. An empty incoming value or an unknown property name does nothing.
		/// The property must be a public string property, because its value is cast to string.
		/// </summary>
		private void MergeFieldOrRecordInNote(string mergeInValue, string fieldName, string description)
		{
			if ( string.IsNullOrEmpty(mergeInValue) )
				return;

			PropertyInfo fieldInfo = this.GetType().GetProperty(fieldName);

			if (fieldInfo == null)
				return;

			string curValue = (string)fieldInfo.GetValue(this, null);
			if ( string.IsNullOrEmpty(curValue) )
			{
				fieldInfo.SetValue(this, mergeInValue, null);
				return;
			}
			else if ( curValue != mergeInValue )
			{
				AddMergeCommentToNote(mergeInValue, description);
			}
		}

		/// <summary>
		/// Copies one six-part address field by field; each part is filled or noted separately, and
		/// each property name also serves as the note description.
		/// </summary>
		private void CopyToAddress(
			string valueAddrStreet1, string valueAddrStreet2, string valueAddrCity, string valueAddrState, string valueAddrZip, string valueAddrCountry,
			string nameAddrStreet1, string nameAddrStreet2, string nameAddrCity, string nameAddrState, string nameAddrZip, string nameAddrCountry)
		{
			MergeFieldOrRecordInNote(valueAddrStreet1, nameAddrStreet1, nameAddrStreet1);
			MergeFieldOrRecordInNote(valueAddrStreet2, nameAddrStreet2, nameAddrStreet2);
			MergeFieldOrRecordInNote(valueAddrCity, nameAddrCity, nameAddrCity);
			MergeFieldOrRecordInNote(valueAddrState, nameAddrState, nameAddrState);
			MergeFieldOrRecordInNote(valueAddrZip, nameAddrZip, nameAddrZip);
			MergeFieldOrRecordInNote(valueAddrCountry, nameAddrCountry, nameAddrCountry);
		}

		private void CopyToPrimaryAddress(string addrStreet1, string addrStreet2, string addrCity, string addrState, string addrZip, string addrCountry)
		{
			CopyToAddress(addrStreet1, addrStreet2, addrCity, addrState, addrZip, addrCountry, 
				"AddressStreet1", "AddressStreet2", "AddressCity", "AddressState", "AddressZip", "AddressCountry");
		}

		private void CopyToSecondaryAddress(string addrStreet1, string addrStreet2, string addrCity, string addrState, string addrZip, string addrCountry)
		{
			CopyToAddress(addrStreet1, addrStreet2, addrCity, addrState, addrZip, addrCountry,
				"Address2Street1", "Address2Street2", "Address2City", "Address2State", "Address2Zip", "Address2Country");
		}

		/// <summary>
		/// Null and empty strings count as empty; any other non-null value, including a non-string,
		/// counts as filled.
		/// </summary>
		static bool isEmptyField(Object item)
		{
			if ( item == null )
				return true;

			string s = item as string;
			bool isSomethingButNotAString = s == null;
			if ( isSomethingButNotAString )
				return false;
			if ( string.IsNullOrEmpty(s) )
				return true;

			return false;
		}

		private bool SecondaryAddressIsEmpty()
		{
			return string.IsNullOrEmpty(Address2Street1) && string.IsNullOrEmpty(Address2Street2) && string.IsNullOrEmpty(Address2City) && string.IsNullOrEmpty(Address2State) && string.IsNullOrEmpty(Address2Country) && string.IsNullOrEmpty(Address2Zip);
		}

		private bool PrimaryAddressIsEmpty()
		{
			return string.IsNullOrEmpty(AddressStreet1) && string.IsNullOrEmpty(AddressStreet2) && string.IsNullOrEmpty(AddressCity) && string.IsNullOrEmpty(AddressState) && string.IsNullOrEmpty(AddressCountry) && string.IsNullOrEmpty(AddressZip);
		}
		
		/// <summary>
		/// True when the given address equals either the primary or the secondary address exactly,
		/// part by part, with ordinal string comparison.
		/// </summary>
		private bool SameAddress(string street1, string street2, string city, string state, string zip, string country)
		{
			if ( AddressStreet1 == street1 &&
				AddressStreet2 == street2 &&
				AddressCity == city &&
				AddressState == state &&
				AddressZip == zip &&
				AddressCountry == country
				)
			{
				return true;
			}

			if ( Address2Street1 == street1 &&
				Address2Street2 == street2 &&
				Address2City == city &&
				Address2State == state &&
				Address2Zip == zip &&
				Address2Country == country
				)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Walks both lists up to the longer length. A non-empty current value is kept, and a
		/// different non-empty incoming value at that index is noted, labelled with the custom
		/// field enumerator's name or "Custom Field n". An empty current slot takes the incoming
		/// value. For current ["A", ""] and incoming ["B", "C", "D"] the result is ["A", "C", "D"],
		/// with one note for "B". The list is written back only when a slot changed.
		/// </summary>
		private void MergeStringLists(IList<string> customFieldsToMergeIn)
		{
			int curCustomFieldCount = CustomFields.Count;
			int customFieldToMergeInCount = customFieldsToMergeIn.Count;
			MetaAttributeCollection customFieldNumbering = null;
			int largestCount = curCustomFieldCount > customFieldToMergeInCount ? curCustomFieldCount : customFieldToMergeInCount;
			List<string> newCustomFieldList = new List<string>();
			bool didChange = false;
			for ( int i = 0; i < largestCount; i++ )
			{
				string curValue = curCustomFieldCount > i ? CustomFields[i] : "";
				string mergeInValue = customFieldToMergeInCount > i ? customFieldsToMergeIn[i] : "";
				if ( curCustomFieldCount >= i && !isEmptyField(curValue) )
				{
					newCustomFieldList.Add(curValue);
					if ( !isEmptyField(mergeInValue) && curValue != mergeInValue )
					{
						if ( customFieldNumbering == null )
						{
							// The enumerator labels are fetched once, on the first conflict, and
							// reused for later indexes.
							customFieldNumbering = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(StateToken, MetaCategory.Enumerators, EnumeratorType.CustomUserFieldType.ToString()));
						}

						string currentEnumValue = customFieldNumbering == null || customFieldNumbering.Count <= i ? string.Format("Custom Field {0}", i + 1) : customFieldNumbering[i].StringValue;
						AddMergeCommentToNote(mergeInValue, currentEnumValue);
					}
				}
				else
				{
					newCustomFieldList.Add(mergeInValue);
					if ( curCustomFieldCount < i || curValue != mergeInValue )
						didChange = true;
				}
			}

			if ( didChange )
				CustomFields = newCustomFieldList;
		}

		/// <summary>
		/// Walks both checkbox lists up to the longer length, keeping this user's value wherever
		/// the first branch applies. A differing incoming value is not copied but noted, labelled
		/// with the custom boolean enumerator's name or "Custom Checkbox n". The list is written
		/// back only when an incoming value was appended.
		/// </summary>
		private void MergeBooleanLists(IList<bool> customBooleansToMergeIn)
		{
			int curCustomBooleanCount = CustomBooleans.Count;
			int customBooleanToMergeInCount = customBooleansToMergeIn.Count;
			MetaAttributeCollection customBooleanNumbering = null;
			int largestCount = curCustomBooleanCount > customBooleanToMergeInCount ? curCustomBooleanCount : customBooleanToMergeInCount;
			List<bool> newCustomBooleanList = new List<bool>();
			bool didChange = false;
			for ( int i = 0; i < largestCount; i++ )
			{
				bool curValue = curCustomBooleanCount > i ? CustomBooleans[i] : false;
				bool mergeInValue = customBooleanToMergeInCount > i ? customBooleansToMergeIn[i] : false;
				if ( curCustomBooleanCount >= i )
				{
					if ( customBooleanToMergeInCount >= i && curValue != mergeInValue )
					{
						if ( customBooleanNumbering == null )
						{
							customBooleanNumbering = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(StateToken, MetaCategory.Enumerators, EnumeratorType.CustomUserBooleanType.ToString()));
						}

						string currentEnumValue = customBooleanNumbering == null || customBooleanNumbering.Count <= i ? string.Format("Custom Checkbox {0}", i + 1) : customBooleanNumbering[i].StringValue;
						AddMergeCommentToNote(mergeInValue.ToString(), currentEnumValue);
					}
					newCustomBooleanList.Add(curValue);
				}
				else if ( curCustomBooleanCount < i )
				{
					newCustomBooleanList.Add(mergeInValue);
					didChange = true;
				}
			}

			if ( didChange )
				CustomBooleans = newCustomBooleanList;
		}

		/// <summary>
		/// Moves every payment account of the merged user to this user by changing its reference ID
		/// and saving each account on its own, with SuppressMarkAsChild called before each Save.
		/// </summary>
		private void MergePaymentAccounts(User mergeFromUser)
		{
			PaymentAccountCollection accountsFromUser = PaymentAccountCollection.Get( mergeFromUser );
			foreach ( PaymentAccountBase ingoingPaymentAccount in accountsFromUser )
			{
				ingoingPaymentAccount.ReferenceID = ID;
				ingoingPaymentAccount.SuppressMarkAsChild( );
				ingoingPaymentAccount.Save( );
			}
		}

		/// <summary>
		/// Reassigns each line item assigned to the merged user to this user and saves it
		/// separately.
		/// </summary>
		private void MergeLineItems(User mergeFromUser)
		{
			LineItemCollection lineItemsFromUser = LineItemCollection.GetLineItemsUsingUser( mergeFromUser );
			// Percolate
			foreach ( LineItem item in lineItemsFromUser )
			{
				item.AssignedToUser = this;
				item.SuppressMarkAsChild( );
				item.Save( );
			}
		}

		/// <summary>
		/// Loads the merged user's invoices by user ID and makes this user the primary contact of
		/// each, saving each invoice on its own.
		/// </summary>
		private void MergeInvoices(User mergeFromUser)
		{
			InvoiceCollection.Criteria crit = new InvoiceCollection.Criteria(InvoiceCollection.Criteria.FetchBy.FetchByUserId,
				new double[] { mergeFromUser.ID });

			InvoiceCollection invCollection = InvoiceCollection.Get(crit);

			// Percolate
			foreach ( Invoice curInvoice in invCollection )
			{
				curInvoice.PrimaryContact = this;
				curInvoice.SuppressMarkAsChild( );
				curInvoice.Save( );
			}
		}

		/// <summary>
		/// Appends incoming interests that are not already present, keeping the current order, then
		/// assigns the list back so the meta property is updated.
		/// </summary>
		private void MergeInterests(IList<string> interestsToMergeIn)
		{
			IList<string> curInterests = Interests;
			foreach ( String s in interestsToMergeIn )
			{
				if ( !curInterests.Contains(s) )
					curInterests.Add(s);
			}
			Interests = curInterests;
		}

		/// <summary>
		/// Reassigns each incoming activity and adds it to this user's collection; nothing is saved
		/// here, since MergeUser saves Correspondence later.
		/// </summary>
		private void MergeCorrespondence(ActivityCollection correspondenceCollectionToMergeIn)
		{
			if ( correspondenceCollectionToMergeIn == null )
				return;

			foreach ( Activity item in correspondenceCollectionToMergeIn )
			{
				item.ReferenceID = ID;
				Correspondence.Add( item );
			}
		}

		/// <summary>
		/// Adds a copy of each incoming occasion that HasOccasion does not find, copying name, date
		/// and string value. The originals stay with the merged user.
		/// </summary>
		private void MergeOccasions(OccasionCollection occasionCollection)
		{
			if ( Occasions == null || occasionCollection == null )
				return;

			foreach ( Occasion item in occasionCollection )
			{
				bool occasionAlreadyExists = Occasions.HasOccasion( item );
				if ( !occasionAlreadyExists )
				{
					Occasion newOccasion = Occasions.AddNew( StateToken, ID );
					newOccasion.Name = item.Name;
					newOccasion.DateTimeValue = item.DateTimeValue;
					newOccasion.StringValue = item.StringValue;
				}
			}
		}


		/// <summary>
		/// Folds mergeFromUser into this user. Empty fields are filled from the other user, and
		/// conflicts are written as lines to _mergeNotes. Related records are then moved in this
		/// order: correspondence is saved, invoices, line items and payment accounts are
		/// reassigned, the other user is saved with Deleted status, and finally the notes are
		/// appended and this user is saved. The records are saved one at a time, so a failure
		/// partway leaves the earlier saves in place.
		/// </summary>
		public void MergeUser(User mergeFromUser)
		{
			string mergeDescription = String.Format("Merging User {0} (Id {1}) into User {2} (Id {3})", mergeFromUser.FullName, mergeFromUser.ID.ToString(), this.FullName, this.ID.ToString());
			Log.Info(mergeDescription);

			string encryptedPassword;

			_mergeNotes = "\r\nMerging in " + mergeFromUser.FullName + "\r\n";

			// Takes the other company ID only when this one is null. Two equal values, including
			// both null, add no note; a null incoming ID against a set one is noted with an empty
			// value.
			if ( CompanyID == null && mergeFromUser.CompanyID != null )
			{
				CompanyID = mergeFromUser.CompanyID;
			}
			else if ( CompanyID != mergeFromUser.CompanyID )
			{
				AddMergeCommentToNote(mergeFromUser.CompanyID.ToString(), "company ID number");
			}

			MergeFieldOrRecordInNote(mergeFromUser.FirstName, "FirstName", "first name");
			MergeFieldOrRecordInNote(mergeFromUser.LastName, "LastName", "last name");
			// When this login is unusable and the other one is valid, the login is cleared first,
			// because MergeFieldOrRecordInNote only fills empty values. The stored encrypted
			// password is copied as it is, so the merged login keeps its password without a
			// decrypt and encrypt step.
			if ( IsValidLoginName(LoginName) == false && IsValidLoginName(mergeFromUser.LoginName) )
			{
				LoginName = "";
				MergeFieldOrRecordInNote(mergeFromUser.LoginName, "LoginName", "login name");
				encryptedPassword = mergeFromUser.GetMetaProperty<string>(MetaName.Password);
				if ( !string.IsNullOrEmpty(encryptedPassword) )
					SetMetaProperty<string>(MetaName.Password, encryptedPassword);
			}
			else if ( IsValidLoginName(LoginName) && IsValidLoginName(mergeFromUser.LoginName) )
			{
				AddMergeCommentToNote(mergeFromUser.LoginName, "login name");
			}
			MergeFieldOrRecordInNote(mergeFromUser.Prefix, "Prefix", "name prefix");
			MergeFieldOrRecordInNote(mergeFromUser.Phone1, "Phone1", "work phone");
			MergeFieldOrRecordInNote(mergeFromUser.Phone2, "Phone2", "home phone");
			MergeFieldOrRecordInNote(mergeFromUser.Phone3, "Phone3", "cell phone");
			MergeFieldOrRecordInNote(mergeFromUser.Fax, "Fax", "fax number");
			MergeFieldOrRecordInNote(mergeFromUser.CompanyName, "CompanyName", "company");
			MergeFieldOrRecordInNote(mergeFromUser.OtherNames, "OtherNames", "alternate names");
			MergeFieldOrRecordInNote(mergeFromUser.Source, "Source", "source");
			// Each incoming email fills the first empty slot, Email1 before Email2; when both are
			// taken it is recorded in the notes.
			if ( string.IsNullOrEmpty(mergeFromUser.Email1) == false )
			{
				if ( string.IsNullOrEmpty(Email1) )
				{
					Email1 = mergeFromUser.Email1;
				}
				else if ( string.IsNullOrEmpty(Email2) )
				{
					Email2 = mergeFromUser.Email1;
				}
				else
				{
					AddMergeCommentToNote(mergeFromUser.Email1, "primary Email");
				}
			}
			if ( string.IsNullOrEmpty(mergeFromUser.Email2) == false )
			{
				if ( string.IsNullOrEmpty(Email1) )
				{
					Email1 = mergeFromUser.Email2;
				}
				else if ( string.IsNullOrEmpty(Email2) )
				{
					Email2 = mergeFromUser.Email2;
				}
				else
				{
					AddMergeCommentToNote(mergeFromUser.Email2, "secondary Email");
				}
			}
			// The incoming primary address fills an empty primary slot, else an empty secondary
			// slot. When both slots are taken it is noted only if it differs from both stored
			// addresses.
			if ( mergeFromUser.PrimaryAddressIsEmpty() == false )
			{
				if ( PrimaryAddressIsEmpty() )
				{
					CopyToPrimaryAddress(mergeFromUser.AddressStreet1, mergeFromUser.AddressStreet2, mergeFromUser.AddressCity, mergeFromUser.AddressState, mergeFromUser.AddressZip, mergeFromUser.AddressCountry);
				}
				else if ( SecondaryAddressIsEmpty() == true )
				{
					CopyToSecondaryAddress(mergeFromUser.AddressStreet1, mergeFromUser.AddressStreet2, mergeFromUser.AddressCity, mergeFromUser.AddressState, mergeFromUser.AddressZip, mergeFromUser.AddressCountry);
				}
				else if ( SameAddress(mergeFromUser.AddressStreet1, mergeFromUser.AddressStreet2, mergeFromUser.AddressCity, mergeFromUser.AddressState, mergeFromUser.AddressZip, mergeFromUser.AddressCountry) == false )
				{
					AddMergeCommentToNote(mergeFromUser.AddressStreet1 + " " + mergeFromUser.AddressStreet2 + " " + mergeFromUser.AddressCity + " " + mergeFromUser.AddressState + " " + mergeFromUser.AddressZip + " " + mergeFromUser.AddressCountry, "primary address");
				}
			}
			// The incoming secondary address fills whichever slot is still empty after the step
			// above; when both are taken it is always noted, without the SameAddress check.
			if ( mergeFromUser.SecondaryAddressIsEmpty() == false )
			{
				if ( PrimaryAddressIsEmpty() )
				{
					CopyToPrimaryAddress(mergeFromUser.Address2Street1, mergeFromUser.Address2Street2, mergeFromUser.Address2City, mergeFromUser.Address2State, mergeFromUser.Address2Zip, mergeFromUser.Address2Country);
				}
				else if ( SecondaryAddressIsEmpty() == true )
				{
					CopyToSecondaryAddress(mergeFromUser.Address2Street1, mergeFromUser.Address2Street2, mergeFromUser.Address2City, mergeFromUser.Address2State, mergeFromUser.Address2Zip, mergeFromUser.Address2Country);
				}
				else
				{
					AddMergeCommentToNote(mergeFromUser.Address2Street1 + " " + mergeFromUser.Address2Street2 + " " + mergeFromUser.Address2City + " " + mergeFromUser.Address2State + " " + mergeFromUser.Address2Zip + " " + mergeFromUser.Address2Country, "secondary address");
				}
			}
			if ( this.MarketingPermission != mergeFromUser.MarketingPermission )
			{
				AddMergeCommentToNote(mergeFromUser.MarketingPermission.ToString(), "marketing permission");
			}

			MergeInterests(mergeFromUser.Interests);
			MergeStringLists(mergeFromUser.CustomFields);
			MergeBooleanLists(mergeFromUser.CustomBooleans);
			MergeOccasions(mergeFromUser.Occasions);
			MergeCorrespondence(mergeFromUser.Correspondence);

			// The merged user's notes are indented under a heading so they stay apart from the
			// conflict lines.
			if ( string.IsNullOrEmpty(mergeFromUser.Notes) == false )
			{
				_mergeNotes += "   Notes from User " + mergeFromUser.FullName + ":\r\n      " + mergeFromUser.Notes.Replace("\r\n", "\r\n      ") + "\r\n";
			}

			System.Diagnostics.Debug.Write(_mergeNotes);

			// The status change is only in memory until mergeFromUser.Save below, which runs after
			// its related records have been moved.
			mergeFromUser.Status = Pms.Business.Status.Deleted;
			Correspondence.Save();
			MergeInvoices(mergeFromUser);
			MergeLineItems(mergeFromUser);
			MergePaymentAccounts(mergeFromUser);
			mergeFromUser.Save();

			// Goes through the Notes setter, so the 2000-character handling of the notes helpers
			// applies to the merged result.
			Notes += _mergeNotes;
			Save();

			Log.Info( String.Format( "Successfully merged User {0} (Id {1}) into User {2} (Id {3}) - notes {4}", 
				mergeFromUser.FullName, mergeFromUser.ID.ToString(), this.FullName, this.ID.ToString(), this._mergeNotes ));
		}
		#endregion // Merging Users Related Functions

		/// <summary>
		/// Checks whether a login name is valid or not
		/// </summary>
		/// <param name="loginName">The login name to check</param>
		/// <returns>Returns true if login name is valid, otherwise returns false</returns>
		public static bool IsValidLoginName(string loginName)
		{
			// Null or empty names are rejected.
			if (System.String.IsNullOrEmpty(loginName))
			{
				return false;
			}
			// return false if username is purely numeric
			Regex rgNumeric = new Regex("^-?\\d+\\.?\\d*$");

			if (rgNumeric.IsMatch(loginName))
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Copies all attributes from this User to the passed-in User
		/// </summary>
		/// <param name="to">The user to copy attributes to</param>
		public void CopyAttributesTo( User to )
		{
			to.Address2City = Address2City;
			to.Address2Country = Address2Country;
			to.Address2State = Address2State;
			to.Address2Street1 = Address2Street1;
			to.Address2Street2 = Address2Street2;
			to.Address2Zip = Address2Zip;
			to.AddressCity = AddressCity;
			to.AddressCountry = AddressCountry;
			to.AddressState = AddressState;
			to.AddressStreet1 = AddressStreet1;
			to.AddressStreet2 = AddressStreet2;
			to.AddressZip = AddressZip;
			to.CompanyName = CompanyName;
			to.Email1 = Email1;
			to.Email2 = Email2;
			to.Fax = Fax;
			to.FirstName = FirstName;
			to.LastName = LastName;
			to.LoginName = LoginName;
			to.MarketingPermission = MarketingPermission;
			to.Notes = Notes;
			to.OtherNames = OtherNames;
			to.Password = Password;
			to.Phone1 = Phone1;
			to.Phone2 = Phone2;
			to.Phone3 = Phone3;
			to.Prefix = Prefix;
			to.Source = Source;
			to.Status = Status;
			to.Type = Type;
		}

		#region Temporal Data

		/// <summary>
		/// Writes the backing fields directly from a data row instead of through the property
		/// setters. Status and Type must hold enum member names, or Enum.Parse throws. Nullable
		/// columns become null; LastName and MarketingPermission are read without a null check.
		/// Meta XML is applied only when present, and the validation rules are run at the end so
		/// the loaded object reports its broken rules.
		/// </summary>
		private static void SetFields(User user, UsersRow row)
		{
			user._id = row.ID;
			user._status = (Status)Enum.Parse(typeof(Status), row.Status);
			user._type = (UserType)Enum.Parse(typeof(UserType), row.Type);
			if (row.IsCompanyIdNull())
				user._companyID = null;
			else
				user._companyID = row.CompanyId;
			user._loginName = row.IsLoginNameNull() ? null : row.LoginName;
			user._email1 = row.IsEmail1Null() ? null : row.Email1;
			user._email2 = row.IsEmail2Null() ? null : row.Email2;
			user._prefix = row.IsPrefixNull() ? null : row.Prefix;
			user._firstName = row.IsFirstNameNull() ? null : row.FirstName;
			user._lastName = row.LastName;
			user._addrStreet1 = row.IsAddrStreet1Null() ? null : row.AddrStreet1;
			user._addrStreet2 = row.IsAddrStreet2Null() ? null : row.AddrStreet2;
			user._addrCity = row.IsAddrCityNull() ? null : row.AddrCity;
			user._addrState = row.IsAddrStateNull() ? null : row.AddrState;
			user._addrZip = row.IsAddrZipNull() ? null : row.AddrZip;
			user._addrCountry = row.IsAddrCountryNull() ? null : row.AddrCountry;
			user._phone1 = row.IsPhone1Null() ? null : row.Phone1;
			user._phone2 = row.IsPhone2Null() ? null : row.Phone2;
			user._phone3 = row.IsPhone3Null() ? null : row.Phone3;
			user._fax = row.IsFaxNull() ? null : row.Fax;
			user._addr2Street1 = row.IsAddr2Street1Null() ? null : row.Addr2Street1;
			user._addr2Street2 = row.IsAddr2Street2Null() ? null : row.Addr2Street2;
			user._addr2City = row.IsAddr2CityNull() ? null : row.Addr2City;
			user._addr2State = row.IsAddr2StateNull() ? null : row.Addr2State;
			user._addr2Zip = row.IsAddr2ZipNull() ? null : row.Addr2Zip;
			user._addr2Country = row.IsAddr2CountryNull() ? null : row.Addr2Country;
			user._notes = row.IsNotesNull() ? null : row.Notes;
			user._marketingPermission = row.MarketingPermission;
			user._companyName = row.IsCompanyNameNull() ? null : row.CompanyName;
			user._otherNames = row.IsOtherNamesNull() ? null : row.OtherNames;
			user._source = row.IsSourceNull() ? null : row.Source;
			if (!row.IsMetaXmlNull())
				user.SetMetaXml(row.MetaXml);
			user.BrokenRules.CheckRules();
		}


		#endregion // Temporal Data

		#region Contact and Callback

		/// <summary>
		/// Scans the loaded correspondence for the latest event date among the correspondence event
		/// types. The MinValue starting point means "nothing found" and is turned into null.
		/// Reading Correspondence here loads it if needed.
		/// </summary>
		public DateTime? GetLastContactDate()
		{
			// Should probably be a custom SQL query...this 'small' volume of activity
			// is pretty unlikely though.
			DateTime? contactDate = new DateTime?(DateTime.MinValue);
			if ( Correspondence != null )
			{
				foreach ( Activity item in Correspondence )
				{
					if ( item.EventDate > contactDate && CollectionHelper.In(item.Event, Activity.CorrespondenceEvents) )
					{
						contactDate = item.EventDate;
					}
				}
			}
			return (contactDate == null || contactDate == DateTime.MinValue) ? null : contactDate;
		}

		/// <summary>
		/// Same scan as GetLastContactDate, limited to callback events; null when there is none.
		/// </summary>
		public DateTime? GetCallbackDate()
		{
			// Should probably be a custom SQL query...this 'small' volume of activity
			// is pretty unlikely though.
			DateTime? callbackDate = new DateTime?(DateTime.MinValue);
			if ( Correspondence != null )
			{
				foreach ( Activity item in Correspondence )
				{
					if ( item.EventDate > callbackDate && item.Event == Activity.ActivityEvent.CallBack )
					{
						callbackDate = item.EventDate;
					}
				}
			}
			return (callbackDate == null || callbackDate == DateTime.MinValue) ? null : callbackDate;
		}
		#endregion // Contact and Callback

		#region Stay Dates
		public DateTime? GetLastStayDate()
		{
			// The comparison text is put into the HAVING clause, so this returns the latest
			// check-in date over the user's active invoices only when that date lies before the
			// database server's current time.
			return (DateTime?) ClientDataPortal.Invoke( this, "DataPortal_GetStayDate", new object[] { "< getdate()" } );
		}

		public DateTime? GetNextStayDate()
		{
			// Uses the same query with the opposite comparison: the latest check-in date is
			// returned only when it is later than the server's current time, otherwise null.
			return (DateTime?) ClientDataPortal.Invoke(this, "DataPortal_GetStayDate", new object[] { "> getdate()" });
		}

		/// <summary>
		/// Invoked by name through the data portal. Deleted and cancelled invoices are left out,
		/// and the aggregate with HAVING gives at most one row; when the HAVING condition fails
		/// there is no row and null is returned.
		/// </summary>
		private DateTime? DataPortal_GetStayDate(string where)
		{
			DateTime? retVal = null;
			string query = string.Format(@"SELECT MAX(CheckInDate) AS StayDate FROM Invoices WHERE PrimaryContactID = @GuestID 
				AND Status <> @Deleted AND Status <> @Cancelled HAVING MAX(CheckInDate) {0}", where);

			IDataReader reader = Db.ExecuteReader(query,
				DbParam.DoubleIn("@GuestID", _id),
				DbParam.StringIn("@Deleted", Invoice.InvoiceStatus.Deleted),
				DbParam.StringIn("@Cancelled", Invoice.InvoiceStatus.Cancelled) );
			try
			{
				while ( reader.Read() )
				{
					NullableDataReader nullableReader = new NullableDataReader( reader );
					retVal = nullableReader.GetDateTime( );
				}
			}
			finally
			{
				if ( reader != null )
					reader.Dispose( );
			}
			return retVal;
		}
		#endregion // Stay Dates

		#region Permissions Helpers

		/// <summary>
		/// The permission helpers all go through the lazily built matrix; string and enum overloads
		/// have the same meaning.
		/// </summary>
		public PmsPermissionState GetPermissionState(Enum thing, Enum action)
		{
			return this.Permissions.GetPermissionState(thing, action);
		}
			
		public PmsPermissionState GetPermissionState(string thing, string action)
		{
			return this.Permissions.GetPermissionState(thing, action);
		}

		public bool HasPermission(Enum thing, Enum action)
		{
			// A permission that was never set counts as granted here.
			return this.HasPermission(thing, action, true);
		}

		public bool HasPermission(string thing, string action)
		{
			return this.HasPermission(thing, action, true);
		}

		public bool HasPermission(Enum thing, Enum action, bool defaultIfUndefined)
		{
			return this.Permissions.HasPermission(thing, action, defaultIfUndefined);
		}

		public bool HasPermission(string thing, string action, bool defaultIfUndefined)
		{
			return this.Permissions.HasPermission(thing, action, defaultIfUndefined);
		}

		public bool HasPermissionInList(Enum thing, bool defaultIfNoneFound, params Enum[] actionList)
		{
			return this.Permissions.HasPermissionInList(thing, defaultIfNoneFound, actionList);
		}

		public bool HasPermissionInList(string thing, bool defaultIfNoneFound, params string[] actionList)
		{
			return this.Permissions.HasPermissionInList(thing, defaultIfNoneFound, actionList);
		}

		public bool HasPermissionInList(Enum thing, params Enum[] actionList)
		{
			// When none of the listed actions is defined, the result defaults to true.
			return this.Permissions.HasPermissionInList(thing, true, actionList);
		}

		public bool HasPermissionInList(string thing, params string[] actionList)
		{
			return this.Permissions.HasPermissionInList(thing, true, actionList);
		}

		public bool CanViewReport(ReportClass report)
		{
			return this.HasPermission(report, ReportAction.View);
		}

		public bool CanAccessExport(ExportClass export)
		{
			return this.HasPermission(FeatureClass.ExportData, export);
		}

		public bool CanUpdatePmsConfiguration
		{
			get
			{
				return this.HasPermission(FeatureClass.Configuration, ObjectAction.Update);
			}
		}

		public bool DeletePermission
		{
			get
			{
				return this.HasPermission(FeatureClass.CustomerAndInvoiceData, ObjectAction.Delete);
			}
		}
		public bool CancelPermission
		{
			get
			{
				return this.HasPermission(FeatureClass.CustomerAndInvoiceData, ObjectAction.Cancel);
			}
		}

		public bool CanViewPmsConfiguration
		{
			get
			{
				return this.HasPermission(FeatureClass.Configuration, ObjectAction.Read); 
			}
		}

		public bool CanViewPmsData
		{
			get
			{
				return this.HasPermission(FeatureClass.CustomerAndInvoiceData, ObjectAction.Read);
			}
		}

		public bool CanUpdatePmsData
		{
			get
			{
				return this.HasPermission(FeatureClass.CustomerAndInvoiceData, ObjectAction.Update);
			}
		}

		public bool CanViewCreditCardNumbers
		{
			get
			{
				return this.HasPermission(FeatureClass.ViewCreditCardNumbers, ObjectAction.Read);
			}
		}

		public bool CanRefundWithoutReferencingTransaction
		{
			get
			{
				return this.HasPermission( FeatureClass.CcRefundsWithoutReference, ObjectAction.Execute );
			}
		}
		public void SetReportViewAccess(ReportClass report, bool granted)
		{
			if (granted)
			{
				this.GrantPermission(report, ReportAction.View);
			}
			else
			{
				this.DenyPermission(report, ReportAction.View);
			}
		}

		public void SetDataExportAccess(ExportClass export, bool granted)
		{
			if (granted)
			{
				this.GrantPermission(FeatureClass.ExportData, export);
			}
			else
			{
				this.DenyPermission(FeatureClass.ExportData, export);
			}
		}

		/// <summary>
		/// Calls SavePermissions twice, once per grant; the second write holds both changes.
		/// </summary>
		public void SetReadModify(FeatureClass feature)
		{
			GrantPermission(feature, ObjectAction.Update);
			GrantPermission(feature, ObjectAction.Read);
		}

		/// <summary>
		/// Read is granted and Update denied, each saved in turn.
		/// </summary>
		public void SetReadOnly(FeatureClass feature)
		{
			GrantPermission(feature, ObjectAction.Read);
			DenyPermission(feature, ObjectAction.Update);
		}

		public void SetNoAccess(FeatureClass feature)
		{
			DenyPermission(feature, ObjectAction.Read);
			DenyPermission(feature, ObjectAction.Update);
		}
		
		public void GrantPermission(Enum thing, Enum action)
		{
			this.Permissions.GrantPermission(thing, action);
			SavePermissions();
		}

		public void GrantPermission(string thing, string action)
		{
			this.Permissions.GrantPermission(thing, action);
			SavePermissions( );
		}

		public void DenyPermission(Enum thing, Enum action)
		{
			this.Permissions.DenyPermission(thing, action);
			SavePermissions();
		}

		public void DenyPermission(string thing, string action)
		{
			this.Permissions.DenyPermission(thing, action);
			SavePermissions();
		}

		public void SetPermission(Enum thing, Enum action, bool granted)
		{
			this.Permissions.SetPermission(thing, action, granted);
			SavePermissions();
		}
		
		public void SetPermission(string thing, string action, bool granted)
		{
			this.Permissions.SetPermission(thing, action, granted);
			SavePermissions();
		}
		public void ClearPermission( Enum thing, Enum action )
		{
			this.Permissions.ClearPermission(thing, action);
			SavePermissions();
		}

		public void ClearPermission(string thing, string action )
		{
			this.Permissions.ClearPermission(thing, action);
			SavePermissions();
		}

		public void ClearPermissionList(Enum thing, params Enum[] actionList )
		{
			this.Permissions.ClearPermissionList(thing, actionList);
			SavePermissions();
		}

		public void ClearPermissionList(string thing, params string[] actionList)
		{
			this.Permissions.ClearPermissionList(thing, actionList);
			SavePermissions();
		}

		/// <summary>
		/// Serializes the whole cached matrix into the PermissionMatrix meta property, replacing
		/// what was there.
		/// </summary>
		private void SavePermissions()
		{
			this.SetMetaProperty<XmlDocument>(MetaName.PermissionMatrix, this.Permissions.ToXmlDoc());
		}

		#endregion // Permissions Helpers

		#region UsersSalesInfo
		/// <summary>
		/// Invoice count and total of line item amount plus tax for one user, as computed by
		/// FetchSalesData.
		/// </summary>
		[Serializable]
		public struct UserSalesInfo
		{
			public int TotalSales { get; set; }
			public decimal TotalSpent { get; set; }
		}

		/// <summary>
		/// Null until first read; refreshUserSales resets it so the next read queries again.
		/// </summary>
		private UserSalesInfo? _userSalesInfo = null;

		public UserSalesInfo UsersSalesInfo
		{
			get
			{
				// With no rows from the query the cached value stays all zeros; the query groups
				// by one contact, so at most one row overwrites it.
				if ( !_userSalesInfo.HasValue)
				{
					_userSalesInfo = new UserSalesInfo();
					DataTable salesData = (DataTable)ClientDataPortal.Invoke(this, "FetchSalesData", null);

					foreach ( DataRow row in salesData.Rows )
					{						
						_userSalesInfo= new UserSalesInfo() {
							TotalSales = int.Parse(row[0].ToString()),
							TotalSpent = decimal.Parse(row[1].ToString())};
					}
				}

				return _userSalesInfo.Value;
			}
		}

		public void refreshUserSales()
		{
			_userSalesInfo = null;
		}

		/// <summary>
		/// Invoked by name through the data portal. Counts distinct invoices of this user that have
		/// active line items and are not Deleted or Cancelled, and sums amount plus tax over those
		/// active line items.
		/// </summary>
		private DataTable FetchSalesData()
		{
			string query = @"select count(distinct INV.ID) as SoldProducts, SUM (LI.Amount+LI.Tax)TotalSpent 
	            from Invoices as INV Join LineItems LI on INV.ID = LI.InvoiceID and LI.Status = @Active 
	            where INV.PrimaryContactID = @UserID and INV.Status not in ('Deleted','Cancelled') group by INV.PrimaryContactID";

			DataTable dt = new DataTable();

			Db.Select(dt, query,
							DbParam.DoubleIn("@UserID", this.ID),
							DbParam.StringIn("@Active", LineItem.LineItemStatus.Active)
						);

			return dt;
		}


		#endregion
	}
}
