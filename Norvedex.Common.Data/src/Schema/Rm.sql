-- The empty MelleRix database (Rm.def) as a T-SQL script, at schema version 56
-- (Defaults.Pms.ServerSettings.SchemaVersion, the newest DbUpdateVNNN): every column and index the
-- updaters V002..V056 leave behind is here, so ApplyUpdates has nothing to run on a new database.
-- Columns are the ones the code reads and writes; lengths not given by an updater's DDL or by the
-- typed DataTables in Model.cs are chosen wide enough for the values the code writes.
-- Not here, because the code makes them itself: the <Table>UpdatePAID triggers
-- (DbHelper.CreatePAIDTriggers), the rows of the settings and default entities
-- (DbHelper.InitializeDatabase) and the Sequences rows (GetNextID adds a row on first use).
-- RestoreQueue is created and dropped by RestoreDatabaseFromPortal while it runs.

-- Entity tables: ID is <sequence value>.<PAID>; PAID is filled by the <Table>UpdatePAID trigger.

CREATE TABLE ActivityLog (
    ID float NOT NULL PRIMARY KEY,
    Status varchar(30) NULL,
    Event varchar(50) NULL,
    EventDate datetime NULL,
    UserID float NULL,
    ReferenceID float NULL,
    ReferenceType varchar(30) NULL,
    Name nvarchar(100) NULL,
    Notes nvarchar(4000) NULL,
    PAID int NULL
)

CREATE TABLE BaseRates (
    ID float NOT NULL PRIMARY KEY,
    Status varchar(30) NULL,
    RateTypeID float NULL,
    ProductID float NULL,
    WeekdayRate decimal(19, 4) NULL,
    WeekendRate decimal(19, 4) NULL,
    ExtraAdult decimal(19, 4) NULL,
    ExtraChild decimal(19, 4) NULL,
    MinimumStay int NULL,
    MetaXml nvarchar(max) NULL,
    PAID int NULL
)

CREATE TABLE Companies (
    ID float NOT NULL PRIMARY KEY,
    Status varchar(30) NULL,
    Type varchar(30) NULL,
    ParentCompanyID float NULL,
    Name nvarchar(100) NULL,
    AddrStreet1 nvarchar(100) NULL,
    AddrStreet2 nvarchar(100) NULL,
    AddrCity nvarchar(100) NULL,
    AddrState nvarchar(100) NULL,
    AddrZip nvarchar(100) NULL,
    AddrCountry nvarchar(100) NULL,
    Phone1 nvarchar(50) NULL,
    Phone2 nvarchar(50) NULL,
    Fax nvarchar(50) NULL,
    Url nvarchar(255) NULL,
    Email nvarchar(255) NULL,
    Notes nvarchar(4000) NULL,
    MetaXml nvarchar(max) NULL,
    PAID int NULL
)

CREATE TABLE Containers (
    ID float NOT NULL PRIMARY KEY,
    Status varchar(30) NULL,
    Type varchar(30) NULL,
    InvoiceID float NULL,
    PackageID float NULL,
    Name nvarchar(100) NULL,
    Description nvarchar(4000) NULL,
    MetaXml nvarchar(max) NULL,
    GuestAssignment varchar(30) NULL,
    AuxInfo image NULL,
    AdultCount int NOT NULL DEFAULT 0,
    ChildCount int NOT NULL DEFAULT 0,
    RateAdjustmentType varchar(30) NULL,
    RateAdjustmentValue decimal(30, 8) NULL,
    RateTypeID float NULL,
    PAID int NULL
)

-- SerialNumber orders the history for replication (HighWaterMarks); it is never inserted.
CREATE TABLE EntityHistory (
    ID float NOT NULL PRIMARY KEY,
    PAID int NULL,
    TableName varchar(30) NULL,
    RecordID float NULL,
    BatchID float NULL,
    LocalTime datetime NULL,
    PortalTime datetime NULL,
    ReplicationTime datetime NULL,
    EntityBlob image NULL,
    SerialNumber int IDENTITY(1, 1) NOT NULL
)

