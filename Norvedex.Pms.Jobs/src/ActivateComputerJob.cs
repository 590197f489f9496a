/*
 * Asks the portal to activate this machine for the current portal account and turns the portal's
 * reply into a job result. DoExecute reads the machine ID and the portal account ID from the
 * session token, calls ActivateComputer through the portal API, and returns Success only when the
 * portal answers Success; any other return code or any exception gives Failure.
 */
using System;
using System.Reflection;

using Norvedex.Pms.Business;
using Norvedex.Common;

namespace Norvedex.Pms.Jobs
{
	internal class ActivateComputerJob : JobProcessorBase
	{
        private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

        protected override Job.JobExecutionResult DoExecute(Job job)
        {
            //Default:
            Job.JobExecutionResult success = Job.JobExecutionResult.Failure;
            // Both values start at Failure, so an exception thrown before the portal replies still
            // ends in a failed job.
            PortalApiReturnCodes activationResult = PortalApiReturnCodes.Failure;
            
            try
            {
                using (Log.PushContext(LogContext,MethodBase.GetCurrentMethod().Name))
                {
                    string machineID = ComputerIdentification.GetMachineID(Session.State.Token);
                    int paid = Session.State.Token.PortalAccountId;
                    
                    Log.Info("In ActivateComputer. Initial InstanceID = " + Session.State.Server.InstanceID + "machine = " + machineID + " paid = " + paid);
                    
                    // Call the portal
                    NorvedexPortalApi.PmsApi api = Session.GetPortalApi();
                    // The raw reply is cast to the local return-code enum, and only its Success
                    // value counts.
                    activationResult = (PortalApiReturnCodes)api.ActivateComputer(machineID, Session.State.Token.PortalAccountId);

                    if (activationResult == PortalApiReturnCodes.Success)
                    {
                        success = Job.JobExecutionResult.Success;
                    }
                }
            }
            catch (Exception)
            {
                // The exception is logged and swallowed rather than rethrown, and the job returns
                // Failure.
                Log.Error("ActivateComputer job returns Failure");
            }
            Log.Info("ActivateComputer job returns = " + success);
            return success;
        }
	}
}
