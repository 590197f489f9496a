using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Norvedex.Common.Data;
using Norvedex.Common.Interop;
using Norvedex.Pms.Admin;
using Norvedex.Pms.Business;
using Norvedex.Pms.UpdateHelper;
using UpdateStatus = Norvedex.Pms.UpdateHelper.UpdateStatus;
using Xunit;

namespace MelleRixAdmin.Tests
{
    /// <summary>One of the service folder's programs in an app domain of its own, on its own config, as it runs.</summary>
    public class ProgramHost : MarshalByRefObject
    {
        /// <summary>The admin tool's Connection string > Update: types the string and presses OK.</summary>
        public List<string> UpdateConnectionString(string connectionString)
        {
            AppDomain.CurrentDomain.SetData("ServiceManagerEntryAssembly", typeof(Updater).Assembly);
            using (var form = new UpdateConnectionString())
            {
                ((TextBox)Field(form, "ConnStringTextBox")).Text = connectionString;
                return AdminJobTests.Answering(() => Call(form, "btnOk_Click"));
            }
        }

        /// <summary>The connection string the service starts on (Server.cs: new DbInstance("MelleRixPropertyManager")).</summary>
        public string ServiceConnectionString() { return new DbInstance("MelleRixPropertyManager").DATABASE_CONNECTION_STRING; }

        /// <summary>The admin tool's Data tools > Rebuild EntityHistory, on the database its session opened.</summary>
        public bool RebuildHistory(string sessionConnectionString)
        {
            AppDomain.CurrentDomain.SetData("ServiceManagerEntryAssembly", typeof(Updater).Assembly);
            Db.Instance = DbInstance.FromConnectionString(sessionConnectionString, false);
            return DbHelper.RebuildTableUsingFileSystem("EntityHistory", "Id", Db.SelectInteger("select top 1 PAID from Companies"));
        }

        /// <summary>The service's start reaching its database by its config (Server.InitializeDatabase), which makes it the first time.</summary>
        public void StartOnDatabase() { new DbInstance("MelleRixPropertyManager").SelectInteger("SELECT count(*) FROM Companies"); }

        /// <summary>The admin tool's window loading (Updater_Load): its session initialized from its config; the companies of the
        /// database it opened.</summary>
        public string InitializeSession()
        {
            typeof(Updater).GetMethod("InitializeSessionState", BindingFlags.NonPublic | BindingFlags.Static, null, new[] { typeof(int) }, null).Invoke(null, new object[] { 0 });
            return Db.SelectString("SELECT Name FROM Companies");
        }

        /// <summary>The database as activation and first-time setup leave it (DbHelper's own steps for portal account 4242, as
        /// shared/tries/SeedReady.cs runs them; no key).</summary>
        public void SetUpAsActivated(string connectionString)
        {
            object Call(string name, params object[] args) => typeof(DbHelper).GetMethod(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, args);
            Db.Instance = DbInstance.FromConnectionString(connectionString, false);
            ClientBusinessProcess.Initialize(null, 0);
            Call("CleanOutDBData");
            Call("CreatePAIDTriggers", new object[] { null });
            var token = new StateToken(4242, true);
            Company company = Company.New(token);
            typeof(Company).GetMethod("SetMetaProperty", BindingFlags.Instance | BindingFlags.NonPublic).MakeGenericMethod(typeof(int)).Invoke(company, new object[] { "PortalAccountID", 4242 });
            company.Name = "Test Inn";
            company.AutoCorrectRules();
            company.Save();
            DbHelper.CreateOrUpdatePmsSettings(token, true);
            Call("PopulateTables");
            Call("CreateMissingSystemJobs", token);
            DbHelper.CreateInitialEntities(token, company.ID);
            DataUpdates.ApplyUpdates(token); // the setup's last step runs them (InitProcess.PerformFinalTasks)
            DbHelper.SetImportCompleteFlags(token, true);
        }

