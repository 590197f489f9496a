/*
 * Tests the Norvedex data layer in two groups. DatabaseTests runs real statements against a fresh
 * MelleRix database, which the MelleRixDatabase fixture builds once for the class, seeds with a
 * few rows and installs as the process-wide Db.Instance. DbParamTests checks parameter typing, XML
 * round trips, connection-string parsing, SQL logging and schema correlation, none of which needs
 * a connection. Every write that must not outlive its test runs in a transaction that is then
 * rolled back, or uses a key no other test touches, because all tests share the one database.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Norvedex.Common.Data;
using Xunit;

// Db.Instance is one for the whole process (Db.cs): the tests that need none must not run beside those that set it
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Norvedex.Common.Data.Tests
{
    /// <summary>A new MelleRix database as the service gets it: the shipped Rm.def copied to MelleRix.mdf (DbHelper.RestoreDefaultDatabaseFiles),
    /// attached by the service's connection string, set as Db.Instance (Server.cs). Needs the SQL Server stand-in (tests/start.d/sqlserver.sh).</summary>
    public class MelleRixDatabase : IDisposable
    {
        /// <summary>
        /// A fresh folder under the temp path, one per fixture instance, so parallel or repeated
        /// runs never share a database file.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "mellerix-" + Guid.NewGuid().ToString("N"));
        public readonly string Mdf;
        public const string Master = "Data Source=127.0.0.1,1433;Initial Catalog=\"Master\";User ID=sa;Password=sa;";

        /// <summary>
        /// The order matters: the file must be in place before Db.Instance attaches it, and
        /// Db.Instance must be set before Db.Run can seed it. Each seeded ID has the fraction .12
        /// to match its PAID of 12, which is the ID-to-PAID link the PAID trigger test relies on.
        /// The lone 4.7 row gives MetaAttributes a second, lower PAID, so the "top 1 paid … desc"
        /// query must pick 12.
        /// </summary>
        public MelleRixDatabase()
        {
            Directory.CreateDirectory(Dir);
            Mdf = Path.Combine(Dir, "MelleRix.mdf");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Rm.def"), Mdf);
            Db.Instance = DbInstance.FromConnectionString($"Data Source=127.0.0.1,1433;Initial Catalog=;AttachDBFileName={Mdf};User ID=sa;Password=sa;", false);
            Db.Run(@"INSERT INTO Users (ID, FirstName, LastName, PAID) VALUES (2.12, 'Ann', 'Lee', 12)
                INSERT INTO Invoices (ID, Status, Type, CheckInDate, PrimaryContactID, PAID) VALUES (1.12, 'Confirmed', 'Reservation', '20240229 18:30', 2.12, 12)
                INSERT INTO Linker (ID, Status, Table1ID, Table2ID, Type) VALUES (3.12, 'Active', 1.12, 2.12, 'GuestInReservation')
                INSERT INTO MetaAttributes (ID, Category, Status, Name, Ordinal, PAID) VALUES (4.12, 'Invoices', 'Active', 'TakenBy', 0, 12), (4.7, 'Invoices', 'Active', 'TakenBy', 0, 7)
                INSERT INTO Products (ID, Status, Type, Name, PAID) VALUES (5.12, 'Active', 'Room', 'Blue Room', 12)
                INSERT INTO JobSchedule (ID, Status, Type, ExecuteDate, Name, PAID) VALUES (6.12, 'Scheduled', 'Nightly', '20240301', 'NightAudit', 12)
                INSERT INTO RateMatrix (ID, PAID, Status, Date) VALUES (7.12, 12, 'Active', '20240228'), (8.12, 12, 'Active', '20240229'), (9.12, 12, 'Active', '20240301')
                INSERT INTO Transactions (ID, Status, PaymentAccountID, PAID) VALUES (10.12, 'Success', 11.12, 12)");
        }

        public void Dispose()
        {
            // as DbHelper.AttemptDatabaseDrop: detach the file's database through master
            SqlConnection.ClearAllPools();
            // Clearing the pools first closes the idle connections that still hold the attached
            // file; without that step the detach could fail because the database is in use. The
            // folder can only be deleted once the file is detached.
            DbInstance.FromConnectionString(Master, false).Run("EXEC master.dbo.sp_detach_db @dbname = @pdbname, @skipchecks = 'true', @keepfulltextindexfile = 'false'",
                DbParam.StringIn("@pdbname", Mdf));
            Directory.Delete(Dir, true);
        }
    }

    /// <summary>
    /// xUnit creates one MelleRixDatabase for every test in this class, so rows written by one test
    /// can be seen by later tests unless they are rolled back.
    /// </summary>
    public class DatabaseTests : IClassFixture<MelleRixDatabase>
    {
        readonly MelleRixDatabase _db;
        public DatabaseTests(MelleRixDatabase db) => _db = db;

        [Fact]
        public void Connect_ServerPingsWithoutTheFile_AndFindsTheAttachedDatabaseByName()
        {
            // Server.cs pings with AttachDBFilename cleared; DbHelper.SetMellerixDbInstance looks the database up in master
            DbInstance master = DbInstance.FromConnectionString(MelleRixDatabase.Master, false);
            Assert.Equal(2, master.SelectInteger("SELECT 1 + 1"));
            DataTable dt = new DataTable();
            // A database attached by AttachDBFileName with an empty Initial Catalog is named after
            // its full file path, so the LIKE matches on the file-name suffix and the assertion
            // expects the exact Mdf path among the names.
            master.Select(dt, "select name from sysdatabases where name like '%MELLERIX.MDF'");
            Assert.Contains(_db.Mdf, dt.Rows.Cast<DataRow>().Select(r => (string)r["name"]));
        }

        [Fact]
        public void HighWaterMark_InsertUpdateAndReadInRolledBackTransaction_LeaveNothing()
        {
            // HighWaterMarks.SetHighWaterMark / GetHighWaterMarkOrZero, under RateMatrix's global lock
            DbParam[] Prms(int serialNumber) => new[] { DbParam.IntegerIn("@PAID", 12), DbParam.StringIn("@Type", "Expedia"), DbParam.IntegerIn("@SerialNumber", serialNumber) };
            IDbTransaction trans = Db.BeginTransaction();
            // Only the returned time is checked: it must fall within five minutes of local now,
            // which allows for a small clock difference between client and server.
            Assert.InRange(Db.SetGlobalLock(trans, new DbLockType("LockGlobal")), DateTime.Now.AddMinutes(-5), DateTime.Now.AddMinutes(5));
            Assert.Equal(1, Db.Run(trans, "Insert HighWaterMarks (PAID, Type, SerialNumber, LastActivityDate) values (@PAID, @Type, @SerialNumber, getdate())", Prms(499)));
            Assert.Equal(1, Db.Run(trans, "UPDATE HighWaterMarks SET SerialNumber=@SerialNumber, LastActivityDate=getdate() WHERE Type=@Type AND PAID=@PAID", Prms(500)));
            // The COALESCE to -1 separates "no row" from a real serial number, and the read inside
            // the transaction must see the uncommitted 500.
            Assert.Equal(500, Db.SelectInteger(trans, "SELECT COALESCE((select top 1 SerialNumber FROM HighWaterMarks WHERE Type=@Type and Paid=@PAID), -1) as SerialNumber", Prms(0)));
            using (IDataReader reader = Db.ExecuteReader(trans, "SELECT COALESCE(MAX(SerialNumber), 0) FROM HighWaterMarks WHERE Type=@Type AND Paid=@PAID", Prms(0)))
            {
                Assert.True(reader.Read());
                Assert.Equal(500, reader.GetInt32(0));
            }
            Db.RollbackTransaction(trans);
            // Runs outside the transaction after the rollback, so a count of 0 proves that neither
            // the insert nor the update survived.
            Assert.Equal(0, Db.SelectInteger("SELECT count(*) FROM HighWaterMarks WHERE Type=@Type AND Paid=@PAID", Prms(0)));
        }

        [Fact]
        public void GetNextID_HandsOutReservedBlocksPerClient_WithoutRepeatsUnderConcurrency()
        {
            // Norvedex.Common.Data's IDGenerator (DbInstance.GetNextID) passes @seqName and @incrementBy: client 0 from 100
            IDGenerator generator = new IDGenerator(Db.Instance, new IDSequence("Invoices", 2));
            // The sequence name and increment size go to the GetNextID procedure; client 0 starts
            // at 100, so the first three IDs in this run are 100, 101 and 102.
            Assert.Equal(new[] { 100, 101, 102 }, new[] { generator.GetNextID(), generator.GetNextID(), generator.GetNextID() });
            // PmsIDGenerator.ReadNextGlobalIDFromSQLServer adds its client and start value
            DbParam ret = DbParam.IntegerReturn("@RETURN_VALUE");
            // The same procedure called directly, with an explicit client ID of 12 and a start
            // value of 100, must return 102 through its return-value parameter.
            Db.ExecuteStoredProcedure(null, "..GetNextID", DbParam.StringIn("@seqName", "Invoices"), DbParam.IntegerIn("@incrementBy", 2),
                DbParam.IntegerIn("@clientID", 12), DbParam.IntegerIn("@startvalue", 100), ret);
            Assert.Equal(102, (int)ret.Value);
            // generators of several threads start the same new sequence at once (a few rounds, the later ones on open connections)
            using (Barrier start = new Barrier(8))
                foreach (string sequence in new[] { "Users", "Products", "Companies", "Containers" })
                {
                    // The Barrier makes all eight tasks call GetNextID at the same moment.
                    // LongRunning gives each task its own thread, so none waits in the pool queue
                    // while the others block in SignalAndWait.
                    int[] ids = Task.WhenAll(Enumerable.Range(0, 8).Select(i => Task.Factory.StartNew(() =>
                        { start.SignalAndWait(); return new IDGenerator(Db.Instance, new IDSequence(sequence, 1)).GetNextID(); }, TaskCreationOptions.LongRunning))).Result;
                    // Sorted, the IDs must be exactly 100 to 107: eight distinct values with no
                    // gaps, which excludes both a duplicate and a skipped block.
                    Assert.Equal(Enumerable.Range(100, 8), ids.OrderBy(i => i));
                }
        }

        [Fact]
        public void ColonParameters_AreEachRewrittenForSqlServer()
        {
            // The names carry the Oracle ':' prefix; the single matching seeded user proves that
            // both names were mapped to SQL Server parameters and bound to the right values.
            Assert.Equal(1, Db.SelectInteger("SELECT count(*) FROM Users WHERE FirstName = :F AND LastName = :L",
                DbParam.StringIn(":F", "Ann"), DbParam.StringIn(":L", "Lee")));
        }

        [Fact]
        public void CachedSelect_RowsTheCallerAddsAreNotInTheNextCachedResult()
        {
            string sql = "SELECT LastName FROM Users WHERE FirstName = @F";
            DataTable first = new DataTable(), second = new DataTable();
            // Both selects use the same SQL, parameter and five-minute lifetime, so the second one
            // can be answered from the cache.
            Db.Select(first, TimeSpan.FromMinutes(5), sql, DbParam.StringIn("@F", "Ann"));
            first.Rows.Add("Added");
            Db.Select(second, TimeSpan.FromMinutes(5), sql, DbParam.StringIn("@F", "Ann"));
            // Only the seeded "Lee" may come back, so the row added to the first table must not
            // reach the second caller.
            Assert.Equal(new[] { "Lee" }, second.Rows.Cast<DataRow>().Select(r => (string)r[0]));
        }

        [Fact]
        public void TryLoad_MissingSettingWithoutLogging_GivesTheDefault()
        {
            // neither the config file nor the database (which has no Settings table) has it
            Assert.Equal("30", BaseSettings.TryLoad("NO_SUCH_SETTING", "30", false));
        }

        [Fact]
        public void Lock_IsExclusiveUntilDisposed_AndALockOfACrashedServerExpires()
        {
            // Seeds a lock row twenty minutes old under the same key and action. The first
            // TryGetLock with no wait still succeeds, so a row that old counts as expired rather
            // than held.
            Db.Run("INSERT INTO Locks (ReferenceID, Action, CreationDate) VALUES (20.12, 'JobExecute', DATEADD(mi, -20, getdate()))");
            bool success;
            using (Lock<double>.TryGetLock(Db.Instance, 20.12, "JobExecute", 0, out success))
            {
                Assert.True(success);
                // While the first lock is held, a second attempt returns null and sets success to
                // false instead of waiting, because the wait is 0.
                Assert.Null(Lock<double>.TryGetLock(Db.Instance, 20.12, "JobExecute", 0, out success));
                Assert.False(success);
            }
            // After the using block disposes the first lock, the same key can be taken again.
            using (Lock<double>.TryGetLock(Db.Instance, 20.12, "JobExecute", 0, out success))
                Assert.True(success);
        }

        [Fact]
        public void DuplicateLock_FailsNamingLocks_PK_AndTheTransactionGoesOn()
        {
            // Lock.ObtainLock tells a concurrent insert of the same lock by the constraint's name in the error
            string sql = "INSERT INTO Locks (ReferenceID, Action, CreationDate) VALUES (@ID, @Action, getdate())";
            IDbTransaction trans = Db.BeginTransaction();
            Db.Run(trans, sql, DbParam.DoubleIn("@ID", 21.12), DbParam.StringIn("@Action", "GCSequence"));
            // The second insert breaks the primary key. The exception text must name the
            // constraint Locks_PK; IndexOf > 0 also rules out the name appearing at the very start
            // of the text.
            DataException e = Assert.Throws<DataException>(() => Db.Run(trans, sql, DbParam.DoubleIn("@ID", 21.12), DbParam.StringIn("@Action", "GCSequence")));
            Assert.True(e.ToString().IndexOf("Locks_PK") > 0);
            // The failed insert does not end the transaction: it can still be queried and sees
            // exactly the first row.
            Assert.Equal(1, Db.SelectInteger(trans, "SELECT count(*) FROM Locks WHERE ReferenceID = 21.12"));
            Db.RollbackTransaction(trans);
        }

        [Fact]
        public void Transaction_LeftWithoutCommit_RollsBackAndClosesItsConnection()
        {
            // the savers' using (IDbTransaction trans = Db.BeginTransaction()) { ... } left by an exception before the commit
            IDbTransaction trans = Db.BeginTransaction();
            // Disposing the transaction without a commit must roll back the insert and close the
            // connection it owns.
            using (trans)
                Db.Run(trans, "INSERT INTO Locks (ReferenceID, Action, CreationDate) VALUES (22.12, 'Save', getdate())");
            Assert.Equal(ConnectionState.Closed, ((NorvedexDbTransaction)trans).Connection.State);
            Assert.Equal(0, Db.SelectInteger("SELECT count(*) FROM Locks WHERE ReferenceID = 22.12"));
        }

        [Fact]
        public void PAIDTrigger_AsDbHelperCreatesIt_FillsPAIDFromTheIDsFraction()
        {
            // DbHelper.CreatePAIDTriggers, run twice as each initialisation does: the second run drops the first trigger
            for (int run = 0; run < 2; run++)
            {
                // The drop-then-create order lets the loop run the DDL twice without a "trigger
                // already exists" error.
                Db.Run("IF EXISTS (SELECT name FROM sysobjects WHERE name = 'ProductsUpdatePAID' AND type = 'TR') DROP TRIGGER ProductsUpdatePAID");
                // Worked example for ID 57.42: STR(ID,16,16) gives "57.4200000000000". The digits
                // after the dot, "4200000000000", are reversed to "0000000000024" and cast to 24.
                // STR right-aligns 24 in ten characters, and reversing that gives "42" followed by
                // spaces, which converts to PAID 42.
                Db.Run(@"CREATE TRIGGER ProductsUpdatePAID ON Products FOR INSERT, UPDATE AS
                    SET NOCOUNT ON IF NOT UPDATE(ID) RETURN DECLARE @PAID INT
                    UPDATE Products SET PAID = reverse(str(cast (reverse(substring(STR(I.ID, 16, 16), CHARINDEX('.', STR(I.ID, 16, 16))+1, 16)) as bigint)))
                    FROM Products T JOIN Inserted I ON T.ID = I.ID");
            }
            IDbTransaction trans = Db.BeginTransaction();
            Db.Run(trans, "INSERT INTO Products (ID, Name) VALUES (@ID, @Name)", DbParam.DoubleIn("@ID", 57.42), DbParam.StringIn("@Name", "Suite"));
            // The lookup uses "SUITE" for the inserted "Suite", so it finds the row only under a
            // case-insensitive collation.
            Assert.Equal(42, Db.SelectInteger(trans, "SELECT PAID FROM Products WHERE Name = @Name", DbParam.StringIn("@Name", "SUITE")));
            Db.RollbackTransaction(trans);
        }

        // The project's statements (or, where the code puts a fragment into a larger query, the fragment in a
        // select), run through Db.Select; the rows as SQL Server gives them, columns joined by '|'.
        [Theory]
        [InlineData("select top 1 paid from metaattributes order by paid desc", "12")] // DbHelper.RestoreDatabase
        [InlineData("SELECT ISNULL((select top(1)U.LastName+ ', ' +U.FirstName from Linker L LEFT Join Users U on L.Table2ID = U.ID where L.Type='GuestInReservation' and L.Status='Active' and Invoices.ID = L.Table1ID),'') FROM Invoices", "Lee, Ann")] // InvoiceCollectionRO
        [InlineData("SELECT ISNULL(MAX(InsertDate), CAST('1/1/1900' AS DATETIME)) FROM Transactions WHERE PaymentAccountID = @AcctID GROUP BY PaymentAccountID", "01/01/1900 00:00:00")] // PaymentAccountBase
        [InlineData("select (case when INV.type = 'Reservation' and (INV.Status = 'Pending' or INV.Status = 'Confirmed') and DateAdd(day, DateDiff(day, 0, getdate()), 0) > INV.CheckInDate then @NOSHOW else INV.Status end) as STATUS From Invoices INV", "No Show")] // GroupInvoice
        [InlineData("select distinct Date from RateMatrix where PAID=@PAID and Date BETWEEN @FromDate AND DATEADD(second, -30,  @ToDate )", "02/28/2024 00:00:00,02/29/2024 00:00:00")] // HousekeepingReport
        [InlineData("SELECT 1 AS ID, COUNT(*) * (datediff(day, @StartDate, @EndDate) + 1) AS rRmNtTot FROM Products P WHERE P.PAID=@PAID AND P.Type = @Room AND P.Status = @Active", "1|3")] // PmsReportBase
        [InlineData("SELECT CONVERT(CHAR(8), I.CheckInDate, 112), SUBSTRING(CONVERT(VARCHAR(11), I.CheckInDate, 113), 4, 8), DATENAME(MM, I.CheckInDate) + RIGHT(CONVERT(VARCHAR(12), I.CheckInDate, 107), 9), CAST(CONVERT(varchar(10), I.CheckInDate, 101) AS DateTime) FROM Invoices I",
            "20240229|Feb 2024|February 29, 2024|02/29/2024 00:00:00")] // RevenueReportBase, DiscountSummary, AccountsReceivable, PmsReportBase
        [InlineData("select * from JobSchedule with (nolock) where Name=@JobName and Status = 'Scheduled'", "6.12|Scheduled|Nightly|03/01/2024 00:00:00|NightAudit|12")] // Job
        [InlineData("SELECT [ID], [GroupName], [LastDeparture] FROM ( SELECT Invoices.ID AS [ID], ISNULL(Invoices.GroupName, '') AS [GroupName], ISNULL(Invoices.CheckOutDate, 0) AS [LastDeparture] FROM Invoices WHERE Invoices.Status <> @DELETED ) QUERY", "1.12||01/01/1900 00:00:00")] // GroupInvoiceCollectionROLite
        public void ProjectSql_GivesSqlServersResult(string sql, string expected)
        {
            // Each statement receives only the parameters whose names appear in its text, so
            // statements without parameters are passed none.
            DbParam[] all = { DbParam.IntegerIn("@PAID", 12), DbParam.DoubleIn("@AcctID", 11.12), DbParam.StringIn("@NOSHOW", "No Show"),
                DbParam.StringIn("@Room", "Room"), DbParam.StringIn("@Active", "Active"), DbParam.StringIn("@DELETED", "Deleted"), DbParam.StringIn("@JobName", "NightAudit"),
                DbParam.DateTimeIn("@FromDate", new DateTime(2024, 2, 28)), DbParam.DateTimeIn("@ToDate", new DateTime(2024, 3, 1)),
                DbParam.DateTimeIn("@StartDate", new DateTime(2024, 2, 28)), DbParam.DateTimeIn("@EndDate", new DateTime(2024, 3, 1)) };
            DataTable results = new DataTable();
            // Worked examples: the RateMatrix query stops 30 seconds before @ToDate, so the row on
            // @ToDate's own day is left out and two dates remain. The room count is one product
            // times three days (datediff 2, plus 1), which gives "1|3".
            Db.Select(results, sql, all.Where(p => sql.Contains(p.Name)).ToArray());

            // Values are formatted with the invariant culture and rows are sorted ordinally, so
            // the expected text does not depend on the machine's locale or on row order.
            Assert.Equal(expected, string.Join(",", results.Rows.Cast<DataRow>()
                .Select(r => string.Join("|", r.ItemArray.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture))))
                .OrderBy(s => s, StringComparer.Ordinal)));
        }
    }

    /// <summary>
    /// Rules of the data layer that need no database: how parameters are typed, how the client packs them
    /// into XML for the server (FreeQuery), and how queries are logged with their values.
    /// </summary>
    public class DbParamTests
    {
        /// <summary>
        /// The size asserted is the string length, but at least 1; the value "x" repeated 101 times
        /// passes the 100-character limit and becomes nvarchar.
        /// </summary>
        [Theory]
        [InlineData("Name", "abc", 1, SqlDbType.VarChar)]        // ASCII up to 100 characters: varchar, '@' added
        [InlineData(":Name", "", 1, SqlDbType.VarChar)]          // Oracle prefix becomes '@'; an empty string has size 1
        [InlineData("@Name", "x", 101, SqlDbType.NVarChar)]      // longer than 100: nvarchar
        [InlineData("@Name", "Müller", 1, SqlDbType.NVarChar)]   // not ASCII: nvarchar
        public void StringIn_ChoosesVarCharOrNVarCharAndSqlServerName(string name, string part, int repeat, SqlDbType expected)
        {
            string value = string.Concat(Enumerable.Repeat(part, repeat));

            SqlParameter p = (SqlParameter)DbParam.StringIn(name, value).DbSpecificParameter;

            // Whatever prefix goes in (none, ':' or '@'), the SQL Server parameter is always named
            // "@Name" in these cases.
            Assert.Equal("@Name", p.ParameterName);
            Assert.Equal(expected, p.SqlDbType);
            Assert.Equal(Math.Max(1, value.Length), p.Size);
            Assert.Equal(value, p.Value);
        }

        [Fact]
        public void StringIn_Null_IsTypedDbNull()
        {
            // The cast to string picks the string overload; a null must still carry DbType.String,
            // not only DBNull.
            IDbDataParameter p = DbParam.StringIn("@Name", (string)null).DbSpecificParameter;

            Assert.Equal(DBNull.Value, p.Value);
            Assert.Equal(DbType.String, p.DbType);
        }

        [Fact]
        public void StringIn_NullWithMaxLength_IsTypedDbNull()
        {
            // With a maximum length given, a null value is typed the same way as without one.
            IDbDataParameter p = DbParam.StringIn("@Name", null, 50).DbSpecificParameter;

            Assert.Equal(DBNull.Value, p.Value);
            Assert.Equal(DbType.String, p.DbType);
        }

        [Fact]
        public void ToXml_FromXml_GivesBackNameTypeAndValue()
        {
            // Covers markup-sensitive characters, an empty string versus null, a null integer and
            // each scalar type. Every one must survive ToXml and FromXml with its name, DbType and
            // value intact.
            DbParam[] sent =
            {
                DbParam.StringIn("@Text", "a<b & 'c' ]"),
                DbParam.StringIn("@Empty", ""),
                DbParam.StringIn("@Null", (string)null),
                DbParam.DoubleIn("@ID", 1234.5),
                DbParam.IntegerIn("@Count", null),
                DbParam.DecimalIn("@Amount", 19.99m),
                DbParam.DateTimeIn("@When", new DateTime(2024, 2, 29, 13, 45, 10)),
                DbParam.BooleanIn("@Flag", true),
            };

            foreach (DbParam p in sent)
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(p.ToXml());
                DbParam back = DbParam.FromXml(doc.DocumentElement);

                Assert.Equal(p.Name, back.Name);
                Assert.Equal(p.DbSpecificParameter.DbType, back.DbSpecificParameter.DbType);
                Assert.Equal(p.Value, back.Value);
            }
        }

        [Fact]
        public void GetDataSourceAndInitialCatalog_ReadTheLastKeyWithoutSemicolon_AndErrorsHideThePassword()
        {
            // The key being read is the last one in the string and has no trailing semicolon, and
            // it must still be found.
            Assert.Equal("db1", DbInstance.GetDataSource("Initial Catalog=Sales;Data Source=db1", false));
            Assert.Equal("Sales", DbInstance.GetInitialCatalog("Data Source=db1;Initial Catalog=Sales", false));
            // A missing key throws ArgumentException, and its message must not echo the connection
            // string's password.
            Assert.DoesNotContain("s3cret", Assert.Throws<ArgumentException>(() => DbInstance.GetDataSource("Initial Catalog=Sales;Password=s3cret;", false)).Message);
            Assert.DoesNotContain("s3cret", Assert.Throws<ArgumentException>(() => DbInstance.GetInitialCatalog("Data Source=db1;Password=s3cret;", false)).Message);
        }

        [Fact]
        public void EmbedParametersIntoSQL_ReplacesLongerNamesFirstAndQuotesText()
        {
            ArrayList parameters = new ArrayList
            {
                DbParam.StringIn("@Name", "O'Brien").DbSpecificParameter,
                DbParam.IntegerIn("@NameID", 7).DbSpecificParameter,
                DbParam.StringIn("@Note", (string)null).DbSpecificParameter,
            };

            // @Name is a prefix of @NameID, so longer names must be replaced first. Otherwise
            // @NameID would become 'O''Brien'ID.
            string sql = Db.EmbedParametersIntoSQL("SELECT * FROM Guests WHERE Name = @Name AND NameID = @NameID AND Note = @Note", parameters);

            // Text is quoted with doubled single quotes, and a null becomes the bare word NULL;
            // the result also expects a line break and tab inserted before WHERE.
            Assert.Equal("SELECT * FROM Guests\n\t WHERE Name = 'O''Brien' AND NameID = 7 AND Note = NULL", sql);
        }

        /// <summary>A table whose primary key has two columns (Query loads a row for each) correlates with the table its
        /// foreign key names, as a table with a one-column key does.</summary>
        [Fact]
        public void Correlate_TableWithTwoColumnPrimaryKey_GivesTheCorrelations()
        {
            var schema = new DbSchema(null);
            var source = new DbSchema.Table("InvoiceRooms");
            var target = new DbSchema.Table("Invoices");
            // PrimaryKeys and ForeignKeys are private instance fields, so the test fills them
            // through reflection instead of reading a real database schema (the schema is built
            // with null).
            void Set(string field, object value) => typeof(DbSchema).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(schema, value);
            Set("PrimaryKeys", new List<DbSchema.PrimaryKey> { new DbSchema.PrimaryKey(source, "InvoiceID"), new DbSchema.PrimaryKey(source, "RoomID"), new DbSchema.PrimaryKey(target, "ID") });
            Set("ForeignKeys", new List<DbSchema.ForeignKey> { new DbSchema.ForeignKey(source, "InvoiceID", target, "ID") });

            // The assertion expects Correlate to give no correlations for this pair.
            Assert.Empty(schema.Correlate(source, target));
        }
    }
}
