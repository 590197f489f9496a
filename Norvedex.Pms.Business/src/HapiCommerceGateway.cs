/*
 * Card payment gateway that hands captures, sales, authorizations, credits and refunds to HAPI
 * jobs in ImmediateJobProcessor and copies the gateway's reply onto the Transaction. Each process
 * method loads the transaction's card account into _creditCard and runs the job with the wrapped
 * state and, where used, the sensitive form id. It then writes result codes, messages, batch ids
 * and transaction ids back, and on some paths sets address-verification results on the card. The
 * parameterless constructor leaves _state unset, so Initialize(State) or the State constructor
 * must run before processing.
 */
using System;
using Norvedex.Common;
using Norvedex.Common.HAPI;
using Norvedex.Pms.ImmediateJobs;

namespace Norvedex.Pms.Business
{
	[System.Serializable] 
	public class HapiCommerceGateway : CommerceGateway
	{
        private SubState _state;
        /// <summary>
        /// Id of the sensitive form passed to sale, authorization and credit jobs; capture and
        /// refund jobs don't receive it.
        /// </summary>
        private string _hapiSensitiveFormUUid;
        private CreditCardAccount _creditCard;
        /// <summary>
        /// Last job result; ProcessCapture sets it on every handled type, ProcessCredit only when
        /// the job fails.
        /// </summary>
        public ImmediateJobExecutionResult Result;

        public HapiCommerceGateway() {}

		public HapiCommerceGateway(State state) : this()
		{
			_state = new SubState(state);
		}

        public string HapiSensitiveFormUUid
        {
            get => _hapiSensitiveFormUUid;
            set => _hapiSensitiveFormUUid = value;
        }

		/// <summary>
		/// Does nothing; the gateway's state comes from Initialize(State) instead.
		/// </summary>
		public override void Initialize(int portalAccountID) {}

		public void Initialize(State state)
		{
			_state = new SubState(state);
		}

		public override bool ProcessCapture(Transaction transaction,
											 CaptureType captureType, out string errorMessage)
		{
			errorMessage = "Nothing ran";

            HapiResponse response;

			bool isCapture = false;

			bool isSale = false;
			bool isAuthorize = false;
			// A PaymentAccount that is not a CreditCardAccount makes this cast throw; only a null
			// one falls back to loading the account by id.
			_creditCard = (CreditCardAccount)transaction.PaymentAccount ??
			              CreditCardAccount.Get(transaction.PaymentAccountId);
			switch (captureType)
			{
				case CaptureType.CaptureOnly:
					isCapture = true;
					Result = ImmediateJobProcessor.HapiProcessCapture(_state, transaction, out errorMessage, out response);
					break;
				case CaptureType.AuthorizationCapture:
				case CaptureType.PriorAuthorizationCapture:
					isSale = true;
					Result = ImmediateJobProcessor.HapiProcessSale(
						_state, transaction, _hapiSensitiveFormUUid, out errorMessage, out response);
					break;
				case CaptureType.AuthorizationOnly:
					isAuthorize = true;
					Result = ImmediateJobProcessor.HapiProcessAuthorize(
						_state, transaction, _hapiSensitiveFormUUid, out errorMessage, out response);
					break;
				default:
					// Only the capture types above are handled; any other value throws before a
					// job runs.
					throw new NotImplementedException();
			}

			var success = Result.Result == ImmediateJobExecutionResult.ExecutionResult.Success;

			// With no response, no transaction field is written and the job's own error message is
			// returned.
			if (response == null)
			{
				return false;
			}

			var hasGatewayResponse = response.GatewayResponse != null;

			if (hasGatewayResponse)
			{
				SetSessionTicket(transaction, response.GatewayResponse.RequestId);

				var responseCode = response.GatewayResponse.ResponseCode;
				// The code after its first two characters must parse as an integer, e.g. "XY05"
				// gives 5; otherwise ResultCode keeps its previous value.
				if (responseCode != null && responseCode.Length > 2 &&
					int.TryParse(responseCode.Substring(2), out int code))
				{
					transaction.ResultCode = code;
				}
			}
			transaction.ResultMessage = response.HapiErrors;

			// Settlement details are stored only for captures and sales, and address-verification
			// results are taken here only for a plain capture.
			if (isCapture || isSale)
			{
				transaction.PaymentGroupingCode = "";
				if (hasGatewayResponse)
				{
					if (DateTime.TryParse(response.GatewayResponse.TxnAuthorizationTime, out var time))
					{
						transaction.TxnAuthorizationTime = time;
					}
					transaction.TxnAuthorizationStamp = response.GatewayResponse.TxnAuthorizationStamp;
					transaction.ReconBatchId = response.GatewayResponse.ReconBatchId;
					MetaAttribute.Set(transaction.StateToken, MetaCategory.AccountingSettings,
						"QbmsMerchantAccountNumber", response.GatewayResponse.MerchantAccountNumber);

					if (isCapture)
					{
						SetAvs(response);
					}
				}
			}

			if (!response.Success)
			{
				// Puts the raw response code in brackets ahead of the HAPI errors, e.g. "[XY05]"
				// followed by the error text.
				errorMessage = (hasGatewayResponse ? "[" + response.GatewayResponse.ResponseCode + "]" : "") +
							   response.HapiErrors;

				transaction.IncAuthAmount = string.Empty;

				// A declined authorization still records address-verification results on the card.
				if (isAuthorize && _creditCard != null)
				{
					if (hasGatewayResponse)
					{
						SetAvs(response);
					}
				}

				return false;
			}

			if (hasGatewayResponse)
			{
				transaction.AuthorizationCode = response.GatewayResponse.AuthorizationCode;
				transaction.IntuitBatchId = response.GatewayResponse.IntuitBatchId;
			}

			errorMessage = string.Empty;
			transaction.CreditCardTransactionId = response.TransactionId;
			transaction.ClientTransId = response.TransactionId;

            // The transaction fields above are written even when the job did not report Success,
            // in which case this returns false with an empty message.
            return success;
		}

