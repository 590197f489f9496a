/*
 * Sends locally recorded entity history to the portal. Each pass first asks the portal for the
 * last history ID it imported and stores it in Session, then fetches local history based on that
 * ID, serializes and zips it, and uploads it with encoded instance, key, job-file checksum and
 * machine parameters. The outcome sets the shared no-data-or-error flag, which makes Delay half
 * the configured interval after data was sent and eight times it otherwise.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Reflection;

using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Jobs
{
	public class SendUpdatesToPortal : ReplicationThread
	{
		protected override int Delay
		{
			get
			{
				// With SendUpdatesInterval 60, a pass that sent data waits 30 seconds and one with
				// no data or an error waits 480; ReplicationThread multiplies by 1000 for
				// milliseconds.
				if (_lastExecutionHadNoDataOrHadAError == false)
				{
					return Session.State.Jobs.SendUpdatesInterval/2;
				}

				return Session.State.Jobs.SendUpdatesInterval * 8;

			}
		}
		protected override StatusManager.StatusInfo StatusInfo { get { return StatusManager.Instance.SendUpdatesInfo; } }

		const int TimeToSwallowWebExceptionMinutes = 5;
		/// <summary>
		/// Time of the last handled network failure; MinValue means none since the last check that
		/// returned without throwing.
		/// </summary>
		static DateTime _lastReportedWebExceptionTime = DateTime.MinValue;

		protected override string Name { get { return "SendUpdatesToPortal"; } }
		private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

		protected override PortalApiReturnCodes Replicate()
		{
			using (var context = Log.PushContext(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name))
			{
				string portalTime;
				PortalApiReturnCodes ret = DoSendUpdatesToPortal(_portalApi, out portalTime);
				// A returned portal time is applied even when the upload failed; only Success
				// flags that replication happened.
				if (!Str.IsEmpty(portalTime))
				{
					SetPortalTime(portalTime);
				}

				if (ret == PortalApiReturnCodes.Success)
				{
					FlagReplicationHappened();
				}

				return ret;
			}
		}

		public static PortalApiReturnCodes DoSendUpdatesToPortal(NorvedexPortalApi.PmsApi portalApi, out string portalTime)
		{
			portalTime = "";
			try
			{
				Log.Info("calling CheckLastUpdateIDImportedByPortal with Url='" + portalApi.Url + "', Timeout=" + portalApi.Timeout);
				PortalApiReturnCodes ret = CheckLastUpdateIDImportedByPortal(portalApi);
				// A check that returned without throwing clears the network-failure timer, so the
				// next network failure is again treated as the first.
				_lastReportedWebExceptionTime = DateTime.MinValue;
				switch (ret)
				{
					// BehindPortal ends the pass as Success without uploading; any code other than
					// Success is returned as it is.
					case PortalApiReturnCodes.BehindPortal:
						return PortalApiReturnCodes.Success;

					case PortalApiReturnCodes.Success:
						break;

					default:
						return ret;
				}
			}
			catch (Exception e)
			{
				bool swallowError = false;
				// Network failures are throttled to one user report per
				// TimeToSwallowWebExceptionMinutes; other exceptions are always reported.
				// swallowError true means the report is suppressed, and the first failure sets it
				// true.
				if (e is WebException || e is SocketException)
				{
					if (_lastReportedWebExceptionTime == DateTime.MinValue)
					{
						swallowError = true;
						_lastReportedWebExceptionTime = DateTime.Now;
					}
					else if (_lastReportedWebExceptionTime.AddMinutes(TimeToSwallowWebExceptionMinutes) < DateTime.Now)
					{
						// Send the message and update the _lastReportedWebExceptionTime
						_lastReportedWebExceptionTime = DateTime.Now;
					}
					else
					{
						// E.g. a first failure at 10:00 is swallowed, one at 10:03 is swallowed
						// too, and one at 10:06 is reported and restarts the five-minute window.
						swallowError = true;
					}
				}

				if (swallowError)
				{
					Log.Error(
						"WebException is not reported to user because we're within the " + 
						TimeToSwallowWebExceptionMinutes + 
						" interval.");
				}
				else
				{
					Controller.SendPortalApiMessage("OtherException");
				}

				Log.Error("Portal call failed", e);
				// Every exception ends the pass as OtherException, whether or not it was reported.
				return PortalApiReturnCodes.OtherException;
			}



			//fetch the replication client updates
			EntityHistoryCollection.ReplicationCriteria entityHistoryCriteria = new EntityHistoryCollection.ReplicationCriteria(Session.State.Token.PortalAccountId, Session.LastHistoryIDImportedByPortal, true);
			// The criteria are built from the ID that CheckLastUpdateIDImportedByPortal just
			// stored in Session.
			EntityHistoryCollection entityHistoryCollection = EntityHistoryCollection.Get(entityHistoryCriteria);

			if (entityHistoryCollection.Count == 0)
			{
				_lastExecutionHadNoDataOrHadAError = true;

				//If these ID don't exist based on the ID's we would send them. That means that the client's EntityHistory table has no records in it.
				//In that situation we should force the client to download everything.
				EntityHistoryCollection lastImportedHistory = EntityHistoryCollection.Get(new EntityHistoryCollection.IdLookupCriteria(Session.LastHistoryIDImportedByPortal));
				// An empty batch whose last imported ID also has no local record returns
				// DataChecksumError, which StatusManager presents as possible data corruption.
				if (lastImportedHistory.Count == 0)
				{
					return PortalApiReturnCodes.DataChecksumError;
				}

				return PortalApiReturnCodes.Success;
			}
			else
			{
				//need to flag that we did have a data.
				_lastExecutionHadNoDataOrHadAError = false;
			}
			StringBuilder sbLastHistoryIDImportedByPortal = new StringBuilder();
			sbLastHistoryIDImportedByPortal.Append("Max Portal update ID = " + Session.LastHistoryIDImportedByPortal + ". Sending changesets:");
			foreach (EntityHistory eh in entityHistoryCollection)
			{
				sbLastHistoryIDImportedByPortal.Append("\n#" + eh.ID + " (for " + eh.EntityTableName + " #" + eh.RecordID + ")");
			}

			Log.Debug(sbLastHistoryIDImportedByPortal.ToString());

			int accountID = Session.State.Token.PortalAccountId;
			// The collection is serialized and then zipped; the compressed length is the size the
			// debug log reports.
			byte[] uploadBinaries = Lib.Zip(Lib.BinarySerialize(entityHistoryCollection));

			try
			{				
				string encoded = new PortalApiParameters(
					Session.State.Server.InstanceID, 
					Session.State.Company.EncryptionKey, 
					ClientJobFiles.GetOverallCheckSum(ClientJobFiles.ClientJobFileLocation), 
					ComputerIdentification.GetMachineID(Session.State.Token)).EncodePortalPmsApiParameter();
				Log.DebugFormat("Calling the Portal method SendUpdatesToPortal with {0} changes (total compressed size={1} bytes). Timeout={2} seconds.", entityHistoryCollection.Count, uploadBinaries.Length, portalApi.Timeout);
				PortalApiReturnCodes ret = (PortalApiReturnCodes)portalApi.SendUpdatesToPortal2(encoded, accountID, uploadBinaries, out portalTime);

				Log.DebugFormat("SendUpdatesToPortal returned '{0}'.", ret);
				// The stored ID is reset to zero after the upload, whether it returned or threw,
				// so the next pass depends on a fresh check.
				Session.LastHistoryIDImportedByPortal = 0;
				Controller.SendPortalApiMessage(ret.ToString());

				//If we are behind the portal we return success. 
				if (ret == PortalApiReturnCodes.BehindPortal)
				{
					return PortalApiReturnCodes.Success;
				}

				return ret;
			}
			catch (Exception e)
			{
				Log.Error("Portal call failed", e);
				Session.LastHistoryIDImportedByPortal = 0;
				Controller.SendPortalApiMessage("OtherException");
				return PortalApiReturnCodes.OtherException;
			}
		}

		/// <summary>
		/// Stores the returned ID in Session whatever the code is, then relays the code's name to
		/// Controller before returning it.
		/// </summary>
		public static PortalApiReturnCodes CheckLastUpdateIDImportedByPortal(NorvedexPortalApi.PmsApi portalApi)
		{
			string encoded = new PortalApiParameters(
				Session.State.Server.InstanceID,
				Session.State.Company.EncryptionKey,
				ClientJobFiles.GetOverallCheckSum(ClientJobFiles.ClientJobFileLocation), 
				ComputerIdentification.GetMachineID(Session.State.Token)).EncodePortalPmsApiParameter();

			double result;
			PortalApiReturnCodes ret = (PortalApiReturnCodes)portalApi.GetLastUpdateIDImportedByPortal(encoded, Session.State.Company.PortalAccountID, out result);
			Log.DebugFormat("GetLastUpdateIDImportedByPortal returned '{0}'.", ret);
			Session.LastHistoryIDImportedByPortal = result;
			Controller.SendPortalApiMessage(ret.ToString());
			return ret;
		}
	}
}
