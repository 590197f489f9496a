/*
 * Sends card authorizations, captures, incremental authorizations, refunds, voids and batch-time
 * requests for one property to Intuit QBMS through the IntuitQbms client, then writes the outcome
 * back onto the Transaction and its CreditCardAccount. Initialize must run first, because it sets
 * the property id, StateToken, connection ticket, QBMSConnectionInfo and batch id that every
 * request uses. Each public operation fills the instance fields and then passes a private
 * *_ServerHelper method name to ClientDataPortal.Invoke. The helper builds a fresh IntuitQbms
 * client, makes one call and turns any exception into an invalid SerializedResponseInfo. The
 * public method then reads that object and sets codes, ids and an error message.
 */
using System;
using Norvedex.Common;
using Norvedex.Pms.Business.Intuit;

namespace Norvedex.Pms.Business
{	
	/// <summary>
	/// This class implements the functionalities described in ICCGateway interface for Intuit
	/// </summary>
	[Serializable]
	public class IntuitGateway : CommerceGateway
	{
		/// <summary>
		/// Serializable copy of an IntuitQbms.ResponseInfo, returned by every *_ServerHelper
		/// through ClientDataPortal.Invoke. IsValid, IntuitIsDown and Message stay writable so the
		/// catch blocks can mark a response as failed with object initializers; the rest are set
		/// only in a constructor.
		/// </summary>
		[Serializable]
		private class SerializedResponseInfo 
		{
			public bool IsValid;
			public bool IntuitIsDown;
			public string Message;
			public readonly string SessionTicket;
			public readonly string StatusCode;
			public readonly string StatusMessage;
			public readonly string MerchantAccountNumber;
			public readonly string CreditCardTransId;
			public readonly string AuthorizationCode;
			public readonly string AvsStreet;
			public readonly string AvsZip;
			public readonly string ReconBatchId;
			public readonly string PaymentGroupingCode;
			public readonly string TxnAuthorizationStamp;
			public readonly string TxnAuthorizationTime;
			public readonly string ClientTransId;
			public readonly string VoidOrRefundTxnType;
			public readonly string BatchTime;
			public SerializedResponseInfo(Norvedex.Common.PaymentGateway.IntuitQbms.ResponseInfo info)
			{
				IsValid = true;
				Message = "";
				SessionTicket = info.SessionTicket;
				StatusCode = info.StatusCode;
				StatusMessage = info.StatusMessage;
				MerchantAccountNumber = info.MerchantAccountNumber;
				CreditCardTransId = info.CreditCardTransId;
				AuthorizationCode = info.AuthorizationCode;
				AvsStreet = info.AvsStreet;
				AvsZip = info.AvsZip;
				ReconBatchId = info.ReconBatchId;
				PaymentGroupingCode = info.PaymentGroupingCode;
				TxnAuthorizationStamp = info.TxnAuthorizationStamp;
				TxnAuthorizationTime = info.TxnAuthorizationTime;
				ClientTransId = info.ClientTransID;
				VoidOrRefundTxnType = info.VoidOrRefundTxnType;
				BatchTime = info.BatchTime;
			}
			/// <summary>
			/// This is the failure form: IsValid is false and Message holds the error. Every
			/// readonly field stays null, so a caller reading StatusCode sees null, which
			/// Convert.ToInt32 turns into 0.
			/// </summary>
			public SerializedResponseInfo(string error)
			{
				IsValid = false;
				Message = error;
			}
		}

		/// <summary>
		/// Result of GetMerchantInformation. BatchTime is null when the gateway reports no batch
		/// time.
		/// </summary>
		[Serializable()]
		public class MerchantInformation
		{
			public bool IsValid;
			public DateTime? BatchTime;
			public string Message;
		}
		
		//session security token for using the gateway
		private string _connectionTicket;
		/// <summary>
		/// Property identifier from Initialize, used to build _token.
		/// </summary>
		private Int32 _paid;
		private StateToken _token;

		private Invoice _reservation;
		private Transaction _transaction;
		private CreditCardAccount _creditCard;

		private string _transactionId;
		private string _folioId;
		private string _comment;
		private bool _isCardPresent;
		private bool _isLodging;
		private string _track2Data;
		private DateTime _checkInDate;
		private DateTime _checkOutDate;
		private int _lengthOfStay;
		private decimal _avgDailyRate;
		private decimal _transactionAmount;
		private DateTime _expirationDate;
		private string _nameOnAccount;
		private string _accountNumber;
		private string _zip;
		private string _street;
		private string _securityCode;

