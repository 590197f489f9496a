using Norvedex.Pms.Business;
using Norvedex.Pms.ImmediateJobs;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Asks the portal, asynchronously, whether it holds data for this property
    /// (ImmediateJobProcessor.IsDataOnServer).
    /// </summary>
    public delegate ImmediateJobExecutionResult IsDataOnComputerDelegate(State state);

    /// <summary>
    /// Asks the portal, asynchronously, whether this computer may hold the database, giving the
    /// movement-ticket page when it may not (ImmediateJobProcessor.ValidateComputer).
    /// </summary>
    public delegate ImmediateJobExecutionResult ValidateComputerDelegate(State state, out string movementTicketUrl);
}
