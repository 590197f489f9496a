/*
 * Gives each immediate job in Norvedex.Pms.ImmediateJobs a static entry point. Each entry point
 * reads paid from the caller's token or SubState, logs the start through StartCall, runs the job's
 * static Run method, and passes the returned ImmediateJobExecutionResult through ProcessResult,
 * which logs the outcome and hands the same object back. StartCall also initializes Session with
 * the portal URL and timeout whenever Session.PortalUrl is empty, so that setup happens before any
 * job here runs. Some entry points do more after the job: they save a movement ticket, refresh
 * settings with a new gateway count, check a form field's status, or turn a computer that is not
 * active into a question carrying a movement ticket URL. The Hapi payment methods build their
 * request object from a Transaction through HapiUtilities before running the job, and copy the
 * job's Error text to an out parameter.
 */
using System;
using Norvedex.Common;
using Norvedex.Common.HAPI;
using Norvedex.Pms.ImmediateJobs;

namespace Norvedex.Pms.Business
{
    /// <summary>
    /// Processes all the immediate jobs 
    /// </summary>
    public class ImmediateJobProcessor
    {
        #region API

        /// <summary>
        /// Identifies this machine through ComputerIdentification.GetMachineID and sends that id to
        /// the job together with paid and the ticket.
        /// </summary>
        public static ImmediateJobExecutionResult AcceptMovementTicket(State state, String ticket)
        {
            int paid = state.Token.PortalAccountId;

            StartCall(state, "AcceptMovementTicket", "paid = " + paid + " ticket = " + ticket);

            String computerId = ComputerIdentification.GetMachineID(state.Token);

            return ProcessResult("AcceptMovementTicket", ImmediateJobs.AcceptMovementTicket.Run(computerId, paid, ticket));
        }

        public static ImmediateJobExecutionResult ActivateComputer(State state)
        {
            int paid = state.Token.PortalAccountId;

            StartCall(state, "ActivateComputer", "paid = " + paid);

            return ProcessResult("ActivateComputer", ImmediateJobs.ActivateComputer.Run(state.ApiParameterString, paid));
        }

        public static ImmediateJobExecutionResult GetMovementTicket(State state)
        {
            int paid = state.Token.PortalAccountId;

            StartCall(state, "GetMovementTicket", "paid = " + paid);

            String ticket;

            ImmediateJobExecutionResult result = ProcessResult("GetMovementTicket", ImmediateJobs.GetMovementTicket.Run(paid, out ticket));

            // The ticket is saved to local state only when the result is Success; an Info or
            // Warning result skips the save, even though ProcessResult logs it as finished.
            if (result.Result == ImmediateJobExecutionResult.ExecutionResult.Success)
            {
                MovementTicket movementTicket = new MovementTicket(ticket);

                movementTicket.Save(state);
            }

            return result;
        }

        public static ImmediateJobExecutionResult IsDataOnServer(State state)
        {
            int paid = state.Token.PortalAccountId;

            StartCall(state, "IsDataOnServer", "paid = " + paid);

            return ProcessResult("IsDataOnServer", ImmediateJobs.IsDataOnServer.Run(paid));
        }

        public static ImmediateJobExecutionResult HapiCloseSession(State state, HapiSession hapiSession, out String errorMessage)
        {
            int paid = state.Token.PortalAccountId;

            StartCall(state, "HapiCloseSession", "paid = " + paid);

            // The raw result is kept so its Error text can be copied out. ProcessResult returns
            // the same object it is given, so result and jobResult refer to one result.
            ImmediateJobExecutionResult       result = ImmediateJobs.HapiCloseSession.Run(state.ApiParameterString, paid, hapiSession.Id);

            ImmediateJobExecutionResult jobResult = ProcessResult("HapiCloseSession", result);

            errorMessage = result.Error;

            return jobResult;
        }