		/// <summary>
		/// Returned in oErrorMessage when the connection to Intuit broke, so callers can tell that
		/// case apart from other failures.
		/// </summary>
		public const string INTUITISDOWN = "INTUIT_IS_DOWN";

		/// <summary>
		/// Built in Initialize. It supplies AppLogin and AppID to each IntuitQbms client and is
		/// passed to CleanMessage along with the ticket.
		/// </summary>
		private Norvedex.Pms.Business.Intuit.QBMSConnectionInfo _connInfo;
		/// <summary>
		/// Recomputed by every server helper just before its request, and copied onto the
		/// Transaction as IntuitBatchId after a successful charge or credit.
		/// </summary>
		private string _intuitBatchId;

		public IntuitGateway(Invoice reservation)
		{
			_reservation = reservation;
		}

		/// <summary>
		/// A security code given here takes precedence over the card's stored one in GetBasicData.
		/// A reservation given here is used instead of one loaded by the transaction's ReferenceID.
		/// </summary>
		public IntuitGateway(Invoice reservation, string securityCode)
		{
			_reservation = reservation;
			_securityCode = securityCode;
		}

		public IntuitGateway(string securityCode)
		{
			_securityCode = securityCode;
		}

		public IntuitGateway()
		{
		}

		/// <summary>
		/// Initializes Gateway given a property identifier.
		/// </summary>
		/// <param name="portalAccountId">a property identifier</param>
		/// <exception cref="ApplicationException">when the Quickbooks credentials are not configured for this property</exception>
		public override void Initialize(int portalAccountId)
		{
			Initialize(portalAccountId, null);
		}

		/// <summary>
		/// Initializes Gateway given a property identifier and an optional connection ticket.
		/// </summary>
		/// <param name="portalAccountId"></param>
		/// <param name="connectionTicket"></param>
		public void Initialize(Int32 portalAccountId, string connectionTicket)
		{
			Initialize(portalAccountId, connectionTicket, true);
		}

        /// <summary>
        /// A null connectionTicket means the encrypted CreditCardQuickbooksTicket property setting
        /// is read and decrypted. If that setting is absent, an ApplicationException is thrown
        /// after _paid and _token are already set. onClient is only forwarded to the StateToken.
        /// </summary>
        public void Initialize(int portalAccountId, string connectionTicket, bool onClient)
	    {
            _paid = portalAccountId;

            _token = new StateToken(_paid, onClient);
            if (connectionTicket == null)
            {
                MetaAttribute ticket = MetaAttribute.Get(_token, MetaCategory.PropertySettings, "CreditCardQuickbooksTicket");
                if (ticket == null)
                {
                    throw new ApplicationException(Resources.Exceptions.NoQuickBooksSessionTicket);
                }
                _connectionTicket = Lib.Decrypt(ticket.StringValue);
            }
            else
            {
                _connectionTicket = connectionTicket;
            }

	        _connInfo = new QBMSConnectionInfo(portalAccountId, false);

            _intuitBatchId = SetIntuitBatchId(_token);
	    }


