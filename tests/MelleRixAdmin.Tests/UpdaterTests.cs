using System.Linq;
using Norvedex.Pms.Admin;
using Norvedex.Pms.Business;
using Norvedex.Pms.UpdateHelper;
using Xunit;

namespace MelleRixAdmin.Tests
{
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