        public static ImmediateJobExecutionResult HapiCreateCustomer(State state)
        {
            int paid = state.Token.PortalAccountId;

            StartCall(state, "HapiCreateCustomer", "paid = " + paid);

            return ProcessResult("HapiCreateCustomer", ImmediateJobs.HapiCreateCustomer.Run(state.ApiParameterString, paid));
        }

        public static ImmediateJobExecutionResult HapiCreatePaymentGateWay(State state, String intuitTicket)
        {
            int paid = state.Token.PortalAccountId;
            int gatewayCount;

            // The ticket is logged only through MaskNumber, which shows at most its last four
            // characters, next to the gateway count held before the call.
            StartCall(state, "HapiCreatePaymentGateWay", "paid = " + paid + " ticket = " + MaskNumber(intuitTicket) + " count = " + state.Accounting.HapiGatewayCount);

            ImmediateJobExecutionResult result = ProcessResult("HapiCreatePaymentGateWay", ImmediateJobs.HapiCreatePaymentGateWay.Run(state.ApiParameterString, paid, intuitTicket, out gatewayCount));

            // The count is checked whatever the result was. A count of zero leaves settings alone.
            // Any other count calls RefreshSettings first and then assigns the count, so the count
            // is the last value written here; a job returning 2 leaves
            // state.Accounting.HapiGatewayCount at 2.
            if (gatewayCount != 0)
            {
                state.RefreshSettings();

                state.Accounting.HapiGatewayCount = gatewayCount;
            }

            return result;
        }

        /// <summary>
        /// Takes a SubState and reads paid from its Token. The account number is masked in the log,
        /// while hapiAccountId is logged as given.
        /// </summary>
        public static ImmediateJobExecutionResult HapiCreatePanPrivate(SubState state, String hapiAccountId, String accountNum)
        {
            int paid = state.Token.PortalAccountId;

            StartCall(state, "HapiCreatePanPrivate", "paid = " + paid + " number = " + hapiAccountId + ":" + MaskNumber(accountNum));

            ImmediateJobExecutionResult result = ProcessResult("HapiCreatePanPrivate", ImmediateJobs.HapiCreatePanPrivate.Run(state.ApiParameterString, paid, hapiAccountId, accountNum));

            return result;
        }

        public static ImmediateJobExecutionResult HapiCreatePanReveal(State state, String panName, String smsName, bool isEmail, String forInformation)
        {
            int paid = state.Token.PortalAccountId;

            StartCall(state, "HapiCreatePanReveal", "paid = " + paid + " pan = " + panName + ":" + smsName);

            ImmediateJobExecutionResult result = ProcessResult("HapiCreatePanReveal", ImmediateJobs.HapiCreatePanReveal.Run(state.ApiParameterString, paid, panName, smsName, isEmail, forInformation));

            return result;
        }

        /// <summary>
        /// The created pan comes back through the out parameter the job sets. form and session must
        /// not be null, because their Id values are read for the log line before the job runs.
        /// </summary>
        public static ImmediateJobExecutionResult HapiCreateUserPan(State state, String panName, HapiSensitiveForm form, HapiSession session, out HapiPan pan)
        {
            int paid = state.Token.PortalAccountId;

            StartCall(state, "HapiCreateUserPan", "paid = " + paid + " form = " + form.Id + " session =" + session.Id);

            ImmediateJobExecutionResult result = ProcessResult("HapiCreateUserPan", ImmediateJobs.HapiCreateUserPan.Run(state.ApiParameterString, paid, panName, form, session, out pan));

            return result;
        }

        public static ImmediateJobExecutionResult HapiCreateSession(State state, out HapiSession hapiSession, out String errorMessage)
        {
            int paid = state.Token.PortalAccountId;

            StartCall(state, "HapiCreateSession", "paid = " + paid);

            HapiAuthorization authorization = new HapiAuthorization();

            // The job's Error is copied into errorMessage whatever the result, so the caller gets
            // the text along with the result that ProcessResult returns.
            ImmediateJobExecutionResult result = ImmediateJobs.HapiCreateSession.Run(state.ApiParameterString, paid, out hapiSession);

            errorMessage = result.Error;

            return ProcessResult("HapiCreateSession", result);
        }

