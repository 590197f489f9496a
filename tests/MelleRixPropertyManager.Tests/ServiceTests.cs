using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.Threading;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Pms.Business;
using Norvedex.Pms.Loader;
using Norvedex.Pms.Server;
using Xunit;

namespace MelleRixPropertyManager.Tests
{
    /// <summary>The service in an app domain of its own, as mono-service hosts it.</summary>
    public class ServiceHost : MarshalByRefObject
    {
        Service _service;

        public void Start()
        {
            _service = new Service();
            typeof(Service).GetMethod("OnStart", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_service, new object[] { new string[0] });
        }

        public void Stop() { _service.DoStopService(); }

        /// <summary>The client tests' fixture holds the host for its whole run, longer than a lease's default five minutes.</summary>
        public override object InitializeLifetimeService() { return null; }

        public int SessionStateId() { return RuntimeHelpers.GetHashCode(Session.State); }

        /// <summary>Whether the job manager runs a job controller, made in an app domain of its own.</summary>
        public bool JobControllerRuns()
        {
            object controller = typeof(JobManager).GetField("_controller", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            return controller != null && RemotingServices.IsTransparentProxy(controller);
        }

        public void UpdateJobFiles() { JobManager.UpdateJobFiles(); }
    }

    /// <summary>A service folder (a copy of the build's bin/ with its Jobs/), the shipped config on a free port and the
    /// stand-in's port, and the database MelleRix.mdf in that folder; the service started there.</summary>
    public sealed class StartedService : IDisposable
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "pmsservice-" + Guid.NewGuid().ToString("N"));
        public readonly int Port;
        public readonly string ConnectionString;
        public readonly ServiceHost Host;
        public LoaderService.ServerHealth Health;
        readonly AppDomain _domain;

