using System;
using System.Collections;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Pms.Business;
using Xunit;

namespace Norvedex.Pms.Jobs.Tests
{
    /// <summary>The service's side, in an app domain of its own as the service's is: the database as its Db.Instance, its
    /// ID generators and its BusinessProcess and ServerDataPortal on a remoting port (Norvedex.Pms.Server Server.cs, Session.cs).</summary>
    public class ServiceDomain : MarshalByRefObject
    {
        public int Start(string connection)
        {
            Db.Instance = DbInstance.FromConnectionString(connection, false);
            PmsIDGenerator.Initialize(true);
            var channel = new TcpChannel(new Hashtable { ["port"] = 0 }, new BinaryClientFormatterSinkProvider(),
                new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full });
            ChannelServices.RegisterChannel(channel, false);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(BusinessProcess), "BusinessProcess.rem", WellKnownObjectMode.SingleCall);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(ServerDataPortal), "ServerDataPortal.rem", WellKnownObjectMode.SingleCall);
            int port = new Uri(((ChannelDataStore)channel.ChannelData).ChannelUris[0]).Port;
            ClientManager.Initialize("127.0.0.1", port);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(ClientManager), "ClientManager.rem", WellKnownObjectMode.Singleton);
            return port;
        }

        public const int PortalAccountId = 4242;

        /// <summary>The test's own setup data, behind the licence check: the state that activation and first-time setup
        /// leave (an active company, DbHelper's settings and import flags; no key), the portal named by the database
        /// setting NorvedexPortalUrl being the stand-in.</summary>
        public void SeedReady(string portalUrl)
        {
            var token = new StateToken(PortalAccountId, true);
            DbHelper.CreatePAIDTriggers(null);
            Company company = Company.New(token);
            typeof(Company).GetMethod("SetMetaProperty", BindingFlags.Instance | BindingFlags.NonPublic).MakeGenericMethod(typeof(int)).Invoke(company, new object[] { "PortalAccountID", PortalAccountId });
            company.Name = "Test Inn";
            company.AutoCorrectRules();
            company.Save();
            DbHelper.CreateOrUpdatePmsSettings(token, false);
            DbHelper.SetImportCompleteFlags(token, true);
            MetaAttribute url = MetaAttribute.Get(token, MetaCategory.ServerSettings, MetaNames.ServerSettings_NorvedexPortalUrl);
            url.StringValue = portalUrl;
            url.Save();
        }
    }

    /// <summary>A new MelleRix database (Rm.def copied to MelleRix.mdf and attached) served by the service's side; this
    /// domain is the jobs domain, set up as Norvedex.Pms.Jobs's Controller.RunJobsUntilUpdateIsNeeded sets it up: the database context
    /// pushed, Session and ClientManager initialized against the service's port and the settings created; the database
    /// setting NorvedexPortalUrl names the portal stand-in. Needs the SQL Server and portal stand-ins (tests/start.d).</summary>
    public sealed class JobsDomain : IDisposable
    {
        readonly string _dir = Path.Combine(Path.GetTempPath(), "pmsjobs-" + Guid.NewGuid().ToString("N"));
        readonly string _mdf;
        readonly AppDomain _service;
        readonly DbContext _context;

        public JobsDomain()
        {
            Directory.CreateDirectory(_dir);
            _mdf = Path.Combine(_dir, "MelleRix.mdf");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Rm.def"), _mdf);
            string connection = $"Data Source=127.0.0.1,1433;Initial Catalog=;AttachDBFileName={_mdf};User ID=sa;Password=sa;";
            _service = AppDomain.CreateDomain("MelleRixPropertyManager", null, AppDomain.CurrentDomain.SetupInformation);
            var service = (ServiceDomain)_service.CreateInstanceAndUnwrap(typeof(ServiceDomain).Assembly.FullName, typeof(ServiceDomain).FullName);
            int port = service.Start(connection);
            service.SeedReady($"http://127.0.0.1:{Environment.GetEnvironmentVariable("PORTAL_PORT") ?? "7413"}/Api/PmsApi.asmx");

            _context = Db.PushContext(connection, false);
            Session.Initialize("127.0.0.1", port);
            ClientManager.Initialize("127.0.0.1", port);
        }

        /// <summary>A job scheduled as the project schedules one (DbHelper.CreateMissingSystemJobs).</summary>
        public static Job Schedule(Job.PmsJobs name, DateTime executeDate)
        {
            Job job = Job.New(Session.State.Token);
            job.Name = name.ToString();
            job.Type = Job.JobType.PmsOnly;
            job.ExecuteDate = executeDate;
            return (Job)job.Save();
        }

        /// <summary>The job run by RunScheduledJobs as its loop runs a due job (ExecuteJob).</summary>
        public static Job.JobExecutionResult Run(Job job, bool isSchemaTooOld = false)
        {
            Type type = typeof(Controller).Assembly.GetType("Norvedex.Pms.Jobs.RunScheduledJobs", true);
            object thread = Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public, null, new object[] { isSchemaTooOld }, null);
            try
            {
                return (Job.JobExecutionResult)type.GetMethod("ExecuteJob", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(thread, new object[] { job });
            }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        public static Job[] Jobs(Job.PmsJobs name)
        {
            var rows = new System.Data.DataTable();
            Db.Select(rows, "SELECT ID FROM JobSchedule WHERE Name = @Name ORDER BY ID", DbParam.StringIn("@Name", name.ToString()));
            return rows.Rows.Cast<System.Data.DataRow>().Select(r => Job.Get(Convert.ToDouble(r["ID"]))).ToArray();
        }

        public static string Statuses(Job.PmsJobs name) => string.Join(",", Jobs(name).Select(j => j.Status));

        public void Dispose()
        {
            // as the jobs controller shuts down: the status thread's last report sent now, so that its next one (5 s on)
            // doesn't come after the service has gone (it would end the process)
            StatusManager.Instance.ShuttingDown();
            StatusManager.Instance.PulseAndWait();
            _context.Dispose();
            AppDomain.Unload(_service);
            SqlConnection.ClearAllPools();
            DbInstance.FromConnectionString("Data Source=127.0.0.1,1433;Initial Catalog=\"Master\";User ID=sa;Password=sa;", false).Run(
                "EXEC master.dbo.sp_detach_db @dbname = @pdbname, @skipchecks = 'true', @keepfulltextindexfile = 'false'", DbParam.StringIn("@pdbname", _mdf));
            Directory.Delete(_dir, true);
        }
    }

    public class RunScheduledJobsTests : IClassFixture<JobsDomain>
    {
        public RunScheduledJobsTests(JobsDomain domain) { }

        /// <summary>PurgePmsJobsScheduledTooManyTimes, run by RunScheduledJobs: of a job scheduled three times the first
        /// stays scheduled and the others are deleted, a job scheduled once stays; the purge job completes and schedules
        /// itself again for the next day.</summary>
        [Fact]
        public void PurgeJob_DeletesDuplicateSchedules_AndReschedulesItself()
        {
            DateTime now = DateTime.Now;
            for (int i = 0; i < 3; i++) JobsDomain.Schedule(Job.PmsJobs.SendScheduledEmails, now.AddHours(1));
            JobsDomain.Schedule(Job.PmsJobs.PopulateRatesAndTaxes, now.AddHours(3));
            Job purge = JobsDomain.Schedule(Job.PmsJobs.PurgePmsJobsScheduledTooManyTimes, now.AddMinutes(-1));

            Assert.Equal(Job.JobExecutionResult.Success, JobsDomain.Run(purge));

            Assert.Equal("Scheduled,Deleted,Deleted", JobsDomain.Statuses(Job.PmsJobs.SendScheduledEmails));
            Assert.Equal("Scheduled", JobsDomain.Statuses(Job.PmsJobs.PopulateRatesAndTaxes));
            Assert.Equal("Completed,Scheduled", JobsDomain.Statuses(Job.PmsJobs.PurgePmsJobsScheduledTooManyTimes));
            Assert.InRange(JobsDomain.Jobs(Job.PmsJobs.PurgePmsJobsScheduledTooManyTimes)[1].ExecuteDate, now.AddDays(1), DateTime.Now.AddDays(1));
        }

        /// <summary>The job file zip as DownloadLatestJobFiles reads it: file descriptors are read back, any other object
        /// in the downloaded bytes is refused before it is built.</summary>
        [Fact]
        public void JobFileZip_ReadsOnlyFileDescriptors()
        {
            byte[] zip = Lib.BinarySerialize(new[] { new Norvedex.Common.FileDescriptor("Jobs.dll") { FileContents = Lib.Zip(new byte[] { 1, 2 }) } });
            var files = (Norvedex.Common.FileDescriptor[])Lib.BinaryDeserialize(zip, typeof(Norvedex.Common.FileDescriptor[]));
            Assert.Equal("Jobs.dll", files.Single().Name);
            Assert.Equal(new byte[] { 1, 2 }, Lib.Unzip(files.Single().FileContents));

            Assert.Throws<System.Runtime.Serialization.SerializationException>(() =>
                Lib.BinaryDeserialize(Lib.BinarySerialize(new System.Collections.Generic.List<string> { "Jobs.dll" }), typeof(Norvedex.Common.FileDescriptor[])));
        }

        /// <summary>With a schema too old to reach the portal (as Controller finds it), RunScheduledJobs refuses to run
        /// RestoreDatabaseFromPortal: it throws before the job starts, and the job stays scheduled. The loop, so started,
        /// still runs the due job after it (GetLastUpdateId, after the minute's wait the loop gives it).</summary>
        [Fact]
        public void RestoreFromPortal_IsRefused_WhenTheSchemaIsTooOld()
        {
            Job job = JobsDomain.Schedule(Job.PmsJobs.RestoreDatabaseFromPortal, DateTime.Now.AddMinutes(-1));

            Assert.Contains("too old", Assert.Throws<ApplicationException>(() => JobsDomain.Run(job, true)).Message);
            Assert.Equal(Job.JobStatus.Scheduled, Job.Get(job.ID).Status);

            Job next = JobsDomain.Schedule(Job.PmsJobs.GetLastUpdateId, DateTime.Now);
            var loop = (JobThread)Activator.CreateInstance(typeof(Controller).Assembly.GetType("Norvedex.Pms.Jobs.RunScheduledJobs", true), new object[] { true });
            loop.Start();
            for (var watch = System.Diagnostics.Stopwatch.StartNew(); Job.Get(next.ID).Status == Job.JobStatus.Scheduled && watch.Elapsed.TotalSeconds < 120;)
                System.Threading.Thread.Sleep(500);
            loop.Stop();
            loop.Join(10000);

            Assert.Equal(Job.JobStatus.Scheduled, Job.Get(job.ID).Status);
            Assert.Equal(Job.JobStatus.Completed, Job.Get(next.ID).Status);
        }

        /// <summary>RunScheduledJobs' loop, started as the controller starts it, picks up a due job of the property's account
        /// (the account the PAID trigger gives the row) and runs it: RestoreDatabaseFromPortal, the job the loop runs without
        /// its minute's wait, scheduled before any other test's job; it stops at the activation key (there is none), so the
        /// job is marked failed.</summary>
        [Fact]
        public void Loop_RunsADueJobOfThePropertysAccount()
        {
            Job job = JobsDomain.Schedule(Job.PmsJobs.RestoreDatabaseFromPortal, DateTime.Now.AddHours(-1));
            var loop = (JobThread)Activator.CreateInstance(typeof(Controller).Assembly.GetType("Norvedex.Pms.Jobs.RunScheduledJobs", true), new object[] { false });

            loop.Start();
            for (var watch = System.Diagnostics.Stopwatch.StartNew(); Job.Get(job.ID).Status == Job.JobStatus.Scheduled && watch.Elapsed.TotalSeconds < 20;)
                System.Threading.Thread.Sleep(500);
            loop.Stop();
            loop.Join(10000);

            Assert.Equal(Job.JobStatus.Failed, Job.Get(job.ID).Status);
        }

        /// <summary>UpdatePortalTimeDifference takes the portal's time (the stand-in's clock, this machine's): the portal time
        /// the business layer estimates is then now, no longer the minimum date; the job schedules itself a minute on.</summary>
        [Fact]
        public void PortalTimeDifference_IsTakenFromThePortal()
        {
            Job job = JobsDomain.Schedule(Job.PmsJobs.UpdatePortalTimeDifference, DateTime.Now.AddMinutes(-1));

            Assert.Equal(Job.JobExecutionResult.Success, JobsDomain.Run(job));

            Assert.InRange(State.GetPortalTime(new StateToken(Session.State.Token.PortalAccountId, true)), DateTime.Now.AddSeconds(-10), DateTime.Now.AddSeconds(10));
            Assert.Equal("Completed,Scheduled", JobsDomain.Statuses(Job.PmsJobs.UpdatePortalTimeDifference));
            Assert.InRange(JobsDomain.Jobs(Job.PmsJobs.UpdatePortalTimeDifference)[1].ExecuteDate, DateTime.Now, DateTime.Now.AddMinutes(1));
        }

        /// <summary>GetMovementTicket stores the ticket the portal hands out for the account; SetMovementTicket sends the
        /// stored ticket, which the portal accepts, and another ticket, which it refuses (the movement ticket status).</summary>
        [Fact]
        public void MovementTicket_FromThePortal_IsStoredAndAccepted()
        {
            Assert.Equal(Job.JobExecutionResult.Success, JobsDomain.Run(JobsDomain.Schedule(Job.PmsJobs.GetMovementTicket, DateTime.Now)));
            var ticket = new MovementTicket(Session.State);
            Assert.True(ticket.Set);
            Assert.Equal(Session.State.Token.PortalAccountId, ticket.AccountId);

            Assert.Equal(Job.JobExecutionResult.Success, JobsDomain.Run(JobsDomain.Schedule(Job.PmsJobs.SetMovementTicket, DateTime.Now)));
            Assert.Equal(MovementTicketJobStatus.Success, ClientManager.Current.GetMovementTicketStatus());

            new MovementTicket(Session.State.Token.PortalAccountId, DateTime.Now.AddDays(-1)).Save(Session.State);
            JobsDomain.Run(JobsDomain.Schedule(Job.PmsJobs.SetMovementTicket, DateTime.Now));
            Assert.Equal(MovementTicketJobStatus.Failure, ClientManager.Current.GetMovementTicketStatus());
        }

        /// <summary>GetLastUpdateId asks the portal for the last update it imported from the account: none (uploads carry
        /// the activation key's clientInfo), so the job stores 0 and the status is Failure.</summary>
        [Fact]
        public void LastUpdateId_IsThePortals()
        {
            Assert.Equal(Job.JobExecutionResult.Success, JobsDomain.Run(JobsDomain.Schedule(Job.PmsJobs.GetLastUpdateId, DateTime.Now)));

            Assert.Equal(MovementTicketJobStatus.Failure, ClientManager.Current.GetMovementTicketStatus());
            Assert.Equal(0m, Session.State.Server.LastUpdateId);
        }

        /// <summary>The controller's authorization check (AuthorizedModeCheck) asks the portal only in the authorized mode
        /// that the activation key gives: with no key it stops at the key and stores no authorization (the stand-in, asked,
        /// would answer Unauthorized).</summary>
        [Fact]
        public void AuthorizationCheck_StopsAtTheActivationKey()
        {
            Type type = typeof(Controller).Assembly.GetType("Norvedex.Pms.Jobs.AuthorizedModeCheck", true);
            object check = Activator.CreateInstance(type, true);

            Assert.Equal(Job.JobExecutionResult.Success, type.GetMethod("Execute", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(check, null));
            Assert.Null(MetaAttribute.Get(Session.State.Token, MetaCategory.ServerSettings, "AuthorizationTimestamp"));
        }
    }
}