CREATE INDEX idx_entityhistorysource ON EntityHistory (TableName ASC, RecordID ASC, LocalTime ASC)

CREATE INDEX idx_entityhistoryportaltime ON EntityHistory (PortalTime ASC)

CREATE TABLE Invoices (
    ID float NOT NULL PRIMARY KEY,
    Status varchar(30) NULL,
    Type varchar(30) NULL,
    CheckInDate datetime NULL,
    CheckOutDate datetime NULL,
    PrimaryContactID float NULL,
    ConfirmationType varchar(30) NULL,
    ConfirmationNumber nvarchar(50) NULL,
    GroupName nvarchar(100) NULL,
    Notes nvarchar(4000) NULL,
    GuestNotes nvarchar(4000) NULL,
    Requests nvarchar(4000) NULL,
    MetaXml nvarchar(max) NULL,
    ArrivalTime nvarchar(100) NULL,
    DepartureTime nvarchar(100) NULL,
    Source nvarchar(100) NULL,
    Reason nvarchar(100) NULL,
    PAID int NULL
)

-- Lengths and NOT NULL as in Model.cs JobScheduleDataTable.
CREATE TABLE JobSchedule (
    ID float NOT NULL PRIMARY KEY,
    Status varchar(30) NOT NULL,
    Type varchar(30) NOT NULL,
    ExecuteDate datetime NOT NULL,
    Name varchar(100) NOT NULL,
    PAID int NULL
)

CREATE TABLE LineItems (
    ID float NOT NULL PRIMARY KEY,
    Status varchar(30) NULL,
    Type varchar(30) NULL,
    Date datetime NULL,
    InvoiceID float NULL,
    ContainerID float NULL,
    ProductID float NULL,
    AssignedToUserID float NULL,
    RateID float NULL,
    UnitPrice decimal(19, 4) NULL,
    Quantity decimal(19, 4) NULL,
    AdjustmentType varchar(30) NULL,
    AdjustmentValue decimal(19, 4) NULL,
    Amount decimal(19, 4) NULL,
    Tax decimal(19, 4) NULL,
    TaxBreakdown nvarchar(4000) NULL,
    Name nvarchar(100) NULL,
    Description nvarchar(4000) NULL,
    MetaXml nvarchar(max) NULL,
    DatePaid datetime NULL,
    PAID int NULL
)

-- Lengths and NOT NULL as in Model.cs MetaAttributesDataTable. StringValueShort is read
-- (Invoice.cs, ProductType.cs) but never written: it is computed from StringValue.
CREATE TABLE MetaAttributes (
    ID float NOT NULL PRIMARY KEY,
    RecordID float NULL,
    Category varchar(30) NOT NULL,
    Status varchar(30) NOT NULL,
    Name varchar(30) NOT NULL,
    Ordinal int NOT NULL,
    NumberValue decimal(30, 8) NULL,
    StringValue varchar(5000) NULL,
    BlobValue image NULL,
    DateValue datetime NULL,
    XmlValue nvarchar(max) NULL,
    PAID int NULL,
    StringValueShort AS CAST(StringValue AS varchar(100))
)

CREATE INDEX IDX_MetaAttributesCategory ON MetaAttributes (Category ASC)

