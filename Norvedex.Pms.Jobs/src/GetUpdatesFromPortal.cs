using System;
using System.Reflection;
using System.Security.Cryptography;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Pms.Business;
using Norvedex.Pms.Jobs.NorvedexPortalApi;
using PortalApiReturnCodes = Norvedex.Pms.Business.PortalApiReturnCodes;

namespace Norvedex.Pms.Jobs
{
  //
  //			------------------ Flow of event (if no error occurs) ------------------
  //
  //			Job runs every GetUpdatesInterval seconds
  //			|
  //			v
  //			Call Portal for Updates -------> Get back binary file
  //			|		|
  //			v		|
  //			Deserialize <--------------------
  //			|
  //			v
  //			Update
  //
  // This Job has responsibility to get updates from the Portal, and update the properties in pms accordingly.

  public class GetUpdatesFromPortal : ReplicationThread
  {
    private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

	// need to wait a few minutes after getting a exception before notifying the user about it so
	// it is not turned into a user popup on every failure 
	private static DateTime _lastReportedWebExceptionTime = DateTime.MinValue;
	/// <summary>
	/// The first network failure is never shown to the user. A later one is shown only when more
	/// than 5 minutes have passed since the last recorded failure, and that reported failure starts
	/// the next window. Any successful call resets the timer.
	/// </summary>
	private const int TimeToSwallowWebExceptionMinutes = 5;

    protected override string Name { get { return "GetUpdatesFromPortal"; } }

    /// <summary>
    /// After an empty or failed poll the next poll waits 8 times the interval. With an interval of
    /// 60 s that means 480 s.
    /// </summary>
    protected override int Delay
    {
      get
      {
        if (_lastExecutionHadNoDataOrHadAError)
          return Session.State.Jobs.GetUpdatesInterval * 8;
        else
          return Session.State.Jobs.GetUpdatesInterval;
      }
    }

    protected override StatusManager.StatusInfo StatusInfo { get { return StatusManager.Instance.GetUpdatesInfo; } }

    protected override PortalApiReturnCodes Replicate()
    {
      using (Log.PushContext(LogContext, MethodBase.GetCurrentMethod().Name))
      {
        string portalTime;
        PortalApiReturnCodes result = DoGetUpdatesFromPortal(_portalApi, out portalTime);

        // The portal's clock is stored only when the call returned a value; failures leave
        // portalTime empty.
        if (!Str.IsEmpty(portalTime))
          SetPortalTime(portalTime);

        // Replication counts as done only when the portal reports that no data remains.
        if (result == PortalApiReturnCodes.OK_NoMoreData)
          FlagReplicationHappened();

        return result;
      }
    }

