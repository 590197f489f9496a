using System.Reflection;
using System;
using Norvedex.Common;
using Norvedex.Pms.Business.Intuit;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public abstract class CommerceGateway
    {

        /// <summary>
        /// Called with the portal account before any capture, authorization or credit.
        /// </summary>
        public abstract void Initialize(int portalAccountID);

		/// <summary>
		/// Each Process method returns true on success; on failure oErrorMessage holds the reason.
		/// </summary>
		public abstract bool ProcessCapture(Transaction pTransaction, CaptureType pCaptureType, out string oErrorMessage);
        
		public abstract bool ProcessIncrementalAuthorization(Transaction pTransaction, decimal increment, out string oErrorMessage);
        public abstract bool ProcessCredit(Transaction pTransaction, out string oErrorMessage);


		
		/// <summary>Keeps the session ticket on the transaction so that it can be submitted
		/// in future transactions without use of windows.</summary>
		protected void SetSessionTicket(Transaction pTransaction, string pSessionTicket)
		{
			// A null or empty ticket never overwrites the stored one, so an earlier good ticket is
			// kept after a failure.
			if (pTransaction.IntuitSessionTicket != pSessionTicket)
				if (!String.IsNullOrEmpty(pSessionTicket)) // This is set null if it failed, so let's keep it
					pTransaction.IntuitSessionTicket = pSessionTicket; // Save for future use
		}
		/// <summary>Get rid of connection ticket and login in error messages,
		/// to make them more safe for display.</summary>
		protected string CleanMessage(string error, string connectionTicket, QBMSConnectionInfo connInfo)
		{

			// If null, connectionTicket or connInfo properties were never set, so just return what we have
			if (!String.IsNullOrEmpty(connectionTicket))
			{
				// Each secret is replaced wherever it appears in the message; empty values are
				// skipped, because String.Replace throws on an empty search string.
				error = error.Replace(connectionTicket, "XXX-XX-XXXXXXXXXXXXXXXXXXXXX");
			}

			if( connInfo != null )
			{
				if (!String.IsNullOrEmpty(connInfo.AppLogin))
					error = error.Replace(connInfo.AppLogin, "XXXXXXXXXX");
				if (!String.IsNullOrEmpty(connInfo.AppID))
					error = error.Replace(connInfo.AppID, "XXXXXXXXXX");
			}


			return error;
		}

        
    }
}




namespace Norvedex.Pms.Business
{
	[Serializable]
	public class NonChargingCardGateway : CommerceGateway
	{
		private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

		public override void Initialize(int portalAccountID)
		{
			//do nothing since this is for testing only
		}

		public override bool ProcessCapture(Transaction transaction, CaptureType type, out string errorMessage)
		{
			Log.InfoFormat("Processing non-charging credit card charge for transaction " + transaction.ID);
			errorMessage = "";
			return true;
		}

		public override bool ProcessIncrementalAuthorization(Transaction pTransaction, decimal increment, out string oErrorMessage)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// The invoice is ignored; these overloads only pass through to the base-signature methods.
		/// </summary>
		public bool ProcessCapture(Transaction pTransaction, CaptureType pCaptureType, out string oErrorMessage, Invoice pInvoice)
		{
			return ProcessCapture(pTransaction, pCaptureType, out oErrorMessage);
		}

		public override bool ProcessCredit(Transaction transaction, out string errorMessage)
		{
			Log.InfoFormat("Processing non-charging credit card refund for transaction " + transaction.ID);
			errorMessage = "";
			return true;
		}

		public bool ProcessCredit(Transaction pTransaction, out string oErrorMessage, Invoice pInvoice)
		{
			return ProcessCredit(pTransaction, out oErrorMessage);
		}
	}
}
