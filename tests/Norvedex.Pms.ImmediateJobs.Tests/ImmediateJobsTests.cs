using Norvedex.Pms.ImmediateJobs;
using Xunit;

namespace Norvedex.Pms.ImmediateJobs.Tests
{
    public class ValidateComputerTests
    {
        /// <summary>
        /// Without an answer from the portal the computer is not validated, and the status is still a
        /// name that ImmediateJobProcessor.ValidateComputer can parse into ComputerStatus.
        /// </summary>
        [Fact]
        public void UnreachablePortalGivesErrorAndUnknownStatus()
        {
            Session.Initialize("http://127.0.0.1:9/Api/PmsApi.asmx", 5000);

            string status;
            ImmediateJobExecutionResult result = ValidateComputer.Run("machine-1", 42, out status);

            Assert.Equal(ImmediateJobExecutionResult.ExecutionResult.Error, result.Result);
            Assert.NotNull(result.ExceptionThrown);
            Assert.Equal("Unknown", status);
        }
    }
}