    public static PortalApiReturnCodes DoGetUpdatesFromPortal(PmsApi portalApi, out string portalTime)
    {
	    // Assigned first so every early return leaves the out parameter with an empty value.
	    portalTime = "";
      // Finds the newest history row with a negative ID, which came from the portal, to tell the
      // portal where to resume. When there is none, the value is -1 followed by the account id as
      // decimal digits.
      double lastHistoryId = Db.SelectDouble(string.Format(@"
            SELECT COALESCE( 
             (SELECT ID FROM EntityHistory WHERE SerialNumber in( SELECT MAX( SerialNumber ) FROM EntityHistory WHERE ID < 0))
             , -1.{0} )
            FROM Dual", Session.State.Token.PortalAccountId));

      byte[] updatesFile;
      PortalApiReturnCodes result;
      try
      {
        string parameter = new PortalApiParameters(
                                                   Session.State.Server.InstanceID,
                                                   Session.State.Company.EncryptionKey,
                                                   ClientJobFiles.GetOverallCheckSum(ClientJobFiles.ClientJobFileLocation),
                                                   ComputerIdentification.GetMachineID(Session.State.Token) ).EncodePortalPmsApiParameter();

		Log.Debug(@"Calling the Portal method GetUpdatesFromPortal with last imported ID=" + lastHistoryId + ".");
        NorvedexPortalApi.PortalApiReturnCodes webResult = portalApi.GetUpdatesFromPortal2(parameter, Session.State.Company.PortalAccountID, lastHistoryId, out updatesFile, out portalTime);
		// Reaching this line means the call got through, so the failure timer is reset.
		_lastReportedWebExceptionTime = DateTime.MinValue;

		Log.Debug("GetUpdatesFromPortal returned web: '" + webResult + "'.");
        // The web service enum is cast to the business enum by numeric value, so both enums must
        // keep the same members in the same order.
        result = (PortalApiReturnCodes)webResult;
		Log.Debug("GetUpdatesFromPortal returned '" + result + "'.");

		Controller.SendPortalApiMessage(result.ToString());
		
		}
	    catch (System.Net.Sockets.SocketException e)
      {
			bool swallowError = false;

			// need to determine if the error should be reported to the user right away or wait
			// for a while
			if (_lastReportedWebExceptionTime == DateTime.MinValue) {
				swallowError = true;
				_lastReportedWebExceptionTime = DateTime.Now;
			} else if ( _lastReportedWebExceptionTime.AddMinutes(TimeToSwallowWebExceptionMinutes) < DateTime.Now ) {
				_lastReportedWebExceptionTime = DateTime.Now;
			} else {
				swallowError = true;
			}

			Log.Error("Portal call failed with SocketException. ", e);

			if (swallowError) {
				Log.Error("SocketException is not reported to user because we're within the " + TimeToSwallowWebExceptionMinutes + " interval.");
			} else {
				Controller.SendPortalApiMessage(PortalApiReturnCodes.OtherException.ToString());
			}

			return PortalApiReturnCodes.OtherException;
		}
	    catch (System.Net.WebException e)
      {
			bool swallowError = false;

			// need to determine if the error should be reported to the user right away or wait
			// for a while
			if (_lastReportedWebExceptionTime == DateTime.MinValue) {
				swallowError = true;
				_lastReportedWebExceptionTime = DateTime.Now;
			} else if ( _lastReportedWebExceptionTime.AddMinutes(TimeToSwallowWebExceptionMinutes) < DateTime.Now ) {
				_lastReportedWebExceptionTime = DateTime.Now;
			} else {
				swallowError = true;
			}
			// The 404 branch differs from the general WebException only in the log text. Both
			// report and return the same way.
			if (e.Message.Contains("404")) { 
				Log.Error("Portal call failed. WebException 404 error. ", e);
				if (swallowError) {
					Log.Error("WebException is not reported to user because we're within the " + TimeToSwallowWebExceptionMinutes + " interval.");
				} else {
					Controller.SendPortalApiMessage(PortalApiReturnCodes.OtherException.ToString());
				}
				return PortalApiReturnCodes.OtherException;
			} 
			Log.Error("Portal call failed. Other WebException. ", e);
			if (swallowError) {
				Log.Error("WebException is not reported to user because we're within the " + TimeToSwallowWebExceptionMinutes + " interval.");
			} else {
				Controller.SendPortalApiMessage(PortalApiReturnCodes.OtherException.ToString());
			}
			return PortalApiReturnCodes.OtherException;

		}
	    catch( Exception ex )
	    {
		    Log.Error( "Portal call failed", ex );

		    Controller.SendPortalApiMessage( PortalApiReturnCodes.OtherException.ToString() );
		    return PortalApiReturnCodes.OtherException;
      }

      if( result == PortalApiReturnCodes.OK )
      {
        // An OK with an empty file counts as "no data" and slows the polling; the file is not
        // processed.
        if (updatesFile != null && updatesFile.Length > 0)
        {
	        _lastExecutionHadNoDataOrHadAError = false;
            // Process the incoming binary data.
            byte[] serializedEntityHistoryList = Lib.Unzip(updatesFile);
            EntityHistoryCollection.DeserializeAndSave(serializedEntityHistoryList, Session.State.Company.PortalAccountID, false);

         // The ReplicationHappened flag is written once, on the first successful import, and the
         // cached job settings are reloaded so later runs skip this.
         if (!Session.State.Jobs.ReplicationHappened)
         {
           MetaAttribute ma = MetaAttribute.Get(Session.State.Token, MetaCategory.JobSettings, "ReplicationHappened");
           ma.BoolValue = true;
           ma.Save();
           Session.State.Jobs.Refresh();
         }
            
        }
        else
        {
	        _lastExecutionHadNoDataOrHadAError = true;
        }
      }

      // OK_MoreData_HighID is returned as a plain OK, so the caller treats it as success.
      if (result == PortalApiReturnCodes.OK_MoreData_HighID) // This is no big deal...  At worst, set back this error to what it really is, and it'll fail again next time.
        return PortalApiReturnCodes.OK;
      return result;
    }
	}
}