CREATE TABLE PaymentAccounts (
    ID float NOT NULL PRIMARY KEY,
    Status varchar(30) NULL,
    Type varchar(30) NULL,
    Role varchar(30) NULL,
    ReferenceTable varchar(30) NULL,
    ReferenceID float NULL,
    Name nvarchar(100) NULL,
    AccountNumber nvarchar(200) NULL,
    DisplayAccountNumber nvarchar(200) NULL,
    NameOnAccount nvarchar(100) NULL,
    ExpirationDate datetime NULL,
    AddrStreet1 nvarchar(100) NULL,
    AddrStreet2 nvarchar(100) NULL,
    AddrCity nvarchar(100) NULL,
    AddrState nvarchar(100) NULL,
    AddrZip nvarchar(100) NULL,
    AddrCountry nvarchar(100) NULL,
    BankName nvarchar(100) NULL,
    BankPhone nvarchar(30) NULL,
    RoutingNumber nvarchar(100) NULL,
    MetaXml nvarchar(max) NULL,
    Balance money NULL,
    SubType varchar(30) NULL,
    ProductID float NULL,
    PAID int NULL
)

-- Rooms, room types, extras, packages, discounts, gift certificates and prepaid products (Type).
CREATE TABLE Products (
    ID float NOT NULL PRIMARY KEY,
    Status varchar(30) NULL,
    Type varchar(30) NULL,
    Name nvarchar(100) NULL,
    Code nvarchar(30) NULL,
    Description nvarchar(4000) NULL,
    StandardAdults int NULL,
    StandardChildren int NULL,
    MaxCapacity int NULL,
    MaxAdults int NULL,
    MaxChildren int NULL,
    ExtendedProductID float NULL,
    ExtendedRateID float NULL,
    Price decimal(19, 4) NULL,
    Url nvarchar(255) NULL,
    UpcCode nvarchar(50) NULL,
    CompanyID float NULL,
    RevenueAccountID float NULL,
    TaxPlanID float NULL,
    MetaXml nvarchar(max) NULL,
    PAID int NULL
)

-- Column order is fixed: RateMatrix.cs inserts "INSERT INTO RateMatrix SELECT ..." without a
-- column list.
CREATE TABLE RateMatrix (
    ID float NOT NULL PRIMARY KEY,
    PAID int NULL,
    Status varchar(30) NULL,
    RateTypeID float NULL,
    ProductID float NULL,
    Date datetime NULL,
    Rate decimal(19, 4) NULL,
    MinimumStay int NULL,
    Available int NULL
)

CREATE TABLE RateTypes (
    ID float NOT NULL PRIMARY KEY,
    Status varchar(30) NULL,
    Name nvarchar(100) NULL,
    Calculation varchar(30) NULL,
    TaxPlanID float NULL,
    MinimumStay varchar(30) NULL,
    NetRate bit NULL,
    BookingEngine bit NULL,
    Webervations bit NULL,
    AvailabilityOnline bit NULL,
    GDS bit NOT NULL DEFAULT 0,
    MetaXml nvarchar(max) NULL,
    PAID int NULL
)

CREATE TABLE RevenueAccounts (
    ID float NOT NULL PRIMARY KEY,
    Status varchar(30) NULL,
    Type varchar(30) NULL,
    Name nvarchar(100) NULL,
    Number nvarchar(50) NULL,
    MetaXml nvarchar(max) NULL,
    PAID int NULL
)

CREATE TABLE Seasons (
    ID float NOT NULL PRIMARY KEY,
    Status varchar(30) NULL,
    Name nvarchar(100) NULL,
    FromDay int NULL,
    FromMonth int NULL,
    ToDay int NULL,
    ToMonth int NULL,
    Adjustment decimal(19, 4) NULL,
    AdjustmentType varchar(30) NULL,
    MinimumStay int NULL,
    MetaXml nvarchar(max) NULL,
    PAID int NULL
)

-- Column order is fixed: TaxMatrix.cs inserts "INSERT INTO TaxMatrix SELECT ..." without a
-- column list.
CREATE TABLE TaxMatrix (
    ID float NOT NULL PRIMARY KEY,
    PAID int NULL,
    Status varchar(30) NULL,
    TaxID float NULL,
    Date datetime NULL,
    Amount decimal(9, 6) NULL,
    AmountType varchar(30) NULL,
    Calculation varchar(30) NULL
)