        public static ImmediateJobExecutionResult HapiCreateSensitiveForm(State state, HapiSession hapiSession, HapiSensitiveForm.Type type, out HapiSensitiveForm form, out string errorMessage)
        {
            int paid = state.Token.PortalAccountId;

            // Log entries from this method carry the routine name GetSensitiveForm.
            StartCall(state, "GetSensitiveForm", "paid = " + paid);

            HapiAuthorization authorization = new HapiAuthorization();

            ImmediateJobExecutionResult result = ImmediateJobs.HapiCreateSensitiveForm.Run(state.ApiParameterString, paid, hapiSession, type, out form);

            errorMessage = result.Error;

            return ProcessResult("GetSensitiveForm", result);
        }

        public static ImmediateJobExecutionResult HapiGetSensitiveForm(State state, HapiSession hapiSession, HapiSensitiveForm originalForm, out HapiSensitiveForm newForm, out string errorMessage)
        {
            int paid = state.Token.PortalAccountId;

            StartCall(state, "GetSensitiveForm", "paid = " + paid);

            HapiAuthorization authorization = new HapiAuthorization();

            // Passes originalForm to the job and returns, through newForm, the form the job
            // produces.
            ImmediateJobExecutionResult result = ImmediateJobs.HapiGetSensitiveForm.Run(state.ApiParameterString, paid, hapiSession, originalForm, out newForm);

            errorMessage = result.Error;

            return ProcessResult("GetSensitieForm", result);
        }

        public static ImmediateJobExecutionResult HapiProcessAuthorize(SubState state, Transaction transaction, String hapiSensitiveFormUUid, out string errorMessage, out HapiResponse response)
        {
            // Reads paid directly from the SubState rather than from a token.
            int paid = state.PortalAccountId;

            StartCall(state, "HapiProcessAuthorize", "paid = " + paid + " transaction = " + transaction.ID);

            HapiAuthorization hapiAuthorize = new HapiAuthorization();

            // PaymentFill receives the state, the transaction, the request and the form UUID, and
            // it must run before the job, which is given the filled request.
            HapiUtilities.PaymentFill<HapiAuthorization>(state, transaction, hapiAuthorize, hapiSensitiveFormUUid);

            ImmediateJobExecutionResult result = ImmediateJobs.HapiProcessAuthorize.Run(state.ApiParameterString, paid, hapiAuthorize, out response);

            errorMessage = result.Error;

            return ProcessResult("HapiProcessAuthorize", result);
        }

        public static ImmediateJobExecutionResult HapiProcessSale(SubState state, Transaction transaction, String hapiSensitiveFormUUid, out string errorMessage, out HapiResponse response)
        {
            int paid = state.PortalAccountId;

            StartCall(state, "HapiProcessSale", "paid = " + paid + " transaction = " + transaction.ID);

            HapiSale hapiSale = new HapiSale();

            // Same fill-then-run order as HapiProcessAuthorize, here with a HapiSale request.
            HapiUtilities.PaymentFill<HapiSale>(state, transaction, hapiSale, hapiSensitiveFormUUid);

            ImmediateJobExecutionResult result = ImmediateJobs.HapiProcessSale.Run(state.ApiParameterString, paid, hapiSale, out response);

            errorMessage = result.Error;

            return ProcessResult("HapiProcessSale", result);
        }

        public static ImmediateJobExecutionResult HapiProcessCredit(SubState state, Transaction transaction, String hapiSensitiveFormUUid, out string errorMessage, out HapiResponse response)
        {
            int paid = state.PortalAccountId;

            StartCall(state, "HapiProcessCredit", "paid = " + paid + " transaction = " + transaction.ID);

            HapiCredit hapiCredit = new HapiCredit();

            // Same fill-then-run order as HapiProcessAuthorize, here with a HapiCredit request.
            HapiUtilities.PaymentFill<HapiCredit>(state, transaction, hapiCredit, hapiSensitiveFormUUid);

            ImmediateJobExecutionResult result = ImmediateJobs.HapiProcessCredit.Run(state.ApiParameterString, paid, hapiCredit, out response);

            errorMessage = result.Error;

            return ProcessResult("HapiProcessCredit", result);
        }