        /// <summary>
        /// Returns null when the CreditCardQuickbooksBatchDef setting is missing or true, and also
        /// when it is false but the batch time or timezone settings are incomplete. Only a false
        /// setting with all values present yields an id of the form REZn, where n runs from 0
        /// (Sunday) to 6.
        /// </summary>
        public static string SetIntuitBatchId(StateToken token)
        {
            //1. Get batch time value.
            MetaAttribute batchDef = MetaAttribute.Get(token, MetaCategory.PropertySettings, "CreditCardQuickbooksBatchDef");
            bool batchDefIsQbms = true;
            if (batchDef != null)
            {
                batchDefIsQbms = batchDef.BoolValue;
            }

            DateTime now = DateTime.Now;

            //2. Validate time value.
            string batchId;
            if (batchDefIsQbms)
            {
                batchId = null;
            }
            else
            {
                DbHelper.CheckTimezone(token);
                MetaAttribute times = MetaAttribute.Get(token, MetaCategory.PropertySettings, "CreditCardQuickbooksBatchTime");
                MetaAttribute timezone = MetaAttribute.Get(token, MetaCategory.PropertySettings, "Timezone");

                // Any missing batch time or timezone value is logged and leaves the id null
                // instead of throwing.
                if (batchDef == null || times == null || times.DateTimeValue == null || timezone == null || timezone.NumberValue == null)
                {
                    Log.Error("IntuitGateway.Initialize : Could not find value for Batch time");
                    batchId = null;
                }
                else
                {
                    double timezoneVal = (double)timezone.NumberValue.Value;

                    TimeSpan serverTimezoneOffset = TimeZone.CurrentTimeZone.GetUtcOffset(now);
                    // Server UTC offset as fractional hours; for example, +05:30 gives 5.5 and
                    // -05:00 gives -5.
                    double serverTimezone = serverTimezoneOffset.Hours + ((double)serverTimezoneOffset.Minutes) / 60.0;

                    // Only the hour of the stored batch time is used. Adding the property timezone
                    // and wrapping keeps the value in [0, 24); for example, hour 3 with timezone
                    // -8 gives -5, which wraps to 19.
                    double batchTime = times.DateTimeValue.Value.Hour + timezoneVal;
                    if (batchTime < 0)
                    {
                        batchTime += 24;
                    }
                    if (batchTime >= 24)
                    {
                        batchTime -= 24;
                    }

                    // Moves the server's current time onto the property's clock by subtracting the
                    // server offset, adding the property timezone and adding the minutes as a
                    // fraction. For example, 22:30 on a server at -5 for a property at -8 gives 22
                    // + 5 - 8 + 0.5 = 19.5.
                    double thisHour = now.Hour - serverTimezone + timezoneVal + (((double)now.Minute) / 60.0);

                    int dayOffset = 0;
                    // A value of 24 or more counts as the next day, and a negative value as the
                    // previous day.
                    if (thisHour >= 24)
                    {
                        dayOffset = dayOffset + 1;
                        thisHour -= 24;
                    }
                    else if (thisHour < 0)
                    {
                        dayOffset = dayOffset - 1;
                        thisHour += 24;
                    }
                    // Once the property's time is strictly past the batch hour, the id moves to
                    // the next day; exactly on the hour keeps today. Continuing the example, 19.5
                    // > 19, so dayOffset becomes 1.
                    if (thisHour > batchTime)
                    {
                        dayOffset = dayOffset + 1;
                    }
                    // Wraps the shifted weekday back into 0 to 6. A Tuesday (2) with dayOffset 1
                    // gives 3 and so REZ3, while Saturday (6) plus 1 wraps to Sunday, giving REZ0.
                    int weekday = (int)now.DayOfWeek + dayOffset;
                    if (weekday >= 7)
                    {
                        weekday -= 7;
                    }
                    if (weekday < 0)
                    {
                        weekday += 7;
                    }

                    //3. Set "intuitBatchId".
                    batchId = string.Format("REZ{0}", weekday);
                }
            }

            return batchId;
        }

	    public MerchantInformation GetMerchantInformation()
		{
			MerchantInformation info = new MerchantInformation();
			SerializedResponseInfo ret = (SerializedResponseInfo)ClientDataPortal.Invoke(this, "GetResponseForGetMerchantInformation_ServerHelper");
			if (!ret.IsValid)
			{
				info.IsValid = false;
				// Error text goes through CleanMessage with the ticket and connection info before
				// it reaches the caller.
				info.Message = CleanMessage(ret.Message, _connectionTicket, _connInfo);
				return info;
			}
			info.IsValid = true;
			if(String.IsNullOrEmpty(ret.BatchTime))
			{
				info.BatchTime = null;
			}
			else
			{
				// BatchTime is read as a whole hour and placed on today's local date, so it must
				// parse as an integer from 0 to 23. Convert.ToInt32 throws on other text, and the
				// DateTime constructor throws on other hours. For example, "3" becomes 03:00
				// today.
				int hour = Convert.ToInt32(ret.BatchTime);
			
				DateTime now = DateTime.Now;
				DateTime batchTimeToday = new DateTime(now.Year, now.Month, now.Day, hour, 0, 0);
				info.BatchTime = batchTimeToday;
			}
			return info;
		}

		/// <summary>
		/// Any exception becomes an invalid response carrying the raw exception message;
		/// GetMerchantInformation cleans it.
		/// </summary>
		private SerializedResponseInfo GetResponseForGetMerchantInformation_ServerHelper()
		{
			try
			{
                _intuitBatchId = SetIntuitBatchId(_token);

                Norvedex.Common.PaymentGateway.IntuitQbms qbms =
                    new Norvedex.Common.PaymentGateway.IntuitQbms(false, _connectionTicket, _intuitBatchId, _connInfo.AppLogin,
                                                             _connInfo.AppID);
                Norvedex.Common.PaymentGateway.IntuitQbms.ResponseInfo info = qbms.GetMerchantInformation();
					
				
				return new SerializedResponseInfo(info);
			}
			catch(Exception ex)
			{
				return new SerializedResponseInfo(ex.Message);
			}
		}