CREATE TABLE TaxPlans (
    ID float NOT NULL PRIMARY KEY,
    Status varchar(30) NULL,
    Name nvarchar(100) NULL,
    MetaXml nvarchar(max) NULL,
    PAID int NULL
)

CREATE TABLE Taxes (
    ID float NOT NULL PRIMARY KEY,
    Status varchar(30) NULL,
    Name nvarchar(100) NULL,
    Amount decimal(9, 6) NULL,
    AmountType varchar(30) NULL,
    Calculation varchar(30) NULL,
    MetaXml nvarchar(max) NULL,
    PAID int NULL
)

CREATE TABLE Templates (
    ID float NOT NULL PRIMARY KEY,
    Status varchar(30) NULL,
    Type varchar(30) NULL,
    Name nvarchar(100) NULL,
    Hash varchar(100) NULL,
    Revision int NULL,
    Code decimal(19, 4) NULL,
    IsBuiltin bit NULL,
    PAID int NULL
)

CREATE INDEX IDX_Templates_Type_And_Paid ON Templates (Type ASC, PAID ASC)

CREATE TABLE Transactions (
    ID float NOT NULL PRIMARY KEY,
    Event varchar(30) NULL,
    Status varchar(30) NULL,
    Amount decimal(19, 4) NULL,
    InsertDate datetime NULL,
    Type varchar(30) NOT NULL DEFAULT 'Payment',
    CreditCardTransactionId varchar(50) NULL,
    AuthorizationCode varchar(12) NULL,
    IntuitSessionTicket varchar(50) NULL,
    IsCardPresent bit NULL,
    InsertedByUserID float NULL,
    PaymentAccountID float NULL,
    ReferenceTable varchar(30) NULL,
    ReferenceID float NULL,
    BeginTransactionID float NULL,
    Notes nvarchar(4000) NULL,
    MetaXml nvarchar(max) NULL,
    ResultCode int NULL,
    ResultMessage varchar(4000) NULL,
    TxnAuthorizationTime datetime NULL,
    PAID int NULL
)

CREATE TABLE Users (
    ID float NOT NULL PRIMARY KEY,
    Status varchar(30) NULL,
    Type varchar(30) NULL,
    CompanyID float NULL,
    LoginName nvarchar(100) NULL,
    Email1 nvarchar(255) NULL,
    Email2 nvarchar(255) NULL,
    Prefix nvarchar(30) NULL,
    FirstName nvarchar(100) NULL,
    LastName nvarchar(100) NULL,
    AddrStreet1 nvarchar(100) NULL,
    AddrStreet2 nvarchar(100) NULL,
    AddrCity nvarchar(100) NULL,
    AddrState nvarchar(100) NULL,
    AddrZip nvarchar(100) NULL,
    AddrCountry nvarchar(100) NULL,
    Phone1 nvarchar(50) NULL,
    Phone2 nvarchar(50) NULL,
    Phone3 nvarchar(50) NULL,
    Fax nvarchar(50) NULL,
    Addr2Street1 nvarchar(100) NULL,
    Addr2Street2 nvarchar(100) NULL,
    Addr2City nvarchar(100) NULL,
    Addr2State nvarchar(100) NULL,
    Addr2Zip nvarchar(100) NULL,
    Addr2Country nvarchar(100) NULL,
    Notes nvarchar(4000) NULL,
    MetaXml nvarchar(max) NULL,
    MarketingPermission bit NOT NULL DEFAULT 0,
    CompanyName nvarchar(100) NULL,
    OtherNames nvarchar(100) NULL,
    Source nvarchar(100) NULL,
    PAID int NULL
)

-- Link tables (no PAID).

CREATE TABLE Linker (
    ID float NOT NULL PRIMARY KEY,
    Status varchar(30) NULL,
    Table1ID float NULL,
    Table2ID float NULL,
    Type varchar(30) NULL
)