        public static ImmediateJobExecutionResult HapiProcessCapture(SubState state, Transaction transaction, out string errorMessage, out HapiResponse response)
        {
            int paid = state.PortalAccountId;

            StartCall(state, "HapiProcessCapture", "paid = " + paid + " transaction = " + transaction.ID);

            HapiCapture hapiCapture = new HapiCapture();

            // Capture and refund take no form UUID: they fill their request with ReturnFill from
            // the transaction alone, while the authorize, sale and credit paths use PaymentFill.
            HapiUtilities.ReturnFill<HapiCapture>(state, transaction, hapiCapture);

            ImmediateJobExecutionResult result = ImmediateJobs.HapiProcessCapture.Run(state.ApiParameterString, paid, hapiCapture, out response);

            errorMessage = result.Error;

            return ProcessResult("HapiProcessCapture", result);
        }

        public static ImmediateJobExecutionResult HapiProcessRefund(SubState state, Transaction transaction, out string errorMessage, out HapiResponse response)
        {
            int paid = state.PortalAccountId;

            StartCall(state, "HapiProcessRefund", "paid = " + paid + " transaction = " + transaction.ID);

            HapiRefund hapiRefund = new HapiRefund();

            // Same ReturnFill-then-run order as HapiProcessCapture, here with a HapiRefund
            // request.
            HapiUtilities.ReturnFill<HapiRefund>(state, transaction, hapiRefund);

            ImmediateJobExecutionResult result = ImmediateJobs.HapiProcessRefund.Run(state.ApiParameterString, paid, hapiRefund, out response);

            errorMessage = result.Error;

            return ProcessResult("HapiProcessRefund", result);
        }

        public static bool HapiValidateSensitiveForm(State state, HapiSensitiveForm form, String sessionId, HapiSensitiveForm.Type type)
        {
            int paid = state.Token.PortalAccountId;

            StartCall(state, "HapiValidateSensitiveForm", "paid = " + paid + " form = " + form.Id);

            HapiSensitiveForm newForm;

            ImmediateJobExecutionResult result = ImmediateJobs.HapiValidateSensitiveForm.Run(state.ApiParameterString, paid, form, sessionId, out newForm);

            ImmediateJobExecutionResult jobResult = ProcessResult("HapiProcessRefund", result);

            // Returns true only when the job reports Success and the field of the requested type
            // on the returned form has the status valid in any letter case; Info or Warning
            // results give false. The && stops early, so newForm is read only after a Success.
            return (jobResult.Result == ImmediateJobExecutionResult.ExecutionResult.Success) && (newForm.GetField(type).Status.ToLower() == "valid");
        }

        public static ImmediateJobExecutionResult SetMovementTicket(State state, String ticket)
        {
            int paid = state.Token.PortalAccountId;

            StartCall(state, "SetMovementTicket", "paid = " + paid);

            return ProcessResult("SetMovementTicket", ImmediateJobs.SetMovementTicket.Run(paid, ticket));
        }