		/// <summary>
		/// This method processes a credit for intuit
		/// </summary>
		/// <param name="pTransaction">the transaction involved with the lodger and credit card info</param>
		/// <param name="oErrorMessage">stores the error messages from processCreate</param>
		/// <returns>true is processed successfully</returns>
		public override bool ProcessCredit(Transaction pTransaction, out string oErrorMessage)
		{
				_transaction = pTransaction;
				GetBasicData();
                // A transaction that already carries a gateway transaction id is credited against
                // that earlier charge as a void or refund. Without one, an unreferenced refund is
                // sent using the card data.
                bool referencedRefund = !string.IsNullOrEmpty(pTransaction.CreditCardTransactionId);
                SerializedResponseInfo ret = (SerializedResponseInfo)ClientDataPortal.Invoke(this, "GetResponseForCredit_ServerHelper", referencedRefund);
                if (!ret.IsValid)
                {
                    if(ret.IntuitIsDown)
                    {
                        oErrorMessage = INTUITISDOWN;
                        return false;
                    }
                    
                    oErrorMessage = CleanMessage(ret.Message, _connectionTicket, _connInfo);
					return false;
                }

	    	    // These fields and ResultCode are copied before the status is checked, so a
	    	    // rejected credit still records what the gateway returned. A non-numeric
	    	    // StatusCode makes Convert.ToInt32 throw.
	    	    _transaction.TxnAuthorizationStamp = ret.TxnAuthorizationStamp;
				_transaction.PaymentGroupingCode = ret.PaymentGroupingCode;
				_transaction.ReconBatchId = ret.ReconBatchId;

		        _transaction.ResultCode = Convert.ToInt32(ret.StatusCode);
				_transaction.ResultMessage = ret.StatusMessage;
                DateTime txTime;
                if (DateTime.TryParse(ret.TxnAuthorizationTime, out txTime))
				{
					pTransaction.TxnAuthorizationTime = txTime;
				}

				// The session ticket and merchant account number are saved on every valid
				// response, before the status check.
				SetSessionTicket(_transaction, ret.SessionTicket);
                MetaAttribute.Set(_transaction.StateToken, MetaCategory.AccountingSettings, "QbmsMerchantAccountNumber", ret.MerchantAccountNumber);

				// A non-zero status fails the credit and blanks CreditCardTransactionId.
				if (_transaction.ResultCode != 0)
				{
					oErrorMessage = CleanMessage(ret.StatusMessage, _connectionTicket, _connInfo);
					_transaction.CreditCardTransactionId = String.Empty;
					return false;
				}
				oErrorMessage = String.Empty;
				_transaction.CreditCardTransactionId = ret.CreditCardTransId;
				_transaction.ClientTransId = ret.ClientTransId;
                _transaction.IntuitBatchId = _intuitBatchId;

                // The gateway decides whether a referenced credit became a void or a refund. The
                // comparison ignores case, and any other value leaves Type unchanged.
                if (referencedRefund)
                {
                    if (ret.VoidOrRefundTxnType.ToUpper() == "VOID")
                    {
                        _transaction.Type = Transaction.TransactionType.Void;
                    }
                    else if (ret.VoidOrRefundTxnType.ToUpper() == "REFUND")
                    {
                        _transaction.Type = Transaction.TransactionType.Refund;
                    }
                }

				return true;
		}