CREATE TABLE PackageProductLink (
    ID float NOT NULL PRIMARY KEY,
    Status varchar(30) NULL,
    PackageID float NULL,
    ProductID float NULL,
    Adjustment decimal(19, 4) NULL,
    AdjustmentType varchar(30) NULL,
    MetaXml nvarchar(max) NULL
)

CREATE TABLE TaxPlansTaxesLink (
    ID float NOT NULL PRIMARY KEY,
    Status varchar(30) NULL,
    TaxPlanID float NULL,
    TaxID float NULL
)

CREATE TABLE UserLinks (
    ID float NOT NULL PRIMARY KEY,
    Status varchar(30) NULL,
    UserID float NULL,
    ReferenceTable varchar(30) NULL,
    ReferenceID float NULL
)

-- One-row tables: "SELECT ... FROM Dual" and the table locks (DbInstance.SetGlobalLock).
-- DbHelper.PopulateTables adds the row only where it is missing.

CREATE TABLE Dual (Dummy char(1) NULL)

CREATE TABLE LockGlobal (Dummy char(1) NULL)

CREATE TABLE LockMetaAttributes (Dummy char(1) NULL)

CREATE TABLE LockReports (Dummy char(1) NULL)

INSERT INTO Dual (Dummy) VALUES ('X')

INSERT INTO LockGlobal (Dummy) VALUES ('X')

INSERT INTO LockMetaAttributes (Dummy) VALUES ('X')

INSERT INTO LockReports (Dummy) VALUES ('X')

-- Infrastructure tables.

-- CurrentValue is the next value to hand out (RestoreDatabaseFromPortal seeds it with max(ID) + 1).
CREATE TABLE Sequences (
    Name varchar(30) NOT NULL,
    ClientID int NOT NULL,
    CurrentValue int NOT NULL,
    PRIMARY KEY (Name, ClientID)
)

-- Only emptied (RestoreDatabaseFromPortal); the code reads no column of it.
CREATE TABLE Sessions (
    ID float NOT NULL PRIMARY KEY
)

-- As DbUpdateV023 makes it; Lock.cs looks for the name Locks_PK in the duplicate-key error.
CREATE TABLE Locks (
    ReferenceID float NOT NULL,
    Action varchar(30) NOT NULL,
    CreationDate datetime NOT NULL,
    CONSTRAINT Locks_PK PRIMARY KEY (ReferenceID, Action)
)

-- One mark per account and replication event (HighWaterMarks.cs updates it in place).
CREATE TABLE HighWaterMarks (
    PAID int NOT NULL,
    Type varchar(30) NOT NULL,
    SerialNumber int NULL,
    LastActivityDate datetime NULL,
    PRIMARY KEY (PAID, Type)
)
GO

-- Reserves @incrementBy values of sequence @seqName for client @clientID and returns the new
-- CurrentValue; PmsIDGenerator and IDGenerator hand out the block RETURN_VALUE - @incrementBy ..
-- RETURN_VALUE - 1. A sequence not yet in Sequences starts at @startvalue. 010's IDGenerator
-- passes only @seqName and @incrementBy; the other defaults are PmsIDGenerator's (client 0,
-- start value 100).
CREATE PROCEDURE GetNextID
    @seqName varchar(30),
    @incrementBy int = 1,
    @clientID int = 0,
    @startvalue int = 100
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @value int
    BEGIN TRANSACTION
    IF NOT EXISTS (SELECT Name FROM Sequences WITH (UPDLOCK, HOLDLOCK) WHERE Name = @seqName AND ClientID = @clientID)
        INSERT INTO Sequences (Name, ClientID, CurrentValue) VALUES (@seqName, @clientID, @startvalue)
    UPDATE Sequences SET CurrentValue = CurrentValue + @incrementBy
        WHERE Name = @seqName AND ClientID = @clientID
    SELECT @value = CurrentValue FROM Sequences WHERE Name = @seqName AND ClientID = @clientID
    COMMIT TRANSACTION
    RETURN @value
END
GO
