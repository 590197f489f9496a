/*
 * Loads, validates and saves one company row from the Companies table, with extra settings kept as
 * meta properties serialized into the MetaXml column. The static getters wrap a criteria object
 * and send it through ClientDataPortal. DataPortal_Fetch turns each criteria type into a SELECT
 * and copies the first row into fields with SetFields, which Get(row) also uses for rows a caller
 * has already loaded. Setters go through SetProperty, so the rule attributes apply. Update writes
 * an INSERT for a new object and an UPDATE otherwise, both built from CreateParameters. The credit
 * card key setter re-encrypts the non-Hapi card accounts, then saves, and puts saved accounts back
 * on the old key if any step fails.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using Norvedex.Pms.Business.Resources;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Represents a business such as a company or individual.
	/// </summary>
	[Serializable]
	public class Company : PmsBusinessBase<Company>
	{
		/// <summary>
		/// Plain in-memory flag: SetFields does not read it and CreateParameters does not write it,
		/// so its value is never stored with the company row.
		/// </summary>
		bool _isCustomer;
		public bool IsCustomer
		{
			get { return _isCustomer; }
			set { _isCustomer = value; }
		}

		#region Definitions
		/// <summary>
		/// Stored as its member name in the Type column through ToString and read back with
		/// Enum.Parse, so renaming a member makes rows that are already saved fail to load.
		/// </summary>
		public enum CompanyType
		{
			Property,
			Other
		}
		#endregion

		#region Fields
		private Status _status;
		/// <summary>
		/// New objects start as Other; SetFields overwrites this from the Type column.
		/// </summary>
		private CompanyType _type = CompanyType.Other;
		/// <summary>
		/// SetFields keeps null when the row's ParentCompanyID is null, rather than turning it into
		/// zero.
		/// </summary>
		private double? _parentCompanyID = null;
		private string _name = String.Empty;
		/// <summary>
		/// The address, phone, URL, email and notes fields hold null, not an empty string, when
		/// their column is null, as SetFields maps them.
		/// </summary>
		private string _addrStreet1;
		private string _addrStreet2;
		private string _addrCity;
		private string _addrState;
		private string _addrZip;
		private string _addrCountry;
		private string _phone1;
		private string _phone2;
		private string _fax;
		private string _url;
		private string _email;
		private string _notes;
		#endregion
		#region Contruction

		//---- New
		public static Company New(StateToken state)
		{
			// Creation goes through the data portal with the caller's state token. The object
			// stays new until its first Update calls MarkOld, so that first save is an INSERT.
			return (Company)Norvedex.Common.ClientDataPortal.Create(new CreateCriteriaBase(state));
		}

		//---- Piped
		internal static Company Get(Model.CompaniesRow row)
		{
			// Builds the object from a row the caller already selected, so no query runs. MarkOld
			// makes a later Update issue an UPDATE, and MarkAsChild marks the object as owned by a
			// parent.
			Company company = new Company();
			SetFields(company, row);
			company.MarkOld();
			company.MarkAsChild();
			return company;
		}

		//---- Local
		public static Company Get(Double id)
		{
			Company company = (Company)Norvedex.Common.ClientDataPortal.Fetch(new Criteria(id));
			// A fetch that finds no row leaves the object new, because DataPortal_Fetch calls
			// MarkOld only when it copies a row; that case becomes a null return here.
			if( company.IsNew ) company = null;
			return company;
		}

		/// <summary>
		/// Re-reads this company by ID so that ccEncryptionKey comes from the database rather than
		/// from this object's meta values. Because of this, the CreditCardEncryptionKey getter does
		/// not see an unsaved change to ccEncryptionKey.
		/// </summary>
		private string GetRefreshedCCEncryptionKey()
		{
			Company company = (Company)Norvedex.Common.ClientDataPortal.Fetch(new Criteria(this.ID));
			return company.GetMetaProperty<String>("ccEncryptionKey");
		}

		public static Company GetPortal(Int32 paid)
		{
			// Unlike Get(id), this returns the fetched object even when no row matched, so callers
			// must check IsNew themselves.
			return (Company)Norvedex.Common.ClientDataPortal.Fetch(new PortalCriteria(paid));
		}

		public static Company GetEvdaRia(Int32 evdariaID)
		{
			// As with GetPortal, a miss returns a new, empty object rather than null.
			return (Company)Norvedex.Common.ClientDataPortal.Fetch(new EvdaRiaIdCriteria(evdariaID));
		}

		public static Company Get(StateToken token)
		{
			// Which Criteria constructor applies depends on the type of PortalAccountId. An int
			// selects the PAID filter; a double selects the ID filter.
			Company company = (Company)Norvedex.Common.ClientDataPortal.Fetch(new Criteria(token.PortalAccountId));
			if (company.IsNew) company = null;
			return company;
		}

		[Obsolete]
		public static Company Get()
		{
			// An empty Criteria makes every helper.Add condition in DataPortal_Fetch false, so no
			// filter is added and the first row returned is used.
			Company company = (Company)Norvedex.Common.ClientDataPortal.Fetch(new Criteria());
			if (company.IsNew) company = null;
			return company;
		}

        public static Company GetByEmail(string email)
        {
            // ActiveOnly with no ClientId adds PAID <> 0, so only rows with a non-zero PAID match.
            // If several companies share the email, the first row returned wins.
            Company company = (Company)Norvedex.Common.ClientDataPortal.Fetch(new Criteria() { Email = email, ActiveOnly = true });
            if (company.IsNew)
            {
                company = null;
            }
            return company;
        }

        public static Company GetByPhone(string phone)
        {
            // The phone is matched exactly against either Phone1 or Phone2, with the same PAID <>
            // 0 restriction.
            Company company = (Company)Norvedex.Common.ClientDataPortal.Fetch(new Criteria() { Phone = phone, ActiveOnly = true });
            if (company.IsNew)
            {
                company = null;
            }
            return company;
        }

        public static Company GetByWebsite(string website)
        {
            // The website is matched exactly against the Url column, again limited to rows with a
            // non-zero PAID.
            Company company = (Company)Norvedex.Common.ClientDataPortal.Fetch(new Criteria() { Website = website, ActiveOnly = true });
            if (company.IsNew)
            {
                company = null;
            }
            return company;
        }

		/// <summary>
		/// Each member that is set adds one filter in DataPortal_Fetch. ID and ClientId count when
		/// they have a value; Email, Phone and Website count when they are non-empty.
		/// </summary>
		[Serializable]
		class Criteria
		{
			public double? ID;
			public int? ClientId;
			public string Email, Website, Phone;
            public bool ActiveOnly;
			public bool isEncryptionKeyRefresh = false;
			public Criteria(double id)
			{
				this.ID = id;
			}
			
			/// <summary>
			/// An int argument binds to the int overload and a null or int? argument binds to this
			/// one; both set only ClientId.
			/// </summary>
			public Criteria(int? clientId)
			{
				this.ClientId = clientId;
			}

			public Criteria(int clientId)
			{
				this.ClientId = clientId;
			}

			public Criteria()
			{
			}
		}

		/// <summary>
		/// Selects the company through the PortalAccountID meta attribute rather than through a
		/// column of Companies.
		/// </summary>
		[Serializable]
		class PortalCriteria
		{
			public int PAID;
			
			public PortalCriteria(int PAID)
			{
				this.PAID = PAID;
			}
		}

		/// <summary>
		/// Selects the company through the EvdaRiaPropertyID meta attribute.
		/// </summary>
		[Serializable]
		protected class EvdaRiaIdCriteria
		{
			public int? EvdaRiaId;

			public EvdaRiaIdCriteria(int evdariaID)
			{
				EvdaRiaId = evdariaID;
			}
		}

		/// <summary>
		/// Private constructor to permit only static creation.
		/// </summary>
		protected Company()
		{
		}

		//---- Entity
		protected override void DataPortal_Fetch(object criteria)
		{
			// Only one of these casts can succeed for the criteria types shown. Any other object
			// leaves the table empty, and the company stays new.
			Criteria crit = criteria as Criteria;
			PortalCriteria pCrit = criteria as PortalCriteria;
			EvdaRiaIdCriteria evdariaCrit = criteria as EvdaRiaIdCriteria;
			using( Model.CompaniesDataTable dt = new Model.CompaniesDataTable() )
			{
				if( crit != null )
				{
                    DbParamHelper helper = new DbParamHelper();
                    helper.Add(crit.ID.HasValue, "ID = @ID", DbParam.DoubleIn("@ID", crit.ID));
                    helper.Add(crit.ClientId.HasValue, "PAID = @PAID", DbParam.IntegerIn("@PAID", crit.ClientId));
                    // Added only when no ClientId is given, since the PAID = @PAID filter covers
                    // that case. The clause takes no parameter, hence the null DbParam.
                    helper.Add(!crit.ClientId.HasValue && crit.ActiveOnly, "PAID <> 0", (DbParam)null);
                    helper.Add(!string.IsNullOrEmpty(crit.Email), "Email = @Email", DbParam.StringIn("@Email", crit.Email));
                    // The one @Phone parameter is used twice so that a match in either phone
                    // column counts.
                    helper.Add(!string.IsNullOrEmpty(crit.Phone), "(Phone1 = @Phone OR Phone2 = @Phone)", DbParam.StringIn("@Phone", crit.Phone));
                    helper.Add(!string.IsNullOrEmpty(crit.Website), "Url = @Website", DbParam.StringIn("@Website", crit.Website));

                    Db.Select(dt, @"SELECT ID, Status, Type, ParentCompanyID, Name, AddrStreet1, AddrStreet2, AddrCity, AddrState, 
					    AddrZip, AddrCountry, Phone1, Phone2, Fax, Url, Email, Notes, MetaXml FROM Companies" + helper.FiltersWithWHERE, helper.DbParams);
				}
				else if( pCrit != null )
				{
					// The subquery is compared with '=', so it must return at most one recordid.
					// The paid = 0 condition limits it to attribute rows with PAID 0.
					Db.Select(dt, @"select ID, Status, Type, ParentCompanyID, Name, AddrStreet1, AddrStreet2, AddrCity, AddrState, 
						AddrZip, AddrCountry, Phone1, Phone2, Fax, Url, Email, Notes, MetaXml
						from companies where id = (select recordid from metaattributes where name = 'PortalAccountID' and paid = 0 and numbervalue = @paid)",
						new DbParam[]{DbParam.IntegerIn("@paid", pCrit.PAID)});
				}
				else if(evdariaCrit != null)
				{
					// Unlike the portal branch, this subquery has no paid condition on the
					// attribute row.
					Db.Select(dt, @"select ID, Status, Type, ParentCompanyID, Name, AddrStreet1, AddrStreet2, AddrCity, AddrState, 
						AddrZip, AddrCountry, Phone1, Phone2, Fax, Url, Email, Notes, MetaXml
						from companies where id = (select recordid from metaattributes where name = 'EvdaRiaPropertyID' and numbervalue = @evdariaID)",
						new DbParam[]{DbParam.IntegerIn("@evdariaID", evdariaCrit.EvdaRiaId)});
				}

				// Only the first row is used. With no rows the object stays new, and the Get
				// overloads turn that into null.
				if( dt.Rows.Count > 0 )
				{
					SetFields(this, dt[0]);
					MarkOld();
				}
			}
		}

		/// <summary>
		/// Shorthand that builds parameters from the current fields and passes no entity history
		/// date.
		/// </summary>
		internal void Update(Boolean saveEntityHistory, Boolean ignoreCascade, IDbTransaction trans)
        {
            Update(saveEntityHistory, ignoreCascade, null, trans, null);
        }

        internal override void Update(Boolean saveEntityHistory, Boolean ignoreCascade, DbParam[] parameters, IDbTransaction trans, DateTime? entityHistoryDate)
        {
            // A clean object writes nothing, including nothing through the base update.
            if (!this.IsDirty) return;
            // Callers may pass parameters they built earlier; otherwise they are built from the
            // current fields.
            parameters = parameters ?? CreateParameters();

            // The base update runs first, in the same transaction, before the Companies row is
            // written.
            base.Update(saveEntityHistory, ignoreCascade, parameters, trans, entityHistoryDate);

            // Update the database.
            if (IsNew)
                Db.Run(trans, @"INSERT INTO COMPANIES
                    (ID, Status, Type, ParentCompanyID, Name, AddrStreet1,
                    AddrStreet2, AddrCity, AddrState, AddrZip, AddrCountry,
                    Phone1, Phone2, Fax, Url, Email, Notes, MetaXml)
                    VALUES
                    (@ID, @Status, @Type, @ParentCompanyID, @Name, @AddrStreet1,
                    @AddrStreet2, @AddrCity, @AddrState, @AddrZip, @AddrCountry,
                    @Phone1, @Phone2, @Fax, @Url, @Email, @Notes, @MetaXml)", parameters);
            else
                Db.Run(trans, @"UPDATE Companies SET
                    Status = @Status, Type = @Type, ParentCompanyID = @ParentCompanyID,
                    Name = @Name, AddrStreet1 = @AddrStreet1, AddrStreet2 = @AddrStreet2,
                    AddrCity = @AddrCity, AddrState = @AddrState, AddrZip = @AddrZip,
                    AddrCountry = @AddrCountry, Phone1 = @Phone1, Phone2 = @Phone2,
                    Fax = @Fax, Url = @Url, Email = @Email, Notes = @Notes, MetaXml = @MetaXml 
                    WHERE ID = @ID", parameters);

            // Marking the object old after the write makes a second Update issue an UPDATE instead
            // of a second INSERT.
            MarkOld();
        }
        /// <summary>
        /// Status and Type are stored as enum names to match Enum.Parse in SetFields. MetaXml
        /// carries every meta property, so meta setters such as ActivationKey reach the database
        /// only through this parameter.
        /// </summary>
        protected override DbParam[] CreateParameters()
		{
			return new DbParam[]{
				DbParam.DoubleIn("@ID", _id),
				DbParam.StringIn("@Status", this._status.ToString()),
				DbParam.StringIn("@Type", this._type.ToString()),
				DbParam.DoubleIn("@ParentCompanyID", this._parentCompanyID),
				DbParam.StringIn("@Name", this._name),
				DbParam.StringIn("@AddrStreet1", this._addrStreet1),
				DbParam.StringIn("@AddrStreet2", this._addrStreet2),
				DbParam.StringIn("@AddrCity", this._addrCity),
				DbParam.StringIn("@AddrState", this._addrState),
				DbParam.StringIn("@AddrZip", this._addrZip),
				DbParam.StringIn("@AddrCountry", this._addrCountry),
				DbParam.StringIn("@Phone1", this._phone1),
				DbParam.StringIn("@Phone2", this._phone2),
				DbParam.StringIn("@Fax", this._fax),
				DbParam.StringIn("@Url", this._url),
				DbParam.StringIn("@Email", this._email),
				DbParam.StringIn("@Notes", this._notes),
				DbParam.StringIn("@MetaXml", GetMetaXml())};
		}

        /// <summary>
        /// Assigns the fields directly instead of going through the property setters, so no setter
        /// logic runs. Callers call MarkOld afterwards.
        /// </summary>
        private static void SetFields(Company company, Model.CompaniesRow row)
		{
			company._id = row.ID;
            // Enum.Parse throws when the stored text is not a member name, so an unknown Status or
            // Type value fails the whole load.
            company._status = (Status)Enum.Parse(typeof(Status), row.Status);
            company._type = (CompanyType)Enum.Parse(typeof(CompanyType), row.Type);
            if (row.IsParentCompanyIDNull())
                company._parentCompanyID = null;
            else
                company._parentCompanyID = row.ParentCompanyID;
            // Name is read without a null check, unlike the optional columns below.
            company._name = row.Name;
            company._addrStreet1 = row.IsAddrStreet1Null() ? null : row.AddrStreet1;
            company._addrStreet2 = row.IsAddrStreet2Null() ? null : row.AddrStreet2;
            company._addrCity = row.IsAddrCityNull() ? null : row.AddrCity;
            company._addrState = row.IsAddrStateNull() ? null : row.AddrState;
            company._addrZip = row.IsAddrZipNull() ? null : row.AddrZip;
            company._addrCountry = row.IsAddrCountryNull() ? null : row.AddrCountry;
            company._phone1 = row.IsPhone1Null() ? null : row.Phone1;
            company._phone2 = row.IsPhone2Null() ? null : row.Phone2;
			company._fax = row.IsFaxNull() ? null : row.Fax;
			company._url = row.IsUrlNull() ? null : row.Url;
			company._email = row.IsEmailNull() ? null : row.Email;
            company._notes = row.IsNotesNull() ? null : row.Notes;
            // A null MetaXml leaves the meta values untouched, which for a fresh object means
            // there are none.
            if(!row.IsMetaXmlNull())company.SetMetaXml(row.MetaXml);
            // Rules are checked once, after every field is set, so the broken-rule state reflects
            // the loaded data.
            company.BrokenRules.CheckRules();
		}
		#endregion

		#region Rules
        /// <summary>
        /// Name is required and may be at most 100 characters; the message keys resolve from the
        /// Messages resources.
        /// </summary>
        [RequiredRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "CompanyNameRequired")]
        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public String Name
		{
			get { return _name; }
			set { SetProperty<String>( "Name", ref _name, value ); }
		}
		#endregion

		#region Properties
        /// <summary>
        /// Indicates whether the minimum amount of contact information exists
        /// in order to be enabled NORVEDEX services that make use of direct contact
        /// from our servers. This includes NORVEDEX Alert.
        /// </summary>
        public Boolean IsContactInformationComplete
        {
            get {
                return
                    !Str.IsEmpty(this.AddressCity)
                    && !Str.IsEmpty(this.AddressCountry)
                    && !Str.IsEmpty(this.AddressStreet1)
                    && !Str.IsEmpty(this.AddressZip)
                    && !Str.IsEmpty(this.Name)
                    && !Str.IsEmpty(this.Phone1)
                    && !Str.IsEmpty(this.Email);
            }
        }

		public Status Status
		{
			get { return _status; }
			set { SetProperty<Status>( "Status", ref _status, value ); }
		}

		/// <summary>
		/// Loaded lazily, with -1 meaning not loaded. A missing attribute is cached as 0, so it is
		/// not queried again.
		/// </summary>
		public int EvdaRiaID
		{
			get
			{
				if (this._evdariaID == -1) LoadEvdaRiaID();
				return this._evdariaID;
			}
		}

		public CompanyType Type
		{
			get { return _type; }
			set { SetProperty<CompanyType>( "Type", ref _type, value ); }
		}

		public double? ParentCompanyID
		{
			get { return _parentCompanyID; }
			set { SetProperty<double?>( "ParentCompanyID", ref _parentCompanyID, value ); }
		}

        /// <summary>
        /// Street lines, city, state, zip and country each allow up to 100 characters.
        /// </summary>
        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public String AddressStreet1
		{
			get { return _addrStreet1; }
			set { SetProperty<String>( "AddressStreet1", ref _addrStreet1, value ); }
		}

        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public String AddressStreet2
		{
			get { return _addrStreet2; }
			set { SetProperty<String>( "AddressStreet2", ref _addrStreet2, value ); }
		}

        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public String AddressCity
		{
			get { return _addrCity; }
			set { SetProperty<String>( "AddressCity", ref _addrCity, value ); }
		}

        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public String AddressState
		{
			get { return _addrState; }
			set { SetProperty<String>( "AddressState", ref _addrState, value ); }
		}

        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public String AddressZip
		{
			get { return _addrZip; }
			set { SetProperty<String>( "AddressZip", ref _addrZip, value ); }
		}

        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public String AddressCountry
		{
			get { return _addrCountry; }
			set { SetProperty<String>( "AddressCountry", ref _addrCountry, value ); }
		}

		public String Address
		{
			get
			{ 
				// Joins street 1, street 2, city, state and zip with spaces through
				// SmartConcatenate; the country is not included.
				return Str.SmartConcatenate(" ",
					_addrStreet1, _addrStreet2, _addrCity, _addrState, _addrZip);
			}
		}

		public String AddressReadable
		{
			get
			{
				// Example: "1 Main St", an empty street 2, "Springfield", "IL" and "62701" give "1
				// Main St Springfield, IL 62701". Street 1 is always followed by a space, even
				// when it is empty.
				StringBuilder address = new StringBuilder();
				address.Append(AddressStreet1).Append(" ");
				address.Append(Str.IsEmpty(AddressStreet2) ? "" : AddressStreet2 + " ");
				if (!Str.IsEmpty(AddressCity))
	        {
					address.Append(AddressCity).Append(", ");
				}
				if (!Str.IsEmpty(AddressState))
	        {
					address.Append(AddressState).Append(" ");
				}
				address.Append(AddressZip);
				return address.ToString();
			}
		}

        /// <summary>
        /// Phone1, Phone2 and Fax are limited to 30 characters each.
        /// </summary>
        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 30)]
        public String Phone1
		{
			get { return _phone1; }
            set { SetProperty<String>("Phone1", ref _phone1, value); }
		}

        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 30)]
        public String Phone2
		{
			get { return _phone2; }
			set { SetProperty<String>( "Phone2", ref _phone2, value ); }
		}

        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 30)]
		public String Fax
		{
			get { return _fax; }
			set { SetProperty<String>( "Fax", ref _fax, value ); }
		}

        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public String Url
		{
			get { return _url; }
			set { SetProperty<String>( "Url", ref _url, value ); }
		}

        /// <summary>
        /// The email must match the pattern and stay within 100 characters.
        /// </summary>
        [RegularExpressionRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "EmailInvalid", @"\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*")]
        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public String Email
		{
			get { return _email; }
			set { SetProperty<String>( "Email", ref _email, value ); }
		}

        /// <summary>
        /// Notes allow up to 1000 characters.
        /// </summary>
        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 1000)]
        public String Notes
		{
			get { return _notes; }
			set { SetProperty<String>( "Notes", ref _notes, value ); }
		}

		// Meta

		public String ActivationKey
		{
			// Kept in the meta XML, so it persists only when the company is saved.
			get { return GetMetaProperty<String>( "ActivationKey" ); }
			set 
			{
				// The key can be set only once; a second set throws, even when the value is the
				// same.
				if(!String.IsNullOrEmpty(this.ActivationKey))
				{
					throw new InvalidOperationException(
						BusinessExceptionMessages.ActivationKeyAlreadySet);
				}
				SetMetaProperty<String>("ActivationKey", value);
				// The portal account id is copied out of the key when it is set; PortalAccountID
				// and PartialKey read that copy later.
				ActivationInfo info = Activation.DecryptActivationKey(value);
				SetMetaProperty<Int32>("PortalAccountID", info.paid);
			}
		}

		public ActivationInfo ActivationInfo
		{
			// Decrypts the key on every read; nothing is cached.
			get { return Activation.DecryptActivationKey(this.ActivationKey); }
		}

		/// <summary>
		/// Do not use this AuthorizationStatus property, unless you really know what you are doing.
		/// </summary>
		public AuthorizationStatus AuthorizationStatus
		{
			get { return GetMetaProperty<AuthorizationStatus>( "AuthorizationStatus" ); }
			set { SetMetaProperty<AuthorizationStatus>("AuthorizationStatus", value); }
		}

		/// <summary>
		/// Do not use this NorvedexID property, unless you really know what you are doing.
		/// </summary>
		public String NorvedexID
		{
			get { return GetMetaProperty<String>( "NorvedexID" ); }
			set { SetMetaProperty<String>("NorvedexID", value); }
		}

		/// <summary>
		/// Filled on the first read of EncryptionKey, so the activation key is decrypted once per
		/// instance.
		/// </summary>
		private String _encKey;
		public String EncryptionKey
		{
			get 
			{
				// Will be null when first accessing.
				if( _encKey == null )
				{
					_encKey = Activation.DecryptActivationKey(this.ActivationKey).encryptionKey;
				}
				return _encKey;
			}
		}

		private RateManagementOption _rmoType;
		public RateManagementOption RmoType
		{
			get
			{
				// Undefined also means not loaded, so when the settings give no value the lookup
				// runs again on each read.
				if(_rmoType == RateManagementOption.Undefined) LoadRateManagementOption();
				return _rmoType;
			}
		}

		/// <summary>
		/// No RoomManagementType value gives Undefined, and ByRoomType gives
		/// RatesByRoomTypeInfoByRoomType. Otherwise RateManagementType ByRoom gives
		/// RatesByRoomInfoByRoom, and any other value gives RatesByRoomTypeInfoByRoom. For example,
		/// room type ByRoom with rate type ByRoomType yields RatesByRoomTypeInfoByRoom.
		/// </summary>
		private void LoadRateManagementOption()
		{
			MetaAttribute attribute = MetaAttribute.Get(this.StateToken, MetaCategory.ServerSettings, "RoomManagementType");
			if( attribute == null || attribute.StringValue == null )
			{
				this._rmoType = RateManagementOption.Undefined;
				return;
			}

			if( attribute.StringValue == "ByRoomType")
			{
				this._rmoType = RateManagementOption.RatesByRoomTypeInfoByRoomType;
				return;
			}

			attribute = MetaAttribute.Get(this.StateToken, MetaCategory.ServerSettings, "RateManagementType");
			if( attribute.StringValue == "ByRoom")
			{
				this._rmoType = RateManagementOption.RatesByRoomInfoByRoom;
				return;
			}

			this._rmoType = RateManagementOption.RatesByRoomTypeInfoByRoom;
		}

		private int _evdariaID = -1;
		private void LoadEvdaRiaID()
		{
			MetaAttribute attribute = MetaAttribute.Get(this.StateToken, MetaCategory.DistributionSettings, "EvdaRiaPropertyID");
			// A missing attribute is stored as 0, which differs from the -1 marker for not loaded.
			this._evdariaID = attribute == null ? 0 : attribute.NumberValueInt;
		}

		/// <summary>
		/// Lists the editable text properties passed to the base auto-correction. IsCustomer,
		/// Status, Type and the meta properties are not in the list.
		/// </summary>
		public void AutoCorrectRulesForProperties()
		{
			base.AutoCorrectRulesForProperties(new string[] {
				"Name", "AddressStreet1", "AddressStreet2", "AddressCity", "AddressState",
				"AddressZip", "AddressCountry", "Phone1", "Phone2", "Fax", "Url", "Email", "Notes" });
		}

		/// <summary>
		/// The CreditCardEncryptionKey setter writes DateTime.Now here after the accounts have been
		/// re-encrypted.
		/// </summary>
		public DateTime? CreditCardEncryptionKeyLastChanged
		{
			get { return GetMetaProperty<DateTime>("ccEncryptionKeyLastChanged");}
			set { SetMetaProperty<DateTime?>("ccEncryptionKeyLastChanged", value); }
		}

		// Note that this *saves* changes to this property. Yes I know that's
		// counter to the way the other properties in this object work.
		public String CreditCardEncryptionKey
		{
			get 
			{
				// Reads the key stored in the database. When none is stored, the
				// activation-derived EncryptionKey serves as the card key; otherwise the stored
				// value is decrypted with that key.
				String encryptionKey = GetRefreshedCCEncryptionKey();
                if (string.IsNullOrEmpty(encryptionKey))
                {
                    encryptionKey = this.EncryptionKey;
                }
                else
                {
                    encryptionKey = Lib.Decrypt(encryptionKey, this.EncryptionKey);
                }
                return encryptionKey;
            }
			set
			{
				// Read before ccEncryptionKey changes. It comes from the database copy, so it is
				// the key the existing card numbers are encrypted with.
				String oldKey = this.CreditCardEncryptionKey;
				// Kept so the meta value can be put back if re-encryption fails.
				String oldStoredKey = this.GetMetaProperty<String>("ccEncryptionKey");
				this.SetMetaProperty<String>("ccEncryptionKey", Lib.Encrypt(value, this.EncryptionKey));
				// Loads all credit card accounts, inactive ones included, so that every stored
				// number moves to the new key.
				PaymentAccountCollection.Criteria criteria = new PaymentAccountCollection.Criteria(PaymentAccountBase.PaymentAccountType.CreditCard);
				criteria.OnlyActive = false;
				PaymentAccountCollection accounts = PaymentAccountCollection.Get(criteria);
				List<CreditCardAccount> savedAccounts = new List<CreditCardAccount>();
				try
				{
				foreach(PaymentAccountBase account in accounts)
				{
					CreditCardAccount cca = (CreditCardAccount)account;
					// Accounts flagged IsHapi are left untouched.
					if(!cca.IsHapi)
					{
						// Setting the old key first lets AccountNumber decrypt the stored number.
						cca.EncryptionKey = oldKey;
						Boolean wipe = false;
						String number = "XXXXXXXXXXXXXXXXX";
						try
						{
							// If decryption throws, the default number is saved under the new key
							// and the account is then wiped.
							number = cca.AccountNumber;
						}
						catch
						{
							wipe = true;
						}
						cca.EncryptionKey = value;
						// Assigning the number after the key switch encrypts it under the new key.
						cca.AccountNumber = number;
						if(wipe) cca.Wipe();
						// Each account is saved on its own rather than as a child of a collection,
						// so on a failure part way the accounts already saved are put back on the
						// old key.
						cca.SuppressMarkAsChild();
						cca.Save();
						// Wiped accounts are not tracked, so the rollback below leaves them as
						// they are.
						if(!wipe) savedAccounts.Add(cca);
					}
				}
				// Set just before the company save, so it persists in MetaXml together with the
				// new ccEncryptionKey.
				CreditCardEncryptionKeyLastChanged = DateTime.Now;

				// Saving the company writes the new ccEncryptionKey; until this save, the getter's
				// database read still returns the old key.
				this.Save();
				}
				catch
				{
					// Accounts already saved under the new key are put back on the old key and the
					// company's in-memory key is restored, so stored keys stay matched.
					foreach(CreditCardAccount saved in savedAccounts)
					{
						// With the new key still set, this read yields the plain number, which the
						// next two lines encrypt again under oldKey.
						String restored = saved.AccountNumber;
						saved.EncryptionKey = oldKey;
						saved.AccountNumber = restored;
						saved.Save();
					}
					this.SetMetaProperty<String>("ccEncryptionKey", oldStoredKey);
					// throw without an argument rethrows the original exception with its stack, so
					// callers see the first failure.
					throw;
				}
			}
		}

		/// <summary>
		/// Get the company's last updated activation key minus some encrypted/scrambled.
		/// Used by systems that need to verify information such as HelpCloud.
		/// </summary>
		public String PartialKey
		{
			get
			{
				// Takes the eight characters from index 1 of EncryptionKey, so the key must be at
				// least nine characters long. Replacements run in order, so an 'e' turned into 'K'
				// is not turned again into 'm'. The portal account id is inserted after the first
				// four characters: "abcdwxyz" with account 42 gives "abcd42wxyz".
				String v1 = (this.EncryptionKey.Substring(1, 8)
					.Replace("A", "f").Replace("Z", "O").Replace("K", "m").Replace("P", "d").Replace("e", "K"));
				return v1.Substring(0, 4) + PortalAccountID + v1.Substring(4);
			}
		}
		
        /// <summary>
        /// Gets the company's portal account ID.
        /// </summary>
		public Int32 PortalAccountID
		{
			get
			{
				// A missing or non-positive meta value throws, so PartialKey also throws until an
				// activation key has been set.
				Int32 id = GetMetaProperty<Int32>("PortalAccountID");
				if( id <= 0 ) 
					throw new InvalidOperationException(
						BusinessExceptionMessages.ActivationKeyNotSet);
				return id;
			}
		}

		
		public Boolean IsFirstUppercase
		{
            // Concatenating with "" turns the first character into a string for Str.IsUpper. An
            // empty EncryptionKey makes the index throw.
            get { return Str.IsUpper(""+this.EncryptionKey[0]); }
		}
        #region RateManagementOption
        /// <summary>
        /// Undefined is the field's default value and marks the option as not loaded in RmoType.
        /// </summary>
        public enum RateManagementOption
		{
			Undefined,
			RatesByRoomInfoByRoom,
			RatesByRoomTypeInfoByRoom,
			RatesByRoomTypeInfoByRoomType
		}
        #endregion
		#endregion
	}
}