        public static ImmediateJobExecutionResult ValidateComputer(State state, out string movementTicketUrl)
        {
            int paid = state.Token.PortalAccountId;

            StartCall(state, "ValidateComputer", "paid = " + paid);

            String status;

            String computerId = ComputerIdentification.GetMachineID(state.Token);

            ImmediateJobExecutionResult result = ProcessResult("ValidateComputer", ImmediateJobs.ValidateComputer.Run(computerId, paid, out status));

            Log.Debug("GetComputerStatus returned : " + status);

            // status must be the name of a ComputerStatus member, such as Active, or Enum.Parse
            // throws; this parse runs whatever result the job returned.
            ComputerStatus compstatus = (ComputerStatus)Enum.Parse(typeof(ComputerStatus), status);

            movementTicketUrl = "";

            // A successful check on a computer that is not Active becomes a Question result that
            // carries a movement ticket URL; in every other case movementTicketUrl stays empty.
            if (result.Result == ImmediateJobExecutionResult.ExecutionResult.Success && compstatus != ComputerStatus.Active)
            {
                result.Result = ImmediateJobExecutionResult.ExecutionResult.Question;

                movementTicketUrl = state.Server.PortalUrl;

                movementTicketUrl = movementTicketUrl.Substring(0, movementTicketUrl.LastIndexOf("/") + 1);

                movementTicketUrl = ClientUrl.GenerateMovementTicketUrl(state.Token.PortalAccountId, movementTicketUrl);

                Log.InfoFormat("Determined movement key url to be {0}", movementTicketUrl);
            }
            
            return result;
        }

        public static ImmediateJobExecutionResult ValidateMovementTicket(State state, MovementTicket ticket)
        {
            int paid = state.Token.PortalAccountId;

            StartCall(state, "ValidateMovementTicket", "paid = " + paid);

            // Runs the ValidateMovementTicket2 job with the ticket text taken from the
            // MovementTicket object.
            return ProcessResult("ValidateMovementTicket", ImmediateJobs.ValidateMovementTicket2.Run(null, paid, ticket.Ticket));
        }

        public static ImmediateJobExecutionResult ValidateMovementTicket2(State state, String ticket)
        {
            int paid = state.Token.PortalAccountId;

            StartCall(state, "ValidateMovementTicket2", "paid = " + paid + " ticket = " + ticket);

            return ProcessResult("ValidateMovementTicket2", ImmediateJobs.ValidateMovementTicket2.Run(state.ApiParameterString, paid, ticket));
        }

        #endregion API

        #region Process

        /// <summary>
        /// Success, Info and Warning are logged as finished. Any other result is logged as an
        /// error: with the exception when ExceptionThrown is set, and with the Error text
        /// otherwise. The run object is returned unchanged, so callers can still tell Success apart
        /// from Info or Warning.
        /// </summary>
        private static ImmediateJobExecutionResult ProcessResult(string routine, ImmediateJobExecutionResult run)
        {
            if ((run.Result == ImmediateJobExecutionResult.ExecutionResult.Success) ||
                (run.Result == ImmediateJobExecutionResult.ExecutionResult.Info) ||
                ( run.Result == ImmediateJobExecutionResult.ExecutionResult.Warning))
            {
                Log.Info("Immediate Call Finished Successfully : " + routine);
            }
            else

            if (run.ExceptionThrown != null)
            {
                Log.Error("Immediate Call Exception : " + routine, run.ExceptionThrown);
            }
            else

            {
                Log.Error("Immediate Call Failure : " + routine + " : " + run.Error);
            }

            return run;
        }

        /// <summary>
        /// Wraps the State in a new SubState, so both overloads share one implementation.
        /// </summary>
        private static void StartCall(State state, string routine, string logString)
        {
            StartCall(new SubState(state), routine, logString);
        }

        private static void StartCall(SubState state, String routine, String logString)
        {
            // Session is initialized only while Session.PortalUrl is null or empty, so the first
            // call sets the portal URL and timeout and later calls skip this step once the URL is
            // set.
            if (String.IsNullOrEmpty(Session.PortalUrl))
            {
                Session.Initialize(state.PortalUrl, state.NorvedexPortalTimeout);
            }

            Log.Info("Immediate Call Starting : " + routine + " : " + logString);
        }

        /// <summary>
        /// Shows at most the last four characters after ****, so 1234567890 becomes ****7890. Null,
        /// empty, or input of four or fewer characters gives **** alone, so a short value is never
        /// shown whole.
        /// </summary>
        private static String MaskNumber(String number)
        {
            if (String.IsNullOrEmpty(number) || number.Length <= 4)
            {
                return "****";
            }

            return "****" + number.Substring(number.Length - 4);
        }

        #endregion Process
    }
}