        public StartedService(bool activated, bool ready = false)
        {
            string bin = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "bin"));
            foreach (string folder in Directory.GetDirectories(bin, "*", SearchOption.AllDirectories).Prepend(bin))
                Directory.CreateDirectory(folder.Replace(bin, Dir));
            foreach (string file in Directory.GetFiles(bin, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith("MelleRix.mdf")))
                File.Copy(file, file.Replace(bin, Dir));
            File.Copy(typeof(ServiceHost).Assembly.Location, Path.Combine(Dir, Path.GetFileName(typeof(ServiceHost).Assembly.Location)));

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string sqlPort = Environment.GetEnvironmentVariable("SQLSTUB_PORT") ?? "1433";
            string config = Path.Combine(Dir, "MelleRixPropertyManager.exe.config");
            File.WriteAllText(config, File.ReadAllText(Path.Combine(bin, "MelleRixPropertyManager.exe.config"))
                .Replace("\"7412\"", "\"" + Port + "\"").Replace("127.0.0.1,1433;", "127.0.0.1," + sqlPort + ";")
                .Replace("localhost:7413", "localhost:" + (Environment.GetEnvironmentVariable("PORTAL_PORT") ?? "7413")));
            ConnectionString = $"Data Source=127.0.0.1,{sqlPort};AttachDBFilename={Path.Combine(Dir, "MelleRix.mdf")};User ID=sa;Password=sa;";

            // the test's own setup data: a database already activated (an active company), never a shipped default
            if (activated && !ready)
                Sql("INSERT INTO Companies (ID, Status, Name, PAID) VALUES (1, 'Active', 'Test Inn', 0)");
            if (ready)
                SetUpAsActivated();

            _domain = AppDomain.CreateDomain("MelleRixPropertyManager", null, new AppDomainSetup { ApplicationBase = Dir, ConfigurationFile = config });
            Host = (ServiceHost)_domain.CreateInstanceAndUnwrap(typeof(ServiceHost).Assembly.FullName, typeof(ServiceHost).FullName);
            Host.Start();
            for (int i = 0; i < 120 && !Health.AllowLogin; i++)
            {
                Thread.Sleep(500);
                try { Health = Remote<LoaderService>().CurrentServerHealth; } catch (Exception) { }
            }
        }

        /// <summary>The database as activation and first-time setup leave it (DbHelper's own steps for portal account 4242, as
        /// shared/tries/SeedReady.cs runs them; no key): ready for use.</summary>
        void SetUpAsActivated()
        {
            object Call(string name, params object[] args) => typeof(DbHelper).GetMethod(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, args);
            Db.Instance = DbInstance.FromConnectionString(ConnectionString, false);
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

        public T Remote<T>() { return (T)Activator.GetObject(typeof(T), $"tcp://127.0.0.1:{Port}/{typeof(T).Name}.rem"); }

        public object Sql(string sql)
        {
            using (var connection = new SqlConnection(ConnectionString))
            {
                connection.Open();
                return new SqlCommand(sql, connection).ExecuteScalar();
            }
        }

        public void Dispose()
        {
            Host.Stop();
            AppDomain.Unload(_domain);
            SqlConnection.ClearAllPools();
            var master = new SqlConnectionStringBuilder(ConnectionString) { AttachDBFilename = "", InitialCatalog = "master" };
            using (var connection = new SqlConnection(master.ConnectionString))
            {
                connection.Open();
                new SqlCommand($"EXEC sp_detach_db @dbname = '{Path.Combine(Dir, "MelleRix.mdf")}'", connection).ExecuteNonQuery();
            }
            Directory.Delete(Dir, true);
        }
    }

    public class ServiceTests
    {
        /// <summary>
        /// A new install: the service starts its remoting services and reaches the database through the shipped
        /// config, then reports "Service OK"; the database is not activated, so the jobs are not started.
        /// </summary>
        [Fact]
        public void StartsOnNewDatabaseWithoutJobs()
        {
            using (var service = new StartedService(false))
            {
                Assert.Equal("Service OK", service.Health.Message);
                Assert.True(service.Health.AllowLogin);
                string error;
                Assert.Equal(DatabaseState.NotActivated, service.Remote<BusinessProcess>().GetDatabaseState(out error));
                Assert.False(service.Host.JobControllerRuns());
            }
        }

        /// <summary>On an activated database the service starts the job manager, which runs the job controller in
        /// the "MelleRixJobs" app domain made from the service's Jobs/ folder.</summary>
        [Fact]
        public void StartsJobsOnActivatedDatabase()
        {
            using (var service = new StartedService(true))
            {
                Assert.Equal("Service OK", service.Health.Message);
                for (int i = 0; i < 60 && !service.Host.JobControllerRuns(); i++) Thread.Sleep(500);
                Assert.True(service.Host.JobControllerRuns());
            }
        }

        /// <summary>Once the job files come the new way (the job manager's first update on a ready database marks it so),
        /// an update puts each downloaded file, staged in Jobs/ as its name followed by "New", in its place, and leaves the
        /// folder's other files as they are, "New" in their name or not.</summary>
        [Fact]
        public void JobFilesUpdatePutsStagedFilesInPlaceAndKeepsTheOthers()
        {
            using (var service = new StartedService(true, ready: true))
            {
                for (int i = 0; i < 60 && !service.Host.JobControllerRuns(); i++) Thread.Sleep(500);
                string jobs = Path.Combine(service.Dir, "Jobs");
                File.Copy(Path.Combine(jobs, "Norvedex.Pms.Jobs.dll"), Path.Combine(jobs, "Norvedex.Pms.Jobs.dllNew"));
                File.WriteAllText(Path.Combine(jobs, "Newtonsoft.Json.dll"), "json");

                service.Host.UpdateJobFiles();

                Assert.False(File.Exists(Path.Combine(jobs, "Norvedex.Pms.Jobs.dllNew")));
                Assert.True(File.Exists(Path.Combine(jobs, "Norvedex.Pms.Jobs.dll")));
                Assert.Equal("json", File.ReadAllText(Path.Combine(jobs, "Newtonsoft.Json.dll")));
            }
        }

        /// <summary>An immediate job as a client runs it (ImmediateJobBase.Run through the service's data portal, the portal
        /// named by the service's config): GetMovementTicket hands back the ticket the portal stand-in handed out and
        /// stored for the account, which the portal then accepts from SetMovementTicket.</summary>
        [Fact]
        public void ImmediateJobGetsTheMovementTicketThePortalStored()
        {
            using (var service = new StartedService(true))
            {
                DataPortalSettings.PortalServer = $"tcp://127.0.0.1:{service.Port}/ServerDataPortal.rem";
                try
                {
                    Assert.Equal(Norvedex.Pms.ImmediateJobs.ImmediateJobExecutionResult.ExecutionResult.Success, Norvedex.Pms.ImmediateJobs.GetMovementTicket.Run(4242, out string ticket).Result);
                    Assert.Equal(4242, new MovementTicket(ticket).AccountId);
                    Assert.Equal(Norvedex.Pms.ImmediateJobs.ImmediateJobExecutionResult.ExecutionResult.Success, Norvedex.Pms.ImmediateJobs.SetMovementTicket.Run(4242, ticket).Result);
                }
                finally { DataPortalSettings.PortalServer = ""; }
            }
        }

        /// <summary>On a database ready for use, the service's daemon loads the shipped built-in templates (bin/templates, made
        /// by the template packager at build) into it: each type of the archive, with its RTF, HTML and .doc blobs.</summary>
        [Fact]
        public void LoadsTheBuiltinTemplatesIntoAReadyDatabase()
        {
            using (var service = new StartedService(true, ready: true))
            {
                int types;
                using (Stream archive = File.OpenRead(Path.Combine(service.Dir, "templates")))
                    types = ((TemplateArchiveDirectory)Template.ZipArchive.ZipDeserialize(archive)).Keys.Count;
                int loaded = 0;
                for (int i = 0; i < 240 && (loaded = Convert.ToInt32(service.Sql("SELECT COUNT(DISTINCT Type) FROM Templates WHERE IsBuiltin = 1 AND Status = 'Active'"))) < types; i++)
                    Thread.Sleep(500);

                Assert.True(types >= 60);
                Assert.Equal(types, loaded);
                Assert.Equal(3 * types, Convert.ToInt32(service.Sql("SELECT COUNT(*) FROM MetaAttributes WHERE Category = 'TemplateBlob'")));
            }
        }

        /// <summary>On a ready database, the jobs' settings step (DbHelper.CreateOrUpdatePmsSettings without update, as the job
        /// controller runs it at each start) finds the common settings that setup created rather than adding them again.</summary>
        [Fact]
        public void SettingsStepKeepsOneRowPerCommonSetting()
        {
            using (var service = new StartedService(true, ready: true))
            {
                DbHelper.CreateOrUpdatePmsSettings(new StateToken(4242, true), false);
                Assert.Equal(1, Convert.ToInt32(service.Sql("SELECT COUNT(*) FROM MetaAttributes WHERE PAID = 4242 AND Category = 'CommonSettings' AND Name = 'TraceLevel'")));
            }
        }

        /// <summary>The business layer's ResetServerSession reaches the service, which initializes its session again.</summary>
        [Fact]
        public void ResetServerSessionReinitializesTheSession()
        {
            using (var service = new StartedService(false))
            {
                int before = service.Host.SessionStateId();
                service.Remote<BusinessProcess>().ResetServerSession();
                Assert.NotEqual(before, service.Host.SessionStateId());
            }
        }
    }
}