		private SerializedResponseInfo GetResponseForCredit_ServerHelper(bool referencedRefund)
		{
			try
			{
                _intuitBatchId = SetIntuitBatchId(_token);

                Norvedex.Common.PaymentGateway.IntuitQbms qbms =
                    new Norvedex.Common.PaymentGateway.IntuitQbms(false, _connectionTicket, _intuitBatchId, _connInfo.AppLogin,
                                                             _connInfo.AppID);
                Norvedex.Common.PaymentGateway.IntuitQbms.ResponseInfo info;
                if (referencedRefund)
                {
		            // Amounts are negated for the gateway, so a credit stored as -50.00 is sent as
		            // 50.00.
		            info = qbms.ProcessVoidOrRefund(_transaction.CreditCardTransactionId, _transactionId, -_transactionAmount, _isLodging, _folioId, _comment, _checkInDate, _checkOutDate, _lengthOfStay, _avgDailyRate);                    
                }
                else
                {
                    info = qbms.ProcessUnreferencedRefund(_transactionId, _isCardPresent, _track2Data, _expirationDate, -_transactionAmount, _nameOnAccount, _accountNumber, _isLodging, _folioId, _comment, _checkInDate, _checkOutDate, _lengthOfStay, _avgDailyRate);                    
                }				
				return new SerializedResponseInfo(info);
			}
			catch(Exception ex)
			{
                // An inner exception whose message contains "closed unexpectedly", or both
                // "unable" and "connect" (case ignored), is treated as Intuit being unreachable;
                // "Unable to connect to the remote server" matches. Any other failure returns the
                // raw message for ProcessCredit to clean.
                if (ex.InnerException != null && ex.InnerException.Message != null)
                {
                    if (ex.InnerException.Message.ToLower().Contains("closed unexpectedly")
                         || (ex.InnerException.Message.ToLower().Contains("unable") && ex.InnerException.Message.ToLower().Contains("connect")))
                    {
                        return new SerializedResponseInfo(INTUITISDOWN)
                                   {IsValid = false, IntuitIsDown = true};
                    }
                }
    			return new SerializedResponseInfo(ex.Message);
			}
		}

        /// <summary>
        /// This method runs a "capture" to Intuit. It provides either an authorization-capture or an authorization only
        /// </summary>
        /// <param name="pTransaction">the transaction with the lodger and cc info</param>
        /// <param name="pCaptureType">the kind of capture to run</param>
        /// <param name="oErrorMessage">stores the error message if the capture fails</param>
        /// <returns>true is it processes correctly</returns>
		public override bool ProcessCapture(Transaction pTransaction, CaptureType pCaptureType, out string oErrorMessage) 
		{
            return ProcessCapture(pTransaction, pCaptureType, null, out oErrorMessage);
        }

        public override bool ProcessIncrementalAuthorization(Transaction pTransaction, decimal incrementalAmount, out string oErrorMessage)
        {
            // Incremental authorizations reuse the capture path with the extra amount, and that
            // amount, not the transaction amount, is what gets sent.
            return ProcessCapture(pTransaction, CaptureType.IncrementalAuthorization, incrementalAmount, out oErrorMessage);
        }

        public bool ProcessCapture(Transaction pTransaction, CaptureType pCaptureType, decimal? incrementalAmount, out string oErrorMessage)
        {
            _transaction = pTransaction;

            // The "Inc" suffix makes the gateway transaction id differ from the one this
            // transaction gets without it; for example, ID 1042.5 yields 1042x5Inc instead of
            // 1042x5.
            GetBasicData(pCaptureType == CaptureType.IncrementalAuthorization ? "Inc" : "");
			bool authOnly = false;
            bool captureOnly = false;
            bool incrementalAuth = false;
            // AuthorizationCapture sets authOnly, which later copies authorization fields and AVS
            // results. AuthorizationOnly and IncrementalAuthorization set incrementalAuth, which
            // copies AVS results only on a non-zero status. PriorAuthorizationCapture sets
            // captureOnly, which copies authorization fields but not AVS results.
            switch (pCaptureType)
            {
                case CaptureType.AuthorizationCapture:
                    authOnly = true;
                    break;
                case CaptureType.AuthorizationOnly:
                case CaptureType.IncrementalAuthorization:
						incrementalAuth = true;
                    break;
                case CaptureType.PriorAuthorizationCapture:
                    captureOnly = true;
                    break;
            }
			SerializedResponseInfo ret = (SerializedResponseInfo)ClientDataPortal.Invoke(this, "GetResponseForCapture_ServerHelper", pCaptureType, incrementalAmount);
			if (!ret.IsValid)
			{
				// An outage returns the sentinel and leaves the transaction untouched. Other
				// invalid responses record the status code on the transaction, which is 0 when the
				// response holds only a message, along with the cleaned message.
				if(ret.IntuitIsDown)
				{
					oErrorMessage = INTUITISDOWN;
					return false;
				}
				else
				{
					oErrorMessage = CleanMessage(ret.Message, _connectionTicket, _connInfo);
					_transaction.ResultCode = Convert.ToInt32(ret.StatusCode);
					_transaction.ResultMessage = oErrorMessage;
					return false;
				}
			}
			SetSessionTicket(_transaction, ret.SessionTicket);
            _transaction.ResultCode = Convert.ToInt32(ret.StatusCode);
			_transaction.ResultMessage = CleanMessage(ret.StatusMessage, _connectionTicket, _connInfo);
            // Authorization time, stamp, grouping code, recon batch id and merchant account number
            // are stored only for AuthorizationCapture and PriorAuthorizationCapture. They are
            // stored before the status check, so a rejected attempt still records them.
            if (authOnly || captureOnly)
            {
                DateTime txTime;
                if (DateTime.TryParse(ret.TxnAuthorizationTime, out txTime))
                {
                    _transaction.TxnAuthorizationTime = txTime;
                }
                _transaction.TxnAuthorizationStamp = ret.TxnAuthorizationStamp;
                _transaction.PaymentGroupingCode = ret.PaymentGroupingCode;
                _transaction.ReconBatchId = ret.ReconBatchId;
                MetaAttribute.Set(_transaction.StateToken, MetaCategory.AccountingSettings, "QbmsMerchantAccountNumber", ret.MerchantAccountNumber);
                if (authOnly)
                {
                    _creditCard.AvsStreet = ret.AvsStreet;
                    _creditCard.AvsZip = ret.AvsZip;
                }
            }

            // A non-zero status yields an error such as "[5]text" and clears IncAuthAmount.
            // CreditCardTransactionId and AuthorizationCode are not assigned on this path.
            if (_transaction.ResultCode != 0)
			{
				oErrorMessage = "[" + ret.StatusCode + "]" + CleanMessage(ret.StatusMessage, _connectionTicket, _connInfo);
				_transaction.IncAuthAmount = String.Empty;
				if (incrementalAuth)
				{
					_creditCard.AvsStreet = ret.AvsStreet;
					_creditCard.AvsZip = ret.AvsZip;
				}
				return false;
			}
			oErrorMessage = String.Empty;
			// Only a zero status stores the gateway's ids, the authorization code and the batch id
			// used for this request.
			_transaction.CreditCardTransactionId = ret.CreditCardTransId;
			_transaction.AuthorizationCode = ret.AuthorizationCode;
			_transaction.ClientTransId = ret.ClientTransId;
			_transaction.IntuitBatchId = _intuitBatchId;

			return true;
		}