	    /// <summary>
	    /// Maps the AVS code to street and zip match texts on _creditCard; codes other than Y, A, Z
	    /// and C leave both unchanged. Callers only reach it when GatewayResponse is non-null.
	    /// </summary>
	    private void SetAvs(HapiResponse response)
	    {
		    if (_creditCard == null)
		    {
			    return;
		    }
		    switch (response.GatewayResponse.AvsCode)
		    {
			    case "Y":
				    _creditCard.AvsStreet = "Matches";
				    _creditCard.AvsZip = "Matches";
				    break;
			    case "A":
				    _creditCard.AvsStreet = "Matches";
				    _creditCard.AvsZip = "Does not match";
				    break;
			    case "Z":
				    _creditCard.AvsStreet = "Does not match";
				    _creditCard.AvsZip = "Matches";
				    break;
			    case "C":
				    _creditCard.AvsStreet = "Does not match";
				    _creditCard.AvsZip = "Does not match";
				    break;
		    }
	    }

        public override bool ProcessCredit(Transaction transaction, out string errorMessage)
        {
            // A transaction that already has a card transaction id is refunded against it;
            // otherwise a standalone credit is sent with the sensitive form id.
            var isRefund = !string.IsNullOrEmpty(transaction.CreditCardTransactionId);

            _creditCard = (CreditCardAccount)transaction.PaymentAccount ??
                          CreditCardAccount.Get(transaction.PaymentAccountId);

            var result = isRefund
                ? ImmediateJobProcessor.HapiProcessRefund(_state, transaction, out errorMessage, out var hapiResponse)
                : ImmediateJobProcessor.HapiProcessCredit(
                    _state, transaction, _hapiSensitiveFormUUid, out errorMessage, out hapiResponse);

            // A failed job returns before any transaction field is touched.
            if (result.Result != ImmediateJobExecutionResult.ExecutionResult.Success)
            {
                Result = result;
                return false;
            }
            var hasGatewayResponse = hapiResponse.GatewayResponse != null;
            if (hasGatewayResponse)
            {
                transaction.ReconBatchId = hapiResponse.GatewayResponse.ReconBatchId;
                transaction.TxnAuthorizationStamp = hapiResponse.GatewayResponse.TxnAuthorizationStamp;
            }
            transaction.CreditCardTransactionId = hapiResponse.TransactionId;
            transaction.ClientTransId = hapiResponse.TransactionId;
            if (hasGatewayResponse)
            {
                transaction.IntuitBatchId = hapiResponse.GatewayResponse.IntuitBatchId;
                var responseCode = hapiResponse.GatewayResponse.ResponseCode;
                if (responseCode != null && responseCode.Length > 2 &&
                    int.TryParse(responseCode.Substring(2), out int code))
                {
                    transaction.ResultCode = code;
                }
            }
            transaction.ResultMessage = hapiResponse.HapiErrors;

            if (hasGatewayResponse)
            {
                SetSessionTicket(transaction, hapiResponse.GatewayResponse.RequestId);
                // Unlike the capture path, an empty merchant account number leaves the setting
                // unchanged.
                if (!String.IsNullOrEmpty(hapiResponse.GatewayResponse.MerchantAccountNumber))
                {
                    MetaAttribute.Set(transaction.StateToken, MetaCategory.AccountingSettings,
                                      "QbmsMerchantAccountNumber", hapiResponse.GatewayResponse.MerchantAccountNumber);
                }
            }

            if (!hapiResponse.Success)
            {
                errorMessage = hapiResponse.HapiErrors;
                // Clearing the id on decline means a later call treats this transaction as a
                // credit, not a refund.
                transaction.CreditCardTransactionId = String.Empty;
                return false;
            }

            errorMessage = String.Empty;
            if (isRefund)
            {
                // Only a successful refund changes the transaction's type; a successful credit
                // keeps its type.
                transaction.Type = Transaction.TransactionType.Refund;
            }

            return true;
        }

        public override bool ProcessIncrementalAuthorization(Transaction pTransaction, decimal increment,
                                                             out string oErrorMessage)
        {
            throw new NotImplementedException();
        }
	}
}
