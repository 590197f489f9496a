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
    }
}
