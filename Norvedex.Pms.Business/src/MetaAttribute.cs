/*
 * Key-value settings record identified by category, name, ordinal, optional record ID and portal
 * account, carrying typed values: number, string (also holding booleans and enum names), blob,
 * date or XML text. Static Get overloads build a Criteria and fetch through the data portal;
 * DataPortal_Fetch turns its set fields into SQL filters on active rows and loads the first match,
 * and an object left new means not found. Set only updates existing records, SetOrCreate inserts
 * or updates, and Ensure inserts only when missing. Update writes the row by INSERT or UPDATE
 * depending on IsNew, and ToXml and FromXml give a compact XML round trip.
 */
using System;
using System.Linq;
using Norvedex.Common.Data;
using Norvedex.Common.Xml;
using System.Diagnostics;
using Norvedex.Common;
using System.Xml;
using System.Data;

namespace Norvedex.Pms.Business
{
    /// <summary>
    /// Defines a generic structure for adding meta attributes.
    /// </summary>
    [Serializable()]
    public class MetaAttribute : PmsBusinessBase<MetaAttribute>
    {
        #region Properties

        #region Instance Variables (key)
        #region RecordID
        /// <summary>
        /// Optional link to an owning record; stays null when the row's RecordID column is null.
        /// Photo categories number their ordinals per RecordID.
        /// </summary>
        double? _recordId = null;
        /// <summary>
        /// Gets or sets the RecordID associated with the item.  This is a linking property that makes
        /// it easier to do one-to-many relationships.
        /// </summary>
        /// <value>ID of the record tied to the meta attribute.</value>
        public virtual double? RecordID
        {
            get
            {
                return _recordId;
            }
            set
            {
                SetProperty<double?>( "RecordID", ref _recordId, value );
            }
        }
     
        #endregion