		/// <summary>
		/// amount is used only by IncrementalAuthorization; every other case sends
		/// _transactionAmount.
		/// </summary>
		private SerializedResponseInfo GetResponseForCapture_ServerHelper(CaptureType pCaptureType, decimal? amount)
		{
			try
			{
                _intuitBatchId = SetIntuitBatchId(_token);

                Norvedex.Common.PaymentGateway.IntuitQbms qbms =
                    new Norvedex.Common.PaymentGateway.IntuitQbms(false, _connectionTicket, _intuitBatchId, _connInfo.AppLogin,
                                                             _connInfo.AppID);
                Norvedex.Common.PaymentGateway.IntuitQbms.ResponseInfo info;

                switch (pCaptureType)
                {
                    case CaptureType.AuthorizationCapture:
                        info = qbms.ProcessAuthOrCharge(Norvedex.Common.PaymentGateway.IntuitQbms.TransactionType.PreAuthAndCapture, _transactionId, _isCardPresent, _track2Data,
                                                        _securityCode, _expirationDate, _transactionAmount,
                                                        _nameOnAccount, _street, _zip, _accountNumber,
                                                        _isLodging, _folioId, _comment, _checkInDate, _checkOutDate,
                                                        _lengthOfStay, _avgDailyRate);
                        break;
                    case CaptureType.AuthorizationOnly:
                        info = qbms.ProcessAuthOrCharge(Norvedex.Common.PaymentGateway.IntuitQbms.TransactionType.PreAuthOnly, _transactionId, _isCardPresent, _track2Data,
                                                        _securityCode, _expirationDate, _transactionAmount,
                                                        _nameOnAccount, _street, _zip, _accountNumber,
                                                        _isLodging, _folioId, _comment, _checkInDate,
                                                        _checkOutDate, _lengthOfStay, _avgDailyRate);
                        break;
                    case CaptureType.PriorAuthorizationCapture:
                        // A capture needs the earlier authorization: ReferencingTransactionID is
                        // parsed as a number, that transaction is loaded, and its gateway id is
                        // captured. A non-numeric reference throws here and ends up as an invalid
                        // response.
                        Transaction preTx = Transaction.Get(Double.Parse(_transaction.ReferencingTransactionID));
                        info = qbms.ProcessCapture(preTx.CreditCardTransactionId, _transactionId, _transactionAmount, _isLodging, _folioId, _comment,
                                                   _checkInDate, _checkOutDate, _lengthOfStay, _avgDailyRate);
                        break;
                    case CaptureType.IncrementalAuthorization:
                        // Without an amount this throws, and the general catch below turns it into
                        // an invalid response instead of letting it escape.
                        if (!amount.HasValue)
                        {
                            throw new ArgumentException("IncrementalAuthorizations must have an amount");
                        }
                        info = qbms.ProcessIncrementalCapture(_transaction.CreditCardTransactionId, _transactionId, amount.Value, _isLodging, _folioId, _comment, _checkInDate, _checkOutDate, _lengthOfStay, _avgDailyRate);
                        break;
                    default:
                        throw new NotSupportedException("Unsupported capture type");
                }
			    return new SerializedResponseInfo(info);
			}
			catch (Norvedex.Common.PaymentGateway.IntuitQbms.IntuitGatewayException ex2)
			{
				if (ex2.InnerException != null && ex2.InnerException.Message != null)
				{
					if (ex2.InnerException.Message.ToLower().Contains("closed unexpectedly")
						 || (ex2.InnerException.Message.ToLower().Contains("unable") && ex2.InnerException.Message.ToLower().Contains("connect")))
					{
						return new SerializedResponseInfo(INTUITISDOWN)
								   {IsValid = false, IntuitIsDown = true};
					}
				}
				return new SerializedResponseInfo(ex2.QbmsResponseInfo){Message = CleanMessage(ex2.Message, _connectionTicket, _connInfo), IsValid = false};
			}
            catch (Exception ex) 
            {
                if (ex.InnerException != null && ex.InnerException.Message != null)
                {
                    if (ex.InnerException.Message.ToLower().Contains("closed unexpectedly")
                         || (ex.InnerException.Message.ToLower().Contains("unable") && ex.InnerException.Message.ToLower().Contains("connect")))
                    {
                        return new SerializedResponseInfo(INTUITISDOWN)
                                   {IsValid = false, IntuitIsDown = true};
                    }
                }
    			return new SerializedResponseInfo(CleanMessage(ex.Message, _connectionTicket, _connInfo));
            }
		}