        /// <summary>The admin tool's window (Updater_Load opens its session): types each text into the report timeout box in turn,
        /// then moves on to the Close button; returns the stored report timeout after each text and after moving on.</summary>
        public List<int> TypeReportTimeout(out List<string> messages, params string[] texts)
        {
            AppDomain.CurrentDomain.SetData("ServiceManagerEntryAssembly", typeof(Updater).Assembly);
            var stored = new List<int>();
            using (var form = new Updater())
            {
                var box = (TextBox)Field(form, "tbReportTimeout");
                messages = AdminJobTests.Answering(() =>
                {
                    form.Show();
                    box.Focus();
                    foreach (string text in texts)
                    {
                        box.Text = text;
                        stored.Add(Session.State.Server.NorvedexReportTimeout);
                    }
                    ((Control)Field(form, "btnClose")).Focus();
                    stored.Add(Session.State.Server.NorvedexReportTimeout);
                });
            }
            return stored;
        }

        internal static object Field(object o, string name) { return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o); }
        internal static void Call(object o, string name) { o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { null, null }); }
    }

    /// <summary>A copy of the build's bin/, the service folder where the admin tool sits, with its configs on the SQL Server
    /// stand-in's port; its database (Mellerix.mdf there, as the admin's config names it) is made by the first connection.</summary>
    public sealed class ServiceFolder : IDisposable
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "pmsadmin-" + Guid.NewGuid().ToString("N"));
        public readonly string ConnectionString;
        readonly List<AppDomain> _domains = new List<AppDomain>();
        bool _attached;

        public ServiceFolder()
        {
            string bin = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "bin"));
            Directory.CreateDirectory(Dir);
            foreach (string file in Directory.GetFiles(bin).Where(f => !f.EndsWith(".mdf")).Append(typeof(ProgramHost).Assembly.Location))
                File.Copy(file, Path.Combine(Dir, Path.GetFileName(file)));
            string sqlPort = Environment.GetEnvironmentVariable("SQLSTUB_PORT") ?? "1433";
            string admin = Path.Combine(Dir, "MelleRixAdmin.exe.config");
            File.WriteAllText(admin, File.ReadAllText(admin).Replace("Data Source=127.0.0.1;", "Data Source=127.0.0.1," + sqlPort + ";"));
            string service = Path.Combine(Dir, "MelleRixPropertyManager.exe.config");
            File.WriteAllText(service, File.ReadAllText(service).Replace("127.0.0.1,1433;", "127.0.0.1," + sqlPort + ";"));
            ConnectionString = $"Data Source=127.0.0.1,{sqlPort};AttachDBFilename={Path.Combine(Dir, "Mellerix.mdf")};User ID=sa;Password=sa;";
        }

        /// <summary>The program in an app domain based in the folder, its base directory ending in a separator as a started program's does.</summary>
        public ProgramHost Run(string program)
        {
            var domain = AppDomain.CreateDomain(program, null, new AppDomainSetup { ApplicationBase = Dir + Path.DirectorySeparatorChar, ConfigurationFile = Path.Combine(Dir, program + ".config") });
            _domains.Add(domain);
            return (ProgramHost)domain.CreateInstanceAndUnwrap(typeof(ProgramHost).Assembly.FullName, typeof(ProgramHost).FullName);
        }

        /// <summary>The rows of a query on the folder's database, each as one line of text.</summary>
        public List<string> Select(string sql)
        {
            _attached = true;
            using (var adapter = new SqlDataAdapter(sql, ConnectionString))
            {
                var table = new DataTable();
                adapter.Fill(table);
                return table.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray.Select(v => v is byte[] b ? BitConverter.ToString(b) : v.ToString()))).ToList();
            }
        }

        public void Dispose()
        {
            _domains.ForEach(AppDomain.Unload);
            SqlConnection.ClearAllPools();
            if (_attached)
            {
                var master = new SqlConnectionStringBuilder(ConnectionString) { AttachDBFilename = "", InitialCatalog = "master" };
                using (var connection = new SqlConnection(master.ConnectionString))
                {
                    connection.Open();
                    new SqlCommand($"EXEC sp_detach_db @dbname = '{Path.Combine(Dir, "Mellerix.mdf")}'", connection).ExecuteNonQuery();
                }
            }
            Directory.Delete(Dir, true);
        }
    }

    public class AdminJobTests
    {
        /// <summary>Runs a handler that ends in message boxes, closing each as it shows; returns their texts.</summary>
        internal static List<string> Answering(Action handler)
        {
            var texts = new List<string>();
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        texts.Add((string)ProgramHost.Field(box, "msgbox_text"));
                        box.Close();
                    }
                };
                timer.Start();
                handler();
            }
            return texts;
        }

        static IEnumerable<INetFwOpenPort> OpenPorts() { return new NetFwMgr().LocalPolicy.CurrentProfile.GloballyOpenPorts.Cast<INetFwOpenPort>(); }

        /// <summary>The admin tool's links open the service's port 7412 (TCP, local subnet) to the clients and close it again.</summary>
        [Fact]
        public void FirewallLinksOpenAndCloseTheServicePort()
        {
            using (var updater = new Updater())
            {
                Assert.Equal(new[] { "Success" }, Answering(() => ProgramHost.Call(updater, "linkFirewallOpen_LinkClicked")));
                INetFwOpenPort port = Assert.Single(OpenPorts(), p => p.Port == 7412);
                Assert.Equal(("MellerixGT", NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP, NET_FW_SCOPE_.NET_FW_SCOPE_LOCAL_SUBNET, true), (port.Name, port.Protocol, port.Scope, port.Enabled));

                Assert.Equal(new[] { "Success" }, Answering(() => ProgramHost.Call(updater, "linkFirewallClose_LinkClicked")));
                Assert.DoesNotContain(OpenPorts(), p => p.Port == 7412);
            }
        }

        /// <summary>Connection string > Update writes the string encrypted into the service's config; the service, hosted with
        /// its own config (as mono-service runs it), reads it back decrypted.</summary>
        [Fact]
        public void ServiceReadsTheUpdatedConnectionStringDecrypted()
        {
            using (var folder = new ServiceFolder())
            {
                const string updated = "Data Source=127.0.0.1,1433;AttachDBFilename=/srv/pms/MelleRix.mdf;User ID=sa;Password=Changed;";
                Assert.Equal(new[] { "MelleRixPropertyManager Connection String Updated successfully\nMelleRixAdmin Connection String Updated successfully\nRestart the service for changes to take effect\n" },
                    folder.Run("MelleRixAdmin.exe").UpdateConnectionString(updated).Select(t => t.Replace("\r", "")));
                Assert.DoesNotContain("Changed", File.ReadAllText(Path.Combine(folder.Dir, "MelleRixPropertyManager.exe.config")));

                Assert.Equal(updated, folder.Run("MelleRixPropertyManager.exe").ServiceConnectionString());
            }
        }

        /// <summary>Started as the README says once the service has made its database in its folder, the admin tool's session opens
        /// on that database (its config's |DataDirectory|\Mellerix.mdf, the file found there as SQL Express leaves it).</summary>
        [Fact]
        public void SessionOpensOnTheDatabaseTheServiceMade()
        {
            using (var folder = new ServiceFolder())
            {
                folder.Run("MelleRixPropertyManager.exe").StartOnDatabase();
                folder.Select("INSERT INTO Companies (ID, Status, Name, PAID) VALUES (1, 'Active', 'Service Inn', 7)");

                Assert.Equal("Service Inn", folder.Run("MelleRixAdmin.exe").InitializeSession());
            }
        }

        /// <summary>Typing a new report timeout over the old one (clearing the box, then 1, 12, 120) stores 120 once the box is
        /// left, with no message on the way; a finished value out of range shows the message once and stores nothing.</summary>
        [Fact]
        public void ReportTimeoutIsStoredWhenTheBoxIsLeft()
        {
            using (var folder = new ServiceFolder())
            {
                folder.Run("MelleRixPropertyManager.exe").StartOnDatabase();
                folder.Run("MelleRixAdmin.exe").SetUpAsActivated(folder.ConnectionString);
                ProgramHost admin = folder.Run("MelleRixAdmin.exe");

                Assert.Equal(new[] { 180, 180, 180, 180, 120 }, admin.TypeReportTimeout(out List<string> messages, "", "1", "12", "120"));
                Assert.Empty(messages);

                Assert.Equal(new[] { 120, 120 }, admin.TypeReportTimeout(out messages, "0"));
                Assert.Equal(new[] { "Report timeout must be between 1 second and 900 seconds" }, messages);
                Assert.Equal(new[] { "120.00000000" }, folder.Select("SELECT NumberValue FROM MetaAttributes WHERE Name = 'NorvedexReportTimeout'"));
            }
        }

        /// <summary>Data tools > Rebuild EntityHistory moves the company's history out to files and bulk-loads it back: every
        /// row comes back as it was.</summary>
        [Fact]
        public void RebuildHistoryKeepsItsRows()
        {
            using (var folder = new ServiceFolder())
            {
                folder.Select("INSERT INTO Companies (ID, Status, Name, PAID) VALUES (1, 'Active', 'Test Inn', 7)");
                for (int i = 1; i <= 3; i++)
                    folder.Select($"INSERT INTO EntityHistory (ID, PAID, TableName, RecordID, BatchID, LocalTime, EntityBlob) VALUES ({100 + i}, 7, 'Rooms', {10 * i}, 1, '2026-03-0{i} 12:30', 0x0102{i:X2})");
                const string history = "SELECT ID, PAID, TableName, RecordID, BatchID, LocalTime, EntityBlob FROM EntityHistory ORDER BY ID";
                List<string> before = folder.Select(history);

                Assert.True(folder.Run("MelleRixAdmin.exe").RebuildHistory(folder.ConnectionString));

                Assert.Equal(before, folder.Select(history));
                Assert.Equal(3, before.Count);
            }
        }
    }

    public class UpdaterTests
    {
        /// <summary>
        /// MelleRixAdmin.exe /InstallUpdates "localhost:7412" with no service to stop: the update fails before it
        /// touches files or database, tries to restart the service, and both status monitors end on failure.
        /// </summary>
        [Fact]
        public void InstallUpdatesWithoutServiceReportsFailure()
        {
            NewUpdateProcessMonitor.GetUpdateRecords();

            Updater.UpdateMelleRixPropertyManagerService("localhost", 7412);

            UpdateRecordList records = NewUpdateProcessMonitor.GetUpdateRecords();
            Assert.Equal("1. Stopping the service...", records.First().Message);
            Assert.Contains(records, r => r.Message == "Attempting to restart service...");
            Assert.Equal(UpdateStatus.Failure, records.Last().Status);
            Assert.Equal(2, (int)UpdateProcessMonitor.GetStatus()["status"]);
        }

        /// <summary>
        /// The demo or backup update (no server name) that fails ends on failure without telling the user, in a
        /// message box that waits to be closed, that the update succeeded.
        /// </summary>
        [Fact]
        public void FailedDemoUpdateShowsNoSuccessMessage()
        {
            NewUpdateProcessMonitor.GetUpdateRecords();

            var update = new System.Threading.Thread(() => Updater.UpdateMelleRixPropertyManagerService("", 7412)) { IsBackground = true };
            update.Start();

            Assert.True(update.Join(60000), "the update waits on a message box");
            Assert.Equal(UpdateStatus.Failure, NewUpdateProcessMonitor.GetUpdateRecords().Last().Status);
        }
    }
}