        #region Category
        /// <summary>
        /// Holds a MetaCategory member name as text, since lookups compare it with
        /// category.ToString(); required and at most 30 characters.
        /// </summary>
        string _category = string.Empty;
        /// <summary>
        /// Gets or sets the category associated with the meta attribute.
        /// </summary>
        /// <value>The category.</value>
        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 30)]
        [RequiredRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "MetaAttributeCategoryRequired")]
        public virtual string Category
        {
            get
            {
                return _category;
            }
            set
            {
                SetProperty<string>( "Category", ref _category, value );
            }
        }
    
        #endregion

        #region Ordinal
        /// <summary>
        /// Position among records of the same category; lookups by category and name pass 0. For
        /// the three photo categories, a negative value makes Update assign the next free ordinal.
        /// </summary>
        int _ordinal;
        /// <summary>
        /// Gets or sets the position of this MetaAttribute record.
        /// </summary>
        /// <value>The ordinal.</value>
        public virtual int Ordinal
        {
            get
            {
                return _ordinal;
            }
            set
            {
                SetProperty<int>( "Ordinal", ref _ordinal, value );
            }
        }

        #endregion

        #region Status
        /// <summary>
        /// Saved as the enum name and parsed back with Enum.Parse; fetches only return rows whose
        /// Status is Active.
        /// </summary>
        Status _status;
        /// <summary>
        /// Gets or sets the status of this record.
        /// </summary>
        /// <value>The status.</value>
        public virtual Status Status
        {
            get
            {
                return _status;
            }
            set
            {
                SetProperty<Status>( "Status", ref _status, value );
            }
        }

        #endregion

        #region Name
        /// <summary>
        /// Required and at most 30 characters; together with Category it forms the lookup key.
        /// </summary>
        string _name = string.Empty;
        /// <summary>
        /// Gets or sets the name of this record within the context of a category.
        /// </summary>
        /// <value>The record name.</value>
        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 30)]
        [RequiredRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "MetaAttributeNameRequired")]
        public virtual string Name
        {
            get
            {
                return _name;
            }
            set
            {
                SetProperty<string>( "Name", ref _name, value );
            }
        }

        #endregion
        #endregion

        #region Instance Variables (values)
        #region NumberValue
        /// <summary>
        /// Shared storage behind NumberValue, PercentValue and NumberValueInt.
        /// </summary>
        decimal? _number = null;
        /// <summary>
        /// Gets or sets the number value expressed as a percentage.
        /// </summary>
        /// <value>The percent value.</value>
        public int PercentValue {
            get 
            { 
                // Null reads as 0; otherwise the stored fraction times 100, rounded by
                // Convert.ToInt32 to the nearest integer with ties to even: 0.15 gives 15, and
                // 0.125 gives 12.5, which rounds to 12.
                if ( !_number.HasValue )
                    return 0;
                else
                    return Convert.ToInt32( _number.Value * 100 );
            }
            set 
            { 
                // Stores value/100 through NumberValue's setter, so 15 becomes 0.15 and 7 becomes
                // 0.07.
                NumberValue = Convert.ToDecimal(  Convert.ToDecimal( value ) / 100 );
            }
        }

        public int NumberValueInt {
            get 
            { 
                // Null reads as 0; fractions round to nearest with ties to even, e.g. 2.5 gives 2
                // and 3.5 gives 4.
                if ( !_number.HasValue )
                    return 0;
                else
                    return Convert.ToInt32( _number.Value );
            }
            set 
            { 
                NumberValue = Convert.ToDecimal( value );
            }
        }

        /// <summary>
        /// Gets or sets the decimal value.
        /// </summary>
        /// <value>The decimal value.</value>
        public virtual decimal? NumberValue
        {
            get
            {
                return _number;
            }
            set
            {
                SetProperty<decimal?>( "NumberValue", ref _number, value );
            }
        }

        #endregion

        #region StringValue
        /// <summary>
        /// Backs StringValue, BoolValue's "Y"/"N" and enum names alike; at most 3918 characters.
        /// </summary>
        string _string;
        /// <summary>
        /// Gets or sets the string value.
        /// </summary>
        /// <value>The string value.</value>
        [LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 3918)]
        public virtual string StringValue
        {
            get
            {
                return _string;
            }
            set
            {
                SetProperty<string>( "StringValue", ref _string, value );
            }
        }

        public T GetEnumValue<T>()
        {
            // Parses StringValue with Str.ToEnum into T, the reverse of the Enum overloads below,
            // which store ToString() names.
            return Str.ToEnum<T>( StringValue );
        }

        /// <summary>
        /// Gets or sets the bool value.
        /// </summary>
        /// <value>The bool value.</value>
        public virtual bool BoolValue
        {
            get
            {
                // True only for the exact, case-sensitive text "Y"; "N", "y" or any other text
                // reads as false.
                return _string.Equals( "Y");
            }
            set
            {
                // Writes "Y" or "N" into the shared string field and reports the change as
                // "StringValue", so it replaces any text value.
                SetProperty<string>( "StringValue", ref _string, value ? "Y": "N" );
            }
        }

        #endregion

        #region BlobValue
        byte[] _blob;
        /// <summary>
        /// Gets or sets the blob value.
        /// </summary>
        /// <value>The blob value.</value>
        public virtual byte[] BlobValue
        {
            get
            {
                return _blob;
            }
            set
            {
                SetProperty<byte[]>( "BlobValue", ref _blob, value );
            }
        }

        #endregion

        #region DateTimeValue
        /// <summary>
        /// Saved to and loaded from the DateValue column.
        /// </summary>
        DateTime? _date = null;
        /// <summary>
        /// Gets or sets the date value.
        /// </summary>
        /// <value>The date value.</value>
        public virtual DateTime? DateTimeValue
        {
            get
            {
                return _date;
            }
            set
            {
                SetProperty<DateTime?>( "DateTimeValue", ref _date, value );
            }
        }

        #endregion

        #region XmlValue
        string _xml;
        /// <summary>
        /// Gets or sets the xml value.
        /// </summary>
        /// <value>The xml value.</value>
        public virtual string XmlValue
        {
            get
            {
                return _xml;
            }
            set
            {
                SetProperty<string>( "XmlValue", ref _xml, value );
            }
        }

        #endregion
        #endregion

        #endregion

        #region Construction

        /// <summary>
        /// Forces use of factory methods.
        /// </summary>
        protected MetaAttribute()
            : base()
        {
        }

        /// <summary>
        /// Creates a new instance of a meta attribute in the default state.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <returns></returns>
        public static MetaAttribute New(StateToken state)
        {
            return (MetaAttribute) ClientDataPortal.Create( new CreateCriteriaBase( state ) );
        }

        /// <summary>
        /// Gets an instance of a metaattribute by its id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        public static MetaAttribute Get(double id)
        {
            return Get( new Criteria( id ) );
        }

        /// <summary>
        /// Gets the specified token.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="category">The category.</param>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public static MetaAttribute Get( StateToken token, MetaCategory category, string name)
        {
            // Filters on the token's portal account, the category's member name, the name and
            // ordinal 0; a missing or non-Active record gives null.
            Criteria criteria = new Criteria();
            criteria.ID = null;
            criteria.PortalAccountID = token.PortalAccountId;
            criteria.Category = category.ToString();
            criteria.Name = name;
            criteria.Ordinal = 0;

            return Get( criteria );

        }

        public static MetaAttribute Ensure( StateToken token, MetaCategory category, string name, object value )
        {
            // An existing record is returned unchanged and value is ignored; only a newly built
            // record gets value and is saved, and the object returned by Save replaces it.
            MetaAttribute ma = SetOrCreateBase( token, category, name );

            if ( ma.IsNew )
            {
                ma.SetValue( value );
                ma = (MetaAttribute) ma.Save();
            }

            return ma;
        }

        private void SetValue( object value )
        {
            // Picks the typed property by runtime type; an int goes through NumberValueInt and is
            // stored as a decimal, while types such as double, long or an Enum throw
            // UnsupportedMetaAttributeTypeException.
            if ( value is bool )
                BoolValue = (bool) value;
            else if ( value is string )
                StringValue = (string) value;
            else if ( value is decimal )
                NumberValue = (decimal) value;
            else if ( value is int )
                NumberValueInt = (int) value;
            else if ( value is DateTime )
                DateTimeValue = (DateTime) value;
            else
                throw new UnsupportedMetaAttributeTypeException( value.GetType() );
        }

        private static CriteriaBase MakeCriteria(StateToken token, MetaCategory category, string name )
        {
            // Same filters as Get(token, category, name): no ID, the token's account, the
            // category's member name, the name and ordinal 0.
            Criteria criteria = new Criteria();
            criteria.ID = null;
            criteria.PortalAccountID = token.PortalAccountId;
            criteria.Category = category.ToString();
            criteria.Name = name;
            criteria.Ordinal = 0;
            return criteria;
        }

        private static MetaAttribute SetOrCreateBase( StateToken token, MetaCategory category, string name )
        {
            // When no row matches, the fetched object is new and is replaced by a fresh New
            // instance preset with name, category and ordinal 0; RecordID stays null.
            MetaAttribute ma = (MetaAttribute) ClientDataPortal.Fetch( MakeCriteria( token, category, name ) );

            if ( ma.IsNew == true )
            {
                ma = MetaAttribute.New(token);
                ma.Name = name;
                ma.Category = category.ToString();
                ma.Ordinal = 0;
            }

            return ma;

        }

        public static void SetOrCreate( StateToken token, MetaCategory category, string name, DateTime dateTimeValue )
        {
            // The SetOrCreate overloads always save, whether the record existed or was just built.
            MetaAttribute ma = SetOrCreateBase( token, category, name );

            ma.DateTimeValue = dateTimeValue;
            ma.Save();
        }
        
        public static void SetOrCreate( StateToken token, MetaCategory category, string name, int intValue )
        {
            MetaAttribute ma = SetOrCreateBase( token, category, name );

            ma.NumberValueInt = intValue;
            ma.Save();
        }

        public static void SetOrCreate( StateToken token, MetaCategory category, string name, Enum enumValue )
        {
            MetaAttribute ma = SetOrCreateBase( token, category, name );

            // Stored by ToString() name, which GetEnumValue parses back.
            ma.StringValue = enumValue.ToString();
            ma.Save();
        }

        public static void SetOrCreate( StateToken token, MetaCategory category, string name, string stringValue )
        {
            MetaAttribute ma = SetOrCreateBase( token, category, name );

            ma.StringValue = stringValue;
            ma.Save();
        }

        public static void SetOrCreate( StateToken token, MetaCategory category, string name, bool boolValue )
        {
            MetaAttribute ma = SetOrCreateBase( token, category, name );

            ma.BoolValue = boolValue;
            ma.Save();
        }

        public static void Set( StateToken token, MetaCategory category, string name, string stringValue )
        {
            // The Set overloads only update: with no active ordinal-0 record for the account,
            // nothing is created or saved.
            MetaAttribute ma = Get( token, category, name );

            if ( ma == null )
                return;

            ma.StringValue = stringValue;
            ma.Save();
        }

        public static void Set( StateToken token, MetaCategory category, string name, decimal numberValue )
        {
            MetaAttribute ma = Get( token, category, name );

            if ( ma == null )
                return;

            ma.NumberValue = numberValue;
            ma.Save();
        }
        
        public static void Set( StateToken token, MetaCategory category, string name, int numberValue )
        {
            MetaAttribute ma = Get( token, category, name );

            if ( ma == null )
                return;

            ma.NumberValueInt = numberValue;
            ma.Save();
        }

        public static void Set( StateToken token, MetaCategory category, string name, Enum enumValue )
        {
            MetaAttribute ma = Get( token, category, name );

            if ( ma == null )
                return;

            ma.StringValue = enumValue.ToString();
            ma.Save();
        }

        public static MetaAttribute Ensure( StateToken token, MetaCategory category, string name, Enum enumValue )
        {
            // The enum becomes its name and so takes the string branch of SetValue.
            return Ensure( token, category, name, enumValue.ToString() );
        }
    
        /// <summary>
        /// Gets a specific metattribute.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public static MetaAttribute Get( MetaCategory category, string name )
        {
            // No account or ordinal filter, so any active row with this category and name can
            // match; with several, the first row the query returns is used.
            return Get( new Criteria() { Category = category.ToString(), Name = name } );
        }

        /// <summary>
        /// Gets the specified record ID.
        /// </summary>
        /// <param name="recordID">The record ID.</param>
        /// <param name="category">The category.</param>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public static MetaAttribute Get( double recordID, string category, string name )
        {
            // Ordinal is fixed at 0 and no portal account is given.
            return Get( new Criteria( recordID, category, name, 0 ) );
        }

        public static MetaAttribute Get( Criteria criteria )
        {
            MetaAttribute meta = (MetaAttribute) ClientDataPortal.Fetch( criteria );

            // Not found comes back as a new object and is turned into null.
            if ( meta.IsNew )
                meta = null;

            return meta;
        }

        #endregion

        #region Data Access


        internal static MetaAttribute Get( Model.MetaAttributesRow row )
        {
            // Builds the object straight from a row without the data portal and marks it as
            // already stored.
            MetaAttribute meta = new MetaAttribute();

            SetFields( meta, row );

            meta.MarkOld();
            meta.MarkAsChild();

            return meta;
        }

        protected override void DataPortal_Fetch(object criteria )
        {
            Criteria crit = (Criteria) criteria;
            using ( Model.MetaAttributesDataTable dt = new Model.MetaAttributesDataTable() )
            {
                Log.Debug(crit.ToString());
                // Each filter is added only when its condition holds; an ID replaces the category
                // and name filters, but record ID, ordinal and account still apply. E.g.
                // Get(token, category, name) filters on Category, Name, Ordinal 0, PAID and Active
                // status.
                DbParamHelper helper = new DbParamHelper();
                helper.Add(crit.ID.HasValue, "ID = @ID", DbParam.DoubleIn("@ID", crit.ID)); 
                helper.Add(!crit.ID.HasValue && !Norvedex.Common.Str.IsEmpty(crit.Category), "Category = @Category", DbParam.StringIn("@Category", crit.Category)); 
                helper.Add(!crit.ID.HasValue && !Norvedex.Common.Str.IsEmpty(crit.Name), "Name = @Name", DbParam.StringIn("@Name", crit.Name)); 
                helper.Add(crit.RecordID.HasValue, "RecordID = @RecordID", DbParam.DoubleIn("@RecordID", crit.RecordID));
                helper.Add(crit.Ordinal.HasValue, "Ordinal = @Ordinal", DbParam.IntegerIn("@Ordinal", crit.Ordinal));
                helper.Add(crit.PortalAccountID.HasValue, "PAID = @PAID", DbParam.IntegerIn("@PAID", crit.PortalAccountID));
                helper.Add("Status = @Active", DbParam.StringIn( "@Active", Status.Active ));


                Db.Select(dt, @"SELECT ID, RecordID, Category, Status, Name, Ordinal, NumberValue, StringValue, BlobValue, DateValue, XmlValue 
                    FROM MetaAttributes" + helper.FiltersWithWHERE, helper.DbParams);
            

                // No ORDER BY, so with several matches the first row returned is used; with none
                // the object stays new, which callers read as not found.
                if ( dt.Rows.Count > 0 )
                {
                    SetFields( this, dt[0] );
                    MarkOld();
                }
            }
        }

        /// <summary>
        /// Updates the in a given transaction.
        /// </summary>
        /// <param name="saveEntityHistory">if set to <c>true</c> [save entity history].</param>
        /// <param name="ignoreCascade">if set to <c>true</c> [ignore cascade].</param>
        /// <param name="trans">The trans.</param>
        internal void Update( bool saveEntityHistory, bool ignoreCascade, IDbTransaction trans )
        {
            Update( saveEntityHistory, ignoreCascade, null, trans, null );
        }

        /// <summary>
        /// Updates the in a given transaction.
        /// </summary>
        /// <param name="saveEntityHistory">if set to <c>true</c> [save entity history].</param>
        /// <param name="ignoreCascade">if set to <c>true</c> [ignore cascade].</param>
        /// <param name="parameters">The parameters.</param>
        /// <param name="trans">The trans.</param>
        internal override void Update( bool saveEntityHistory, bool ignoreCascade, DbParam[] parameters, IDbTransaction trans, DateTime? entityHistoryDate )
        {
            // Objects without changes are not written.
            if ( !IsDirty )
                return;

            // For PhotoLarge, PhotoThumb and PhotoLogo with a negative ordinal, the next ordinal
            // for the same category and RecordID is computed: existing ordinals 0, 1 and 2 give 3,
            // and no rows give 0 through coalesce. Rows of any status count.
            if ( Norvedex.Common.CollectionHelper.In( Category, new string[] { MetaCategory.PhotoLarge.ToString(), MetaCategory.PhotoThumb.ToString(), MetaCategory.PhotoLogo.ToString() } ) && this._ordinal < 0 )
            {
                _ordinal = Db.SelectInteger( "SELECT coalesce( max( Ordinal + 1 ), 0 ) FROM MetaAttributes WHERE Category=@Category and RecordID = @RecordID",
                    new DbParam[] { DbParam.StringIn( "@Category", Category.ToString() ), DbParam.DoubleIn( "@RecordID", RecordID ) } );
            }

            // Runs after the ordinal step so a computed ordinal is bound; a caller-supplied array
            // keeps the values it was built with.
            parameters = parameters ?? CreateParameters();
            
            base.Update( saveEntityHistory, ignoreCascade, parameters, trans, entityHistoryDate );
            
            // New objects are inserted; others are updated by ID, both with the same parameter
            // set.
            if ( IsNew )
            {
                Db.Run( trans, RowLockActivator.AddRowLock("MetaAttributes", RowLockActivator.QueryTypes.INSERT, @"INSERT INTO MetaAttributes (ID, RecordID, Category, Status, Name, Ordinal, NumberValue, StringValue, BlobValue, DateValue, XmlValue) 
                    VALUES (@ID, @RecordID, @Category, @Status, @Name, @Ordinal, @NumberValue, @StringValue, @BlobValue, @DateValue, @XmlValue)"), parameters);
            }
            else
            {
                Db.Run(trans, RowLockActivator.AddRowLock("MetaAttributes", RowLockActivator.QueryTypes.UPDATE, @"UPDATE MetaAttributes SET Status = @Status, RecordID = @RecordID, Category = @Category, Name = @Name, Ordinal = @Ordinal, NumberValue = @NumberValue, 
                    StringValue = @StringValue, BlobValue = @BlobValue, DateValue = @DateValue, XmlValue = @XmlValue WHERE ID = @ID"), parameters);
            }
            // From here on a save of this object issues an UPDATE.
            MarkOld();
        }

        /// <summary>
        /// Creates the parameters.
        /// </summary>
        /// <returns></returns>
        protected override DbParam[] CreateParameters()
        {
            // Names match the placeholders of both the INSERT and the UPDATE; Status goes out as
            // its enum name, the form SetFields parses back.
            return new DbParam[] {

                DbParam.DoubleIn( "@ID", _id ),
                DbParam.DoubleIn( "@RecordID", _recordId ),
                DbParam.StringIn( "@Category", _category ),
                DbParam.StringIn( "@Status", _status.ToString() ),
                DbParam.StringIn( "@Name", _name ),
                DbParam.IntegerIn( "@Ordinal", _ordinal ),
                DbParam.DecimalIn( "@NumberValue", _number ),
                DbParam.StringIn( "@StringValue", _string ),
                DbParam.BlobIn( "@BlobValue", _blob ),
                DbParam.DateTimeIn( "@DateValue", _date ),
                DbParam.StringIn( "@XmlValue", _xml )
            };
        }

        /// <summary>
        /// Sets the fields.
        /// </summary>
        /// <param name="meta">The meta.</param>
        /// <param name="row">The row.</param>
        protected static void SetFields( MetaAttribute meta, Model.MetaAttributesRow row )
        {
            // Writes backing fields directly rather than through the property setters.
            meta._id = row.ID;
            
            // Nullable columns are copied only when not null, so the instance keeps its own values
            // for those fields.
            if ( !row.IsRecordIDNull() )
                meta._recordId = row.RecordID;
            meta._category = row.Category;
            // Unknown status text makes Enum.Parse throw ArgumentException.
            meta._status = (Status) Enum.Parse(typeof( Status ), row.Status );
            meta._name = row.Name;
            meta._ordinal = row.Ordinal;

            if ( !row.IsNumberValueNull() )
                meta._number = row.NumberValue;
            if ( !row.IsStringValueNull() )
                meta._string = row.StringValue;
            if ( !row.IsBlobValueNull() )
                meta._blob = row.BlobValue;
            if ( !row.IsDateValueNull() )
                meta._date = row.DateValue;
            if ( !row.IsXmlValueNull())
                meta._xml = row.XmlValue;
            
            // Re-runs validation against the loaded values.
            meta.BrokenRules.CheckRules();
        }
        #endregion
  
        #region Xml Serialization
        /// <summary>
        /// Convert to XmlDocument ready for XML serialization via ToString().
        /// </summary>
        /// <returns></returns>
        internal System.Xml.XmlDocument ToXml()
        {
            // Root ma with short child elements: id, c, s and n are always written, rid, num, str,
            // bl and dt only when non-null, xml only when non-empty, and Ordinal not at all. E.g.
            // an active record holding only a string value gives id, c, s, n and str children.
            XmlDocument xmlDoc = XmlHelper.New( "ma" );
            XmlHelper.AppendNode( xmlDoc, xmlDoc.DocumentElement, "id", _id.ToString() );

            if ( RecordID.HasValue )
                XmlHelper.AppendNode( xmlDoc, xmlDoc.DocumentElement, "rid", _recordId.ToString() );

            XmlHelper.AppendNode( xmlDoc, xmlDoc.DocumentElement, "c", _category );
            XmlHelper.AppendNode( xmlDoc, xmlDoc.DocumentElement, "s", _status.ToString() );
            XmlHelper.AppendNode( xmlDoc, xmlDoc.DocumentElement, "n", Name );

            if ( _number != null )
                XmlHelper.AppendNode( xmlDoc, xmlDoc.DocumentElement, "num", _number.ToString() );
            // An empty string is still written, as an element with no text, which FromXml reads
            // back as "".
            if ( _string != null )
                XmlHelper.AppendNode( xmlDoc, xmlDoc.DocumentElement, "str", _string );
            // The blob goes out as Base64 and the date as invariant-culture text, matching the
            // decoding in FromXml.
            if ( _blob != null )
                XmlHelper.AppendNode( xmlDoc, xmlDoc.DocumentElement, "bl", Convert.ToBase64String( _blob ) );
            if ( _date != null )
                XmlHelper.AppendNode( xmlDoc, xmlDoc.DocumentElement, "dt", Str.ToStringInvariant( _date.Value ) );
            if ( !string.IsNullOrEmpty( _xml ) )
                XmlHelper.AppendNode( xmlDoc, xmlDoc.DocumentElement, "xml", _xml );

            return xmlDoc;
        }

        /// <summary>
        /// Creates a MetaAttribute from an XmlDocument object.
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        internal static MetaAttribute FromXml( XmlDocument doc )
        {
            MetaAttribute meta = new MetaAttribute();
            XmlNode xmlNode;

            // id, c, s and n are read without a null check and must be present; the later elements
            // are optional.
            xmlNode = doc.SelectSingleNode("/ma/id");
            meta._id = Str.ToDouble( xmlNode.ChildNodes[0].Value );

            xmlNode = doc.SelectSingleNode("/ma/rid");
            if (xmlNode != null) meta._recordId = Str.ToDouble(xmlNode.ChildNodes[0].Value);

            xmlNode = doc.SelectSingleNode("/ma/c");
            meta._category = xmlNode.ChildNodes[0].Value;

            xmlNode = doc.SelectSingleNode("/ma/s");
            meta._status = (Status)Enum.Parse(typeof(Status), xmlNode.ChildNodes[0].Value);

            xmlNode = doc.SelectSingleNode("/ma/n");
            meta._name = xmlNode.ChildNodes[0].Value;

            xmlNode = doc.SelectSingleNode("/ma/num");
            // Value fields go through the property setters, whereas the key fields above are
            // written straight to the backing fields.
            if (xmlNode != null) meta.NumberValue = Str.ToDecimal(xmlNode.ChildNodes[0].Value);

            xmlNode = doc.SelectSingleNode("/ma/str");
            if (xmlNode != null)
            {
                if (xmlNode.ChildNodes.Count == 0)//represents a blank string
                    meta.StringValue = "";
                else
                    meta.StringValue = xmlNode.ChildNodes[0].Value;
            }
            
            xmlNode = doc.SelectSingleNode("/ma/bl");
            if ( xmlNode != null ) meta.BlobValue = Convert.FromBase64String( xmlNode.ChildNodes[0].Value );

            xmlNode = doc.SelectSingleNode("/ma/dt");
            // Parsed with the invariant culture it was written in.
            if ( xmlNode != null ) meta.DateTimeValue = Str.ParseDateTimeInvariant( xmlNode.ChildNodes[0].Value );

            xmlNode = doc.SelectSingleNode("/ma/xml");
            if ( xmlNode != null ) meta.XmlValue = xmlNode.ChildNodes[0].Value;

            // Ordinal is absent from the XML and stays 0; validation runs before the object is
            // marked stored and child.
            meta.BrokenRules.CheckRules();
            meta.MarkOld();
            meta.MarkAsChild();
            return meta;
        }
        #endregion
        #region Criteria Class
        /// <summary>
        /// Criteria override for meta attribute.
        /// </summary>
        [Serializable()]
        public new class Criteria : CriteriaBase
        {
            /// <summary>
            /// A null field means no filter on that column in DataPortal_Fetch.
            /// </summary>
            public Nullable<double> ID = null;
            public Nullable<double> RecordID = null;
            public string Category = null;
            public string Name = null;
            public Nullable<int> Ordinal = null;
            public Nullable<int> PortalAccountID = null;

            /// <summary>
            /// Targets MetaAttribute with every filter unset.
            /// </summary>
            public Criteria()
                : base( typeof( MetaAttribute ) )
            {
               
            }

            public Criteria(double id, Type type)
                : base( type )
            {
                ID = id;
            }

            public Criteria( Type type )
                : base( type )
            {
               
            }
            public Criteria(double id)
                : this(id, typeof(MetaAttribute))
            {
            }

            /// <summary>
            /// Record-linked lookup; PortalAccountID stays null, so no account filter applies.
            /// </summary>
            public Criteria(double recordId, string category, string name, int ordinal)
                : base( typeof( MetaAttribute ))
            {
                this.RecordID = recordId;
                this.Category = category;
                this.Name = name;
                this.Ordinal = ordinal;
            }

            /// <summary>
            /// Only the account and record ID are included; this is the text DataPortal_Fetch logs
            /// at debug level.
            /// </summary>
            public override string ToString()
            {
                return string.Format("Criteria dump: PortalAccountID={0}; RecordID={1}", PortalAccountID, RecordID);
            }
        }
        #endregion
    }
}
