/*
 * Defines an in-memory DataSet schema of twenty-six typed tables, a typed DataRow class for each
 * table, and EventArgs classes that pair a typed row with a DataRowAction. The Model constructor
 * builds every table in a fixed order and adds each one to Tables. Each table's own constructor
 * names the table and defines its columns and ID key before any row exists. The tables'
 * NewRowFromBuilder overrides make Rows hold typed row instances, and each row caches its owning
 * table so it can reach the column objects directly. Every typed getter reads through ColumnValue,
 * which turns a DBNull cell into StrongTypingException, so callers use the IsXNull helpers to test
 * optional cells first.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Norvedex.Pms.Business
{
    // The body of the typed DataSet whose designer code is gone: the tables, rows and row-change
    // events that the business objects use, with only the columns they read. Model.cs holds
    // MetaAttributesDataTable and half of JobScheduleDataTable; Model.Designer.cs the delegates.
    partial class Model
    {
        /// <summary>
        /// One field per table, 26 in all, each assigned exactly once in InitClass and exposed
        /// read-only through the matching property below. The DataSet's Tables collection holds
        /// these same instances, so a row added through Model.Invoices is the same row found
        /// through Tables["Invoices"], and the two views never drift apart.
        /// </summary>
        private ActivityLogDataTable tableActivityLog;
        private AvailabilitySearchDataTable tableAvailabilitySearch;
        private BaseRatesDataTable tableBaseRates;
        private CompaniesDataTable tableCompanies;
        private ContainersDataTable tableContainers;
        private EntityHistoryDataTable tableEntityHistory;
        private InvoicesDataTable tableInvoices;
        private LineItemsDataTable tableLineItems;
        private LinkerDataTable tableLinker;
        private PackageProductLinkDataTable tablePackageProductLink;
        private PaymentAccountsDataTable tablePaymentAccounts;
        private ProductsDataTable tableProducts;
        private RateMatrixDataTable tableRateMatrix;
        private RateTypesDataTable tableRateTypes;
        private RevenueAccountsDataTable tableRevenueAccounts;
        private SeasonsDataTable tableSeasons;
        private TaxMatrixDataTable tableTaxMatrix;
        private TaxPlansDataTable tableTaxPlans;
        private TaxPlansTaxesLinkDataTable tableTaxPlansTaxesLink;
        private TaxesDataTable tableTaxes;
        private TemplatesDataTable tableTemplates;
        private TransactionsDataTable tableTransactions;
        private UserLinksDataTable tableUserLinks;
        private UsersDataTable tableUsers;
        private JobScheduleDataTable tableJobSchedule;
        private MetaAttributesDataTable tableMetaAttributes;

        /// <summary>
        /// BeginInit marks the data set as initializing, InitClass sets the data set's options and
        /// creates and adds every table, and EndInit closes initialization. Once the constructor
        /// returns, every table property is non-null and every table already has its columns and
        /// key constraint.
        /// </summary>
        public Model()
        {
            BeginInit();
            InitClass();
            EndInit();
        }

        /// <summary>
        /// Each getter returns the field InitClass filled, so callers get a table already typed
        /// without a name lookup, e.g. Model.Invoices instead of
        /// (InvoicesDataTable)Tables["Invoices"]. Browsable(false) keeps these properties out of
        /// property grids and designers.
        /// </summary>
        [Browsable(false)] public ActivityLogDataTable ActivityLog { get { return tableActivityLog; } }
        [Browsable(false)] public AvailabilitySearchDataTable AvailabilitySearch { get { return tableAvailabilitySearch; } }
        [Browsable(false)] public BaseRatesDataTable BaseRates { get { return tableBaseRates; } }
        [Browsable(false)] public CompaniesDataTable Companies { get { return tableCompanies; } }
        [Browsable(false)] public ContainersDataTable Containers { get { return tableContainers; } }
        [Browsable(false)] public EntityHistoryDataTable EntityHistory { get { return tableEntityHistory; } }
        [Browsable(false)] public InvoicesDataTable Invoices { get { return tableInvoices; } }
        [Browsable(false)] public LineItemsDataTable LineItems { get { return tableLineItems; } }
        [Browsable(false)] public LinkerDataTable Linker { get { return tableLinker; } }
        [Browsable(false)] public PackageProductLinkDataTable PackageProductLink { get { return tablePackageProductLink; } }
        [Browsable(false)] public PaymentAccountsDataTable PaymentAccounts { get { return tablePaymentAccounts; } }
        [Browsable(false)] public ProductsDataTable Products { get { return tableProducts; } }
        [Browsable(false)] public RateMatrixDataTable RateMatrix { get { return tableRateMatrix; } }
        [Browsable(false)] public RateTypesDataTable RateTypes { get { return tableRateTypes; } }
        [Browsable(false)] public RevenueAccountsDataTable RevenueAccounts { get { return tableRevenueAccounts; } }
        [Browsable(false)] public SeasonsDataTable Seasons { get { return tableSeasons; } }
        [Browsable(false)] public TaxMatrixDataTable TaxMatrix { get { return tableTaxMatrix; } }
        [Browsable(false)] public TaxPlansDataTable TaxPlans { get { return tableTaxPlans; } }
        [Browsable(false)] public TaxPlansTaxesLinkDataTable TaxPlansTaxesLink { get { return tableTaxPlansTaxesLink; } }
        [Browsable(false)] public TaxesDataTable Taxes { get { return tableTaxes; } }
        [Browsable(false)] public TemplatesDataTable Templates { get { return tableTemplates; } }
        [Browsable(false)] public TransactionsDataTable Transactions { get { return tableTransactions; } }
        [Browsable(false)] public UserLinksDataTable UserLinks { get { return tableUserLinks; } }
        [Browsable(false)] public UsersDataTable Users { get { return tableUsers; } }
        [Browsable(false)] public JobScheduleDataTable JobSchedule { get { return tableJobSchedule; } }
        [Browsable(false)] public MetaAttributesDataTable MetaAttributes { get { return tableMetaAttributes; } }

        /// <summary>
        /// Runs once, from the constructor. It sets the data set's name, XML and serialization
        /// options before any table exists, then creates each table and adds it to Tables in a
        /// fixed order.
        /// </summary>
        private void InitClass()
        {
            // DataSetName becomes the root element name when the data set is written as XML, and
            // Prefix and Namespace qualify that XML. With an empty Prefix, elements are written
            // without a namespace prefix.
            DataSetName = "Model";
            Prefix = "";
            Namespace = "http://tempuri.org/Model.xsd";
            // With EnforceConstraints true, each table's unique and non-null rules on ID are
            // checked as rows are added or edited. A caller that turns it off to bulk-load rows
            // gets a ConstraintException when it turns it back on if any duplicate or missing ID
            // was loaded in the meantime.
            EnforceConstraints = true;
            // IncludeSchema makes a serialized data set carry its full schema, so the receiving
            // side rebuilds the same tables, columns and constraints from the stream itself.
            SchemaSerializationMode = SchemaSerializationMode.IncludeSchema;
            // The order of the Tables.Add calls sets each table's index: ActivityLog is Tables[0]
            // and MetaAttributes, added last, is Tables[25]. Each table sets its own TableName in
            // its constructor before it is added here. All the names are distinct, which
            // Tables.Add requires: a second table with the same name and namespace would throw
            // DuplicateNameException.
            tableActivityLog = new ActivityLogDataTable(); Tables.Add(tableActivityLog);
            tableAvailabilitySearch = new AvailabilitySearchDataTable(); Tables.Add(tableAvailabilitySearch);
            tableBaseRates = new BaseRatesDataTable(); Tables.Add(tableBaseRates);
            tableCompanies = new CompaniesDataTable(); Tables.Add(tableCompanies);
            tableContainers = new ContainersDataTable(); Tables.Add(tableContainers);
            tableEntityHistory = new EntityHistoryDataTable(); Tables.Add(tableEntityHistory);
            tableInvoices = new InvoicesDataTable(); Tables.Add(tableInvoices);
            tableLineItems = new LineItemsDataTable(); Tables.Add(tableLineItems);
            tableLinker = new LinkerDataTable(); Tables.Add(tableLinker);
            tablePackageProductLink = new PackageProductLinkDataTable(); Tables.Add(tablePackageProductLink);
            tablePaymentAccounts = new PaymentAccountsDataTable(); Tables.Add(tablePaymentAccounts);
            tableProducts = new ProductsDataTable(); Tables.Add(tableProducts);
            tableRateMatrix = new RateMatrixDataTable(); Tables.Add(tableRateMatrix);
            tableRateTypes = new RateTypesDataTable(); Tables.Add(tableRateTypes);
            tableRevenueAccounts = new RevenueAccountsDataTable(); Tables.Add(tableRevenueAccounts);
            tableSeasons = new SeasonsDataTable(); Tables.Add(tableSeasons);
            tableTaxMatrix = new TaxMatrixDataTable(); Tables.Add(tableTaxMatrix);
            tableTaxPlans = new TaxPlansDataTable(); Tables.Add(tableTaxPlans);
            tableTaxPlansTaxesLink = new TaxPlansTaxesLinkDataTable(); Tables.Add(tableTaxPlansTaxesLink);
            tableTaxes = new TaxesDataTable(); Tables.Add(tableTaxes);
            tableTemplates = new TemplatesDataTable(); Tables.Add(tableTemplates);
            tableTransactions = new TransactionsDataTable(); Tables.Add(tableTransactions);
            tableUserLinks = new UserLinksDataTable(); Tables.Add(tableUserLinks);
            tableUsers = new UsersDataTable(); Tables.Add(tableUsers);
            // JobSchedule and MetaAttributes come after the other twenty-four tables, so their
            // positions in Tables are 24 and 25. Code that walks Tables by index sees them last.
            tableJobSchedule = new JobScheduleDataTable(); Tables.Add(tableJobSchedule);
            tableMetaAttributes = new MetaAttributesDataTable(); Tables.Add(tableMetaAttributes);
        }

        /// <summary>
        /// The data set's schema as XSD; GetTypedTableSchema compares it with the schemas already
        /// in a set.
        /// </summary>
        protected override XmlSchema GetSchemaSerializable()
        {
            // Writes the data set's schema into an in-memory buffer and reads it back as an
            // XmlSchema object. This round trip turns the tables, columns and constraints into the
            // object model that XmlSchema consumers expect.
            MemoryStream stream = new MemoryStream();
            // An XmlTextWriter given a null encoding writes UTF-8 and leaves the encoding
            // attribute out of the declaration, which the XmlTextReader below reads back by
            // default.
            WriteXmlSchema(new XmlTextWriter(stream, null));
            // Rewinds the stream to its start. After writing, the position sits at the end of the
            // schema text, and reading from there would find no XML at all.
            stream.Position = 0L;
            return XmlSchema.Read(new XmlTextReader(stream), null);
        }

        /// <summary>
        /// Reads a typed column value; a DBNull in the column throws StrongTypingException, as the
        /// designer-generated row properties do.
        /// </summary>
        private static T ColumnValue<T>(DataRow row, DataColumn column)
        {
            try
            {
                // The unboxing cast succeeds only when the stored object is exactly T; for
                // example, a double cell read as double works. For every T the row classes use
                // here, DBNull.Value cannot be cast, whether T is a value type, a string or a byte
                // array, so every null cell lands in the catch. Other indexer failures, such as
                // reading a deleted row, do not raise InvalidCastException and pass through
                // unchanged.
                return (T)row[column];
            }
            catch (InvalidCastException e)
            {
                // Reports the column and table by name, e.g. a null Rate cell in
                // AvailabilitySearch gives column 'Rate' in table 'AvailabilitySearch', and keeps
                // the cast failure as InnerException for stack traces.
                throw new StrongTypingException("The value for column '" + column.ColumnName + "' in table '" + row.Table.TableName + "' is DBNull.", e);
            }
        }

        /// <summary>
        /// Handler signature for ActivityLog row notifications: the sender is the object raising
        /// the event, and e carries the typed ActivityLogRow together with its DataRowAction.
        /// </summary>
        public delegate void ActivityLogRowChangeEventHandler(object sender, ActivityLogRowChangeEvent e);

        /// <summary>
        /// Same shape as the ActivityLog handler, for AvailabilitySearch rows. Any method taking
        /// (object, AvailabilitySearchRowChangeEvent) can be attached to an event declared with
        /// this delegate type.
        /// </summary>
        public delegate void AvailabilitySearchRowChangeEventHandler(object sender, AvailabilitySearchRowChangeEvent e);

        public partial class ActivityLogDataTable : TypedTableBase<ActivityLogRow>
        {
            /// <summary>
            /// The column objects are kept after InitClass, so the row getters and IsXNull checks
            /// pass the DataColumn itself and avoid a lookup by name on every read.
            /// </summary>
            private DataColumn columnID, columnStatus, columnEvent, columnEventDate, columnUserID, columnReferenceID,
                columnReferenceType, columnName, columnNotes;

            /// <summary>
            /// TableName is set before BeginInit, so the name is already in place when InitClass
            /// adds columns and when Model adds the table to Tables. BeginInit and EndInit bracket
            /// the column and constraint setup in the ISupportInitialize pair that DataTable
            /// implements.
            /// </summary>
            public ActivityLogDataTable()
            {
                TableName = "ActivityLog";
                BeginInit();
                InitClass();
                EndInit();
            }

            public DataColumn IDColumn { get { return columnID; } }
            public DataColumn StatusColumn { get { return columnStatus; } }
            public DataColumn EventColumn { get { return columnEvent; } }
            public DataColumn EventDateColumn { get { return columnEventDate; } }
            public DataColumn UserIDColumn { get { return columnUserID; } }
            public DataColumn ReferenceIDColumn { get { return columnReferenceID; } }
            public DataColumn ReferenceTypeColumn { get { return columnReferenceType; } }
            public DataColumn NameColumn { get { return columnName; } }
            public DataColumn NotesColumn { get { return columnNotes; } }

            /// <summary>
            /// Casts the row at the given position. Rows holds only ActivityLogRow instances
            /// because NewRowFromBuilder builds them. An index outside 0 to Rows.Count - 1 throws
            /// IndexOutOfRangeException from the row collection.
            /// </summary>
            public ActivityLogRow this[int index] { get { return (ActivityLogRow)Rows[index]; } }

            private void InitClass()
            {
                // ID, UserID and ReferenceID are stored as double, so integral IDs are exact only
                // up to 2^53. For example, 9007199254740993 is stored as 9007199254740992, and two
                // such IDs would then compare equal.
                columnID = Columns.Add("ID", typeof(double));
                columnStatus = Columns.Add("Status", typeof(string));
                columnEvent = Columns.Add("Event", typeof(string));
                columnEventDate = Columns.Add("EventDate", typeof(DateTime));
                columnUserID = Columns.Add("UserID", typeof(double));
                columnReferenceID = Columns.Add("ReferenceID", typeof(double));
                columnReferenceType = Columns.Add("ReferenceType", typeof(string));
                columnName = Columns.Add("Name", typeof(string));
                columnNotes = Columns.Add("Notes", typeof(string));
                // Makes ID the key. The named constraint makes ID unique, and AllowDBNull false
                // makes it required: a row without an ID throws NoNullAllowedException, and adding
                // a second row with ID 7 throws ConstraintException. The last argument, false,
                // means this is not a primary key, so PrimaryKey stays empty and Rows.Find throws
                // MissingPrimaryKeyException; look rows up with Select or by scanning instead.
                Constraints.Add(new UniqueConstraint("ActivityLogKey1", new DataColumn[] { columnID }, false));
                columnID.AllowDBNull = false;
                columnID.Unique = true;
            }

            /// <summary>
            /// DataTable calls this whenever it materializes a row, whether from NewRow or while
            /// loading data. That is why every row in this table is an ActivityLogRow and the
            /// indexer's cast holds.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ActivityLogRow(builder); }

            /// <summary>
            /// Reports ActivityLogRow as the row type to the DataTable base, which uses it when it
            /// creates arrays of this table's rows.
            /// </summary>
            protected override Type GetRowType() { return typeof(ActivityLogRow); }
        }

        public partial class AvailabilitySearchDataTable : TypedTableBase<AvailabilitySearchRow>
        {
            private DataColumn columnPaid, columnExtendedRateID, columnAvailable, columnDate, columnRateMatrixStatus,
                columnRoomID, columnRoomTypeID, columnRoomTypeName, columnRoomTypeDesc, columnStandardAdults,
                columnStandardChildren, columnMaxCapacity, columnMaxAdults, columnMaxChildren, columnCode, columnExtraAdult,
                columnExtraChild, columnLineItemJoin, columnRate, columnMinimumStay, columnMinStayType,
                columnLineItemJoinRateTypeID, columnIsDoubleBooked;

            /// <summary>
            /// Follows the same order as the other table constructors: name first, then BeginInit,
            /// then column setup, then EndInit, so the table is complete before it is added to the
            /// data set.
            /// </summary>
            public AvailabilitySearchDataTable()
            {
                TableName = "AvailabilitySearch";
                BeginInit();
                InitClass();
                EndInit();
            }

            public DataColumn PaidColumn { get { return columnPaid; } }
            public DataColumn ExtendedRateIDColumn { get { return columnExtendedRateID; } }
            public DataColumn AvailableColumn { get { return columnAvailable; } }
            public DataColumn DateColumn { get { return columnDate; } }
            public DataColumn RateMatrixStatusColumn { get { return columnRateMatrixStatus; } }
            public DataColumn RoomIDColumn { get { return columnRoomID; } }
            public DataColumn RoomTypeIDColumn { get { return columnRoomTypeID; } }
            public DataColumn RoomTypeNameColumn { get { return columnRoomTypeName; } }
            public DataColumn RoomTypeDescColumn { get { return columnRoomTypeDesc; } }
            public DataColumn StandardAdultsColumn { get { return columnStandardAdults; } }
            public DataColumn StandardChildrenColumn { get { return columnStandardChildren; } }
            public DataColumn MaxCapacityColumn { get { return columnMaxCapacity; } }
            public DataColumn MaxAdultsColumn { get { return columnMaxAdults; } }
            public DataColumn MaxChildrenColumn { get { return columnMaxChildren; } }
            public DataColumn CodeColumn { get { return columnCode; } }
            public DataColumn ExtraAdultColumn { get { return columnExtraAdult; } }
            public DataColumn ExtraChildColumn { get { return columnExtraChild; } }
            public DataColumn LineItemJoinColumn { get { return columnLineItemJoin; } }
            public DataColumn RateColumn { get { return columnRate; } }
            public DataColumn MinimumStayColumn { get { return columnMinimumStay; } }
            public DataColumn MinStayTypeColumn { get { return columnMinStayType; } }
            public DataColumn LineItemJoinRateTypeIDColumn { get { return columnLineItemJoinRateTypeID; } }
            public DataColumn IsDoubleBookedColumn { get { return columnIsDoubleBooked; } }

            /// <summary>
            /// Returns Rows.Count, which still counts rows marked Deleted until AcceptChanges
            /// removes them. It can therefore exceed the number of rows whose values can be read,
            /// since reading a deleted row throws. Browsable(false) keeps the property out of
            /// property grids.
            /// </summary>
            [Browsable(false)] public int Count { get { return Rows.Count; } }

            /// <summary>
            /// Positional access with the same rules as the other typed indexers: valid indexes run
            /// from 0 to Count - 1, and the cast holds because NewRowFromBuilder creates every row.
            /// </summary>
            public AvailabilitySearchRow this[int index] { get { return (AvailabilitySearchRow)Rows[index]; } }

            /// <summary>
            /// Defines twenty-three columns and adds no constraint. Every column may be DBNull, and
            /// two identical rows can coexist, e.g. the same Date and RoomID twice, so callers that
            /// need one row per combination must pick among duplicates themselves.
            /// </summary>
            private void InitClass()
            {
                // Paid and Available are int counts. ExtendedRateID, RoomID, RoomTypeID,
                // LineItemJoin and LineItemJoinRateTypeID are doubles, the same type as the ID
                // columns of the keyed tables, so their values compare directly with those IDs
                // without conversion.
                columnPaid = Columns.Add("Paid", typeof(int));
                columnExtendedRateID = Columns.Add("ExtendedRateID", typeof(double));
                columnAvailable = Columns.Add("Available", typeof(int));
                columnDate = Columns.Add("Date", typeof(DateTime));
                columnRateMatrixStatus = Columns.Add("RateMatrixStatus", typeof(string));
                columnRoomID = Columns.Add("RoomID", typeof(double));
                columnRoomTypeID = Columns.Add("RoomTypeID", typeof(double));
                columnRoomTypeName = Columns.Add("RoomTypeName", typeof(string));
                columnRoomTypeDesc = Columns.Add("RoomTypeDesc", typeof(string));
                columnStandardAdults = Columns.Add("StandardAdults", typeof(int));
                columnStandardChildren = Columns.Add("StandardChildren", typeof(int));
                columnMaxCapacity = Columns.Add("MaxCapacity", typeof(int));
                columnMaxAdults = Columns.Add("MaxAdults", typeof(int));
                columnMaxChildren = Columns.Add("MaxChildren", typeof(int));
                columnCode = Columns.Add("Code", typeof(string));
                // ExtraAdult, ExtraChild and Rate use decimal, which keeps base-ten sums exact:
                // 0.1 + 0.2 is exactly 0.3 as a decimal, while the same sum in double is
                // 0.30000000000000004.
                columnExtraAdult = Columns.Add("ExtraAdult", typeof(decimal));
                columnExtraChild = Columns.Add("ExtraChild", typeof(decimal));
                columnLineItemJoin = Columns.Add("LineItemJoin", typeof(double));
                columnRate = Columns.Add("Rate", typeof(decimal));
                columnMinimumStay = Columns.Add("MinimumStay", typeof(int));
                columnMinStayType = Columns.Add("MinStayType", typeof(string));
                columnLineItemJoinRateTypeID = Columns.Add("LineItemJoinRateTypeID", typeof(double));
                // IsDoubleBooked is the one column in this table that the row class can write,
                // through its property setter; all other cells are set by whatever fills the
                // table.
                columnIsDoubleBooked = Columns.Add("IsDoubleBooked", typeof(bool));
            }

            /// <summary>
            /// Builds an AvailabilitySearchRow for each new or loaded row, so the table's typed
            /// enumerator and indexer always see the typed class.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new AvailabilitySearchRow(builder); }

            protected override Type GetRowType() { return typeof(AvailabilitySearchRow); }
        }

        public partial class BaseRatesDataTable : TypedTableBase<BaseRatesRow>
        {
            private DataColumn columnID, columnStatus, columnRateTypeID, columnProductID, columnWeekdayRate,
                columnWeekendRate, columnExtraAdult, columnExtraChild, columnMinimumStay, columnMetaXml;

            /// <summary>
            /// Names the table BaseRates before the initialization bracket, so Model's Tables.Add
            /// finds the name already set and can check it against the other table names.
            /// </summary>
            public BaseRatesDataTable()
            {
                TableName = "BaseRates";
                BeginInit();
                InitClass();
                EndInit();
            }

            public DataColumn IDColumn { get { return columnID; } }
            public DataColumn StatusColumn { get { return columnStatus; } }
            public DataColumn RateTypeIDColumn { get { return columnRateTypeID; } }
            public DataColumn ProductIDColumn { get { return columnProductID; } }
            public DataColumn WeekdayRateColumn { get { return columnWeekdayRate; } }
            public DataColumn WeekendRateColumn { get { return columnWeekendRate; } }
            public DataColumn ExtraAdultColumn { get { return columnExtraAdult; } }
            public DataColumn ExtraChildColumn { get { return columnExtraChild; } }
            public DataColumn MinimumStayColumn { get { return columnMinimumStay; } }
            public DataColumn MetaXmlColumn { get { return columnMetaXml; } }

            /// <summary>
            /// Typed positional access; an index at or past Rows.Count throws
            /// IndexOutOfRangeException rather than returning null.
            /// </summary>
            public BaseRatesRow this[int index] { get { return (BaseRatesRow)Rows[index]; } }

            private void InitClass()
            {
                // WeekdayRate and WeekendRate are stored as separate decimals, and nothing in this
                // table chooses between them by day of week. MinimumStay is an int here, while
                // RateTypes stores a column of the same name as a string.
                columnID = Columns.Add("ID", typeof(double));
                columnStatus = Columns.Add("Status", typeof(string));
                columnRateTypeID = Columns.Add("RateTypeID", typeof(double));
                columnProductID = Columns.Add("ProductID", typeof(double));
                columnWeekdayRate = Columns.Add("WeekdayRate", typeof(decimal));
                columnWeekendRate = Columns.Add("WeekendRate", typeof(decimal));
                columnExtraAdult = Columns.Add("ExtraAdult", typeof(decimal));
                columnExtraChild = Columns.Add("ExtraChild", typeof(decimal));
                columnMinimumStay = Columns.Add("MinimumStay", typeof(int));
                columnMetaXml = Columns.Add("MetaXml", typeof(string));
                // Gives BaseRates the same required, distinct ID rule as the other keyed tables.
                // The constraint name, BaseRatesKey1, finds it in Constraints, and because it is
                // not a primary key, PrimaryKey stays empty.
                Constraints.Add(new UniqueConstraint("BaseRatesKey1", new DataColumn[] { columnID }, false));
                columnID.AllowDBNull = false;
                columnID.Unique = true;
            }

            /// <summary>
            /// Creates BaseRatesRow instances for the table, so casts in the indexer and in code
            /// that enumerates the table succeed.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new BaseRatesRow(builder); }

            protected override Type GetRowType() { return typeof(BaseRatesRow); }
        }

        public partial class CompaniesDataTable : TypedTableBase<CompaniesRow>
        {
            private DataColumn columnID, columnStatus, columnType, columnParentCompanyID, columnName, columnAddrStreet1,
                columnAddrStreet2, columnAddrCity, columnAddrState, columnAddrZip, columnAddrCountry, columnPhone1,
                columnPhone2, columnFax, columnUrl, columnEmail, columnNotes, columnMetaXml;

            /// <summary>
            /// Sets the Companies name, then defines columns inside BeginInit and EndInit, the same
            /// sequence as every table constructor here.
            /// </summary>
            public CompaniesDataTable()
            {
                TableName = "Companies";
                BeginInit();
                InitClass();
                EndInit();
            }

            public DataColumn IDColumn { get { return columnID; } }
            public DataColumn StatusColumn { get { return columnStatus; } }
            public DataColumn TypeColumn { get { return columnType; } }
            public DataColumn ParentCompanyIDColumn { get { return columnParentCompanyID; } }
            public DataColumn NameColumn { get { return columnName; } }
            public DataColumn AddrStreet1Column { get { return columnAddrStreet1; } }
            public DataColumn AddrStreet2Column { get { return columnAddrStreet2; } }
            public DataColumn AddrCityColumn { get { return columnAddrCity; } }
            public DataColumn AddrStateColumn { get { return columnAddrState; } }
            public DataColumn AddrZipColumn { get { return columnAddrZip; } }
            public DataColumn AddrCountryColumn { get { return columnAddrCountry; } }
            public DataColumn Phone1Column { get { return columnPhone1; } }
            public DataColumn Phone2Column { get { return columnPhone2; } }
            public DataColumn FaxColumn { get { return columnFax; } }
            public DataColumn UrlColumn { get { return columnUrl; } }
            public DataColumn EmailColumn { get { return columnEmail; } }
            public DataColumn NotesColumn { get { return columnNotes; } }
            public DataColumn MetaXmlColumn { get { return columnMetaXml; } }

            /// <summary>
            /// Returns the typed CompaniesRow at the given position; deleted rows stay in Rows
            /// until AcceptChanges, so an index can reach a row whose values throw on read.
            /// </summary>
            public CompaniesRow this[int index] { get { return (CompaniesRow)Rows[index]; } }

            private void InitClass()
            {
                // Defines eighteen columns, and every column except ID allows DBNull.
                // ParentCompanyID is a double like ID, so a row can hold another Companies row's
                // ID value, but no DataRelation is added here to check that link, and a
                // ParentCompanyID of 999 is accepted even when no row has ID 999.
                columnID = Columns.Add("ID", typeof(double));
                columnStatus = Columns.Add("Status", typeof(string));
                columnType = Columns.Add("Type", typeof(string));
                columnParentCompanyID = Columns.Add("ParentCompanyID", typeof(double));
                columnName = Columns.Add("Name", typeof(string));
                columnAddrStreet1 = Columns.Add("AddrStreet1", typeof(string));
                columnAddrStreet2 = Columns.Add("AddrStreet2", typeof(string));
                columnAddrCity = Columns.Add("AddrCity", typeof(string));
                columnAddrState = Columns.Add("AddrState", typeof(string));
                columnAddrZip = Columns.Add("AddrZip", typeof(string));
                columnAddrCountry = Columns.Add("AddrCountry", typeof(string));
                columnPhone1 = Columns.Add("Phone1", typeof(string));
                columnPhone2 = Columns.Add("Phone2", typeof(string));
                columnFax = Columns.Add("Fax", typeof(string));
                columnUrl = Columns.Add("Url", typeof(string));
                columnEmail = Columns.Add("Email", typeof(string));
                columnNotes = Columns.Add("Notes", typeof(string));
                columnMetaXml = Columns.Add("MetaXml", typeof(string));
                // Makes ID required and unique for Companies; a duplicate ID throws
                // ConstraintException at add time while EnforceConstraints is true.
                Constraints.Add(new UniqueConstraint("CompaniesKey1", new DataColumn[] { columnID }, false));
                columnID.AllowDBNull = false;
                columnID.Unique = true;
            }

            /// <summary>
            /// Supplies CompaniesRow objects so the typed getters and null helpers are available on
            /// every row the table holds.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CompaniesRow(builder); }

            protected override Type GetRowType() { return typeof(CompaniesRow); }
        }

        public partial class ContainersDataTable : TypedTableBase<ContainersRow>
        {
            private DataColumn columnID, columnStatus, columnType, columnInvoiceID, columnPackageID, columnName,
                columnDescription, columnMetaXml, columnGuestAssignment, columnAuxInfo, columnAdultCount, columnChildCount,
                columnRateAdjustmentType, columnRateAdjustmentValue, columnRateTypeID;

            /// <summary>
            /// Same construction sequence: TableName, BeginInit, InitClass, EndInit.
            /// </summary>
            public ContainersDataTable()
            {
                TableName = "Containers";
                BeginInit();
                InitClass();
                EndInit();
            }

            public DataColumn IDColumn { get { return columnID; } }
            public DataColumn StatusColumn { get { return columnStatus; } }
            public DataColumn TypeColumn { get { return columnType; } }
            public DataColumn InvoiceIDColumn { get { return columnInvoiceID; } }
            public DataColumn PackageIDColumn { get { return columnPackageID; } }
            public DataColumn NameColumn { get { return columnName; } }
            public DataColumn DescriptionColumn { get { return columnDescription; } }
            public DataColumn MetaXmlColumn { get { return columnMetaXml; } }
            public DataColumn GuestAssignmentColumn { get { return columnGuestAssignment; } }
            public DataColumn AuxInfoColumn { get { return columnAuxInfo; } }
            public DataColumn AdultCountColumn { get { return columnAdultCount; } }
            public DataColumn ChildCountColumn { get { return columnChildCount; } }
            public DataColumn RateAdjustmentTypeColumn { get { return columnRateAdjustmentType; } }
            public DataColumn RateAdjustmentValueColumn { get { return columnRateAdjustmentValue; } }
            public DataColumn RateTypeIDColumn { get { return columnRateTypeID; } }

            /// <summary>
            /// Typed indexer; the cast to ContainersRow holds for any row in this table, since
            /// NewRowFromBuilder is the only row factory the table overrides.
            /// </summary>
            public ContainersRow this[int index] { get { return (ContainersRow)Rows[index]; } }

            private void InitClass()
            {
                // Defines fifteen columns. AuxInfo holds raw bytes and RateAdjustmentValue is a
                // decimal paired with the RateAdjustmentType string. InvoiceID, PackageID and
                // RateTypeID are doubles, the same type as the ID keys elsewhere, so matching a
                // container to an Invoices row is an equality test on those values.
                columnID = Columns.Add("ID", typeof(double));
                columnStatus = Columns.Add("Status", typeof(string));
                columnType = Columns.Add("Type", typeof(string));
                columnInvoiceID = Columns.Add("InvoiceID", typeof(double));
                columnPackageID = Columns.Add("PackageID", typeof(double));
                columnName = Columns.Add("Name", typeof(string));
                columnDescription = Columns.Add("Description", typeof(string));
                columnMetaXml = Columns.Add("MetaXml", typeof(string));
                columnGuestAssignment = Columns.Add("GuestAssignment", typeof(string));
                columnAuxInfo = Columns.Add("AuxInfo", typeof(byte[]));
                columnAdultCount = Columns.Add("AdultCount", typeof(int));
                columnChildCount = Columns.Add("ChildCount", typeof(int));
                columnRateAdjustmentType = Columns.Add("RateAdjustmentType", typeof(string));
                columnRateAdjustmentValue = Columns.Add("RateAdjustmentValue", typeof(decimal));
                columnRateTypeID = Columns.Add("RateTypeID", typeof(double));
                // Gives Containers the required, distinct ID rule; InvoiceID is not constrained,
                // so many containers may carry the same InvoiceID.
                Constraints.Add(new UniqueConstraint("ContainersKey1", new DataColumn[] { columnID }, false));
                columnID.AllowDBNull = false;
                columnID.Unique = true;
            }

            /// <summary>
            /// Makes every row a ContainersRow, whose constructor caches this table for its
            /// getters.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ContainersRow(builder); }

            protected override Type GetRowType() { return typeof(ContainersRow); }
        }

        public partial class EntityHistoryDataTable : TypedTableBase<EntityHistoryRow>
        {
            private DataColumn columnID, columnTableName, columnRecordID, columnBatchID, columnLocalTime,
                columnPortalTime, columnReplicationTime, columnEntityBlob, columnSerialNumber;

            /// <summary>
            /// Names the table EntityHistory and builds its nine columns within the initialization
            /// bracket.
            /// </summary>
            public EntityHistoryDataTable()
            {
                TableName = "EntityHistory";
                BeginInit();
                InitClass();
                EndInit();
            }

            public DataColumn IDColumn { get { return columnID; } }
            public DataColumn TableNameColumn { get { return columnTableName; } }
            public DataColumn RecordIDColumn { get { return columnRecordID; } }
            public DataColumn BatchIDColumn { get { return columnBatchID; } }
            public DataColumn LocalTimeColumn { get { return columnLocalTime; } }
            public DataColumn PortalTimeColumn { get { return columnPortalTime; } }
            public DataColumn ReplicationTimeColumn { get { return columnReplicationTime; } }
            public DataColumn EntityBlobColumn { get { return columnEntityBlob; } }
            public DataColumn SerialNumberColumn { get { return columnSerialNumber; } }

            /// <summary>
            /// Returns Rows.Count, which includes rows marked Deleted until AcceptChanges, and is
            /// hidden from property grids by Browsable(false).
            /// </summary>
            [Browsable(false)] public int Count { get { return Rows.Count; } }

            private void InitClass()
            {
                // A row stores a TableName string and a RecordID double, so it refers to a record
                // in another table by name text and ID value. The three DateTime columns are
                // independent cells, EntityBlob holds raw bytes, and SerialNumber is an int.
                columnID = Columns.Add("ID", typeof(double));
                columnTableName = Columns.Add("TableName", typeof(string));
                columnRecordID = Columns.Add("RecordID", typeof(double));
                columnBatchID = Columns.Add("BatchID", typeof(double));
                columnLocalTime = Columns.Add("LocalTime", typeof(DateTime));
                columnPortalTime = Columns.Add("PortalTime", typeof(DateTime));
                columnReplicationTime = Columns.Add("ReplicationTime", typeof(DateTime));
                columnEntityBlob = Columns.Add("EntityBlob", typeof(byte[]));
                columnSerialNumber = Columns.Add("SerialNumber", typeof(int));
                // Only ID is unique here, so several history rows may share one TableName and
                // RecordID pair, e.g. three entries for record 12 of the same table.
                Constraints.Add(new UniqueConstraint("EntityHistoryKey1", new DataColumn[] { columnID }, false));
                columnID.AllowDBNull = false;
                columnID.Unique = true;
            }

            /// <summary>
            /// Creates EntityHistoryRow instances; there is no typed indexer on this table, so
            /// positional reads go through Rows[index] with a cast.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new EntityHistoryRow(builder); }

            protected override Type GetRowType() { return typeof(EntityHistoryRow); }
        }

        public partial class InvoicesDataTable : TypedTableBase<InvoicesRow>
        {
            private DataColumn columnID, columnStatus, columnType, columnCheckInDate, columnCheckOutDate,
                columnPrimaryContactID, columnConfirmationType, columnConfirmationNumber, columnGroupName, columnNotes,
                columnGuestNotes, columnRequests, columnMetaXml, columnArrivalTime, columnDepartureTime, columnSource,
                columnReason;

            /// <summary>
            /// Names the table Invoices, then builds its seventeen columns within the
            /// initialization bracket.
            /// </summary>
            public InvoicesDataTable()
            {
                TableName = "Invoices";
                BeginInit();
                InitClass();
                EndInit();
            }

            public DataColumn IDColumn { get { return columnID; } }
            public DataColumn StatusColumn { get { return columnStatus; } }
            public DataColumn TypeColumn { get { return columnType; } }
            public DataColumn CheckInDateColumn { get { return columnCheckInDate; } }
            public DataColumn CheckOutDateColumn { get { return columnCheckOutDate; } }
            public DataColumn PrimaryContactIDColumn { get { return columnPrimaryContactID; } }
            public DataColumn ConfirmationTypeColumn { get { return columnConfirmationType; } }
            public DataColumn ConfirmationNumberColumn { get { return columnConfirmationNumber; } }
            public DataColumn GroupNameColumn { get { return columnGroupName; } }
            public DataColumn NotesColumn { get { return columnNotes; } }
            public DataColumn GuestNotesColumn { get { return columnGuestNotes; } }
            public DataColumn RequestsColumn { get { return columnRequests; } }
            public DataColumn MetaXmlColumn { get { return columnMetaXml; } }
            public DataColumn ArrivalTimeColumn { get { return columnArrivalTime; } }
            public DataColumn DepartureTimeColumn { get { return columnDepartureTime; } }
            public DataColumn SourceColumn { get { return columnSource; } }
            public DataColumn ReasonColumn { get { return columnReason; } }

            /// <summary>
            /// Returns the typed InvoicesRow at a position; the order follows insertion and
            /// loading, not any column value.
            /// </summary>
            public InvoicesRow this[int index] { get { return (InvoicesRow)Rows[index]; } }

            private void InitClass()
            {
                // CheckInDate and CheckOutDate are DateTime, but ArrivalTime and DepartureTime are
                // strings, so those two cells accept any text and are not parsed as times here.
                // PrimaryContactID is a double like the ID keys.
                columnID = Columns.Add("ID", typeof(double));
                columnStatus = Columns.Add("Status", typeof(string));
                columnType = Columns.Add("Type", typeof(string));
                columnCheckInDate = Columns.Add("CheckInDate", typeof(DateTime));
                columnCheckOutDate = Columns.Add("CheckOutDate", typeof(DateTime));
                columnPrimaryContactID = Columns.Add("PrimaryContactID", typeof(double));
                columnConfirmationType = Columns.Add("ConfirmationType", typeof(string));
                columnConfirmationNumber = Columns.Add("ConfirmationNumber", typeof(string));
                columnGroupName = Columns.Add("GroupName", typeof(string));
                columnNotes = Columns.Add("Notes", typeof(string));
                columnGuestNotes = Columns.Add("GuestNotes", typeof(string));
                columnRequests = Columns.Add("Requests", typeof(string));
                columnMetaXml = Columns.Add("MetaXml", typeof(string));
                columnArrivalTime = Columns.Add("ArrivalTime", typeof(string));
                columnDepartureTime = Columns.Add("DepartureTime", typeof(string));
                columnSource = Columns.Add("Source", typeof(string));
                columnReason = Columns.Add("Reason", typeof(string));
                // Requires a distinct, non-null ID for every invoice row; ConfirmationNumber
                // carries no uniqueness rule, so two invoices may share one.
                Constraints.Add(new UniqueConstraint("InvoicesKey1", new DataColumn[] { columnID }, false));
                columnID.AllowDBNull = false;
                columnID.Unique = true;
            }

            /// <summary>
            /// Creates InvoicesRow instances so the date and note helpers are available on every
            /// row.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new InvoicesRow(builder); }

            protected override Type GetRowType() { return typeof(InvoicesRow); }
        }

        public partial class LineItemsDataTable : TypedTableBase<LineItemsRow>
        {
            private DataColumn columnID, columnStatus, columnType, columnDate, columnInvoiceID, columnContainerID,
                columnProductID, columnAssignedToUserID, columnRateID, columnUnitPrice, columnQuantity, columnAdjustmentType,
                columnAdjustmentValue, columnAmount, columnTaxBreakdown, columnName, columnDescription, columnMetaXml,
                columnDatePaid;

            /// <summary>
            /// Names the table LineItems and builds its nineteen columns within BeginInit and
            /// EndInit.
            /// </summary>
            public LineItemsDataTable()
            {
                TableName = "LineItems";
                BeginInit();
                InitClass();
                EndInit();
            }

            public DataColumn IDColumn { get { return columnID; } }
            public DataColumn StatusColumn { get { return columnStatus; } }
            public DataColumn TypeColumn { get { return columnType; } }
            public DataColumn DateColumn { get { return columnDate; } }
            public DataColumn InvoiceIDColumn { get { return columnInvoiceID; } }
            public DataColumn ContainerIDColumn { get { return columnContainerID; } }
            public DataColumn ProductIDColumn { get { return columnProductID; } }
            public DataColumn AssignedToUserIDColumn { get { return columnAssignedToUserID; } }
            public DataColumn RateIDColumn { get { return columnRateID; } }
            public DataColumn UnitPriceColumn { get { return columnUnitPrice; } }
            public DataColumn QuantityColumn { get { return columnQuantity; } }
            public DataColumn AdjustmentTypeColumn { get { return columnAdjustmentType; } }
            public DataColumn AdjustmentValueColumn { get { return columnAdjustmentValue; } }
            public DataColumn AmountColumn { get { return columnAmount; } }
            public DataColumn TaxBreakdownColumn { get { return columnTaxBreakdown; } }
            public DataColumn NameColumn { get { return columnName; } }
            public DataColumn DescriptionColumn { get { return columnDescription; } }
            public DataColumn MetaXmlColumn { get { return columnMetaXml; } }
            public DataColumn DatePaidColumn { get { return columnDatePaid; } }

            /// <summary>
            /// Typed access by position, with IndexOutOfRangeException for positions outside the
            /// row collection.
            /// </summary>
            public LineItemsRow this[int index] { get { return (LineItemsRow)Rows[index]; } }

            private void InitClass()
            {
                // UnitPrice, Quantity, AdjustmentValue and Amount are all decimal and are stored
                // independently, with no Expression column deriving one from the others. A row
                // with UnitPrice 100, Quantity 2 and Amount 150 is accepted exactly as given.
                columnID = Columns.Add("ID", typeof(double));
                columnStatus = Columns.Add("Status", typeof(string));
                columnType = Columns.Add("Type", typeof(string));
                columnDate = Columns.Add("Date", typeof(DateTime));
                columnInvoiceID = Columns.Add("InvoiceID", typeof(double));
                columnContainerID = Columns.Add("ContainerID", typeof(double));
                columnProductID = Columns.Add("ProductID", typeof(double));
                columnAssignedToUserID = Columns.Add("AssignedToUserID", typeof(double));
                columnRateID = Columns.Add("RateID", typeof(double));
                columnUnitPrice = Columns.Add("UnitPrice", typeof(decimal));
                columnQuantity = Columns.Add("Quantity", typeof(decimal));
                columnAdjustmentType = Columns.Add("AdjustmentType", typeof(string));
                columnAdjustmentValue = Columns.Add("AdjustmentValue", typeof(decimal));
                columnAmount = Columns.Add("Amount", typeof(decimal));
                // TaxBreakdown is free text with no structure enforced here. DatePaid is a
                // DateTime that may be DBNull, which LineItemsRow.IsDatePaidNull reports.
                columnTaxBreakdown = Columns.Add("TaxBreakdown", typeof(string));
                columnName = Columns.Add("Name", typeof(string));
                columnDescription = Columns.Add("Description", typeof(string));
                columnMetaXml = Columns.Add("MetaXml", typeof(string));
                columnDatePaid = Columns.Add("DatePaid", typeof(DateTime));
                // Requires a distinct ID for each line item; InvoiceID and ContainerID are not
                // unique, so many line items can share one invoice or container.
                Constraints.Add(new UniqueConstraint("LineItemsKey1", new DataColumn[] { columnID }, false));
                columnID.AllowDBNull = false;
                columnID.Unique = true;
            }

            /// <summary>
            /// Produces LineItemsRow objects for each new or loaded row.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new LineItemsRow(builder); }

            protected override Type GetRowType() { return typeof(LineItemsRow); }
        }

        public partial class LinkerDataTable : TypedTableBase<LinkerRow>
        {
            private DataColumn columnID, columnStatus, columnTable1ID, columnTable2ID, columnType;

            /// <summary>
            /// Names the table Linker and builds its five columns within the initialization
            /// bracket.
            /// </summary>
            public LinkerDataTable()
            {
                TableName = "Linker";
                BeginInit();
                InitClass();
                EndInit();
            }

            public DataColumn IDColumn { get { return columnID; } }
            public DataColumn StatusColumn { get { return columnStatus; } }
            public DataColumn Table1IDColumn { get { return columnTable1ID; } }
            public DataColumn Table2IDColumn { get { return columnTable2ID; } }
            public DataColumn TypeColumn { get { return columnType; } }

            /// <summary>
            /// Returns the typed LinkerRow at a position; enumeration order is row order, with no
            /// sort.
            /// </summary>
            public LinkerRow this[int index] { get { return (LinkerRow)Rows[index]; } }

            private void InitClass()
            {
                // Each row links two doubles, Table1ID and Table2ID, with an optional Type string.
                // No relation ties either ID to a particular table, so the same pair can be
                // recorded twice under different IDs.
                columnID = Columns.Add("ID", typeof(double));
                columnStatus = Columns.Add("Status", typeof(string));
                columnTable1ID = Columns.Add("Table1ID", typeof(double));
                columnTable2ID = Columns.Add("Table2ID", typeof(double));
                columnType = Columns.Add("Type", typeof(string));
                // Only ID is constrained; Table1ID and Table2ID may be DBNull as far as the table
                // is concerned.
                Constraints.Add(new UniqueConstraint("LinkerKey1", new DataColumn[] { columnID }, false));
                columnID.AllowDBNull = false;
                columnID.Unique = true;
            }

            /// <summary>
            /// Creates LinkerRow instances for the table.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new LinkerRow(builder); }

            protected override Type GetRowType() { return typeof(LinkerRow); }
        }

        public partial class PackageProductLinkDataTable : TypedTableBase<PackageProductLinkRow>
        {
            private DataColumn columnID, columnStatus, columnPackageID, columnProductID, columnAdjustment,
                columnAdjustmentType, columnMetaXml;

            /// <summary>
            /// Names the table PackageProductLink and defines its seven columns inside the
            /// initialization bracket.
            /// </summary>
            public PackageProductLinkDataTable()
            {
                TableName = "PackageProductLink";
                BeginInit();
                InitClass();
                EndInit();
            }

            public DataColumn IDColumn { get { return columnID; } }
            public DataColumn StatusColumn { get { return columnStatus; } }
            public DataColumn PackageIDColumn { get { return columnPackageID; } }
            public DataColumn ProductIDColumn { get { return columnProductID; } }
            public DataColumn AdjustmentColumn { get { return columnAdjustment; } }
            public DataColumn AdjustmentTypeColumn { get { return columnAdjustmentType; } }
            public DataColumn MetaXmlColumn { get { return columnMetaXml; } }

            private void InitClass()
            {
                // Adjustment is a decimal paired with an AdjustmentType string. The table stores
                // both as given and applies neither, so a row with Adjustment 15 means nothing
                // until some reader interprets its AdjustmentType.
                columnID = Columns.Add("ID", typeof(double));
                columnStatus = Columns.Add("Status", typeof(string));
                columnPackageID = Columns.Add("PackageID", typeof(double));
                columnProductID = Columns.Add("ProductID", typeof(double));
                columnAdjustment = Columns.Add("Adjustment", typeof(decimal));
                columnAdjustmentType = Columns.Add("AdjustmentType", typeof(string));
                columnMetaXml = Columns.Add("MetaXml", typeof(string));
                // Requires a distinct ID; PackageID and ProductID are not unique, so one product
                // can appear under the same package in more than one row.
                Constraints.Add(new UniqueConstraint("PackageProductLinkKey1", new DataColumn[] { columnID }, false));
                columnID.AllowDBNull = false;
                columnID.Unique = true;
            }

            /// <summary>
            /// Creates PackageProductLinkRow instances; there is no typed indexer here, so
            /// positional reads cast Rows[index] themselves.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new PackageProductLinkRow(builder); }

            protected override Type GetRowType() { return typeof(PackageProductLinkRow); }
        }

        public partial class PaymentAccountsDataTable : TypedTableBase<PaymentAccountsRow>
        {
            private DataColumn columnID, columnStatus, columnType, columnRole, columnReferenceTable, columnReferenceID,
                columnName, columnAccountNumber, columnDisplayAccountNumber, columnNameOnAccount, columnExpirationDate,
                columnAddrStreet1, columnAddrStreet2, columnAddrCity, columnAddrState, columnAddrZip, columnAddrCountry,
                columnBankName, columnBankPhone, columnRoutingNumber, columnMetaXml, columnBalance, columnSubType,
                columnProductID, columnLastUsed;

            /// <summary>
            /// Names the table PaymentAccounts and builds its twenty-five columns inside BeginInit
            /// and EndInit.
            /// </summary>
            public PaymentAccountsDataTable()
            {
                TableName = "PaymentAccounts";
                BeginInit();
                InitClass();
                EndInit();
            }

            public DataColumn IDColumn { get { return columnID; } }
            public DataColumn StatusColumn { get { return columnStatus; } }
            public DataColumn TypeColumn { get { return columnType; } }
            public DataColumn RoleColumn { get { return columnRole; } }
            public DataColumn ReferenceTableColumn { get { return columnReferenceTable; } }
            public DataColumn ReferenceIDColumn { get { return columnReferenceID; } }
            public DataColumn NameColumn { get { return columnName; } }
            public DataColumn AccountNumberColumn { get { return columnAccountNumber; } }
            public DataColumn DisplayAccountNumberColumn { get { return columnDisplayAccountNumber; } }
            public DataColumn NameOnAccountColumn { get { return columnNameOnAccount; } }
            public DataColumn ExpirationDateColumn { get { return columnExpirationDate; } }
            public DataColumn AddrStreet1Column { get { return columnAddrStreet1; } }
            public DataColumn AddrStreet2Column { get { return columnAddrStreet2; } }
            public DataColumn AddrCityColumn { get { return columnAddrCity; } }
            public DataColumn AddrStateColumn { get { return columnAddrState; } }
            public DataColumn AddrZipColumn { get { return columnAddrZip; } }
            public DataColumn AddrCountryColumn { get { return columnAddrCountry; } }
            public DataColumn BankNameColumn { get { return columnBankName; } }
            public DataColumn BankPhoneColumn { get { return columnBankPhone; } }
            public DataColumn RoutingNumberColumn { get { return columnRoutingNumber; } }
            public DataColumn MetaXmlColumn { get { return columnMetaXml; } }
            public DataColumn BalanceColumn { get { return columnBalance; } }
            public DataColumn SubTypeColumn { get { return columnSubType; } }
            public DataColumn ProductIDColumn { get { return columnProductID; } }
            public DataColumn LastUsedColumn { get { return columnLastUsed; } }

            /// <summary>
            /// Typed positional access to PaymentAccountsRow, throwing IndexOutOfRangeException
            /// past the last row.
            /// </summary>
            public PaymentAccountsRow this[int index] { get { return (PaymentAccountsRow)Rows[index]; } }

            private void InitClass()
            {
                // Defines twenty-five columns. AccountNumber and DisplayAccountNumber are separate
                // strings, and nothing here derives one from the other. ReferenceTable and
                // ReferenceID name an associated record by table name text and ID value. Balance
                // is a decimal, and ExpirationDate and LastUsed are DateTime cells that may be
                // DBNull.
                columnID = Columns.Add("ID", typeof(double));
                columnStatus = Columns.Add("Status", typeof(string));
                columnType = Columns.Add("Type", typeof(string));
                columnRole = Columns.Add("Role", typeof(string));
                columnReferenceTable = Columns.Add("ReferenceTable", typeof(string));
                columnReferenceID = Columns.Add("ReferenceID", typeof(double));
                columnName = Columns.Add("Name", typeof(string));
                columnAccountNumber = Columns.Add("AccountNumber", typeof(string));
                columnDisplayAccountNumber = Columns.Add("DisplayAccountNumber", typeof(string));
                columnNameOnAccount = Columns.Add("NameOnAccount", typeof(string));
                columnExpirationDate = Columns.Add("ExpirationDate", typeof(DateTime));
                columnAddrStreet1 = Columns.Add("AddrStreet1", typeof(string));
                columnAddrStreet2 = Columns.Add("AddrStreet2", typeof(string));
                columnAddrCity = Columns.Add("AddrCity", typeof(string));
                columnAddrState = Columns.Add("AddrState", typeof(string));
                columnAddrZip = Columns.Add("AddrZip", typeof(string));
                columnAddrCountry = Columns.Add("AddrCountry", typeof(string));
                columnBankName = Columns.Add("BankName", typeof(string));
                columnBankPhone = Columns.Add("BankPhone", typeof(string));
                columnRoutingNumber = Columns.Add("RoutingNumber", typeof(string));
                columnMetaXml = Columns.Add("MetaXml", typeof(string));
                columnBalance = Columns.Add("Balance", typeof(decimal));
                columnSubType = Columns.Add("SubType", typeof(string));
                columnProductID = Columns.Add("ProductID", typeof(double));
                columnLastUsed = Columns.Add("LastUsed", typeof(DateTime));
                // Requires a distinct, non-null ID per payment account; ReferenceTable and
                // ReferenceID pairs may repeat across rows.
                Constraints.Add(new UniqueConstraint("PaymentAccountsKey1", new DataColumn[] { columnID }, false));
                columnID.AllowDBNull = false;
                columnID.Unique = true;
            }

            /// <summary>
            /// Creates PaymentAccountsRow objects, which carry null helpers for nearly every
            /// optional column.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new PaymentAccountsRow(builder); }

            protected override Type GetRowType() { return typeof(PaymentAccountsRow); }
        }

        public partial class ProductsDataTable : TypedTableBase<ProductsRow>
        {
            private DataColumn columnID, columnStatus, columnType, columnName, columnCode, columnDescription,
                columnStandardAdults, columnStandardChildren, columnMaxCapacity, columnMaxAdults, columnMaxChildren,
                columnExtendedProductID, columnExtendedRateID, columnPrice, columnUrl, columnUpcCode, columnCompanyID,
                columnRevenueAccountID, columnTaxPlanID, columnMetaXml;

            /// <summary>
            /// Names the table Products, then builds its twenty columns inside the initialization
            /// bracket.
            /// </summary>
            public ProductsDataTable()
            {
                TableName = "Products";
                BeginInit();
                InitClass();
                EndInit();
            }

            public DataColumn IDColumn { get { return columnID; } }
            public DataColumn StatusColumn { get { return columnStatus; } }
            public DataColumn TypeColumn { get { return columnType; } }
            public DataColumn NameColumn { get { return columnName; } }
            public DataColumn CodeColumn { get { return columnCode; } }
            public DataColumn DescriptionColumn { get { return columnDescription; } }
            public DataColumn StandardAdultsColumn { get { return columnStandardAdults; } }
            public DataColumn StandardChildrenColumn { get { return columnStandardChildren; } }
            public DataColumn MaxCapacityColumn { get { return columnMaxCapacity; } }
            public DataColumn MaxAdultsColumn { get { return columnMaxAdults; } }
            public DataColumn MaxChildrenColumn { get { return columnMaxChildren; } }
            public DataColumn ExtendedProductIDColumn { get { return columnExtendedProductID; } }
            public DataColumn ExtendedRateIDColumn { get { return columnExtendedRateID; } }
            public DataColumn PriceColumn { get { return columnPrice; } }
            public DataColumn UrlColumn { get { return columnUrl; } }
            public DataColumn UpcCodeColumn { get { return columnUpcCode; } }
            public DataColumn CompanyIDColumn { get { return columnCompanyID; } }
            public DataColumn RevenueAccountIDColumn { get { return columnRevenueAccountID; } }
            public DataColumn TaxPlanIDColumn { get { return columnTaxPlanID; } }
            public DataColumn MetaXmlColumn { get { return columnMetaXml; } }

            /// <summary>
            /// Returns the ProductsRow at a position in insertion and loading order.
            /// </summary>
            public ProductsRow this[int index] { get { return (ProductsRow)Rows[index]; } }

            private void InitClass()
            {
                // Defines twenty columns. The capacity columns are int, Price is a decimal, and
                // CompanyID, RevenueAccountID and TaxPlanID are doubles named after the Companies,
                // RevenueAccounts and TaxPlans keys. No DataRelation ties them, so a TaxPlanID
                // with no matching TaxPlans row is accepted.
                columnID = Columns.Add("ID", typeof(double));
                columnStatus = Columns.Add("Status", typeof(string));
                columnType = Columns.Add("Type", typeof(string));
                columnName = Columns.Add("Name", typeof(string));
                columnCode = Columns.Add("Code", typeof(string));
                columnDescription = Columns.Add("Description", typeof(string));
                columnStandardAdults = Columns.Add("StandardAdults", typeof(int));
                columnStandardChildren = Columns.Add("StandardChildren", typeof(int));
                columnMaxCapacity = Columns.Add("MaxCapacity", typeof(int));
                columnMaxAdults = Columns.Add("MaxAdults", typeof(int));
                columnMaxChildren = Columns.Add("MaxChildren", typeof(int));
                columnExtendedProductID = Columns.Add("ExtendedProductID", typeof(double));
                columnExtendedRateID = Columns.Add("ExtendedRateID", typeof(double));
                columnPrice = Columns.Add("Price", typeof(decimal));
                columnUrl = Columns.Add("Url", typeof(string));
                columnUpcCode = Columns.Add("UpcCode", typeof(string));
                columnCompanyID = Columns.Add("CompanyID", typeof(double));
                columnRevenueAccountID = Columns.Add("RevenueAccountID", typeof(double));
                columnTaxPlanID = Columns.Add("TaxPlanID", typeof(double));
                columnMetaXml = Columns.Add("MetaXml", typeof(string));
                // Requires a distinct ID per product; Code and UpcCode carry no uniqueness rule
                // here.
                Constraints.Add(new UniqueConstraint("ProductsKey1", new DataColumn[] { columnID }, false));
                columnID.AllowDBNull = false;
                columnID.Unique = true;
            }

            /// <summary>
            /// Creates ProductsRow instances for the table.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ProductsRow(builder); }

            protected override Type GetRowType() { return typeof(ProductsRow); }
        }

        public partial class RateMatrixDataTable : TypedTableBase<RateMatrixRow>
        {
            private DataColumn columnID, columnStatus, columnProductID, columnRateTypeID, columnDate, columnRate,
                columnMinimumStay, columnAvailable;

            /// <summary>
            /// Names the table RateMatrix and builds its eight columns within the initialization
            /// bracket.
            /// </summary>
            public RateMatrixDataTable()
            {
                TableName = "RateMatrix";
                BeginInit();
                InitClass();
                EndInit();
            }

            public DataColumn IDColumn { get { return columnID; } }
            public DataColumn StatusColumn { get { return columnStatus; } }
            public DataColumn ProductIDColumn { get { return columnProductID; } }
            public DataColumn RateTypeIDColumn { get { return columnRateTypeID; } }
            public DataColumn DateColumn { get { return columnDate; } }
            public DataColumn RateColumn { get { return columnRate; } }
            public DataColumn MinimumStayColumn { get { return columnMinimumStay; } }
            public DataColumn AvailableColumn { get { return columnAvailable; } }

            private void InitClass()
            {
                // ID is the only unique column, so two rows with the same ProductID, RateTypeID
                // and Date are both accepted, and a reader looking for one rate per day must
                // decide which to use. Rate is a decimal, and MinimumStay and Available are ints.
                columnID = Columns.Add("ID", typeof(double));
                columnStatus = Columns.Add("Status", typeof(string));
                columnProductID = Columns.Add("ProductID", typeof(double));
                columnRateTypeID = Columns.Add("RateTypeID", typeof(double));
                columnDate = Columns.Add("Date", typeof(DateTime));
                columnRate = Columns.Add("Rate", typeof(decimal));
                columnMinimumStay = Columns.Add("MinimumStay", typeof(int));
                columnAvailable = Columns.Add("Available", typeof(int));
                // Same required, distinct ID key as the other tables, named RateMatrixKey1 in
                // Constraints.
                Constraints.Add(new UniqueConstraint("RateMatrixKey1", new DataColumn[] { columnID }, false));
                columnID.AllowDBNull = false;
                columnID.Unique = true;
            }

            /// <summary>
            /// Creates RateMatrixRow instances; there is no typed indexer, so positional reads cast
            /// Rows[index].
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new RateMatrixRow(builder); }

            protected override Type GetRowType() { return typeof(RateMatrixRow); }
        }

        public partial class RateTypesDataTable : TypedTableBase<RateTypesRow>
        {
            private DataColumn columnID, columnStatus, columnName, columnCalculation, columnTaxPlanID, columnMinimumStay,
                columnNetRate, columnBookingEngine, columnWebervations, columnAvailabilityOnline, columnGDS, columnMetaXml;

            /// <summary>
            /// Names the table RateTypes and builds its twelve columns within BeginInit and
            /// EndInit.
            /// </summary>
            public RateTypesDataTable()
            {
                TableName = "RateTypes";
                BeginInit();
                InitClass();
                EndInit();
            }

            public DataColumn IDColumn { get { return columnID; } }
            public DataColumn StatusColumn { get { return columnStatus; } }
            public DataColumn NameColumn { get { return columnName; } }
            public DataColumn CalculationColumn { get { return columnCalculation; } }
            public DataColumn TaxPlanIDColumn { get { return columnTaxPlanID; } }
            public DataColumn MinimumStayColumn { get { return columnMinimumStay; } }
            public DataColumn NetRateColumn { get { return columnNetRate; } }
            public DataColumn BookingEngineColumn { get { return columnBookingEngine; } }
            public DataColumn WebervationsColumn { get { return columnWebervations; } }
            public DataColumn AvailabilityOnlineColumn { get { return columnAvailabilityOnline; } }
            public DataColumn GDSColumn { get { return columnGDS; } }
            public DataColumn MetaXmlColumn { get { return columnMetaXml; } }

            /// <summary>
            /// Typed positional access returning RateTypesRow.
            /// </summary>
            public RateTypesRow this[int index] { get { return (RateTypesRow)Rows[index]; } }

            private void InitClass()
            {
                // MinimumStay is a string here, although BaseRates, Seasons and RateMatrix store
                // an int under the same name, so comparing them needs a conversion. The five bool
                // columns after NetRate's position are flags that may be DBNull, and RateTypesRow
                // reads them without a null check.
                columnID = Columns.Add("ID", typeof(double));
                columnStatus = Columns.Add("Status", typeof(string));
                columnName = Columns.Add("Name", typeof(string));
                columnCalculation = Columns.Add("Calculation", typeof(string));
                columnTaxPlanID = Columns.Add("TaxPlanID", typeof(double));
                columnMinimumStay = Columns.Add("MinimumStay", typeof(string));
                columnNetRate = Columns.Add("NetRate", typeof(bool));
                columnBookingEngine = Columns.Add("BookingEngine", typeof(bool));
                columnWebervations = Columns.Add("Webervations", typeof(bool));
                columnAvailabilityOnline = Columns.Add("AvailabilityOnline", typeof(bool));
                columnGDS = Columns.Add("GDS", typeof(bool));
                columnMetaXml = Columns.Add("MetaXml", typeof(string));
                // Makes ID required and distinct for rate types; Name is not unique, so two rate
                // types may share a name.
                Constraints.Add(new UniqueConstraint("RateTypesKey1", new DataColumn[] { columnID }, false));
                columnID.AllowDBNull = false;
                columnID.Unique = true;
            }

            /// <summary>
            /// Creates RateTypesRow instances for the table.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new RateTypesRow(builder); }

            protected override Type GetRowType() { return typeof(RateTypesRow); }
        }

        public partial class RevenueAccountsDataTable : TypedTableBase<RevenueAccountsRow>
        {
            private DataColumn columnID, columnStatus, columnType, columnName, columnNumber, columnMetaXml;

            /// <summary>
            /// Names the table RevenueAccounts and defines its six columns inside the
            /// initialization bracket.
            /// </summary>
            public RevenueAccountsDataTable()
            {
                TableName = "RevenueAccounts";
                BeginInit();
                InitClass();
                EndInit();
            }

            public DataColumn IDColumn { get { return columnID; } }
            public DataColumn StatusColumn { get { return columnStatus; } }
            public DataColumn TypeColumn { get { return columnType; } }
            public DataColumn NameColumn { get { return columnName; } }
            public DataColumn NumberColumn { get { return columnNumber; } }
            public DataColumn MetaXmlColumn { get { return columnMetaXml; } }

            private void InitClass()
            {
                // Number is a string, so an account number keeps leading zeros: "0040" stays four
                // characters rather than becoming 40.
                columnID = Columns.Add("ID", typeof(double));
                columnStatus = Columns.Add("Status", typeof(string));
                columnType = Columns.Add("Type", typeof(string));
                columnName = Columns.Add("Name", typeof(string));
                columnNumber = Columns.Add("Number", typeof(string));
                columnMetaXml = Columns.Add("MetaXml", typeof(string));
                // Requires a distinct ID; Number has no uniqueness rule, so two accounts may share
                // one.
                Constraints.Add(new UniqueConstraint("RevenueAccountsKey1", new DataColumn[] { columnID }, false));
                columnID.AllowDBNull = false;
                columnID.Unique = true;
            }

            /// <summary>
            /// Creates RevenueAccountsRow instances; there is no typed indexer, so positional
            /// access goes through Rows.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new RevenueAccountsRow(builder); }

            protected override Type GetRowType() { return typeof(RevenueAccountsRow); }
        }

        public partial class SeasonsDataTable : TypedTableBase<SeasonsRow>
        {
            private DataColumn columnID, columnStatus, columnName, columnFromDay, columnFromMonth, columnToDay,
                columnToMonth, columnAdjustment, columnAdjustmentType, columnMinimumStay, columnMetaXml;

            /// <summary>
            /// Names the table Seasons and defines its eleven columns inside BeginInit and EndInit.
            /// </summary>
            public SeasonsDataTable()
            {
                TableName = "Seasons";
                BeginInit();
                InitClass();
                EndInit();
            }

            public DataColumn IDColumn { get { return columnID; } }
            public DataColumn StatusColumn { get { return columnStatus; } }
            public DataColumn NameColumn { get { return columnName; } }
            public DataColumn FromDayColumn { get { return columnFromDay; } }
            public DataColumn FromMonthColumn { get { return columnFromMonth; } }
            public DataColumn ToDayColumn { get { return columnToDay; } }
            public DataColumn ToMonthColumn { get { return columnToMonth; } }
            public DataColumn AdjustmentColumn { get { return columnAdjustment; } }
            public DataColumn AdjustmentTypeColumn { get { return columnAdjustmentType; } }
            public DataColumn MinimumStayColumn { get { return columnMinimumStay; } }
            public DataColumn MetaXmlColumn { get { return columnMetaXml; } }

            /// <summary>
            /// Returns the SeasonsRow at a position; row order is not sorted by dates.
            /// </summary>
            public SeasonsRow this[int index] { get { return (SeasonsRow)Rows[index]; } }

            private void InitClass()
            {
                // Rows carry day and month pairs without a year. The table enforces no range, so a
                // FromMonth of 13 or a ToDay of 0 is stored as given, and a span such as FromMonth
                // 11 to ToMonth 2 is representable even though its end precedes its start within
                // one year.
                columnID = Columns.Add("ID", typeof(double));
                columnStatus = Columns.Add("Status", typeof(string));
                columnName = Columns.Add("Name", typeof(string));
                columnFromDay = Columns.Add("FromDay", typeof(int));
                columnFromMonth = Columns.Add("FromMonth", typeof(int));
                columnToDay = Columns.Add("ToDay", typeof(int));
                columnToMonth = Columns.Add("ToMonth", typeof(int));
                columnAdjustment = Columns.Add("Adjustment", typeof(decimal));
                columnAdjustmentType = Columns.Add("AdjustmentType", typeof(string));
                columnMinimumStay = Columns.Add("MinimumStay", typeof(int));
                columnMetaXml = Columns.Add("MetaXml", typeof(string));
                // Requires a distinct ID per season; overlapping day and month spans across rows
                // are not detected.
                Constraints.Add(new UniqueConstraint("SeasonsKey1", new DataColumn[] { columnID }, false));
                columnID.AllowDBNull = false;
                columnID.Unique = true;
            }

            /// <summary>
            /// Creates SeasonsRow instances for the table.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new SeasonsRow(builder); }

            protected override Type GetRowType() { return typeof(SeasonsRow); }
        }

        public partial class TaxMatrixDataTable : TypedTableBase<TaxMatrixRow>
        {
            private DataColumn columnID, columnStatus, columnTaxID, columnDate, columnAmount, columnAmountType,
                columnCalculation;

            /// <summary>
            /// Names the table TaxMatrix and builds its seven columns inside the initialization
            /// bracket.
            /// </summary>
            public TaxMatrixDataTable()
            {
                TableName = "TaxMatrix";
                BeginInit();
                InitClass();
                EndInit();
            }

            public DataColumn IDColumn { get { return columnID; } }
            public DataColumn StatusColumn { get { return columnStatus; } }
            public DataColumn TaxIDColumn { get { return columnTaxID; } }
            public DataColumn DateColumn { get { return columnDate; } }
            public DataColumn AmountColumn { get { return columnAmount; } }
            public DataColumn AmountTypeColumn { get { return columnAmountType; } }
            public DataColumn CalculationColumn { get { return columnCalculation; } }

            private void InitClass()
            {
                // Each row pairs a TaxID value and a Date with a decimal Amount, plus AmountType
                // and Calculation strings that are stored without interpretation. Only ID is
                // unique, so one TaxID can have two rows for the same Date.
                columnID = Columns.Add("ID", typeof(double));
                columnStatus = Columns.Add("Status", typeof(string));
                columnTaxID = Columns.Add("TaxID", typeof(double));
                columnDate = Columns.Add("Date", typeof(DateTime));
                columnAmount = Columns.Add("Amount", typeof(decimal));
                columnAmountType = Columns.Add("AmountType", typeof(string));
                columnCalculation = Columns.Add("Calculation", typeof(string));
                // Same required, distinct ID rule as the other tables, under the name
                // TaxMatrixKey1.
                Constraints.Add(new UniqueConstraint("TaxMatrixKey1", new DataColumn[] { columnID }, false));
                columnID.AllowDBNull = false;
                columnID.Unique = true;
            }

            /// <summary>
            /// Creates TaxMatrixRow instances; there is no typed indexer, so positional reads cast
            /// Rows[index].
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new TaxMatrixRow(builder); }

            protected override Type GetRowType() { return typeof(TaxMatrixRow); }
        }

        public partial class TaxPlansDataTable : TypedTableBase<TaxPlansRow>
        {
            private DataColumn columnID, columnStatus, columnName, columnMetaXml;

            /// <summary>
            /// Names the table TaxPlans and defines its four columns inside BeginInit and EndInit.
            /// </summary>
            public TaxPlansDataTable()
            {
                TableName = "TaxPlans";
                BeginInit();
                InitClass();
                EndInit();
            }

            public DataColumn IDColumn { get { return columnID; } }
            public DataColumn StatusColumn { get { return columnStatus; } }
            public DataColumn NameColumn { get { return columnName; } }
            public DataColumn MetaXmlColumn { get { return columnMetaXml; } }

            /// <summary>
            /// Typed positional access returning TaxPlansRow.
            /// </summary>
            public TaxPlansRow this[int index] { get { return (TaxPlansRow)Rows[index]; } }

            private void InitClass()
            {
                // The table has no column listing taxes. TaxPlansTaxesLink has TaxPlanID and TaxID
                // columns for pairing a plan's ID with tax IDs.
                columnID = Columns.Add("ID", typeof(double));
                columnStatus = Columns.Add("Status", typeof(string));
                columnName = Columns.Add("Name", typeof(string));
                columnMetaXml = Columns.Add("MetaXml", typeof(string));
                // Makes ID required and distinct; Name may repeat across plans.
                Constraints.Add(new UniqueConstraint("TaxPlansKey1", new DataColumn[] { columnID }, false));
                columnID.AllowDBNull = false;
                columnID.Unique = true;
            }

            /// <summary>
            /// Creates TaxPlansRow instances for the table.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new TaxPlansRow(builder); }

            protected override Type GetRowType() { return typeof(TaxPlansRow); }
        }

        public partial class TaxPlansTaxesLinkDataTable : TypedTableBase<TaxPlansTaxesLinkRow>
        {
            private DataColumn columnID, columnStatus, columnTaxPlanID, columnTaxID;

            /// <summary>
            /// Names the table TaxPlansTaxesLink and defines its four columns inside the
            /// initialization bracket.
            /// </summary>
            public TaxPlansTaxesLinkDataTable()
            {
                TableName = "TaxPlansTaxesLink";
                BeginInit();
                InitClass();
                EndInit();
            }

            public DataColumn IDColumn { get { return columnID; } }
            public DataColumn StatusColumn { get { return columnStatus; } }
            public DataColumn TaxPlanIDColumn { get { return columnTaxPlanID; } }
            public DataColumn TaxIDColumn { get { return columnTaxID; } }

            /// <summary>
            /// Returns the link row at a position.
            /// </summary>
            public TaxPlansTaxesLinkRow this[int index] { get { return (TaxPlansTaxesLinkRow)Rows[index]; } }

            private void InitClass()
            {
                // Each row pairs one TaxPlanID with one TaxID. Only ID is unique, so the same plan
                // and tax pair can appear twice, e.g. plan 3 with tax 8 in two rows, and a reader
                // counting taxes per plan would then count tax 8 twice.
                columnID = Columns.Add("ID", typeof(double));
                columnStatus = Columns.Add("Status", typeof(string));
                columnTaxPlanID = Columns.Add("TaxPlanID", typeof(double));
                columnTaxID = Columns.Add("TaxID", typeof(double));
                // Requires a distinct, non-null ID per link row.
                Constraints.Add(new UniqueConstraint("TaxPlansTaxesLinkKey1", new DataColumn[] { columnID }, false));
                columnID.AllowDBNull = false;
                columnID.Unique = true;
            }

            /// <summary>
            /// Creates TaxPlansTaxesLinkRow instances for the table.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new TaxPlansTaxesLinkRow(builder); }

            protected override Type GetRowType() { return typeof(TaxPlansTaxesLinkRow); }
        }

        public partial class TaxesDataTable : TypedTableBase<TaxesRow>
        {
            private DataColumn columnID, columnStatus, columnName, columnAmount, columnAmountType, columnCalculation,
                columnMetaXml;

            /// <summary>
            /// Names the table Taxes and defines its seven columns inside BeginInit and EndInit.
            /// </summary>
            public TaxesDataTable()
            {
                TableName = "Taxes";
                BeginInit();
                InitClass();
                EndInit();
            }

            public DataColumn IDColumn { get { return columnID; } }
            public DataColumn StatusColumn { get { return columnStatus; } }
            public DataColumn NameColumn { get { return columnName; } }
            public DataColumn AmountColumn { get { return columnAmount; } }
            public DataColumn AmountTypeColumn { get { return columnAmountType; } }
            public DataColumn CalculationColumn { get { return columnCalculation; } }
            public DataColumn MetaXmlColumn { get { return columnMetaXml; } }

            /// <summary>
            /// Typed positional access returning TaxesRow.
            /// </summary>
            public TaxesRow this[int index] { get { return (TaxesRow)Rows[index]; } }

            private void InitClass()
            {
                // Uses the same Amount, AmountType and Calculation columns and types as TaxMatrix,
                // but without Date or TaxID; Amount is a decimal, and the other two are strings
                // stored as given.
                columnID = Columns.Add("ID", typeof(double));
                columnStatus = Columns.Add("Status", typeof(string));
                columnName = Columns.Add("Name", typeof(string));
                columnAmount = Columns.Add("Amount", typeof(decimal));
                columnAmountType = Columns.Add("AmountType", typeof(string));
                columnCalculation = Columns.Add("Calculation", typeof(string));
                columnMetaXml = Columns.Add("MetaXml", typeof(string));
                // Requires a distinct ID; tax names may repeat.
                Constraints.Add(new UniqueConstraint("TaxesKey1", new DataColumn[] { columnID }, false));
                columnID.AllowDBNull = false;
                columnID.Unique = true;
            }

            /// <summary>
            /// Creates TaxesRow instances for the table.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new TaxesRow(builder); }

            protected override Type GetRowType() { return typeof(TaxesRow); }
        }

        public partial class TemplatesDataTable : TypedTableBase<TemplatesRow>
        {
            private DataColumn columnID, columnStatus, columnType, columnName, columnHash, columnRevision, columnCode,
                columnIsBuiltin;

            /// <summary>
            /// Names the table Templates and defines its eight columns inside the initialization
            /// bracket.
            /// </summary>
            public TemplatesDataTable()
            {
                TableName = "Templates";
                BeginInit();
                InitClass();
                EndInit();
            }

            public DataColumn IDColumn { get { return columnID; } }
            public DataColumn StatusColumn { get { return columnStatus; } }
            public DataColumn TypeColumn { get { return columnType; } }
            public DataColumn NameColumn { get { return columnName; } }
            public DataColumn HashColumn { get { return columnHash; } }
            public DataColumn RevisionColumn { get { return columnRevision; } }
            public DataColumn CodeColumn { get { return columnCode; } }
            public DataColumn IsBuiltinColumn { get { return columnIsBuiltin; } }

            private void InitClass()
            {
                // Hash is a string and Revision an int. Code is a decimal here, unlike the string
                // Code columns in Products and AvailabilitySearch, and IsBuiltin is a bool that
                // TemplatesRow reads without a null check.
                columnID = Columns.Add("ID", typeof(double));
                columnStatus = Columns.Add("Status", typeof(string));
                columnType = Columns.Add("Type", typeof(string));
                columnName = Columns.Add("Name", typeof(string));
                columnHash = Columns.Add("Hash", typeof(string));
                columnRevision = Columns.Add("Revision", typeof(int));
                columnCode = Columns.Add("Code", typeof(decimal));
                columnIsBuiltin = Columns.Add("IsBuiltin", typeof(bool));
                // Requires a distinct ID; two templates may share a Name and Revision.
                Constraints.Add(new UniqueConstraint("TemplatesKey1", new DataColumn[] { columnID }, false));
                columnID.AllowDBNull = false;
                columnID.Unique = true;
            }

            /// <summary>
            /// Creates TemplatesRow instances; there is no typed indexer, so positional access
            /// casts Rows[index].
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new TemplatesRow(builder); }

            protected override Type GetRowType() { return typeof(TemplatesRow); }
        }

        public partial class TransactionsDataTable : TypedTableBase<TransactionsRow>
        {
            private DataColumn columnID, columnEvent, columnStatus, columnAmount, columnInsertDate, columnType,
                columnCreditCardTransactionId, columnAuthorizationCode, columnIntuitSessionTicket, columnIsCardPresent,
                columnInsertedByUserID, columnPaymentAccountID, columnReferenceTable, columnReferenceID,
                columnBeginTransactionID, columnNotes, columnMetaXml, columnResultCode, columnResultMessage,
                columnTxnAuthorizationTime;

            /// <summary>
            /// Names the table Transactions and builds its twenty columns inside BeginInit and
            /// EndInit.
            /// </summary>
            public TransactionsDataTable()
            {
                TableName = "Transactions";
                BeginInit();
                InitClass();
                EndInit();
            }

            public DataColumn IDColumn { get { return columnID; } }
            public DataColumn EventColumn { get { return columnEvent; } }
            public DataColumn StatusColumn { get { return columnStatus; } }
            public DataColumn AmountColumn { get { return columnAmount; } }
            public DataColumn InsertDateColumn { get { return columnInsertDate; } }
            public DataColumn TypeColumn { get { return columnType; } }
            public DataColumn CreditCardTransactionIdColumn { get { return columnCreditCardTransactionId; } }
            public DataColumn AuthorizationCodeColumn { get { return columnAuthorizationCode; } }
            public DataColumn IntuitSessionTicketColumn { get { return columnIntuitSessionTicket; } }
            public DataColumn IsCardPresentColumn { get { return columnIsCardPresent; } }
            public DataColumn InsertedByUserIDColumn { get { return columnInsertedByUserID; } }
            public DataColumn PaymentAccountIDColumn { get { return columnPaymentAccountID; } }
            public DataColumn ReferenceTableColumn { get { return columnReferenceTable; } }
            public DataColumn ReferenceIDColumn { get { return columnReferenceID; } }
            public DataColumn BeginTransactionIDColumn { get { return columnBeginTransactionID; } }
            public DataColumn NotesColumn { get { return columnNotes; } }
            public DataColumn MetaXmlColumn { get { return columnMetaXml; } }
            public DataColumn ResultCodeColumn { get { return columnResultCode; } }
            public DataColumn ResultMessageColumn { get { return columnResultMessage; } }
            public DataColumn TxnAuthorizationTimeColumn { get { return columnTxnAuthorizationTime; } }

            /// <summary>
            /// Typed positional access returning TransactionsRow.
            /// </summary>
            public TransactionsRow this[int index] { get { return (TransactionsRow)Rows[index]; } }

            private void InitClass()
            {
                // Defines twenty columns. Amount is a decimal, and InsertDate and
                // TxnAuthorizationTime are DateTime. BeginTransactionID is a double like ID, so
                // one row can hold another row's ID from this same table, and ReferenceTable with
                // ReferenceID name a related record by table name text and ID value.
                columnID = Columns.Add("ID", typeof(double));
                columnEvent = Columns.Add("Event", typeof(string));
                columnStatus = Columns.Add("Status", typeof(string));
                columnAmount = Columns.Add("Amount", typeof(decimal));
                columnInsertDate = Columns.Add("InsertDate", typeof(DateTime));
                columnType = Columns.Add("Type", typeof(string));
                columnCreditCardTransactionId = Columns.Add("CreditCardTransactionId", typeof(string));
                columnAuthorizationCode = Columns.Add("AuthorizationCode", typeof(string));
                columnIntuitSessionTicket = Columns.Add("IntuitSessionTicket", typeof(string));
                columnIsCardPresent = Columns.Add("IsCardPresent", typeof(bool));
                columnInsertedByUserID = Columns.Add("InsertedByUserID", typeof(double));
                columnPaymentAccountID = Columns.Add("PaymentAccountID", typeof(double));
                columnReferenceTable = Columns.Add("ReferenceTable", typeof(string));
                columnReferenceID = Columns.Add("ReferenceID", typeof(double));
                columnBeginTransactionID = Columns.Add("BeginTransactionID", typeof(double));
                columnNotes = Columns.Add("Notes", typeof(string));
                columnMetaXml = Columns.Add("MetaXml", typeof(string));
                // ResultCode is an int and ResultMessage a string; both may be DBNull, and
                // TransactionsRow offers null helpers for each.
                columnResultCode = Columns.Add("ResultCode", typeof(int));
                columnResultMessage = Columns.Add("ResultMessage", typeof(string));
                columnTxnAuthorizationTime = Columns.Add("TxnAuthorizationTime", typeof(DateTime));
                // Requires a distinct ID per transaction; CreditCardTransactionId and
                // AuthorizationCode have no uniqueness rule here.
                Constraints.Add(new UniqueConstraint("TransactionsKey1", new DataColumn[] { columnID }, false));
                columnID.AllowDBNull = false;
                columnID.Unique = true;
            }

            /// <summary>
            /// Creates TransactionsRow instances for the table.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new TransactionsRow(builder); }

            protected override Type GetRowType() { return typeof(TransactionsRow); }
        }

        public partial class UserLinksDataTable : TypedTableBase<UserLinksRow>
        {
            private DataColumn columnID, columnStatus, columnUserID, columnReferenceTable, columnReferenceID;

            /// <summary>
            /// Names the table UserLinks and defines its five columns inside the initialization
            /// bracket.
            /// </summary>
            public UserLinksDataTable()
            {
                TableName = "UserLinks";
                BeginInit();
                InitClass();
                EndInit();
            }

            public DataColumn IDColumn { get { return columnID; } }
            public DataColumn StatusColumn { get { return columnStatus; } }
            public DataColumn UserIDColumn { get { return columnUserID; } }
            public DataColumn ReferenceTableColumn { get { return columnReferenceTable; } }
            public DataColumn ReferenceIDColumn { get { return columnReferenceID; } }

            /// <summary>
            /// Returns the UserLinksRow at a position.
            /// </summary>
            public UserLinksRow this[int index] { get { return (UserLinksRow)Rows[index]; } }

            private void InitClass()
            {
                // ReferenceTable and ReferenceID tie a UserID to a record by table name text and
                // ID value. Only ID is unique, so linking the same user to the same record twice
                // is accepted.
                columnID = Columns.Add("ID", typeof(double));
                columnStatus = Columns.Add("Status", typeof(string));
                columnUserID = Columns.Add("UserID", typeof(double));
                columnReferenceTable = Columns.Add("ReferenceTable", typeof(string));
                columnReferenceID = Columns.Add("ReferenceID", typeof(double));
                // Requires a distinct, non-null ID per link.
                Constraints.Add(new UniqueConstraint("UserLinksKey1", new DataColumn[] { columnID }, false));
                columnID.AllowDBNull = false;
                columnID.Unique = true;
            }

            /// <summary>
            /// Creates UserLinksRow instances for the table.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new UserLinksRow(builder); }

            protected override Type GetRowType() { return typeof(UserLinksRow); }
        }

        public partial class UsersDataTable : TypedTableBase<UsersRow>
        {
            private DataColumn columnID, columnStatus, columnType, columnCompanyId, columnLoginName, columnEmail1,
                columnEmail2, columnPrefix, columnFirstName, columnLastName, columnAddrStreet1, columnAddrStreet2,
                columnAddrCity, columnAddrState, columnAddrZip, columnAddrCountry, columnPhone1, columnPhone2, columnPhone3,
                columnFax, columnAddr2Street1, columnAddr2Street2, columnAddr2City, columnAddr2State, columnAddr2Zip,
                columnAddr2Country, columnNotes, columnMetaXml, columnMarketingPermission, columnCompanyName,
                columnOtherNames, columnSource;

            /// <summary>
            /// Names the table Users and builds its thirty-two columns inside BeginInit and
            /// EndInit.
            /// </summary>
            public UsersDataTable()
            {
                TableName = "Users";
                BeginInit();
                InitClass();
                EndInit();
            }

            public DataColumn IDColumn { get { return columnID; } }
            public DataColumn StatusColumn { get { return columnStatus; } }
            public DataColumn TypeColumn { get { return columnType; } }
            public DataColumn CompanyIdColumn { get { return columnCompanyId; } }
            public DataColumn LoginNameColumn { get { return columnLoginName; } }
            public DataColumn Email1Column { get { return columnEmail1; } }
            public DataColumn Email2Column { get { return columnEmail2; } }
            public DataColumn PrefixColumn { get { return columnPrefix; } }
            public DataColumn FirstNameColumn { get { return columnFirstName; } }
            public DataColumn LastNameColumn { get { return columnLastName; } }
            public DataColumn AddrStreet1Column { get { return columnAddrStreet1; } }
            public DataColumn AddrStreet2Column { get { return columnAddrStreet2; } }
            public DataColumn AddrCityColumn { get { return columnAddrCity; } }
            public DataColumn AddrStateColumn { get { return columnAddrState; } }
            public DataColumn AddrZipColumn { get { return columnAddrZip; } }
            public DataColumn AddrCountryColumn { get { return columnAddrCountry; } }
            public DataColumn Phone1Column { get { return columnPhone1; } }
            public DataColumn Phone2Column { get { return columnPhone2; } }
            public DataColumn Phone3Column { get { return columnPhone3; } }
            public DataColumn FaxColumn { get { return columnFax; } }
            public DataColumn Addr2Street1Column { get { return columnAddr2Street1; } }
            public DataColumn Addr2Street2Column { get { return columnAddr2Street2; } }
            public DataColumn Addr2CityColumn { get { return columnAddr2City; } }
            public DataColumn Addr2StateColumn { get { return columnAddr2State; } }
            public DataColumn Addr2ZipColumn { get { return columnAddr2Zip; } }
            public DataColumn Addr2CountryColumn { get { return columnAddr2Country; } }
            public DataColumn NotesColumn { get { return columnNotes; } }
            public DataColumn MetaXmlColumn { get { return columnMetaXml; } }
            public DataColumn MarketingPermissionColumn { get { return columnMarketingPermission; } }
            public DataColumn CompanyNameColumn { get { return columnCompanyName; } }
            public DataColumn OtherNamesColumn { get { return columnOtherNames; } }
            public DataColumn SourceColumn { get { return columnSource; } }

            /// <summary>
            /// Typed positional access returning UsersRow.
            /// </summary>
            public UsersRow this[int index] { get { return (UsersRow)Rows[index]; } }

            private void InitClass()
            {
                // Defines thirty-two columns with two address blocks, Addr and Addr2, of the same
                // shape. The column is named CompanyId, unlike CompanyID in Products;
                // Columns["CompanyID"] still finds it, because DataColumnCollection falls back to
                // a case-insensitive match when there is no exact one.
                columnID = Columns.Add("ID", typeof(double));
                columnStatus = Columns.Add("Status", typeof(string));
                columnType = Columns.Add("Type", typeof(string));
                columnCompanyId = Columns.Add("CompanyId", typeof(double));
                columnLoginName = Columns.Add("LoginName", typeof(string));
                columnEmail1 = Columns.Add("Email1", typeof(string));
                columnEmail2 = Columns.Add("Email2", typeof(string));
                columnPrefix = Columns.Add("Prefix", typeof(string));
                columnFirstName = Columns.Add("FirstName", typeof(string));
                columnLastName = Columns.Add("LastName", typeof(string));
                columnAddrStreet1 = Columns.Add("AddrStreet1", typeof(string));
                columnAddrStreet2 = Columns.Add("AddrStreet2", typeof(string));
                columnAddrCity = Columns.Add("AddrCity", typeof(string));
                columnAddrState = Columns.Add("AddrState", typeof(string));
                columnAddrZip = Columns.Add("AddrZip", typeof(string));
                columnAddrCountry = Columns.Add("AddrCountry", typeof(string));
                columnPhone1 = Columns.Add("Phone1", typeof(string));
                columnPhone2 = Columns.Add("Phone2", typeof(string));
                columnPhone3 = Columns.Add("Phone3", typeof(string));
                columnFax = Columns.Add("Fax", typeof(string));
                columnAddr2Street1 = Columns.Add("Addr2Street1", typeof(string));
                columnAddr2Street2 = Columns.Add("Addr2Street2", typeof(string));
                columnAddr2City = Columns.Add("Addr2City", typeof(string));
                columnAddr2State = Columns.Add("Addr2State", typeof(string));
                columnAddr2Zip = Columns.Add("Addr2Zip", typeof(string));
                columnAddr2Country = Columns.Add("Addr2Country", typeof(string));
                columnNotes = Columns.Add("Notes", typeof(string));
                columnMetaXml = Columns.Add("MetaXml", typeof(string));
                // MarketingPermission is a bool that may be DBNull. UsersRow reads it without a
                // null check, so an unset value throws StrongTypingException rather than reading
                // as false.
                columnMarketingPermission = Columns.Add("MarketingPermission", typeof(bool));
                columnCompanyName = Columns.Add("CompanyName", typeof(string));
                columnOtherNames = Columns.Add("OtherNames", typeof(string));
                columnSource = Columns.Add("Source", typeof(string));
                // Requires a distinct ID per user; LoginName and the e-mail columns have no
                // uniqueness rule in this table.
                Constraints.Add(new UniqueConstraint("UsersKey1", new DataColumn[] { columnID }, false));
                columnID.AllowDBNull = false;
                columnID.Unique = true;
            }

            /// <summary>
            /// Creates UsersRow instances for the table.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new UsersRow(builder); }

            protected override Type GetRowType() { return typeof(UsersRow); }
        }

        [Serializable]
        [XmlSchemaProvider("GetTypedTableSchema")]
        public partial class JobScheduleDataTable : TypedTableBase<JobScheduleRow>
        {
            /// <summary>
            /// Column references read by JobScheduleRow's getters; each getter passes one of these
            /// columns to ColumnValue.
            /// </summary>
            private DataColumn columnID;
            private DataColumn columnStatus;
            private DataColumn columnType;
            private DataColumn columnExecuteDate;
            private DataColumn columnName;
            /// <summary>
            /// cs holds the handlers added through JobScheduleRowChanged, and cq those added
            /// through JobScheduleRowChanging. Both stay null until the first handler is added.
            /// </summary>
            private JobScheduleRowChangeEventHandler cs;
            private JobScheduleRowChangeEventHandler cq;
            private JobScheduleRowChangeEventHandler ct;
            private JobScheduleRowChangeEventHandler cu;

            /// <summary>
            /// Names the table JobSchedule before the initialization bracket, in the same order as
            /// the other table constructors.
            /// </summary>
            public JobScheduleDataTable()
            {
                TableName = "JobSchedule";
                BeginInit();
                InitClass();
                EndInit();
            }

            /// <summary>
            /// The deserialization constructor: base(info, context) restores the table from its
            /// serialized form, and InitVars then runs on the restored table; InitClass is not
            /// called on this path.
            /// </summary>
            protected JobScheduleDataTable(SerializationInfo info, StreamingContext context) : base(info, context) { InitVars(); }

            public DataColumn IDColumn { get { return columnID; } }
            public DataColumn StatusColumn { get { return columnStatus; } }
            public DataColumn TypeColumn { get { return columnType; } }
            public DataColumn ExecuteDateColumn { get { return columnExecuteDate; } }
            public DataColumn NameColumn { get { return columnName; } }

            public event JobScheduleRowChangeEventHandler JobScheduleRowChanged
            {
                // The add and remove accessors store handlers in cs with += and -=. Adding null,
                // or removing a handler that was never added, leaves the list unchanged.
                add { cs += value; }
                remove { cs -= value; }
            }

            public event JobScheduleRowChangeEventHandler JobScheduleRowChanging
            {
                // Same storage pattern for the changing event, kept in cq so the two events have
                // separate handler lists.
                add { cq += value; }
                remove { cq -= value; }
            }
        }

        public partial class ActivityLogRow : DataRow
        {
            private readonly ActivityLogDataTable tableActivityLog;

            /// <summary>
            /// Caches the owning table, cast to its typed class once, so every getter reaches its
            /// DataColumn through a field instead of casting Table on each read. The constructor is
            /// internal because rows are built through the table's NewRowFromBuilder.
            /// </summary>
            internal ActivityLogRow(DataRowBuilder rb) : base(rb) { tableActivityLog = (ActivityLogDataTable)Table; }

            /// <summary>
            /// Once the row is in the table, ID cannot be DBNull, so reading ID succeeds. A
            /// detached row from NewRow can still hold DBNull and throw.
            /// </summary>
            public double ID { get { return ColumnValue<double>(this, tableActivityLog.IDColumn); } }
            /// <summary>
            /// Status, Event, EventDate and UserID have no IsXNull helper, yet their columns allow
            /// DBNull, so reading one that was never set throws StrongTypingException;
            /// DataRow.IsNull with the column is the test.
            /// </summary>
            public string Status { get { return ColumnValue<string>(this, tableActivityLog.StatusColumn); } }
            public string Event { get { return ColumnValue<string>(this, tableActivityLog.EventColumn); } }
            public DateTime EventDate { get { return ColumnValue<DateTime>(this, tableActivityLog.EventDateColumn); } }
            public double UserID { get { return ColumnValue<double>(this, tableActivityLog.UserIDColumn); } }
            public double ReferenceID { get { return ColumnValue<double>(this, tableActivityLog.ReferenceIDColumn); } }
            public string ReferenceType { get { return ColumnValue<string>(this, tableActivityLog.ReferenceTypeColumn); } }
            public string Name { get { return ColumnValue<string>(this, tableActivityLog.NameColumn); } }
            public string Notes { get { return ColumnValue<string>(this, tableActivityLog.NotesColumn); } }
            /// <summary>
            /// Lets callers test the four optional columns before reading them. If
            /// IsReferenceIDNull() is true, reading ReferenceID throws instead of returning 0.
            /// </summary>
            public bool IsReferenceIDNull() { return IsNull(tableActivityLog.ReferenceIDColumn); }
            public bool IsReferenceTypeNull() { return IsNull(tableActivityLog.ReferenceTypeColumn); }
            public bool IsNameNull() { return IsNull(tableActivityLog.NameColumn); }
            public bool IsNotesNull() { return IsNull(tableActivityLog.NotesColumn); }
        }

        public partial class AvailabilitySearchRow : DataRow
        {
            private readonly AvailabilitySearchDataTable tableAvailabilitySearch;

            /// <summary>
            /// Keeps the typed AvailabilitySearch table so each getter and the IsDoubleBooked
            /// setter address the right DataColumn objects.
            /// </summary>
            internal AvailabilitySearchRow(DataRowBuilder rb) : base(rb) { tableAvailabilitySearch = (AvailabilitySearchDataTable)Table; }

            /// <summary>
            /// Paid, RoomID, RoomTypeID, RoomTypeName, MinimumStay and MinStayType have no named
            /// null helper. A DBNull in any of them throws StrongTypingException on read, and
            /// DataRow.IsNull with the column from the table is the test.
            /// </summary>
            public int Paid { get { return ColumnValue<int>(this, tableAvailabilitySearch.PaidColumn); } }
            public double ExtendedRateID { get { return ColumnValue<double>(this, tableAvailabilitySearch.ExtendedRateIDColumn); } }
            public int Available { get { return ColumnValue<int>(this, tableAvailabilitySearch.AvailableColumn); } }
            public DateTime Date { get { return ColumnValue<DateTime>(this, tableAvailabilitySearch.DateColumn); } }
            public string RateMatrixStatus { get { return ColumnValue<string>(this, tableAvailabilitySearch.RateMatrixStatusColumn); } }
            public double RoomID { get { return ColumnValue<double>(this, tableAvailabilitySearch.RoomIDColumn); } }
            public double RoomTypeID { get { return ColumnValue<double>(this, tableAvailabilitySearch.RoomTypeIDColumn); } }
            public string RoomTypeName { get { return ColumnValue<string>(this, tableAvailabilitySearch.RoomTypeNameColumn); } }
            public string RoomTypeDesc { get { return ColumnValue<string>(this, tableAvailabilitySearch.RoomTypeDescColumn); } }
            public int StandardAdults { get { return ColumnValue<int>(this, tableAvailabilitySearch.StandardAdultsColumn); } }
            public int StandardChildren { get { return ColumnValue<int>(this, tableAvailabilitySearch.StandardChildrenColumn); } }
            public int MaxCapacity { get { return ColumnValue<int>(this, tableAvailabilitySearch.MaxCapacityColumn); } }
            public int MaxAdults { get { return ColumnValue<int>(this, tableAvailabilitySearch.MaxAdultsColumn); } }
            public int MaxChildren { get { return ColumnValue<int>(this, tableAvailabilitySearch.MaxChildrenColumn); } }
            public string Code { get { return ColumnValue<string>(this, tableAvailabilitySearch.CodeColumn); } }
            public decimal ExtraAdult { get { return ColumnValue<decimal>(this, tableAvailabilitySearch.ExtraAdultColumn); } }
            public decimal ExtraChild { get { return ColumnValue<decimal>(this, tableAvailabilitySearch.ExtraChildColumn); } }
            public double LineItemJoin { get { return ColumnValue<double>(this, tableAvailabilitySearch.LineItemJoinColumn); } }
            public decimal Rate { get { return ColumnValue<decimal>(this, tableAvailabilitySearch.RateColumn); } }
            public int MinimumStay { get { return ColumnValue<int>(this, tableAvailabilitySearch.MinimumStayColumn); } }
            public string MinStayType { get { return ColumnValue<string>(this, tableAvailabilitySearch.MinStayTypeColumn); } }
            public double LineItemJoinRateTypeID { get { return ColumnValue<double>(this, tableAvailabilitySearch.LineItemJoinRateTypeIDColumn); } }
            /// <summary>
            /// The only property in these row classes with a setter. Assigning goes through the
            /// DataRow indexer, which stores the bool, marks an Unchanged row Modified, and raises
            /// the table's column and row change events. The getter throws while the cell is still
            /// DBNull, which IsIsDoubleBookedNull detects.
            /// </summary>
            public bool IsDoubleBooked { get { return ColumnValue<bool>(this, tableAvailabilitySearch.IsDoubleBookedColumn); } set { this[tableAvailabilitySearch.IsDoubleBookedColumn] = value; } }
            /// <summary>
            /// The null helpers cover seventeen of the twenty-three columns, and each returns true
            /// exactly when the matching getter would throw for a null cell.
            /// </summary>
            public bool IsExtendedRateIDNull() { return IsNull(tableAvailabilitySearch.ExtendedRateIDColumn); }
            public bool IsAvailableNull() { return IsNull(tableAvailabilitySearch.AvailableColumn); }
            public bool IsDateNull() { return IsNull(tableAvailabilitySearch.DateColumn); }
            public bool IsRateMatrixStatusNull() { return IsNull(tableAvailabilitySearch.RateMatrixStatusColumn); }
            public bool IsRoomTypeDescNull() { return IsNull(tableAvailabilitySearch.RoomTypeDescColumn); }
            public bool IsStandardAdultsNull() { return IsNull(tableAvailabilitySearch.StandardAdultsColumn); }
            public bool IsStandardChildrenNull() { return IsNull(tableAvailabilitySearch.StandardChildrenColumn); }
            public bool IsMaxCapacityNull() { return IsNull(tableAvailabilitySearch.MaxCapacityColumn); }
            public bool IsMaxAdultsNull() { return IsNull(tableAvailabilitySearch.MaxAdultsColumn); }
            public bool IsMaxChildrenNull() { return IsNull(tableAvailabilitySearch.MaxChildrenColumn); }
            public bool IsCodeNull() { return IsNull(tableAvailabilitySearch.CodeColumn); }
            public bool IsExtraAdultNull() { return IsNull(tableAvailabilitySearch.ExtraAdultColumn); }
            public bool IsExtraChildNull() { return IsNull(tableAvailabilitySearch.ExtraChildColumn); }
            public bool IsLineItemJoinNull() { return IsNull(tableAvailabilitySearch.LineItemJoinColumn); }
            public bool IsRateNull() { return IsNull(tableAvailabilitySearch.RateColumn); }
            public bool IsLineItemJoinRateTypeIDNull() { return IsNull(tableAvailabilitySearch.LineItemJoinRateTypeIDColumn); }
            public bool IsIsDoubleBookedNull() { return IsNull(tableAvailabilitySearch.IsDoubleBookedColumn); }
        }

        public partial class BaseRatesRow : DataRow
        {
            private readonly BaseRatesDataTable tableBaseRates;

            /// <summary>
            /// Caches the typed BaseRates table for the getters.
            /// </summary>
            internal BaseRatesRow(DataRowBuilder rb) : base(rb) { tableBaseRates = (BaseRatesDataTable)Table; }

            /// <summary>
            /// Only MetaXml has a null helper. The rate and stay columns are read without one, so a
            /// row whose WeekendRate was never set throws StrongTypingException rather than
            /// yielding 0.
            /// </summary>
            public double ID { get { return ColumnValue<double>(this, tableBaseRates.IDColumn); } }
            public string Status { get { return ColumnValue<string>(this, tableBaseRates.StatusColumn); } }
            public double RateTypeID { get { return ColumnValue<double>(this, tableBaseRates.RateTypeIDColumn); } }
            public double ProductID { get { return ColumnValue<double>(this, tableBaseRates.ProductIDColumn); } }
            /// <summary>
            /// WeekdayRate and WeekendRate return stored decimals with no rounding, so 89.995 comes
            /// back as 89.995.
            /// </summary>
            public decimal WeekdayRate { get { return ColumnValue<decimal>(this, tableBaseRates.WeekdayRateColumn); } }
            public decimal WeekendRate { get { return ColumnValue<decimal>(this, tableBaseRates.WeekendRateColumn); } }
            public decimal ExtraAdult { get { return ColumnValue<decimal>(this, tableBaseRates.ExtraAdultColumn); } }
            public decimal ExtraChild { get { return ColumnValue<decimal>(this, tableBaseRates.ExtraChildColumn); } }
            public int MinimumStay { get { return ColumnValue<int>(this, tableBaseRates.MinimumStayColumn); } }
            public string MetaXml { get { return ColumnValue<string>(this, tableBaseRates.MetaXmlColumn); } }
            public bool IsMetaXmlNull() { return IsNull(tableBaseRates.MetaXmlColumn); }
        }

        public partial class CompaniesRow : DataRow
        {
            private readonly CompaniesDataTable tableCompanies;

            /// <summary>
            /// Caches the typed Companies table so each getter passes its own column object.
            /// </summary>
            internal CompaniesRow(DataRowBuilder rb) : base(rb) { tableCompanies = (CompaniesDataTable)Table; }

            public double ID { get { return ColumnValue<double>(this, tableCompanies.IDColumn); } }
            public string Status { get { return ColumnValue<string>(this, tableCompanies.StatusColumn); } }
            public string Type { get { return ColumnValue<string>(this, tableCompanies.TypeColumn); } }
            /// <summary>
            /// Returns the raw double. Test IsParentCompanyIDNull first, because a row without a
            /// ParentCompanyID holds DBNull and reading it throws.
            /// </summary>
            public double ParentCompanyID { get { return ColumnValue<double>(this, tableCompanies.ParentCompanyIDColumn); } }
            /// <summary>
            /// Name and Type have no null helper, unlike the address and contact columns, so an
            /// unset Name throws on read.
            /// </summary>
            public string Name { get { return ColumnValue<string>(this, tableCompanies.NameColumn); } }
            public string AddrStreet1 { get { return ColumnValue<string>(this, tableCompanies.AddrStreet1Column); } }
            public string AddrStreet2 { get { return ColumnValue<string>(this, tableCompanies.AddrStreet2Column); } }
            public string AddrCity { get { return ColumnValue<string>(this, tableCompanies.AddrCityColumn); } }
            public string AddrState { get { return ColumnValue<string>(this, tableCompanies.AddrStateColumn); } }
            public string AddrZip { get { return ColumnValue<string>(this, tableCompanies.AddrZipColumn); } }
            public string AddrCountry { get { return ColumnValue<string>(this, tableCompanies.AddrCountryColumn); } }
            public string Phone1 { get { return ColumnValue<string>(this, tableCompanies.Phone1Column); } }
            public string Phone2 { get { return ColumnValue<string>(this, tableCompanies.Phone2Column); } }
            public string Fax { get { return ColumnValue<string>(this, tableCompanies.FaxColumn); } }
            public string Url { get { return ColumnValue<string>(this, tableCompanies.UrlColumn); } }
            public string Email { get { return ColumnValue<string>(this, tableCompanies.EmailColumn); } }
            public string Notes { get { return ColumnValue<string>(this, tableCompanies.NotesColumn); } }
            public string MetaXml { get { return ColumnValue<string>(this, tableCompanies.MetaXmlColumn); } }
            /// <summary>
            /// Each helper checks one column with DataRow.IsNull and returns true for DBNull, e.g.
            /// IsFaxNull() is true for a company with no Fax cell set.
            /// </summary>
            public bool IsParentCompanyIDNull() { return IsNull(tableCompanies.ParentCompanyIDColumn); }
            public bool IsAddrStreet1Null() { return IsNull(tableCompanies.AddrStreet1Column); }
            public bool IsAddrStreet2Null() { return IsNull(tableCompanies.AddrStreet2Column); }
            public bool IsAddrCityNull() { return IsNull(tableCompanies.AddrCityColumn); }
            public bool IsAddrStateNull() { return IsNull(tableCompanies.AddrStateColumn); }
            public bool IsAddrZipNull() { return IsNull(tableCompanies.AddrZipColumn); }
            public bool IsAddrCountryNull() { return IsNull(tableCompanies.AddrCountryColumn); }
            public bool IsPhone1Null() { return IsNull(tableCompanies.Phone1Column); }
            public bool IsPhone2Null() { return IsNull(tableCompanies.Phone2Column); }
            public bool IsFaxNull() { return IsNull(tableCompanies.FaxColumn); }
            public bool IsUrlNull() { return IsNull(tableCompanies.UrlColumn); }
            public bool IsEmailNull() { return IsNull(tableCompanies.EmailColumn); }
            public bool IsNotesNull() { return IsNull(tableCompanies.NotesColumn); }
            public bool IsMetaXmlNull() { return IsNull(tableCompanies.MetaXmlColumn); }
        }

        public partial class ContainersRow : DataRow
        {
            private readonly ContainersDataTable tableContainers;

            /// <summary>
            /// Caches the typed Containers table for the getters.
            /// </summary>
            internal ContainersRow(DataRowBuilder rb) : base(rb) { tableContainers = (ContainersDataTable)Table; }

            public double ID { get { return ColumnValue<double>(this, tableContainers.IDColumn); } }
            public string Status { get { return ColumnValue<string>(this, tableContainers.StatusColumn); } }
            public string Type { get { return ColumnValue<string>(this, tableContainers.TypeColumn); } }
            /// <summary>
            /// InvoiceID has no null helper, so a container row without an InvoiceID throws on
            /// read; PackageID, by contrast, can be tested with IsPackageIDNull.
            /// </summary>
            public double InvoiceID { get { return ColumnValue<double>(this, tableContainers.InvoiceIDColumn); } }
            public double PackageID { get { return ColumnValue<double>(this, tableContainers.PackageIDColumn); } }
            public string Name { get { return ColumnValue<string>(this, tableContainers.NameColumn); } }
            public string Description { get { return ColumnValue<string>(this, tableContainers.DescriptionColumn); } }
            public string MetaXml { get { return ColumnValue<string>(this, tableContainers.MetaXmlColumn); } }
            public string GuestAssignment { get { return ColumnValue<string>(this, tableContainers.GuestAssignmentColumn); } }
            /// <summary>
            /// AuxInfo has no named null helper; DataRow.IsNull with AuxInfoColumn is the test
            /// before reading the byte array.
            /// </summary>
            public byte[] AuxInfo { get { return ColumnValue<byte[]>(this, tableContainers.AuxInfoColumn); } }
            /// <summary>
            /// AdultCount and ChildCount have no null helper either, so an unset count throws
            /// instead of reading as zero.
            /// </summary>
            public int AdultCount { get { return ColumnValue<int>(this, tableContainers.AdultCountColumn); } }
            public int ChildCount { get { return ColumnValue<int>(this, tableContainers.ChildCountColumn); } }
            public string RateAdjustmentType { get { return ColumnValue<string>(this, tableContainers.RateAdjustmentTypeColumn); } }
            /// <summary>
            /// RateAdjustmentValue is read together with RateAdjustmentType; both may be DBNull and
            /// have their own helpers.
            /// </summary>
            public decimal RateAdjustmentValue { get { return ColumnValue<decimal>(this, tableContainers.RateAdjustmentValueColumn); } }
            public double RateTypeID { get { return ColumnValue<double>(this, tableContainers.RateTypeIDColumn); } }
            public bool IsPackageIDNull() { return IsNull(tableContainers.PackageIDColumn); }
            public bool IsNameNull() { return IsNull(tableContainers.NameColumn); }
            public bool IsDescriptionNull() { return IsNull(tableContainers.DescriptionColumn); }
            public bool IsMetaXmlNull() { return IsNull(tableContainers.MetaXmlColumn); }
            public bool IsGuestAssignmentNull() { return IsNull(tableContainers.GuestAssignmentColumn); }
            public bool IsRateAdjustmentTypeNull() { return IsNull(tableContainers.RateAdjustmentTypeColumn); }
            public bool IsRateAdjustmentValueNull() { return IsNull(tableContainers.RateAdjustmentValueColumn); }
            public bool IsRateTypeIDNull() { return IsNull(tableContainers.RateTypeIDColumn); }
        }

        public partial class EntityHistoryRow : DataRow
        {
            private readonly EntityHistoryDataTable tableEntityHistory;

            /// <summary>
            /// Caches the typed EntityHistory table for the getters.
            /// </summary>
            internal EntityHistoryRow(DataRowBuilder rb) : base(rb) { tableEntityHistory = (EntityHistoryDataTable)Table; }

            public double ID { get { return ColumnValue<double>(this, tableEntityHistory.IDColumn); } }
            /// <summary>
            /// TableName here is a column value, the name stored in the history entry, not the name
            /// of this row's own table, which is EntityHistory.
            /// </summary>
            public string TableName { get { return ColumnValue<string>(this, tableEntityHistory.TableNameColumn); } }
            public double RecordID { get { return ColumnValue<double>(this, tableEntityHistory.RecordIDColumn); } }
            public double BatchID { get { return ColumnValue<double>(this, tableEntityHistory.BatchIDColumn); } }
            public DateTime LocalTime { get { return ColumnValue<DateTime>(this, tableEntityHistory.LocalTimeColumn); } }
            public DateTime PortalTime { get { return ColumnValue<DateTime>(this, tableEntityHistory.PortalTimeColumn); } }
            public DateTime ReplicationTime { get { return ColumnValue<DateTime>(this, tableEntityHistory.ReplicationTimeColumn); } }
            /// <summary>
            /// EntityBlob may be DBNull; test IsEntityBlobNull first, or the read throws
            /// StrongTypingException.
            /// </summary>
            public byte[] EntityBlob { get { return ColumnValue<byte[]>(this, tableEntityHistory.EntityBlobColumn); } }
            public int SerialNumber { get { return ColumnValue<int>(this, tableEntityHistory.SerialNumberColumn); } }
            /// <summary>
            /// ReplicationTime and EntityBlob are the only columns with helpers; the two other
            /// DateTime cells are read unchecked.
            /// </summary>
            public bool IsReplicationTimeNull() { return IsNull(tableEntityHistory.ReplicationTimeColumn); }
            public bool IsEntityBlobNull() { return IsNull(tableEntityHistory.EntityBlobColumn); }
        }

        public partial class InvoicesRow : DataRow
        {
            private readonly InvoicesDataTable tableInvoices;

            /// <summary>
            /// Caches the typed Invoices table for the getters.
            /// </summary>
            internal InvoicesRow(DataRowBuilder rb) : base(rb) { tableInvoices = (InvoicesDataTable)Table; }

            public double ID { get { return ColumnValue<double>(this, tableInvoices.IDColumn); } }
            public string Status { get { return ColumnValue<string>(this, tableInvoices.StatusColumn); } }
            public string Type { get { return ColumnValue<string>(this, tableInvoices.TypeColumn); } }
            /// <summary>
            /// CheckInDate and CheckOutDate may be DBNull, so check IsCheckInDateNull and
            /// IsCheckOutDateNull first. A nights count such as (CheckOutDate - CheckInDate).Days,
            /// 5 for the 3rd to the 8th, cannot be formed from an unset date.
            /// </summary>
            public DateTime CheckInDate { get { return ColumnValue<DateTime>(this, tableInvoices.CheckInDateColumn); } }
            public DateTime CheckOutDate { get { return ColumnValue<DateTime>(this, tableInvoices.CheckOutDateColumn); } }
            public double PrimaryContactID { get { return ColumnValue<double>(this, tableInvoices.PrimaryContactIDColumn); } }
            public string ConfirmationType { get { return ColumnValue<string>(this, tableInvoices.ConfirmationTypeColumn); } }
            public string ConfirmationNumber { get { return ColumnValue<string>(this, tableInvoices.ConfirmationNumberColumn); } }
            public string GroupName { get { return ColumnValue<string>(this, tableInvoices.GroupNameColumn); } }
            public string Notes { get { return ColumnValue<string>(this, tableInvoices.NotesColumn); } }
            public string GuestNotes { get { return ColumnValue<string>(this, tableInvoices.GuestNotesColumn); } }
            public string Requests { get { return ColumnValue<string>(this, tableInvoices.RequestsColumn); } }
            public string MetaXml { get { return ColumnValue<string>(this, tableInvoices.MetaXmlColumn); } }
            /// <summary>
            /// ArrivalTime and DepartureTime return the stored string, with no parsing into a time
            /// value.
            /// </summary>
            public string ArrivalTime { get { return ColumnValue<string>(this, tableInvoices.ArrivalTimeColumn); } }
            public string DepartureTime { get { return ColumnValue<string>(this, tableInvoices.DepartureTimeColumn); } }
            public string Source { get { return ColumnValue<string>(this, tableInvoices.SourceColumn); } }
            public string Reason { get { return ColumnValue<string>(this, tableInvoices.ReasonColumn); } }
            /// <summary>
            /// The helpers cover dates, the contact ID and every free-text column; Status, Type and
            /// ConfirmationType have none and must be set before they are read.
            /// </summary>
            public bool IsCheckInDateNull() { return IsNull(tableInvoices.CheckInDateColumn); }
            public bool IsCheckOutDateNull() { return IsNull(tableInvoices.CheckOutDateColumn); }
            public bool IsPrimaryContactIDNull() { return IsNull(tableInvoices.PrimaryContactIDColumn); }
            public bool IsConfirmationNumberNull() { return IsNull(tableInvoices.ConfirmationNumberColumn); }
            public bool IsGroupNameNull() { return IsNull(tableInvoices.GroupNameColumn); }
            public bool IsNotesNull() { return IsNull(tableInvoices.NotesColumn); }
            public bool IsGuestNotesNull() { return IsNull(tableInvoices.GuestNotesColumn); }
            public bool IsRequestsNull() { return IsNull(tableInvoices.RequestsColumn); }
            public bool IsMetaXmlNull() { return IsNull(tableInvoices.MetaXmlColumn); }
            public bool IsArrivalTimeNull() { return IsNull(tableInvoices.ArrivalTimeColumn); }
            public bool IsDepartureTimeNull() { return IsNull(tableInvoices.DepartureTimeColumn); }
            public bool IsSourceNull() { return IsNull(tableInvoices.SourceColumn); }
            public bool IsReasonNull() { return IsNull(tableInvoices.ReasonColumn); }
        }

        public partial class LineItemsRow : DataRow
        {
            private readonly LineItemsDataTable tableLineItems;

            /// <summary>
            /// Caches the typed LineItems table for the getters.
            /// </summary>
            internal LineItemsRow(DataRowBuilder rb) : base(rb) { tableLineItems = (LineItemsDataTable)Table; }

            public double ID { get { return ColumnValue<double>(this, tableLineItems.IDColumn); } }
            public string Status { get { return ColumnValue<string>(this, tableLineItems.StatusColumn); } }
            public string Type { get { return ColumnValue<string>(this, tableLineItems.TypeColumn); } }
            public DateTime Date { get { return ColumnValue<DateTime>(this, tableLineItems.DateColumn); } }
            public double InvoiceID { get { return ColumnValue<double>(this, tableLineItems.InvoiceIDColumn); } }
            public double ContainerID { get { return ColumnValue<double>(this, tableLineItems.ContainerIDColumn); } }
            public double ProductID { get { return ColumnValue<double>(this, tableLineItems.ProductIDColumn); } }
            public double AssignedToUserID { get { return ColumnValue<double>(this, tableLineItems.AssignedToUserIDColumn); } }
            public double RateID { get { return ColumnValue<double>(this, tableLineItems.RateIDColumn); } }
            /// <summary>
            /// UnitPrice, Quantity and Amount are separate cells read as stored. UnitPrice 45.50
            /// with Quantity 3 gives 136.50 if multiplied, but Amount returns whatever was written,
            /// which may differ.
            /// </summary>
            public decimal UnitPrice { get { return ColumnValue<decimal>(this, tableLineItems.UnitPriceColumn); } }
            public decimal Quantity { get { return ColumnValue<decimal>(this, tableLineItems.QuantityColumn); } }
            public string AdjustmentType { get { return ColumnValue<string>(this, tableLineItems.AdjustmentTypeColumn); } }
            public decimal AdjustmentValue { get { return ColumnValue<decimal>(this, tableLineItems.AdjustmentValueColumn); } }
            public decimal Amount { get { return ColumnValue<decimal>(this, tableLineItems.AmountColumn); } }
            public string TaxBreakdown { get { return ColumnValue<string>(this, tableLineItems.TaxBreakdownColumn); } }
            public string Name { get { return ColumnValue<string>(this, tableLineItems.NameColumn); } }
            public string Description { get { return ColumnValue<string>(this, tableLineItems.DescriptionColumn); } }
            public string MetaXml { get { return ColumnValue<string>(this, tableLineItems.MetaXmlColumn); } }
            /// <summary>
            /// DatePaid may be DBNull; IsDatePaidNull is the test before reading.
            /// </summary>
            public DateTime DatePaid { get { return ColumnValue<DateTime>(this, tableLineItems.DatePaidColumn); } }
            /// <summary>
            /// ProductID, AssignedToUserID and RateID are optional links with helpers; InvoiceID
            /// and ContainerID have none and must be set before they are read.
            /// </summary>
            public bool IsProductIDNull() { return IsNull(tableLineItems.ProductIDColumn); }
            public bool IsAssignedToUserIDNull() { return IsNull(tableLineItems.AssignedToUserIDColumn); }
            public bool IsRateIDNull() { return IsNull(tableLineItems.RateIDColumn); }
            public bool IsTaxBreakdownNull() { return IsNull(tableLineItems.TaxBreakdownColumn); }
            public bool IsNameNull() { return IsNull(tableLineItems.NameColumn); }
            public bool IsDescriptionNull() { return IsNull(tableLineItems.DescriptionColumn); }
            public bool IsMetaXmlNull() { return IsNull(tableLineItems.MetaXmlColumn); }
            public bool IsDatePaidNull() { return IsNull(tableLineItems.DatePaidColumn); }
        }

        public partial class LinkerRow : DataRow
        {
            private readonly LinkerDataTable tableLinker;

            /// <summary>
            /// Caches the typed Linker table for the getters.
            /// </summary>
            internal LinkerRow(DataRowBuilder rb) : base(rb) { tableLinker = (LinkerDataTable)Table; }

            public double ID { get { return ColumnValue<double>(this, tableLinker.IDColumn); } }
            public string Status { get { return ColumnValue<string>(this, tableLinker.StatusColumn); } }
            /// <summary>
            /// Table1ID and Table2ID have no null helper and are read as doubles. Type is the only
            /// column with one, tested by IsTypeNull.
            /// </summary>
            public double Table1ID { get { return ColumnValue<double>(this, tableLinker.Table1IDColumn); } }
            public double Table2ID { get { return ColumnValue<double>(this, tableLinker.Table2IDColumn); } }
            public string Type { get { return ColumnValue<string>(this, tableLinker.TypeColumn); } }
            public bool IsTypeNull() { return IsNull(tableLinker.TypeColumn); }
        }

        public partial class PackageProductLinkRow : DataRow
        {
            private readonly PackageProductLinkDataTable tablePackageProductLink;

            /// <summary>
            /// Caches the typed PackageProductLink table for the getters.
            /// </summary>
            internal PackageProductLinkRow(DataRowBuilder rb) : base(rb) { tablePackageProductLink = (PackageProductLinkDataTable)Table; }

            public double ID { get { return ColumnValue<double>(this, tablePackageProductLink.IDColumn); } }
            public string Status { get { return ColumnValue<string>(this, tablePackageProductLink.StatusColumn); } }
            public double PackageID { get { return ColumnValue<double>(this, tablePackageProductLink.PackageIDColumn); } }
            public double ProductID { get { return ColumnValue<double>(this, tablePackageProductLink.ProductIDColumn); } }
            /// <summary>
            /// Adjustment and AdjustmentType come back unapplied. MetaXml is the only column with a
            /// null helper, so the others must be set before they are read.
            /// </summary>
            public decimal Adjustment { get { return ColumnValue<decimal>(this, tablePackageProductLink.AdjustmentColumn); } }
            public string AdjustmentType { get { return ColumnValue<string>(this, tablePackageProductLink.AdjustmentTypeColumn); } }
            public string MetaXml { get { return ColumnValue<string>(this, tablePackageProductLink.MetaXmlColumn); } }
            public bool IsMetaXmlNull() { return IsNull(tablePackageProductLink.MetaXmlColumn); }
        }

        public partial class PaymentAccountsRow : DataRow
        {
            private readonly PaymentAccountsDataTable tablePaymentAccounts;

            /// <summary>
            /// Caches the typed PaymentAccounts table for the getters.
            /// </summary>
            internal PaymentAccountsRow(DataRowBuilder rb) : base(rb) { tablePaymentAccounts = (PaymentAccountsDataTable)Table; }

            public double ID { get { return ColumnValue<double>(this, tablePaymentAccounts.IDColumn); } }
            public string Status { get { return ColumnValue<string>(this, tablePaymentAccounts.StatusColumn); } }
            public string Type { get { return ColumnValue<string>(this, tablePaymentAccounts.TypeColumn); } }
            public string Role { get { return ColumnValue<string>(this, tablePaymentAccounts.RoleColumn); } }
            public string ReferenceTable { get { return ColumnValue<string>(this, tablePaymentAccounts.ReferenceTableColumn); } }
            /// <summary>
            /// ReferenceID and ReferenceTable have no null helper, so a row missing either throws
            /// when that property is read.
            /// </summary>
            public double ReferenceID { get { return ColumnValue<double>(this, tablePaymentAccounts.ReferenceIDColumn); } }
            public string Name { get { return ColumnValue<string>(this, tablePaymentAccounts.NameColumn); } }
            public string AccountNumber { get { return ColumnValue<string>(this, tablePaymentAccounts.AccountNumberColumn); } }
            public string DisplayAccountNumber { get { return ColumnValue<string>(this, tablePaymentAccounts.DisplayAccountNumberColumn); } }
            public string NameOnAccount { get { return ColumnValue<string>(this, tablePaymentAccounts.NameOnAccountColumn); } }
            public DateTime ExpirationDate { get { return ColumnValue<DateTime>(this, tablePaymentAccounts.ExpirationDateColumn); } }
            public string AddrStreet1 { get { return ColumnValue<string>(this, tablePaymentAccounts.AddrStreet1Column); } }
            public string AddrStreet2 { get { return ColumnValue<string>(this, tablePaymentAccounts.AddrStreet2Column); } }
            public string AddrCity { get { return ColumnValue<string>(this, tablePaymentAccounts.AddrCityColumn); } }
            public string AddrState { get { return ColumnValue<string>(this, tablePaymentAccounts.AddrStateColumn); } }
            public string AddrZip { get { return ColumnValue<string>(this, tablePaymentAccounts.AddrZipColumn); } }
            public string AddrCountry { get { return ColumnValue<string>(this, tablePaymentAccounts.AddrCountryColumn); } }
            public string BankName { get { return ColumnValue<string>(this, tablePaymentAccounts.BankNameColumn); } }
            public string BankPhone { get { return ColumnValue<string>(this, tablePaymentAccounts.BankPhoneColumn); } }
            public string RoutingNumber { get { return ColumnValue<string>(this, tablePaymentAccounts.RoutingNumberColumn); } }
            public string MetaXml { get { return ColumnValue<string>(this, tablePaymentAccounts.MetaXmlColumn); } }
            /// <summary>
            /// Balance may be DBNull; test IsBalanceNull before reading, since an unset Balance
            /// throws rather than reading as 0.
            /// </summary>
            public decimal Balance { get { return ColumnValue<decimal>(this, tablePaymentAccounts.BalanceColumn); } }
            public string SubType { get { return ColumnValue<string>(this, tablePaymentAccounts.SubTypeColumn); } }
            public double ProductID { get { return ColumnValue<double>(this, tablePaymentAccounts.ProductIDColumn); } }
            public DateTime LastUsed { get { return ColumnValue<DateTime>(this, tablePaymentAccounts.LastUsedColumn); } }
            /// <summary>
            /// The null helpers cover every column from AccountNumber onward in column order, but
            /// none of ID, Status, Type, Role, ReferenceTable, ReferenceID or Name.
            /// </summary>
            public bool IsAccountNumberNull() { return IsNull(tablePaymentAccounts.AccountNumberColumn); }
            public bool IsDisplayAccountNumberNull() { return IsNull(tablePaymentAccounts.DisplayAccountNumberColumn); }
            public bool IsNameOnAccountNull() { return IsNull(tablePaymentAccounts.NameOnAccountColumn); }
            public bool IsExpirationDateNull() { return IsNull(tablePaymentAccounts.ExpirationDateColumn); }
            public bool IsAddrStreet1Null() { return IsNull(tablePaymentAccounts.AddrStreet1Column); }
            public bool IsAddrStreet2Null() { return IsNull(tablePaymentAccounts.AddrStreet2Column); }
            public bool IsAddrCityNull() { return IsNull(tablePaymentAccounts.AddrCityColumn); }
            public bool IsAddrStateNull() { return IsNull(tablePaymentAccounts.AddrStateColumn); }
            public bool IsAddrZipNull() { return IsNull(tablePaymentAccounts.AddrZipColumn); }
            public bool IsAddrCountryNull() { return IsNull(tablePaymentAccounts.AddrCountryColumn); }
            public bool IsBankNameNull() { return IsNull(tablePaymentAccounts.BankNameColumn); }
            public bool IsBankPhoneNull() { return IsNull(tablePaymentAccounts.BankPhoneColumn); }
            public bool IsRoutingNumberNull() { return IsNull(tablePaymentAccounts.RoutingNumberColumn); }
            public bool IsMetaXmlNull() { return IsNull(tablePaymentAccounts.MetaXmlColumn); }
            public bool IsBalanceNull() { return IsNull(tablePaymentAccounts.BalanceColumn); }
            public bool IsSubTypeNull() { return IsNull(tablePaymentAccounts.SubTypeColumn); }
            public bool IsProductIDNull() { return IsNull(tablePaymentAccounts.ProductIDColumn); }
            public bool IsLastUsedNull() { return IsNull(tablePaymentAccounts.LastUsedColumn); }
        }

        public partial class ProductsRow : DataRow
        {
            private readonly ProductsDataTable tableProducts;

            /// <summary>
            /// Caches the typed Products table for the getters.
            /// </summary>
            internal ProductsRow(DataRowBuilder rb) : base(rb) { tableProducts = (ProductsDataTable)Table; }

            public double ID { get { return ColumnValue<double>(this, tableProducts.IDColumn); } }
            public string Status { get { return ColumnValue<string>(this, tableProducts.StatusColumn); } }
            public string Type { get { return ColumnValue<string>(this, tableProducts.TypeColumn); } }
            public string Name { get { return ColumnValue<string>(this, tableProducts.NameColumn); } }
            public string Code { get { return ColumnValue<string>(this, tableProducts.CodeColumn); } }
            public string Description { get { return ColumnValue<string>(this, tableProducts.DescriptionColumn); } }
            /// <summary>
            /// The capacity getters return stored ints; StandardAdults 2 with MaxAdults 4 is
            /// returned as is, with no check that the standard count stays within the maximum.
            /// </summary>
            public int StandardAdults { get { return ColumnValue<int>(this, tableProducts.StandardAdultsColumn); } }
            public int StandardChildren { get { return ColumnValue<int>(this, tableProducts.StandardChildrenColumn); } }
            public int MaxCapacity { get { return ColumnValue<int>(this, tableProducts.MaxCapacityColumn); } }
            public int MaxAdults { get { return ColumnValue<int>(this, tableProducts.MaxAdultsColumn); } }
            public int MaxChildren { get { return ColumnValue<int>(this, tableProducts.MaxChildrenColumn); } }
            public double ExtendedProductID { get { return ColumnValue<double>(this, tableProducts.ExtendedProductIDColumn); } }
            public double ExtendedRateID { get { return ColumnValue<double>(this, tableProducts.ExtendedRateIDColumn); } }
            public decimal Price { get { return ColumnValue<decimal>(this, tableProducts.PriceColumn); } }
            public string Url { get { return ColumnValue<string>(this, tableProducts.UrlColumn); } }
            public string UpcCode { get { return ColumnValue<string>(this, tableProducts.UpcCodeColumn); } }
            public double CompanyID { get { return ColumnValue<double>(this, tableProducts.CompanyIDColumn); } }
            public double RevenueAccountID { get { return ColumnValue<double>(this, tableProducts.RevenueAccountIDColumn); } }
            public double TaxPlanID { get { return ColumnValue<double>(this, tableProducts.TaxPlanIDColumn); } }
            public string MetaXml { get { return ColumnValue<string>(this, tableProducts.MetaXmlColumn); } }
            /// <summary>
            /// Every column except ID, Status, Type and Name has a null helper. A row with no Price
            /// set reports IsPriceNull() as true and throws on Price.
            /// </summary>
            public bool IsCodeNull() { return IsNull(tableProducts.CodeColumn); }
            public bool IsDescriptionNull() { return IsNull(tableProducts.DescriptionColumn); }
            public bool IsStandardAdultsNull() { return IsNull(tableProducts.StandardAdultsColumn); }
            public bool IsStandardChildrenNull() { return IsNull(tableProducts.StandardChildrenColumn); }
            public bool IsMaxCapacityNull() { return IsNull(tableProducts.MaxCapacityColumn); }
            public bool IsMaxAdultsNull() { return IsNull(tableProducts.MaxAdultsColumn); }
            public bool IsMaxChildrenNull() { return IsNull(tableProducts.MaxChildrenColumn); }
            public bool IsExtendedProductIDNull() { return IsNull(tableProducts.ExtendedProductIDColumn); }
            public bool IsExtendedRateIDNull() { return IsNull(tableProducts.ExtendedRateIDColumn); }
            public bool IsPriceNull() { return IsNull(tableProducts.PriceColumn); }
            public bool IsUrlNull() { return IsNull(tableProducts.UrlColumn); }
            public bool IsUpcCodeNull() { return IsNull(tableProducts.UpcCodeColumn); }
            public bool IsCompanyIDNull() { return IsNull(tableProducts.CompanyIDColumn); }
            public bool IsRevenueAccountIDNull() { return IsNull(tableProducts.RevenueAccountIDColumn); }
            public bool IsTaxPlanIDNull() { return IsNull(tableProducts.TaxPlanIDColumn); }
            public bool IsMetaXmlNull() { return IsNull(tableProducts.MetaXmlColumn); }
        }

        public partial class RateMatrixRow : DataRow
        {
            private readonly RateMatrixDataTable tableRateMatrix;

            /// <summary>
            /// Caches the typed RateMatrix table for the getters.
            /// </summary>
            internal RateMatrixRow(DataRowBuilder rb) : base(rb) { tableRateMatrix = (RateMatrixDataTable)Table; }

            /// <summary>
            /// There are no null helpers: every getter throws StrongTypingException on a DBNull
            /// cell, so an Available count left unset cannot be read as 0.
            /// </summary>
            public double ID { get { return ColumnValue<double>(this, tableRateMatrix.IDColumn); } }
            public string Status { get { return ColumnValue<string>(this, tableRateMatrix.StatusColumn); } }
            public double ProductID { get { return ColumnValue<double>(this, tableRateMatrix.ProductIDColumn); } }
            public double RateTypeID { get { return ColumnValue<double>(this, tableRateMatrix.RateTypeIDColumn); } }
            public DateTime Date { get { return ColumnValue<DateTime>(this, tableRateMatrix.DateColumn); } }
            public decimal Rate { get { return ColumnValue<decimal>(this, tableRateMatrix.RateColumn); } }
            public int MinimumStay { get { return ColumnValue<int>(this, tableRateMatrix.MinimumStayColumn); } }
            public int Available { get { return ColumnValue<int>(this, tableRateMatrix.AvailableColumn); } }
        }

        public partial class RateTypesRow : DataRow
        {
            private readonly RateTypesDataTable tableRateTypes;

            /// <summary>
            /// Caches the typed RateTypes table for the getters.
            /// </summary>
            internal RateTypesRow(DataRowBuilder rb) : base(rb) { tableRateTypes = (RateTypesDataTable)Table; }

            public double ID { get { return ColumnValue<double>(this, tableRateTypes.IDColumn); } }
            public string Status { get { return ColumnValue<string>(this, tableRateTypes.StatusColumn); } }
            public string Name { get { return ColumnValue<string>(this, tableRateTypes.NameColumn); } }
            public string Calculation { get { return ColumnValue<string>(this, tableRateTypes.CalculationColumn); } }
            public double TaxPlanID { get { return ColumnValue<double>(this, tableRateTypes.TaxPlanIDColumn); } }
            /// <summary>
            /// Returns a string. A caller needing a number must parse it: int.Parse("3") gives 3,
            /// and int.Parse("abc") throws FormatException.
            /// </summary>
            public string MinimumStay { get { return ColumnValue<string>(this, tableRateTypes.MinimumStayColumn); } }
            /// <summary>
            /// The bool flags are read without null checks, and only MetaXml has a helper, so each
            /// flag must be set before it is read.
            /// </summary>
            public bool NetRate { get { return ColumnValue<bool>(this, tableRateTypes.NetRateColumn); } }
            public bool BookingEngine { get { return ColumnValue<bool>(this, tableRateTypes.BookingEngineColumn); } }
            public bool Webervations { get { return ColumnValue<bool>(this, tableRateTypes.WebervationsColumn); } }
            public bool AvailabilityOnline { get { return ColumnValue<bool>(this, tableRateTypes.AvailabilityOnlineColumn); } }
            public bool GDS { get { return ColumnValue<bool>(this, tableRateTypes.GDSColumn); } }
            public string MetaXml { get { return ColumnValue<string>(this, tableRateTypes.MetaXmlColumn); } }
            public bool IsMetaXmlNull() { return IsNull(tableRateTypes.MetaXmlColumn); }
        }

        public partial class RevenueAccountsRow : DataRow
        {
            private readonly RevenueAccountsDataTable tableRevenueAccounts;

            /// <summary>
            /// Caches the typed RevenueAccounts table for the getters.
            /// </summary>
            internal RevenueAccountsRow(DataRowBuilder rb) : base(rb) { tableRevenueAccounts = (RevenueAccountsDataTable)Table; }

            public double ID { get { return ColumnValue<double>(this, tableRevenueAccounts.IDColumn); } }
            public string Status { get { return ColumnValue<string>(this, tableRevenueAccounts.StatusColumn); } }
            /// <summary>
            /// Type, Number and MetaXml are optional and have helpers. Name has none, so a row
            /// without a Name throws on read.
            /// </summary>
            public string Type { get { return ColumnValue<string>(this, tableRevenueAccounts.TypeColumn); } }
            public string Name { get { return ColumnValue<string>(this, tableRevenueAccounts.NameColumn); } }
            public string Number { get { return ColumnValue<string>(this, tableRevenueAccounts.NumberColumn); } }
            public string MetaXml { get { return ColumnValue<string>(this, tableRevenueAccounts.MetaXmlColumn); } }
            public bool IsTypeNull() { return IsNull(tableRevenueAccounts.TypeColumn); }
            public bool IsNumberNull() { return IsNull(tableRevenueAccounts.NumberColumn); }
            public bool IsMetaXmlNull() { return IsNull(tableRevenueAccounts.MetaXmlColumn); }
        }

        public partial class SeasonsRow : DataRow
        {
            private readonly SeasonsDataTable tableSeasons;

            /// <summary>
            /// Caches the typed Seasons table for the getters.
            /// </summary>
            internal SeasonsRow(DataRowBuilder rb) : base(rb) { tableSeasons = (SeasonsDataTable)Table; }

            public double ID { get { return ColumnValue<double>(this, tableSeasons.IDColumn); } }
            public string Status { get { return ColumnValue<string>(this, tableSeasons.StatusColumn); } }
            public string Name { get { return ColumnValue<string>(this, tableSeasons.NameColumn); } }
            /// <summary>
            /// The day and month getters return the stored ints. Building a date such as new
            /// DateTime(year, FromMonth, FromDay) throws ArgumentOutOfRangeException for pairs like
            /// month 2 with day 30, which the table does not reject.
            /// </summary>
            public int FromDay { get { return ColumnValue<int>(this, tableSeasons.FromDayColumn); } }
            public int FromMonth { get { return ColumnValue<int>(this, tableSeasons.FromMonthColumn); } }
            public int ToDay { get { return ColumnValue<int>(this, tableSeasons.ToDayColumn); } }
            public int ToMonth { get { return ColumnValue<int>(this, tableSeasons.ToMonthColumn); } }
            /// <summary>
            /// Adjustment is returned with AdjustmentType as separate values, and nothing here
            /// combines them into a price.
            /// </summary>
            public decimal Adjustment { get { return ColumnValue<decimal>(this, tableSeasons.AdjustmentColumn); } }
            public string AdjustmentType { get { return ColumnValue<string>(this, tableSeasons.AdjustmentTypeColumn); } }
            public int MinimumStay { get { return ColumnValue<int>(this, tableSeasons.MinimumStayColumn); } }
            public string MetaXml { get { return ColumnValue<string>(this, tableSeasons.MetaXmlColumn); } }
            public bool IsMetaXmlNull() { return IsNull(tableSeasons.MetaXmlColumn); }
        }

        public partial class TaxMatrixRow : DataRow
        {
            private readonly TaxMatrixDataTable tableTaxMatrix;

            /// <summary>
            /// Caches the typed TaxMatrix table for the getters.
            /// </summary>
            internal TaxMatrixRow(DataRowBuilder rb) : base(rb) { tableTaxMatrix = (TaxMatrixDataTable)Table; }

            /// <summary>
            /// There are no null helpers, so each getter requires its cell to be set.
            /// </summary>
            public double ID { get { return ColumnValue<double>(this, tableTaxMatrix.IDColumn); } }
            public string Status { get { return ColumnValue<string>(this, tableTaxMatrix.StatusColumn); } }
            public double TaxID { get { return ColumnValue<double>(this, tableTaxMatrix.TaxIDColumn); } }
            public DateTime Date { get { return ColumnValue<DateTime>(this, tableTaxMatrix.DateColumn); } }
            public decimal Amount { get { return ColumnValue<decimal>(this, tableTaxMatrix.AmountColumn); } }
            public string AmountType { get { return ColumnValue<string>(this, tableTaxMatrix.AmountTypeColumn); } }
            public string Calculation { get { return ColumnValue<string>(this, tableTaxMatrix.CalculationColumn); } }
        }

        public partial class TaxPlansRow : DataRow
        {
            private readonly TaxPlansDataTable tableTaxPlans;

            /// <summary>
            /// Caches the typed TaxPlans table for the getters.
            /// </summary>
            internal TaxPlansRow(DataRowBuilder rb) : base(rb) { tableTaxPlans = (TaxPlansDataTable)Table; }

            /// <summary>
            /// Only MetaXml has a null helper; Name and Status must be set before they are read.
            /// </summary>
            public double ID { get { return ColumnValue<double>(this, tableTaxPlans.IDColumn); } }
            public string Status { get { return ColumnValue<string>(this, tableTaxPlans.StatusColumn); } }
            public string Name { get { return ColumnValue<string>(this, tableTaxPlans.NameColumn); } }
            public string MetaXml { get { return ColumnValue<string>(this, tableTaxPlans.MetaXmlColumn); } }
            public bool IsMetaXmlNull() { return IsNull(tableTaxPlans.MetaXmlColumn); }
        }

        public partial class TaxPlansTaxesLinkRow : DataRow
        {
            private readonly TaxPlansTaxesLinkDataTable tableTaxPlansTaxesLink;

            /// <summary>
            /// Caches the typed TaxPlansTaxesLink table for the getters.
            /// </summary>
            internal TaxPlansTaxesLinkRow(DataRowBuilder rb) : base(rb) { tableTaxPlansTaxesLink = (TaxPlansTaxesLinkDataTable)Table; }

            public double ID { get { return ColumnValue<double>(this, tableTaxPlansTaxesLink.IDColumn); } }
            public string Status { get { return ColumnValue<string>(this, tableTaxPlansTaxesLink.StatusColumn); } }
            /// <summary>
            /// TaxPlanID and TaxID are returned as stored, and no lookup into TaxPlans or Taxes
            /// happens here.
            /// </summary>
            public double TaxPlanID { get { return ColumnValue<double>(this, tableTaxPlansTaxesLink.TaxPlanIDColumn); } }
            public double TaxID { get { return ColumnValue<double>(this, tableTaxPlansTaxesLink.TaxIDColumn); } }
        }

        public partial class TaxesRow : DataRow
        {
            private readonly TaxesDataTable tableTaxes;

            /// <summary>
            /// Caches the typed Taxes table for the getters.
            /// </summary>
            internal TaxesRow(DataRowBuilder rb) : base(rb) { tableTaxes = (TaxesDataTable)Table; }

            public double ID { get { return ColumnValue<double>(this, tableTaxes.IDColumn); } }
            public string Status { get { return ColumnValue<string>(this, tableTaxes.StatusColumn); } }
            public string Name { get { return ColumnValue<string>(this, tableTaxes.NameColumn); } }
            /// <summary>
            /// Amount and AmountType are returned separately; nothing here combines them or checks
            /// AmountType's text.
            /// </summary>
            public decimal Amount { get { return ColumnValue<decimal>(this, tableTaxes.AmountColumn); } }
            public string AmountType { get { return ColumnValue<string>(this, tableTaxes.AmountTypeColumn); } }
            public string Calculation { get { return ColumnValue<string>(this, tableTaxes.CalculationColumn); } }
            public string MetaXml { get { return ColumnValue<string>(this, tableTaxes.MetaXmlColumn); } }
            public bool IsMetaXmlNull() { return IsNull(tableTaxes.MetaXmlColumn); }
        }

        public partial class TemplatesRow : DataRow
        {
            private readonly TemplatesDataTable tableTemplates;

            /// <summary>
            /// Caches the typed Templates table for the getters.
            /// </summary>
            internal TemplatesRow(DataRowBuilder rb) : base(rb) { tableTemplates = (TemplatesDataTable)Table; }

            public double ID { get { return ColumnValue<double>(this, tableTemplates.IDColumn); } }
            public string Status { get { return ColumnValue<string>(this, tableTemplates.StatusColumn); } }
            public string Type { get { return ColumnValue<string>(this, tableTemplates.TypeColumn); } }
            public string Name { get { return ColumnValue<string>(this, tableTemplates.NameColumn); } }
            public string Hash { get { return ColumnValue<string>(this, tableTemplates.HashColumn); } }
            public int Revision { get { return ColumnValue<int>(this, tableTemplates.RevisionColumn); } }
            /// <summary>
            /// Code is read as a decimal, so 12 comes back as 12m, not as a string.
            /// </summary>
            public decimal Code { get { return ColumnValue<decimal>(this, tableTemplates.CodeColumn); } }
            /// <summary>
            /// IsBuiltin has no null helper, so an unset flag throws instead of reading as false.
            /// </summary>
            public bool IsBuiltin { get { return ColumnValue<bool>(this, tableTemplates.IsBuiltinColumn); } }
        }

        public partial class TransactionsRow : DataRow
        {
            private readonly TransactionsDataTable tableTransactions;

            /// <summary>
            /// Caches the typed Transactions table for the getters.
            /// </summary>
            internal TransactionsRow(DataRowBuilder rb) : base(rb) { tableTransactions = (TransactionsDataTable)Table; }

            public double ID { get { return ColumnValue<double>(this, tableTransactions.IDColumn); } }
            public string Event { get { return ColumnValue<string>(this, tableTransactions.EventColumn); } }
            public string Status { get { return ColumnValue<string>(this, tableTransactions.StatusColumn); } }
            public decimal Amount { get { return ColumnValue<decimal>(this, tableTransactions.AmountColumn); } }
            public DateTime InsertDate { get { return ColumnValue<DateTime>(this, tableTransactions.InsertDateColumn); } }
            public string Type { get { return ColumnValue<string>(this, tableTransactions.TypeColumn); } }
            public string CreditCardTransactionId { get { return ColumnValue<string>(this, tableTransactions.CreditCardTransactionIdColumn); } }
            public string AuthorizationCode { get { return ColumnValue<string>(this, tableTransactions.AuthorizationCodeColumn); } }
            public string IntuitSessionTicket { get { return ColumnValue<string>(this, tableTransactions.IntuitSessionTicketColumn); } }
            /// <summary>
            /// The helper for this flag is IsIsCardPresentNull, named by prefixing Is to the
            /// property name. Test it before reading, since an unset flag throws instead of reading
            /// as false.
            /// </summary>
            public bool IsCardPresent { get { return ColumnValue<bool>(this, tableTransactions.IsCardPresentColumn); } }
            public double InsertedByUserID { get { return ColumnValue<double>(this, tableTransactions.InsertedByUserIDColumn); } }
            public double PaymentAccountID { get { return ColumnValue<double>(this, tableTransactions.PaymentAccountIDColumn); } }
            public string ReferenceTable { get { return ColumnValue<string>(this, tableTransactions.ReferenceTableColumn); } }
            public double ReferenceID { get { return ColumnValue<double>(this, tableTransactions.ReferenceIDColumn); } }
            public double BeginTransactionID { get { return ColumnValue<double>(this, tableTransactions.BeginTransactionIDColumn); } }
            public string Notes { get { return ColumnValue<string>(this, tableTransactions.NotesColumn); } }
            public string MetaXml { get { return ColumnValue<string>(this, tableTransactions.MetaXmlColumn); } }
            /// <summary>
            /// ResultCode is an optional int with IsResultCodeNull; Amount and InsertDate have no
            /// helper and must be set before they are read.
            /// </summary>
            public int ResultCode { get { return ColumnValue<int>(this, tableTransactions.ResultCodeColumn); } }
            public string ResultMessage { get { return ColumnValue<string>(this, tableTransactions.ResultMessageColumn); } }
            public DateTime TxnAuthorizationTime { get { return ColumnValue<DateTime>(this, tableTransactions.TxnAuthorizationTimeColumn); } }
            public bool IsCreditCardTransactionIdNull() { return IsNull(tableTransactions.CreditCardTransactionIdColumn); }
            public bool IsAuthorizationCodeNull() { return IsNull(tableTransactions.AuthorizationCodeColumn); }
            public bool IsIntuitSessionTicketNull() { return IsNull(tableTransactions.IntuitSessionTicketColumn); }
            public bool IsIsCardPresentNull() { return IsNull(tableTransactions.IsCardPresentColumn); }
            public bool IsInsertedByUserIDNull() { return IsNull(tableTransactions.InsertedByUserIDColumn); }
            public bool IsBeginTransactionIDNull() { return IsNull(tableTransactions.BeginTransactionIDColumn); }
            public bool IsNotesNull() { return IsNull(tableTransactions.NotesColumn); }
            public bool IsMetaXmlNull() { return IsNull(tableTransactions.MetaXmlColumn); }
            public bool IsResultCodeNull() { return IsNull(tableTransactions.ResultCodeColumn); }
            public bool IsResultMessageNull() { return IsNull(tableTransactions.ResultMessageColumn); }
            public bool IsTxnAuthorizationTimeNull() { return IsNull(tableTransactions.TxnAuthorizationTimeColumn); }
        }

        public partial class UserLinksRow : DataRow
        {
            private readonly UserLinksDataTable tableUserLinks;

            /// <summary>
            /// Caches the typed UserLinks table for the getters.
            /// </summary>
            internal UserLinksRow(DataRowBuilder rb) : base(rb) { tableUserLinks = (UserLinksDataTable)Table; }

            /// <summary>
            /// There are no null helpers, so every one of the five getters requires its cell to be
            /// set.
            /// </summary>
            public double ID { get { return ColumnValue<double>(this, tableUserLinks.IDColumn); } }
            public string Status { get { return ColumnValue<string>(this, tableUserLinks.StatusColumn); } }
            public double UserID { get { return ColumnValue<double>(this, tableUserLinks.UserIDColumn); } }
            public string ReferenceTable { get { return ColumnValue<string>(this, tableUserLinks.ReferenceTableColumn); } }
            public double ReferenceID { get { return ColumnValue<double>(this, tableUserLinks.ReferenceIDColumn); } }
        }

        public partial class UsersRow : DataRow
        {
            private readonly UsersDataTable tableUsers;

            /// <summary>
            /// Caches the typed Users table for the getters.
            /// </summary>
            internal UsersRow(DataRowBuilder rb) : base(rb) { tableUsers = (UsersDataTable)Table; }

            public double ID { get { return ColumnValue<double>(this, tableUsers.IDColumn); } }
            public string Status { get { return ColumnValue<string>(this, tableUsers.StatusColumn); } }
            public string Type { get { return ColumnValue<string>(this, tableUsers.TypeColumn); } }
            public double CompanyId { get { return ColumnValue<double>(this, tableUsers.CompanyIdColumn); } }
            public string LoginName { get { return ColumnValue<string>(this, tableUsers.LoginNameColumn); } }
            public string Email1 { get { return ColumnValue<string>(this, tableUsers.Email1Column); } }
            public string Email2 { get { return ColumnValue<string>(this, tableUsers.Email2Column); } }
            public string Prefix { get { return ColumnValue<string>(this, tableUsers.PrefixColumn); } }
            public string FirstName { get { return ColumnValue<string>(this, tableUsers.FirstNameColumn); } }
            public string LastName { get { return ColumnValue<string>(this, tableUsers.LastNameColumn); } }
            public string AddrStreet1 { get { return ColumnValue<string>(this, tableUsers.AddrStreet1Column); } }
            public string AddrStreet2 { get { return ColumnValue<string>(this, tableUsers.AddrStreet2Column); } }
            public string AddrCity { get { return ColumnValue<string>(this, tableUsers.AddrCityColumn); } }
            public string AddrState { get { return ColumnValue<string>(this, tableUsers.AddrStateColumn); } }
            public string AddrZip { get { return ColumnValue<string>(this, tableUsers.AddrZipColumn); } }
            public string AddrCountry { get { return ColumnValue<string>(this, tableUsers.AddrCountryColumn); } }
            public string Phone1 { get { return ColumnValue<string>(this, tableUsers.Phone1Column); } }
            public string Phone2 { get { return ColumnValue<string>(this, tableUsers.Phone2Column); } }
            public string Phone3 { get { return ColumnValue<string>(this, tableUsers.Phone3Column); } }
            public string Fax { get { return ColumnValue<string>(this, tableUsers.FaxColumn); } }
            public string Addr2Street1 { get { return ColumnValue<string>(this, tableUsers.Addr2Street1Column); } }
            public string Addr2Street2 { get { return ColumnValue<string>(this, tableUsers.Addr2Street2Column); } }
            public string Addr2City { get { return ColumnValue<string>(this, tableUsers.Addr2CityColumn); } }
            public string Addr2State { get { return ColumnValue<string>(this, tableUsers.Addr2StateColumn); } }
            public string Addr2Zip { get { return ColumnValue<string>(this, tableUsers.Addr2ZipColumn); } }
            public string Addr2Country { get { return ColumnValue<string>(this, tableUsers.Addr2CountryColumn); } }
            public string Notes { get { return ColumnValue<string>(this, tableUsers.NotesColumn); } }
            public string MetaXml { get { return ColumnValue<string>(this, tableUsers.MetaXmlColumn); } }
            /// <summary>
            /// MarketingPermission has no null helper; DataRow.IsNull with
            /// MarketingPermissionColumn is the test before reading.
            /// </summary>
            public bool MarketingPermission { get { return ColumnValue<bool>(this, tableUsers.MarketingPermissionColumn); } }
            public string CompanyName { get { return ColumnValue<string>(this, tableUsers.CompanyNameColumn); } }
            public string OtherNames { get { return ColumnValue<string>(this, tableUsers.OtherNamesColumn); } }
            public string Source { get { return ColumnValue<string>(this, tableUsers.SourceColumn); } }
            /// <summary>
            /// The helpers cover the CompanyId link and most optional text, but not ID, Status,
            /// Type, LastName or MarketingPermission.
            /// </summary>
            public bool IsCompanyIdNull() { return IsNull(tableUsers.CompanyIdColumn); }
            public bool IsLoginNameNull() { return IsNull(tableUsers.LoginNameColumn); }
            public bool IsEmail1Null() { return IsNull(tableUsers.Email1Column); }
            public bool IsEmail2Null() { return IsNull(tableUsers.Email2Column); }
            public bool IsPrefixNull() { return IsNull(tableUsers.PrefixColumn); }
            public bool IsFirstNameNull() { return IsNull(tableUsers.FirstNameColumn); }
            public bool IsAddrStreet1Null() { return IsNull(tableUsers.AddrStreet1Column); }
            public bool IsAddrStreet2Null() { return IsNull(tableUsers.AddrStreet2Column); }
            public bool IsAddrCityNull() { return IsNull(tableUsers.AddrCityColumn); }
            public bool IsAddrStateNull() { return IsNull(tableUsers.AddrStateColumn); }
            public bool IsAddrZipNull() { return IsNull(tableUsers.AddrZipColumn); }
            public bool IsAddrCountryNull() { return IsNull(tableUsers.AddrCountryColumn); }
            public bool IsPhone1Null() { return IsNull(tableUsers.Phone1Column); }
            public bool IsPhone2Null() { return IsNull(tableUsers.Phone2Column); }
            public bool IsPhone3Null() { return IsNull(tableUsers.Phone3Column); }
            public bool IsFaxNull() { return IsNull(tableUsers.FaxColumn); }
            public bool IsAddr2Street1Null() { return IsNull(tableUsers.Addr2Street1Column); }
            public bool IsAddr2Street2Null() { return IsNull(tableUsers.Addr2Street2Column); }
            public bool IsAddr2CityNull() { return IsNull(tableUsers.Addr2CityColumn); }
            public bool IsAddr2StateNull() { return IsNull(tableUsers.Addr2StateColumn); }
            public bool IsAddr2ZipNull() { return IsNull(tableUsers.Addr2ZipColumn); }
            public bool IsAddr2CountryNull() { return IsNull(tableUsers.Addr2CountryColumn); }
            public bool IsNotesNull() { return IsNull(tableUsers.NotesColumn); }
            public bool IsMetaXmlNull() { return IsNull(tableUsers.MetaXmlColumn); }
            public bool IsCompanyNameNull() { return IsNull(tableUsers.CompanyNameColumn); }
            public bool IsOtherNamesNull() { return IsNull(tableUsers.OtherNamesColumn); }
            public bool IsSourceNull() { return IsNull(tableUsers.SourceColumn); }
        }

        public partial class JobScheduleRow : DataRow
        {
            private readonly JobScheduleDataTable tableJobSchedule;

            /// <summary>
            /// Caches the typed JobSchedule table, whose column properties the getters below read
            /// through.
            /// </summary>
            internal JobScheduleRow(DataRowBuilder rb) : base(rb) { tableJobSchedule = (JobScheduleDataTable)Table; }

            /// <summary>
            /// None of the five columns has a null helper, so ExecuteDate and the others must be
            /// set before they are read.
            /// </summary>
            public double ID { get { return ColumnValue<double>(this, tableJobSchedule.IDColumn); } }
            public string Status { get { return ColumnValue<string>(this, tableJobSchedule.StatusColumn); } }
            public string Type { get { return ColumnValue<string>(this, tableJobSchedule.TypeColumn); } }
            public DateTime ExecuteDate { get { return ColumnValue<DateTime>(this, tableJobSchedule.ExecuteDateColumn); } }
            public string Name { get { return ColumnValue<string>(this, tableJobSchedule.NameColumn); } }
        }

        public partial class MetaAttributesRow : DataRow
        {
            private readonly MetaAttributesDataTable tableMetaAttributes;

            /// <summary>
            /// Caches the typed MetaAttributes table, whose column properties the getters below
            /// read through.
            /// </summary>
            internal MetaAttributesRow(DataRowBuilder rb) : base(rb) { tableMetaAttributes = (MetaAttributesDataTable)Table; }

            /// <summary>
            /// There are five value cells of different types, NumberValue, StringValue, BlobValue,
            /// DateValue and XmlValue, each with its own null helper, so a reader can test which
            /// cells hold a value before reading.
            /// </summary>
            public double ID { get { return ColumnValue<double>(this, tableMetaAttributes.IDColumn); } }
            public double RecordID { get { return ColumnValue<double>(this, tableMetaAttributes.RecordIDColumn); } }
            public string Category { get { return ColumnValue<string>(this, tableMetaAttributes.CategoryColumn); } }
            public string Status { get { return ColumnValue<string>(this, tableMetaAttributes.StatusColumn); } }
            public string Name { get { return ColumnValue<string>(this, tableMetaAttributes.NameColumn); } }
            /// <summary>
            /// Ordinal has no null helper and must be set before it is read.
            /// </summary>
            public int Ordinal { get { return ColumnValue<int>(this, tableMetaAttributes.OrdinalColumn); } }
            public decimal NumberValue { get { return ColumnValue<decimal>(this, tableMetaAttributes.NumberValueColumn); } }
            public string StringValue { get { return ColumnValue<string>(this, tableMetaAttributes.StringValueColumn); } }
            public byte[] BlobValue { get { return ColumnValue<byte[]>(this, tableMetaAttributes.BlobValueColumn); } }
            public DateTime DateValue { get { return ColumnValue<DateTime>(this, tableMetaAttributes.DateValueColumn); } }
            public string XmlValue { get { return ColumnValue<string>(this, tableMetaAttributes.XmlValueColumn); } }
            public bool IsRecordIDNull() { return IsNull(tableMetaAttributes.RecordIDColumn); }
            public bool IsNumberValueNull() { return IsNull(tableMetaAttributes.NumberValueColumn); }
            public bool IsStringValueNull() { return IsNull(tableMetaAttributes.StringValueColumn); }
            public bool IsBlobValueNull() { return IsNull(tableMetaAttributes.BlobValueColumn); }
            public bool IsDateValueNull() { return IsNull(tableMetaAttributes.DateValueColumn); }
            public bool IsXmlValueNull() { return IsNull(tableMetaAttributes.XmlValueColumn); }
        }

        /// <summary>
        /// Pairs an ActivityLogRow with the DataRowAction that happened to it, such as Add, Change
        /// or Delete. Both values are fixed in the constructor and only readable afterwards, and a
        /// null row passed in is returned as null.
        /// </summary>
        public class ActivityLogRowChangeEvent : EventArgs
        {
            private readonly ActivityLogRow eventRow;
            private readonly DataRowAction eventAction;

            public ActivityLogRowChangeEvent(ActivityLogRow row, DataRowAction action) { eventRow = row; eventAction = action; }
            public ActivityLogRow Row { get { return eventRow; } }
            public DataRowAction Action { get { return eventAction; } }
        }

        /// <summary>
        /// Same immutable pair for AvailabilitySearch rows; handlers declared with
        /// AvailabilitySearchRowChangeEventHandler receive it as e.
        /// </summary>
        public class AvailabilitySearchRowChangeEvent : EventArgs
        {
            private readonly AvailabilitySearchRow eventRow;
            private readonly DataRowAction eventAction;

            public AvailabilitySearchRowChangeEvent(AvailabilitySearchRow row, DataRowAction action) { eventRow = row; eventAction = action; }
            public AvailabilitySearchRow Row { get { return eventRow; } }
            public DataRowAction Action { get { return eventAction; } }
        }

        /// <summary>
        /// Carries a BaseRatesRow and its action: Commit reports an AcceptChanges on the row, and
        /// Rollback reports a RejectChanges.
        /// </summary>
        public class BaseRatesRowChangeEvent : EventArgs
        {
            private readonly BaseRatesRow eventRow;
            private readonly DataRowAction eventAction;

            public BaseRatesRowChangeEvent(BaseRatesRow row, DataRowAction action) { eventRow = row; eventAction = action; }
            public BaseRatesRow Row { get { return eventRow; } }
            public DataRowAction Action { get { return eventAction; } }
        }

        /// <summary>
        /// Carries a CompaniesRow and its action; Action is Nothing when no change applies to the
        /// row.
        /// </summary>
        public class CompaniesRowChangeEvent : EventArgs
        {
            private readonly CompaniesRow eventRow;
            private readonly DataRowAction eventAction;

            public CompaniesRowChangeEvent(CompaniesRow row, DataRowAction action) { eventRow = row; eventAction = action; }
            public CompaniesRow Row { get { return eventRow; } }
            public DataRowAction Action { get { return eventAction; } }
        }

        /// <summary>
        /// Carries a ContainersRow and its action, both set once by the constructor.
        /// </summary>
        public class ContainersRowChangeEvent : EventArgs
        {
            private readonly ContainersRow eventRow;
            private readonly DataRowAction eventAction;

            public ContainersRowChangeEvent(ContainersRow row, DataRowAction action) { eventRow = row; eventAction = action; }
            public ContainersRow Row { get { return eventRow; } }
            public DataRowAction Action { get { return eventAction; } }
        }

        /// <summary>
        /// Carries an EntityHistoryRow and its action; Row returns the same instance the
        /// constructor received.
        /// </summary>
        public class EntityHistoryRowChangeEvent : EventArgs
        {
            private readonly EntityHistoryRow eventRow;
            private readonly DataRowAction eventAction;

            public EntityHistoryRowChangeEvent(EntityHistoryRow row, DataRowAction action) { eventRow = row; eventAction = action; }
            public EntityHistoryRow Row { get { return eventRow; } }
            public DataRowAction Action { get { return eventAction; } }
        }

        /// <summary>
        /// Carries an InvoicesRow and its action; a Delete action refers to a row whose values
        /// throw if read after the deletion.
        /// </summary>
        public class InvoicesRowChangeEvent : EventArgs
        {
            private readonly InvoicesRow eventRow;
            private readonly DataRowAction eventAction;

            public InvoicesRowChangeEvent(InvoicesRow row, DataRowAction action) { eventRow = row; eventAction = action; }
            public InvoicesRow Row { get { return eventRow; } }
            public DataRowAction Action { get { return eventAction; } }
        }

        /// <summary>
        /// Carries a LineItemsRow and its action, read-only after construction.
        /// </summary>
        public class LineItemsRowChangeEvent : EventArgs
        {
            private readonly LineItemsRow eventRow;
            private readonly DataRowAction eventAction;

            public LineItemsRowChangeEvent(LineItemsRow row, DataRowAction action) { eventRow = row; eventAction = action; }
            public LineItemsRow Row { get { return eventRow; } }
            public DataRowAction Action { get { return eventAction; } }
        }

        /// <summary>
        /// Carries a LinkerRow and its action.
        /// </summary>
        public class LinkerRowChangeEvent : EventArgs
        {
            private readonly LinkerRow eventRow;
            private readonly DataRowAction eventAction;

            public LinkerRowChangeEvent(LinkerRow row, DataRowAction action) { eventRow = row; eventAction = action; }
            public LinkerRow Row { get { return eventRow; } }
            public DataRowAction Action { get { return eventAction; } }
        }

        /// <summary>
        /// Carries a PackageProductLinkRow and its action.
        /// </summary>
        public class PackageProductLinkRowChangeEvent : EventArgs
        {
            private readonly PackageProductLinkRow eventRow;
            private readonly DataRowAction eventAction;

            public PackageProductLinkRowChangeEvent(PackageProductLinkRow row, DataRowAction action) { eventRow = row; eventAction = action; }
            public PackageProductLinkRow Row { get { return eventRow; } }
            public DataRowAction Action { get { return eventAction; } }
        }

        /// <summary>
        /// Carries a PaymentAccountsRow and its action, both stored as given.
        /// </summary>
        public class PaymentAccountsRowChangeEvent : EventArgs
        {
            private readonly PaymentAccountsRow eventRow;
            private readonly DataRowAction eventAction;

            public PaymentAccountsRowChangeEvent(PaymentAccountsRow row, DataRowAction action) { eventRow = row; eventAction = action; }
            public PaymentAccountsRow Row { get { return eventRow; } }
            public DataRowAction Action { get { return eventAction; } }
        }

        /// <summary>
        /// Carries a ProductsRow and its action; Change means a value of the row was edited.
        /// </summary>
        public class ProductsRowChangeEvent : EventArgs
        {
            private readonly ProductsRow eventRow;
            private readonly DataRowAction eventAction;

            public ProductsRowChangeEvent(ProductsRow row, DataRowAction action) { eventRow = row; eventAction = action; }
            public ProductsRow Row { get { return eventRow; } }
            public DataRowAction Action { get { return eventAction; } }
        }

        /// <summary>
        /// Carries a RateMatrixRow and its action.
        /// </summary>
        public class RateMatrixRowChangeEvent : EventArgs
        {
            private readonly RateMatrixRow eventRow;
            private readonly DataRowAction eventAction;

            public RateMatrixRowChangeEvent(RateMatrixRow row, DataRowAction action) { eventRow = row; eventAction = action; }
            public RateMatrixRow Row { get { return eventRow; } }
            public DataRowAction Action { get { return eventAction; } }
        }

        /// <summary>
        /// Carries a RateTypesRow and its action.
        /// </summary>
        public class RateTypesRowChangeEvent : EventArgs
        {
            private readonly RateTypesRow eventRow;
            private readonly DataRowAction eventAction;

            public RateTypesRowChangeEvent(RateTypesRow row, DataRowAction action) { eventRow = row; eventAction = action; }
            public RateTypesRow Row { get { return eventRow; } }
            public DataRowAction Action { get { return eventAction; } }
        }

        /// <summary>
        /// Carries a RevenueAccountsRow and its action.
        /// </summary>
        public class RevenueAccountsRowChangeEvent : EventArgs
        {
            private readonly RevenueAccountsRow eventRow;
            private readonly DataRowAction eventAction;

            public RevenueAccountsRowChangeEvent(RevenueAccountsRow row, DataRowAction action) { eventRow = row; eventAction = action; }
            public RevenueAccountsRow Row { get { return eventRow; } }
            public DataRowAction Action { get { return eventAction; } }
        }

        /// <summary>
        /// Carries a SeasonsRow and its action.
        /// </summary>
        public class SeasonsRowChangeEvent : EventArgs
        {
            private readonly SeasonsRow eventRow;
            private readonly DataRowAction eventAction;

            public SeasonsRowChangeEvent(SeasonsRow row, DataRowAction action) { eventRow = row; eventAction = action; }
            public SeasonsRow Row { get { return eventRow; } }
            public DataRowAction Action { get { return eventAction; } }
        }

        /// <summary>
        /// Carries a TaxMatrixRow and its action.
        /// </summary>
        public class TaxMatrixRowChangeEvent : EventArgs
        {
            private readonly TaxMatrixRow eventRow;
            private readonly DataRowAction eventAction;

            public TaxMatrixRowChangeEvent(TaxMatrixRow row, DataRowAction action) { eventRow = row; eventAction = action; }
            public TaxMatrixRow Row { get { return eventRow; } }
            public DataRowAction Action { get { return eventAction; } }
        }

        /// <summary>
        /// Carries a TaxPlansRow and its action.
        /// </summary>
        public class TaxPlansRowChangeEvent : EventArgs
        {
            private readonly TaxPlansRow eventRow;
            private readonly DataRowAction eventAction;

            public TaxPlansRowChangeEvent(TaxPlansRow row, DataRowAction action) { eventRow = row; eventAction = action; }
            public TaxPlansRow Row { get { return eventRow; } }
            public DataRowAction Action { get { return eventAction; } }
        }

        /// <summary>
        /// Carries a TaxPlansTaxesLinkRow and its action.
        /// </summary>
        public class TaxPlansTaxesLinkRowChangeEvent : EventArgs
        {
            private readonly TaxPlansTaxesLinkRow eventRow;
            private readonly DataRowAction eventAction;

            public TaxPlansTaxesLinkRowChangeEvent(TaxPlansTaxesLinkRow row, DataRowAction action) { eventRow = row; eventAction = action; }
            public TaxPlansTaxesLinkRow Row { get { return eventRow; } }
            public DataRowAction Action { get { return eventAction; } }
        }

        /// <summary>
        /// Carries a TaxesRow and its action.
        /// </summary>
        public class TaxesRowChangeEvent : EventArgs
        {
            private readonly TaxesRow eventRow;
            private readonly DataRowAction eventAction;

            public TaxesRowChangeEvent(TaxesRow row, DataRowAction action) { eventRow = row; eventAction = action; }
            public TaxesRow Row { get { return eventRow; } }
            public DataRowAction Action { get { return eventAction; } }
        }

        /// <summary>
        /// Carries a TemplatesRow and its action.
        /// </summary>
        public class TemplatesRowChangeEvent : EventArgs
        {
            private readonly TemplatesRow eventRow;
            private readonly DataRowAction eventAction;

            public TemplatesRowChangeEvent(TemplatesRow row, DataRowAction action) { eventRow = row; eventAction = action; }
            public TemplatesRow Row { get { return eventRow; } }
            public DataRowAction Action { get { return eventAction; } }
        }

        /// <summary>
        /// Carries a TransactionsRow and its action; Add reports a row newly placed in the table.
        /// </summary>
        public class TransactionsRowChangeEvent : EventArgs
        {
            private readonly TransactionsRow eventRow;
            private readonly DataRowAction eventAction;

            public TransactionsRowChangeEvent(TransactionsRow row, DataRowAction action) { eventRow = row; eventAction = action; }
            public TransactionsRow Row { get { return eventRow; } }
            public DataRowAction Action { get { return eventAction; } }
        }

        /// <summary>
        /// Carries a UserLinksRow and its action.
        /// </summary>
        public class UserLinksRowChangeEvent : EventArgs
        {
            private readonly UserLinksRow eventRow;
            private readonly DataRowAction eventAction;

            public UserLinksRowChangeEvent(UserLinksRow row, DataRowAction action) { eventRow = row; eventAction = action; }
            public UserLinksRow Row { get { return eventRow; } }
            public DataRowAction Action { get { return eventAction; } }
        }

        /// <summary>
        /// Carries a UsersRow and its action.
        /// </summary>
        public class UsersRowChangeEvent : EventArgs
        {
            private readonly UsersRow eventRow;
            private readonly DataRowAction eventAction;

            public UsersRowChangeEvent(UsersRow row, DataRowAction action) { eventRow = row; eventAction = action; }
            public UsersRow Row { get { return eventRow; } }
            public DataRowAction Action { get { return eventAction; } }
        }

        /// <summary>
        /// Carries a JobScheduleRow and its action; handlers in cs and cq on JobScheduleDataTable
        /// take this type as their second argument.
        /// </summary>
        public class JobScheduleRowChangeEvent : EventArgs
        {
            private readonly JobScheduleRow eventRow;
            private readonly DataRowAction eventAction;

            public JobScheduleRowChangeEvent(JobScheduleRow row, DataRowAction action) { eventRow = row; eventAction = action; }
            public JobScheduleRow Row { get { return eventRow; } }
            public DataRowAction Action { get { return eventAction; } }
        }

        /// <summary>
        /// Carries a MetaAttributesRow and its action, fixed at construction like the other event
        /// classes here.
        /// </summary>
        public class MetaAttributesRowChangeEvent : EventArgs
        {
            private readonly MetaAttributesRow eventRow;
            private readonly DataRowAction eventAction;

            public MetaAttributesRowChangeEvent(MetaAttributesRow row, DataRowAction action) { eventRow = row; eventAction = action; }
            public MetaAttributesRow Row { get { return eventRow; } }
            public DataRowAction Action { get { return eventAction; } }
        }
    }
}