		/// <summary>
		/// hour is passed unchanged to ProcessBatchTime. Success needs a valid response and a
		/// StatusCode exactly equal to "0"; otherwise the message is prefixed with the bracketed
		/// code.
		/// </summary>
		public bool SetBatchTime(int hour, out string oErrorMessage)
		{
			SerializedResponseInfo ret = (SerializedResponseInfo)ClientDataPortal.Invoke(this, "GetResponseForSetBatchTime_ServerHelper", hour);
			if (!ret.IsValid)
			{
				oErrorMessage = CleanMessage(ret.Message, _connectionTicket, _connInfo);
				return false;
			}
			if (ret.StatusCode != "0")
			{
				oErrorMessage = "[" + ret.StatusCode + "]" + CleanMessage(ret.StatusMessage, _connectionTicket, _connInfo);
				return false;
			}

			oErrorMessage = string.Empty;
			return true;
		}

		/// <summary>
		/// Every exception, including a connection failure, becomes an invalid response, because
		/// this helper has no outage check.
		/// </summary>
		private SerializedResponseInfo GetResponseForSetBatchTime_ServerHelper(int hour)
		{
			try
			{
                _intuitBatchId = SetIntuitBatchId(_token);

                Norvedex.Common.PaymentGateway.IntuitQbms qbms =
                    new Norvedex.Common.PaymentGateway.IntuitQbms(false, _connectionTicket, _intuitBatchId, _connInfo.AppLogin,
                                                             _connInfo.AppID);

				return new SerializedResponseInfo(qbms.ProcessBatchTime(hour));
			}
			catch(Exception ex)
			{
				return new SerializedResponseInfo(CleanMessage(ex.Message, _connectionTicket, _connInfo));
			}
		}

		/// <summary>
		/// Same result handling as SetBatchTime, for a request that clears the batch time.
		/// </summary>
		public bool ClearBatchTime(out string oErrorMessage)
		{
			SerializedResponseInfo ret = (SerializedResponseInfo)ClientDataPortal.Invoke(this, "GetResponseForClearBatchTime_ServerHelper");
			if (!ret.IsValid)
			{
				oErrorMessage = CleanMessage(ret.Message, _connectionTicket, _connInfo);
				return false;
			}
			if (ret.StatusCode != "0")
			{
				oErrorMessage = "[" + ret.StatusCode + "]" + CleanMessage(ret.StatusMessage, _connectionTicket, _connInfo);
				return false;
			}

			oErrorMessage = string.Empty;
			return true;
		}

		private SerializedResponseInfo GetResponseForClearBatchTime_ServerHelper()
		{
			try
			{
                _intuitBatchId = SetIntuitBatchId(_token);

                Norvedex.Common.PaymentGateway.IntuitQbms qbms =
                    new Norvedex.Common.PaymentGateway.IntuitQbms(false, _connectionTicket, _intuitBatchId, _connInfo.AppLogin,
                                                             _connInfo.AppID);

				return new SerializedResponseInfo(qbms.ProcessClearBatchTime());
			}
			catch(Exception ex)
			{
				return new SerializedResponseInfo(CleanMessage(ex.Message, _connectionTicket, _connInfo));
			}
		}

		/// <summary>
		/// Retrieve the connection info, standard reservation information, and billing info to the local variables
		/// </summary>
		private void GetBasicData()
		{
			GetBasicData("");
		}
        /// <summary>
        /// Fills every field the server helpers send, taken from the transaction, its invoice and
        /// its card; _transaction must already be set. transactionAddIn is appended to the gateway
        /// transaction id.
        /// </summary>
        private void GetBasicData(string transactionAddIn)
        {
			// An invoice supplied to the constructor, or loaded by an earlier call, is reused;
			// only a null one is loaded by the transaction's ReferenceID.
			_reservation = _reservation ?? Invoice.Get(_transaction.ReferenceID);

			Company company = Company.Get(_token);
			// The transaction's own PaymentAccount is preferred, and the cast throws if it is not
			// a CreditCardAccount. Otherwise the card is loaded by PaymentAccountId.
			_creditCard = (CreditCardAccount)_transaction.PaymentAccount ?? CreditCardAccount.Get(_transaction.PaymentAccountId);

        	// Dots in the numeric id become "x" (for example, 1042.5 gives 1042x5) before the
        	// suffix is added. The folio id below replaces them with "A" instead.
        	_transactionId = _transaction.ID.ToString().Replace(".", "x") + transactionAddIn;
        	
			_isLodging = _reservation.IsReservation;
			_avgDailyRate = _reservation.AverageDailyRate;

			_track2Data = _creditCard.Track2Data;
			// The card counts as present when swipe track data exists or the transaction says so.
			_isCardPresent = !String.IsNullOrEmpty(_track2Data) || _transaction.IsCardPresent;
			_folioId = _reservation.ID.ToString().Replace(".", "A");
			// Missing stay dates fall back to the current time. lengthOfStay is the whole number
			// of days between the two dates; for example, check-in on the 3rd and check-out on the
			// 6th at the same time gives 3.
			_checkInDate = (_reservation.CheckInDate.HasValue) ? _reservation.CheckInDate.Value : DateTime.Now;
			_checkOutDate = (_reservation.CheckOutDate.HasValue) ? _reservation.CheckOutDate.Value : DateTime.Now;
			_lengthOfStay = (_checkOutDate - _checkInDate).Days;

			_transactionAmount = _transaction.Amount;
			_expirationDate = (_creditCard.ExpirationDate.HasValue) ? _creditCard.ExpirationDate.Value : DateTime.Now;
			_nameOnAccount = _creditCard.NameOnAccount;
			// Equal dates produce an "Invoice ... on ..." comment and different ones a
			// "Reservation ... from ... to ..." comment. The dates use the current culture's
			// default format.
			if (_checkInDate == _checkOutDate)
			{
				_comment = "Invoice " + _reservation.ConfirmationNumber + " for " + _reservation.PrimaryContact.FullName + " on " + _checkInDate;
			}
			else
			{
				_comment = "Reservation " + _reservation.ConfirmationNumber + " for " + _reservation.PrimaryContact.FullName + " from " + _checkInDate + " to " + _checkOutDate;
			}

			// The company key is set on the card before AccountNumber and the address fields are
			// read, so it is in place when those getters run.
			_creditCard.EncryptionKey = company.CreditCardEncryptionKey;
			_accountNumber = _creditCard.AccountNumber;
			_zip = _creditCard.AddressZip;
			_street = _creditCard.AddressStreet1;

			// A code from the constructor wins; otherwise the card's stored code is used.
			_securityCode = _securityCode ?? _creditCard.SecurityCode;
        }
	}//end-class
}//end-namespace
