namespace Norvedex.Pms.Jobs.NorvedexPortalApi {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="PmsApiSoap", Namespace="https://secure.portal.example/Api")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BaseReflectedInfo))]
    public class PmsApi : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback TestConnectivityOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLatestJobFilesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetJobFileDownloadUrlOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetJobDownloadCompleteOperationCompleted;
        
        private System.Threading.SendOrPostCallback RemoveComputersForPaidOperationCompleted;
        
        private System.Threading.SendOrPostCallback HowManyComputersForPaidOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetComputerStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetComputerStatus2OperationCompleted;
        
        private System.Threading.SendOrPostCallback ActivateComputerOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeactivateComputerOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeactivateAllComputersForPaidOperationCompleted;
        
        private System.Threading.SendOrPostCallback ValidateMovementTicketOperationCompleted;
        
        private System.Threading.SendOrPostCallback ValidateMovementTicket2OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetValidMovementTicketOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetComputerMovingOperationCompleted;
        
        private System.Threading.SendOrPostCallback MoveComputerOperationCompleted;
        
        private System.Threading.SendOrPostCallback RequestComputerActivityOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetRestoreInformationDiagnostic2OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetRestoreInformationDiagnosticOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetRestoreInformation2OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetRestoreInformationOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetPortalTimeOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateReviewReminderEmailJobOperationCompleted;
        
        private System.Threading.SendOrPostCallback RescheduleReviewReminderEmailJobOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteReviewReminderEmailJobOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetRestoreChunkOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetRestoreDictionariesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetRestoreChunk2OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLastUpdateIDImportedByPortalOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUpdatesFromPortalOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUpdatesFromPortal2OperationCompleted;
        
        private System.Threading.SendOrPostCallback SendUpdatesToPortalOperationCompleted;
        
        private System.Threading.SendOrPostCallback SendUpdatesToPortal2OperationCompleted;
        
        private System.Threading.SendOrPostCallback ReplicateGuestRecordOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateReservationOperationCompleted;
        
        private System.Threading.SendOrPostCallback RequestAuthorizationOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLatestVersionFromPortalOperationCompleted;
        
        private System.Threading.SendOrPostCallback CheckForNewClientVersionOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetClientDownloadCompleteOperationCompleted;
        
        private System.Threading.SendOrPostCallback ResynchEntireClientOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public PmsApi() {
            this.Url = global::Norvedex.Pms.Jobs.Properties.Settings.Default.Norvedex_Pms_Jobs_NorvedexPortalApi_PmsApi;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public event TestConnectivityCompletedEventHandler TestConnectivityCompleted;
        
        public event GetLatestJobFilesCompletedEventHandler GetLatestJobFilesCompleted;
        
        public event GetJobFileDownloadUrlCompletedEventHandler GetJobFileDownloadUrlCompleted;
        
        public event SetJobDownloadCompleteCompletedEventHandler SetJobDownloadCompleteCompleted;
        
        public event RemoveComputersForPaidCompletedEventHandler RemoveComputersForPaidCompleted;
        
        public event HowManyComputersForPaidCompletedEventHandler HowManyComputersForPaidCompleted;
        
        public event GetComputerStatusCompletedEventHandler GetComputerStatusCompleted;
        
        public event GetComputerStatus2CompletedEventHandler GetComputerStatus2Completed;
        
        public event ActivateComputerCompletedEventHandler ActivateComputerCompleted;
        
        public event DeactivateComputerCompletedEventHandler DeactivateComputerCompleted;
        
        public event DeactivateAllComputersForPaidCompletedEventHandler DeactivateAllComputersForPaidCompleted;
        
        public event ValidateMovementTicketCompletedEventHandler ValidateMovementTicketCompleted;
        
        public event ValidateMovementTicket2CompletedEventHandler ValidateMovementTicket2Completed;
        
        public event GetValidMovementTicketCompletedEventHandler GetValidMovementTicketCompleted;
        
        public event SetComputerMovingCompletedEventHandler SetComputerMovingCompleted;
        
        public event MoveComputerCompletedEventHandler MoveComputerCompleted;
        
        public event RequestComputerActivityCompletedEventHandler RequestComputerActivityCompleted;
        
        public event GetRestoreInformationDiagnostic2CompletedEventHandler GetRestoreInformationDiagnostic2Completed;
        
        public event GetRestoreInformationDiagnosticCompletedEventHandler GetRestoreInformationDiagnosticCompleted;
        
        public event GetRestoreInformation2CompletedEventHandler GetRestoreInformation2Completed;
        
        public event GetRestoreInformationCompletedEventHandler GetRestoreInformationCompleted;
        
        public event GetPortalTimeCompletedEventHandler GetPortalTimeCompleted;
        
        public event CreateReviewReminderEmailJobCompletedEventHandler CreateReviewReminderEmailJobCompleted;
        
        public event RescheduleReviewReminderEmailJobCompletedEventHandler RescheduleReviewReminderEmailJobCompleted;
        
        public event DeleteReviewReminderEmailJobCompletedEventHandler DeleteReviewReminderEmailJobCompleted;
        
        public event GetRestoreChunkCompletedEventHandler GetRestoreChunkCompleted;
        
        public event GetRestoreDictionariesCompletedEventHandler GetRestoreDictionariesCompleted;
        
        public event GetRestoreChunk2CompletedEventHandler GetRestoreChunk2Completed;
        
        public event GetLastUpdateIDImportedByPortalCompletedEventHandler GetLastUpdateIDImportedByPortalCompleted;
        
        public event GetUpdatesFromPortalCompletedEventHandler GetUpdatesFromPortalCompleted;
        
        public event GetUpdatesFromPortal2CompletedEventHandler GetUpdatesFromPortal2Completed;
        
        public event SendUpdatesToPortalCompletedEventHandler SendUpdatesToPortalCompleted;
        
        public event SendUpdatesToPortal2CompletedEventHandler SendUpdatesToPortal2Completed;
        
        public event ReplicateGuestRecordCompletedEventHandler ReplicateGuestRecordCompleted;
        
        public event UpdateReservationCompletedEventHandler UpdateReservationCompleted;
        
        public event RequestAuthorizationCompletedEventHandler RequestAuthorizationCompleted;
        
        public event GetLatestVersionFromPortalCompletedEventHandler GetLatestVersionFromPortalCompleted;
        
        public event CheckForNewClientVersionCompletedEventHandler CheckForNewClientVersionCompleted;
        
        public event SetClientDownloadCompleteCompletedEventHandler SetClientDownloadCompleteCompleted;
        
        public event ResynchEntireClientCompletedEventHandler ResynchEntireClientCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/TestConnectivity", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string TestConnectivity() {
            object[] results = this.Invoke("TestConnectivity", new object[0]);
            return ((string)(results[0]));
        }
        
        public void TestConnectivityAsync() {
            this.TestConnectivityAsync(null);
        }
        
        public void TestConnectivityAsync(object userState) {
            if ((this.TestConnectivityOperationCompleted == null)) {
                this.TestConnectivityOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTestConnectivityOperationCompleted);
            }
            this.InvokeAsync("TestConnectivity", new object[0], this.TestConnectivityOperationCompleted, userState);
        }
        
        private void OnTestConnectivityOperationCompleted(object arg) {
            if ((this.TestConnectivityCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.TestConnectivityCompleted(this, new TestConnectivityCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/GetLatestJobFiles", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FileDescriptor[] GetLatestJobFiles() {
            object[] results = this.Invoke("GetLatestJobFiles", new object[0]);
            return ((FileDescriptor[])(results[0]));
        }
        
        public void GetLatestJobFilesAsync() {
            this.GetLatestJobFilesAsync(null);
        }
        
        public void GetLatestJobFilesAsync(object userState) {
            if ((this.GetLatestJobFilesOperationCompleted == null)) {
                this.GetLatestJobFilesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLatestJobFilesOperationCompleted);
            }
            this.InvokeAsync("GetLatestJobFiles", new object[0], this.GetLatestJobFilesOperationCompleted, userState);
        }
        
        private void OnGetLatestJobFilesOperationCompleted(object arg) {
            if ((this.GetLatestJobFilesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetLatestJobFilesCompleted(this, new GetLatestJobFilesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/GetJobFileDownloadUrl", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetJobFileDownloadUrl(int accountId) {
            object[] results = this.Invoke("GetJobFileDownloadUrl", new object[] {
                        accountId});
            return ((string)(results[0]));
        }
        
        public void GetJobFileDownloadUrlAsync(int accountId) {
            this.GetJobFileDownloadUrlAsync(accountId, null);
        }
        
        public void GetJobFileDownloadUrlAsync(int accountId, object userState) {
            if ((this.GetJobFileDownloadUrlOperationCompleted == null)) {
                this.GetJobFileDownloadUrlOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetJobFileDownloadUrlOperationCompleted);
            }
            this.InvokeAsync("GetJobFileDownloadUrl", new object[] {
                        accountId}, this.GetJobFileDownloadUrlOperationCompleted, userState);
        }
        
        private void OnGetJobFileDownloadUrlOperationCompleted(object arg) {
            if ((this.GetJobFileDownloadUrlCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetJobFileDownloadUrlCompleted(this, new GetJobFileDownloadUrlCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/SetJobDownloadComplete", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes SetJobDownloadComplete(int accountId) {
            object[] results = this.Invoke("SetJobDownloadComplete", new object[] {
                        accountId});
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        public void SetJobDownloadCompleteAsync(int accountId) {
            this.SetJobDownloadCompleteAsync(accountId, null);
        }
        
        public void SetJobDownloadCompleteAsync(int accountId, object userState) {
            if ((this.SetJobDownloadCompleteOperationCompleted == null)) {
                this.SetJobDownloadCompleteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetJobDownloadCompleteOperationCompleted);
            }
            this.InvokeAsync("SetJobDownloadComplete", new object[] {
                        accountId}, this.SetJobDownloadCompleteOperationCompleted, userState);
        }
        
        private void OnSetJobDownloadCompleteOperationCompleted(object arg) {
            if ((this.SetJobDownloadCompleteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetJobDownloadCompleteCompleted(this, new SetJobDownloadCompleteCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/RemoveComputersForPaid", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes RemoveComputersForPaid(int accountId) {
            object[] results = this.Invoke("RemoveComputersForPaid", new object[] {
                        accountId});
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        public void RemoveComputersForPaidAsync(int accountId) {
            this.RemoveComputersForPaidAsync(accountId, null);
        }
        
        public void RemoveComputersForPaidAsync(int accountId, object userState) {
            if ((this.RemoveComputersForPaidOperationCompleted == null)) {
                this.RemoveComputersForPaidOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRemoveComputersForPaidOperationCompleted);
            }
            this.InvokeAsync("RemoveComputersForPaid", new object[] {
                        accountId}, this.RemoveComputersForPaidOperationCompleted, userState);
        }
        
        private void OnRemoveComputersForPaidOperationCompleted(object arg) {
            if ((this.RemoveComputersForPaidCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RemoveComputersForPaidCompleted(this, new RemoveComputersForPaidCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/HowManyComputersForPaid", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes HowManyComputersForPaid(int accountId, out int count) {
            object[] results = this.Invoke("HowManyComputersForPaid", new object[] {
                        accountId});
            count = ((int)(results[1]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        public void HowManyComputersForPaidAsync(int accountId) {
            this.HowManyComputersForPaidAsync(accountId, null);
        }
        
        public void HowManyComputersForPaidAsync(int accountId, object userState) {
            if ((this.HowManyComputersForPaidOperationCompleted == null)) {
                this.HowManyComputersForPaidOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHowManyComputersForPaidOperationCompleted);
            }
            this.InvokeAsync("HowManyComputersForPaid", new object[] {
                        accountId}, this.HowManyComputersForPaidOperationCompleted, userState);
        }
        
        private void OnHowManyComputersForPaidOperationCompleted(object arg) {
            if ((this.HowManyComputersForPaidCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HowManyComputersForPaidCompleted(this, new HowManyComputersForPaidCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/GetComputerStatus", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes GetComputerStatus(string machineIdentification, int accountId, out string status) {
            object[] results = this.Invoke("GetComputerStatus", new object[] {
                        machineIdentification,
                        accountId});
            status = ((string)(results[1]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        public void GetComputerStatusAsync(string machineIdentification, int accountId) {
            this.GetComputerStatusAsync(machineIdentification, accountId, null);
        }
        
        public void GetComputerStatusAsync(string machineIdentification, int accountId, object userState) {
            if ((this.GetComputerStatusOperationCompleted == null)) {
                this.GetComputerStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetComputerStatusOperationCompleted);
            }
            this.InvokeAsync("GetComputerStatus", new object[] {
                        machineIdentification,
                        accountId}, this.GetComputerStatusOperationCompleted, userState);
        }
        
        private void OnGetComputerStatusOperationCompleted(object arg) {
            if ((this.GetComputerStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetComputerStatusCompleted(this, new GetComputerStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/GetComputerStatus2", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes GetComputerStatus2(string machineIdentification, int accountId, bool checkCheckForPaid, out string status) {
            object[] results = this.Invoke("GetComputerStatus2", new object[] {
                        machineIdentification,
                        accountId,
                        checkCheckForPaid});
            status = ((string)(results[1]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        public void GetComputerStatus2Async(string machineIdentification, int accountId, bool checkCheckForPaid) {
            this.GetComputerStatus2Async(machineIdentification, accountId, checkCheckForPaid, null);
        }
        
        public void GetComputerStatus2Async(string machineIdentification, int accountId, bool checkCheckForPaid, object userState) {
            if ((this.GetComputerStatus2OperationCompleted == null)) {
                this.GetComputerStatus2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetComputerStatus2OperationCompleted);
            }
            this.InvokeAsync("GetComputerStatus2", new object[] {
                        machineIdentification,
                        accountId,
                        checkCheckForPaid}, this.GetComputerStatus2OperationCompleted, userState);
        }
        
        private void OnGetComputerStatus2OperationCompleted(object arg) {
            if ((this.GetComputerStatus2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetComputerStatus2Completed(this, new GetComputerStatus2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/ActivateComputer", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes ActivateComputer(string machineIdentification, int accountId) {
            object[] results = this.Invoke("ActivateComputer", new object[] {
                        machineIdentification,
                        accountId});
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        public void ActivateComputerAsync(string machineIdentification, int accountId) {
            this.ActivateComputerAsync(machineIdentification, accountId, null);
        }
        
        public void ActivateComputerAsync(string machineIdentification, int accountId, object userState) {
            if ((this.ActivateComputerOperationCompleted == null)) {
                this.ActivateComputerOperationCompleted = new System.Threading.SendOrPostCallback(this.OnActivateComputerOperationCompleted);
            }
            this.InvokeAsync("ActivateComputer", new object[] {
                        machineIdentification,
                        accountId}, this.ActivateComputerOperationCompleted, userState);
        }
        
        private void OnActivateComputerOperationCompleted(object arg) {
            if ((this.ActivateComputerCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ActivateComputerCompleted(this, new ActivateComputerCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/DeactivateComputer", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes DeactivateComputer(string machineIdentification, int accountId) {
            object[] results = this.Invoke("DeactivateComputer", new object[] {
                        machineIdentification,
                        accountId});
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        public void DeactivateComputerAsync(string machineIdentification, int accountId) {
            this.DeactivateComputerAsync(machineIdentification, accountId, null);
        }
        
        public void DeactivateComputerAsync(string machineIdentification, int accountId, object userState) {
            if ((this.DeactivateComputerOperationCompleted == null)) {
                this.DeactivateComputerOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeactivateComputerOperationCompleted);
            }
            this.InvokeAsync("DeactivateComputer", new object[] {
                        machineIdentification,
                        accountId}, this.DeactivateComputerOperationCompleted, userState);
        }
        
        private void OnDeactivateComputerOperationCompleted(object arg) {
            if ((this.DeactivateComputerCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeactivateComputerCompleted(this, new DeactivateComputerCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/DeactivateAllComputersForPaid", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes DeactivateAllComputersForPaid(int accountId) {
            object[] results = this.Invoke("DeactivateAllComputersForPaid", new object[] {
                        accountId});
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        public void DeactivateAllComputersForPaidAsync(int accountId) {
            this.DeactivateAllComputersForPaidAsync(accountId, null);
        }
        
        public void DeactivateAllComputersForPaidAsync(int accountId, object userState) {
            if ((this.DeactivateAllComputersForPaidOperationCompleted == null)) {
                this.DeactivateAllComputersForPaidOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeactivateAllComputersForPaidOperationCompleted);
            }
            this.InvokeAsync("DeactivateAllComputersForPaid", new object[] {
                        accountId}, this.DeactivateAllComputersForPaidOperationCompleted, userState);
        }
        
        private void OnDeactivateAllComputersForPaidOperationCompleted(object arg) {
            if ((this.DeactivateAllComputersForPaidCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeactivateAllComputersForPaidCompleted(this, new DeactivateAllComputersForPaidCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/ValidateMovementTicket", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes ValidateMovementTicket(int accountId, string ticket) {
            object[] results = this.Invoke("ValidateMovementTicket", new object[] {
                        accountId,
                        ticket});
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        public void ValidateMovementTicketAsync(int accountId, string ticket) {
            this.ValidateMovementTicketAsync(accountId, ticket, null);
        }
        
        public void ValidateMovementTicketAsync(int accountId, string ticket, object userState) {
            if ((this.ValidateMovementTicketOperationCompleted == null)) {
                this.ValidateMovementTicketOperationCompleted = new System.Threading.SendOrPostCallback(this.OnValidateMovementTicketOperationCompleted);
            }
            this.InvokeAsync("ValidateMovementTicket", new object[] {
                        accountId,
                        ticket}, this.ValidateMovementTicketOperationCompleted, userState);
        }
        
        private void OnValidateMovementTicketOperationCompleted(object arg) {
            if ((this.ValidateMovementTicketCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ValidateMovementTicketCompleted(this, new ValidateMovementTicketCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/ValidateMovementTicket2", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes ValidateMovementTicket2(string clientInfo, int accountId, string ticket) {
            object[] results = this.Invoke("ValidateMovementTicket2", new object[] {
                        clientInfo,
                        accountId,
                        ticket});
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        public void ValidateMovementTicket2Async(string clientInfo, int accountId, string ticket) {
            this.ValidateMovementTicket2Async(clientInfo, accountId, ticket, null);
        }
        
        public void ValidateMovementTicket2Async(string clientInfo, int accountId, string ticket, object userState) {
            if ((this.ValidateMovementTicket2OperationCompleted == null)) {
                this.ValidateMovementTicket2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnValidateMovementTicket2OperationCompleted);
            }
            this.InvokeAsync("ValidateMovementTicket2", new object[] {
                        clientInfo,
                        accountId,
                        ticket}, this.ValidateMovementTicket2OperationCompleted, userState);
        }
        
        private void OnValidateMovementTicket2OperationCompleted(object arg) {
            if ((this.ValidateMovementTicket2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ValidateMovementTicket2Completed(this, new ValidateMovementTicket2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/GetValidMovementTicket", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes GetValidMovementTicket(int accountId, out string ticket) {
            object[] results = this.Invoke("GetValidMovementTicket", new object[] {
                        accountId});
            ticket = ((string)(results[1]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        public void GetValidMovementTicketAsync(int accountId) {
            this.GetValidMovementTicketAsync(accountId, null);
        }
        
        public void GetValidMovementTicketAsync(int accountId, object userState) {
            if ((this.GetValidMovementTicketOperationCompleted == null)) {
                this.GetValidMovementTicketOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetValidMovementTicketOperationCompleted);
            }
            this.InvokeAsync("GetValidMovementTicket", new object[] {
                        accountId}, this.GetValidMovementTicketOperationCompleted, userState);
        }
        
        private void OnGetValidMovementTicketOperationCompleted(object arg) {
            if ((this.GetValidMovementTicketCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetValidMovementTicketCompleted(this, new GetValidMovementTicketCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/SetComputerMoving", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes SetComputerMoving(int accountId, string ticket) {
            object[] results = this.Invoke("SetComputerMoving", new object[] {
                        accountId,
                        ticket});
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        public void SetComputerMovingAsync(int accountId, string ticket) {
            this.SetComputerMovingAsync(accountId, ticket, null);
        }
        
        public void SetComputerMovingAsync(int accountId, string ticket, object userState) {
            if ((this.SetComputerMovingOperationCompleted == null)) {
                this.SetComputerMovingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetComputerMovingOperationCompleted);
            }
            this.InvokeAsync("SetComputerMoving", new object[] {
                        accountId,
                        ticket}, this.SetComputerMovingOperationCompleted, userState);
        }
        
        private void OnSetComputerMovingOperationCompleted(object arg) {
            if ((this.SetComputerMovingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetComputerMovingCompleted(this, new SetComputerMovingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/MoveComputer", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes MoveComputer(string machineIdentification, int accountId, string ticket) {
            object[] results = this.Invoke("MoveComputer", new object[] {
                        machineIdentification,
                        accountId,
                        ticket});
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        public void MoveComputerAsync(string machineIdentification, int accountId, string ticket) {
            this.MoveComputerAsync(machineIdentification, accountId, ticket, null);
        }
        
        public void MoveComputerAsync(string machineIdentification, int accountId, string ticket, object userState) {
            if ((this.MoveComputerOperationCompleted == null)) {
                this.MoveComputerOperationCompleted = new System.Threading.SendOrPostCallback(this.OnMoveComputerOperationCompleted);
            }
            this.InvokeAsync("MoveComputer", new object[] {
                        machineIdentification,
                        accountId,
                        ticket}, this.MoveComputerOperationCompleted, userState);
        }
        
        private void OnMoveComputerOperationCompleted(object arg) {
            if ((this.MoveComputerCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.MoveComputerCompleted(this, new MoveComputerCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/RequestComputerActivity", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes RequestComputerActivity(string machineId, int accountId, out string computerStatus) {
            object[] results = this.Invoke("RequestComputerActivity", new object[] {
                        machineId,
                        accountId});
            computerStatus = ((string)(results[1]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        public void RequestComputerActivityAsync(string machineId, int accountId) {
            this.RequestComputerActivityAsync(machineId, accountId, null);
        }
        
        public void RequestComputerActivityAsync(string machineId, int accountId, object userState) {
            if ((this.RequestComputerActivityOperationCompleted == null)) {
                this.RequestComputerActivityOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestComputerActivityOperationCompleted);
            }
            this.InvokeAsync("RequestComputerActivity", new object[] {
                        machineId,
                        accountId}, this.RequestComputerActivityOperationCompleted, userState);
        }
        
        private void OnRequestComputerActivityOperationCompleted(object arg) {
            if ((this.RequestComputerActivityCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RequestComputerActivityCompleted(this, new RequestComputerActivityCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/GetRestoreInformationDiagnostic2", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes GetRestoreInformationDiagnostic2(string clientInfo, int accountId, out int minSerialNumber, out int maxSerialNumber, out int numberOfEntities, out string currentPortalTime, out string instanceId) {
            object[] results = this.Invoke("GetRestoreInformationDiagnostic2", new object[] {
                        clientInfo,
                        accountId});
            minSerialNumber = ((int)(results[1]));
            maxSerialNumber = ((int)(results[2]));
            numberOfEntities = ((int)(results[3]));
            currentPortalTime = ((string)(results[4]));
            instanceId = ((string)(results[5]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        public void GetRestoreInformationDiagnostic2Async(string clientInfo, int accountId) {
            this.GetRestoreInformationDiagnostic2Async(clientInfo, accountId, null);
        }
        
        public void GetRestoreInformationDiagnostic2Async(string clientInfo, int accountId, object userState) {
            if ((this.GetRestoreInformationDiagnostic2OperationCompleted == null)) {
                this.GetRestoreInformationDiagnostic2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetRestoreInformationDiagnostic2OperationCompleted);
            }
            this.InvokeAsync("GetRestoreInformationDiagnostic2", new object[] {
                        clientInfo,
                        accountId}, this.GetRestoreInformationDiagnostic2OperationCompleted, userState);
        }
        
        private void OnGetRestoreInformationDiagnostic2OperationCompleted(object arg) {
            if ((this.GetRestoreInformationDiagnostic2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetRestoreInformationDiagnostic2Completed(this, new GetRestoreInformationDiagnostic2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/GetRestoreInformationDiagnostic", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes GetRestoreInformationDiagnostic(string clientInfo, int accountId, out int minSerialNumber, out int maxSerialNumber, out int numberOfEntities, out System.DateTime currentPortalTime, out string instanceId) {
            object[] results = this.Invoke("GetRestoreInformationDiagnostic", new object[] {
                        clientInfo,
                        accountId});
            minSerialNumber = ((int)(results[1]));
            maxSerialNumber = ((int)(results[2]));
            numberOfEntities = ((int)(results[3]));
            currentPortalTime = ((System.DateTime)(results[4]));
            instanceId = ((string)(results[5]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        public void GetRestoreInformationDiagnosticAsync(string clientInfo, int accountId) {
            this.GetRestoreInformationDiagnosticAsync(clientInfo, accountId, null);
        }
        
        public void GetRestoreInformationDiagnosticAsync(string clientInfo, int accountId, object userState) {
            if ((this.GetRestoreInformationDiagnosticOperationCompleted == null)) {
                this.GetRestoreInformationDiagnosticOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetRestoreInformationDiagnosticOperationCompleted);
            }
            this.InvokeAsync("GetRestoreInformationDiagnostic", new object[] {
                        clientInfo,
                        accountId}, this.GetRestoreInformationDiagnosticOperationCompleted, userState);
        }
        
        private void OnGetRestoreInformationDiagnosticOperationCompleted(object arg) {
            if ((this.GetRestoreInformationDiagnosticCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetRestoreInformationDiagnosticCompleted(this, new GetRestoreInformationDiagnosticCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/GetRestoreInformation2", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes GetRestoreInformation2(string clientInfo, int accountId, out int minSerialNumber, out int maxSerialNumber, out int numberOfEntities, out string currentPortalTime) {
            object[] results = this.Invoke("GetRestoreInformation2", new object[] {
                        clientInfo,
                        accountId});
            minSerialNumber = ((int)(results[1]));
            maxSerialNumber = ((int)(results[2]));
            numberOfEntities = ((int)(results[3]));
            currentPortalTime = ((string)(results[4]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        public void GetRestoreInformation2Async(string clientInfo, int accountId) {
            this.GetRestoreInformation2Async(clientInfo, accountId, null);
        }
        
        public void GetRestoreInformation2Async(string clientInfo, int accountId, object userState) {
            if ((this.GetRestoreInformation2OperationCompleted == null)) {
                this.GetRestoreInformation2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetRestoreInformation2OperationCompleted);
            }
            this.InvokeAsync("GetRestoreInformation2", new object[] {
                        clientInfo,
                        accountId}, this.GetRestoreInformation2OperationCompleted, userState);
        }
        
        private void OnGetRestoreInformation2OperationCompleted(object arg) {
            if ((this.GetRestoreInformation2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetRestoreInformation2Completed(this, new GetRestoreInformation2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/GetRestoreInformation", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes GetRestoreInformation(string clientInfo, int accountId, out int minSerialNumber, out int maxSerialNumber, out int numberOfEntities, out System.DateTime currentPortalTime) {
            object[] results = this.Invoke("GetRestoreInformation", new object[] {
                        clientInfo,
                        accountId});
            minSerialNumber = ((int)(results[1]));
            maxSerialNumber = ((int)(results[2]));
            numberOfEntities = ((int)(results[3]));
            currentPortalTime = ((System.DateTime)(results[4]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        public void GetRestoreInformationAsync(string clientInfo, int accountId) {
            this.GetRestoreInformationAsync(clientInfo, accountId, null);
        }
        
        public void GetRestoreInformationAsync(string clientInfo, int accountId, object userState) {
            if ((this.GetRestoreInformationOperationCompleted == null)) {
                this.GetRestoreInformationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetRestoreInformationOperationCompleted);
            }
            this.InvokeAsync("GetRestoreInformation", new object[] {
                        clientInfo,
                        accountId}, this.GetRestoreInformationOperationCompleted, userState);
        }
        
        private void OnGetRestoreInformationOperationCompleted(object arg) {
            if ((this.GetRestoreInformationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetRestoreInformationCompleted(this, new GetRestoreInformationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/GetPortalTime", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes GetPortalTime(int accountId, out System.DateTime currentPortalTime) {
            object[] results = this.Invoke("GetPortalTime", new object[] {
                        accountId});
            currentPortalTime = ((System.DateTime)(results[1]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        public void GetPortalTimeAsync(int accountId) {
            this.GetPortalTimeAsync(accountId, null);
        }
        
        public void GetPortalTimeAsync(int accountId, object userState) {
            if ((this.GetPortalTimeOperationCompleted == null)) {
                this.GetPortalTimeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetPortalTimeOperationCompleted);
            }
            this.InvokeAsync("GetPortalTime", new object[] {
                        accountId}, this.GetPortalTimeOperationCompleted, userState);
        }
        
        private void OnGetPortalTimeOperationCompleted(object arg) {
            if ((this.GetPortalTimeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetPortalTimeCompleted(this, new GetPortalTimeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/CreateReviewReminderEmailJob", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes CreateReviewReminderEmailJob(System.DateTime CheckOutDate, string sendTo, string firstName, string lastName, string propertyName, string norvedexID, int evdariaID, int alririxPaid, out double jobId) {
            object[] results = this.Invoke("CreateReviewReminderEmailJob", new object[] {
                        CheckOutDate,
                        sendTo,
                        firstName,
                        lastName,
                        propertyName,
                        norvedexID,
                        evdariaID,
                        alririxPaid});
            jobId = ((double)(results[1]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        public void CreateReviewReminderEmailJobAsync(System.DateTime CheckOutDate, string sendTo, string firstName, string lastName, string propertyName, string norvedexID, int evdariaID, int alririxPaid) {
            this.CreateReviewReminderEmailJobAsync(CheckOutDate, sendTo, firstName, lastName, propertyName, norvedexID, evdariaID, alririxPaid, null);
        }
        
        public void CreateReviewReminderEmailJobAsync(System.DateTime CheckOutDate, string sendTo, string firstName, string lastName, string propertyName, string norvedexID, int evdariaID, int alririxPaid, object userState) {
            if ((this.CreateReviewReminderEmailJobOperationCompleted == null)) {
                this.CreateReviewReminderEmailJobOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateReviewReminderEmailJobOperationCompleted);
            }
            this.InvokeAsync("CreateReviewReminderEmailJob", new object[] {
                        CheckOutDate,
                        sendTo,
                        firstName,
                        lastName,
                        propertyName,
                        norvedexID,
                        evdariaID,
                        alririxPaid}, this.CreateReviewReminderEmailJobOperationCompleted, userState);
        }
        
        private void OnCreateReviewReminderEmailJobOperationCompleted(object arg) {
            if ((this.CreateReviewReminderEmailJobCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateReviewReminderEmailJobCompleted(this, new CreateReviewReminderEmailJobCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/RescheduleReviewReminderEmailJob", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes RescheduleReviewReminderEmailJob(double jobId, System.DateTime newExecutionDate) {
            object[] results = this.Invoke("RescheduleReviewReminderEmailJob", new object[] {
                        jobId,
                        newExecutionDate});
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        public void RescheduleReviewReminderEmailJobAsync(double jobId, System.DateTime newExecutionDate) {
            this.RescheduleReviewReminderEmailJobAsync(jobId, newExecutionDate, null);
        }
        
        public void RescheduleReviewReminderEmailJobAsync(double jobId, System.DateTime newExecutionDate, object userState) {
            if ((this.RescheduleReviewReminderEmailJobOperationCompleted == null)) {
                this.RescheduleReviewReminderEmailJobOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRescheduleReviewReminderEmailJobOperationCompleted);
            }
            this.InvokeAsync("RescheduleReviewReminderEmailJob", new object[] {
                        jobId,
                        newExecutionDate}, this.RescheduleReviewReminderEmailJobOperationCompleted, userState);
        }
        
        private void OnRescheduleReviewReminderEmailJobOperationCompleted(object arg) {
            if ((this.RescheduleReviewReminderEmailJobCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RescheduleReviewReminderEmailJobCompleted(this, new RescheduleReviewReminderEmailJobCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/DeleteReviewReminderEmailJob", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes DeleteReviewReminderEmailJob(double jobId, System.DateTime newExecutionDate) {
            object[] results = this.Invoke("DeleteReviewReminderEmailJob", new object[] {
                        jobId,
                        newExecutionDate});
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        public void DeleteReviewReminderEmailJobAsync(double jobId, System.DateTime newExecutionDate) {
            this.DeleteReviewReminderEmailJobAsync(jobId, newExecutionDate, null);
        }
        
        public void DeleteReviewReminderEmailJobAsync(double jobId, System.DateTime newExecutionDate, object userState) {
            if ((this.DeleteReviewReminderEmailJobOperationCompleted == null)) {
                this.DeleteReviewReminderEmailJobOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteReviewReminderEmailJobOperationCompleted);
            }
            this.InvokeAsync("DeleteReviewReminderEmailJob", new object[] {
                        jobId,
                        newExecutionDate}, this.DeleteReviewReminderEmailJobOperationCompleted, userState);
        }
        
        private void OnDeleteReviewReminderEmailJobOperationCompleted(object arg) {
            if ((this.DeleteReviewReminderEmailJobCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteReviewReminderEmailJobCompleted(this, new DeleteReviewReminderEmailJobCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/GetRestoreChunk", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes GetRestoreChunk(string clientInfo, int accountId, int lastReceivedSerialNumber, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] out byte[] entityHistoryCollection, out int numberOfEntities, out int lastSerialInChunk) {
            object[] results = this.Invoke("GetRestoreChunk", new object[] {
                        clientInfo,
                        accountId,
                        lastReceivedSerialNumber});
            entityHistoryCollection = ((byte[])(results[1]));
            numberOfEntities = ((int)(results[2]));
            lastSerialInChunk = ((int)(results[3]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        public void GetRestoreChunkAsync(string clientInfo, int accountId, int lastReceivedSerialNumber) {
            this.GetRestoreChunkAsync(clientInfo, accountId, lastReceivedSerialNumber, null);
        }
        
        public void GetRestoreChunkAsync(string clientInfo, int accountId, int lastReceivedSerialNumber, object userState) {
            if ((this.GetRestoreChunkOperationCompleted == null)) {
                this.GetRestoreChunkOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetRestoreChunkOperationCompleted);
            }
            this.InvokeAsync("GetRestoreChunk", new object[] {
                        clientInfo,
                        accountId,
                        lastReceivedSerialNumber}, this.GetRestoreChunkOperationCompleted, userState);
        }
        
        private void OnGetRestoreChunkOperationCompleted(object arg) {
            if ((this.GetRestoreChunkCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetRestoreChunkCompleted(this, new GetRestoreChunkCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/GetRestoreDictionaries", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes GetRestoreDictionaries(string clientInfo, int accountId, int minSerialNumber, int maxSerialNumber, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] out byte[] binarySerialNumbers) {
            object[] results = this.Invoke("GetRestoreDictionaries", new object[] {
                        clientInfo,
                        accountId,
                        minSerialNumber,
                        maxSerialNumber});
            binarySerialNumbers = ((byte[])(results[1]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        public void GetRestoreDictionariesAsync(string clientInfo, int accountId, int minSerialNumber, int maxSerialNumber) {
            this.GetRestoreDictionariesAsync(clientInfo, accountId, minSerialNumber, maxSerialNumber, null);
        }
        
        public void GetRestoreDictionariesAsync(string clientInfo, int accountId, int minSerialNumber, int maxSerialNumber, object userState) {
            if ((this.GetRestoreDictionariesOperationCompleted == null)) {
                this.GetRestoreDictionariesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetRestoreDictionariesOperationCompleted);
            }
            this.InvokeAsync("GetRestoreDictionaries", new object[] {
                        clientInfo,
                        accountId,
                        minSerialNumber,
                        maxSerialNumber}, this.GetRestoreDictionariesOperationCompleted, userState);
        }
        
        private void OnGetRestoreDictionariesOperationCompleted(object arg) {
            if ((this.GetRestoreDictionariesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetRestoreDictionariesCompleted(this, new GetRestoreDictionariesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/GetRestoreChunk2", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes GetRestoreChunk2(string clientInfo, int accountId, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] binarySerialNumbers, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] out byte[] entityHistoryCollection) {
            object[] results = this.Invoke("GetRestoreChunk2", new object[] {
                        clientInfo,
                        accountId,
                        binarySerialNumbers});
            entityHistoryCollection = ((byte[])(results[1]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        public void GetRestoreChunk2Async(string clientInfo, int accountId, byte[] binarySerialNumbers) {
            this.GetRestoreChunk2Async(clientInfo, accountId, binarySerialNumbers, null);
        }
        
        public void GetRestoreChunk2Async(string clientInfo, int accountId, byte[] binarySerialNumbers, object userState) {
            if ((this.GetRestoreChunk2OperationCompleted == null)) {
                this.GetRestoreChunk2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetRestoreChunk2OperationCompleted);
            }
            this.InvokeAsync("GetRestoreChunk2", new object[] {
                        clientInfo,
                        accountId,
                        binarySerialNumbers}, this.GetRestoreChunk2OperationCompleted, userState);
        }
        
        private void OnGetRestoreChunk2OperationCompleted(object arg) {
            if ((this.GetRestoreChunk2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetRestoreChunk2Completed(this, new GetRestoreChunk2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/GetLastUpdateIDImportedByPortal", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes GetLastUpdateIDImportedByPortal(string clientInfo, int accountId, out double lastUpdateIDImportedByPortal) {
            object[] results = this.Invoke("GetLastUpdateIDImportedByPortal", new object[] {
                        clientInfo,
                        accountId});
            lastUpdateIDImportedByPortal = ((double)(results[1]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        public void GetLastUpdateIDImportedByPortalAsync(string clientInfo, int accountId) {
            this.GetLastUpdateIDImportedByPortalAsync(clientInfo, accountId, null);
        }
        
        public void GetLastUpdateIDImportedByPortalAsync(string clientInfo, int accountId, object userState) {
            if ((this.GetLastUpdateIDImportedByPortalOperationCompleted == null)) {
                this.GetLastUpdateIDImportedByPortalOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLastUpdateIDImportedByPortalOperationCompleted);
            }
            this.InvokeAsync("GetLastUpdateIDImportedByPortal", new object[] {
                        clientInfo,
                        accountId}, this.GetLastUpdateIDImportedByPortalOperationCompleted, userState);
        }
        
        private void OnGetLastUpdateIDImportedByPortalOperationCompleted(object arg) {
            if ((this.GetLastUpdateIDImportedByPortalCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetLastUpdateIDImportedByPortalCompleted(this, new GetLastUpdateIDImportedByPortalCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/GetUpdatesFromPortal", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes GetUpdatesFromPortal(string clientInfo, int accountId, double lastUpdateIDImportedByClient, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] out byte[] entityHistoryCollectionFromPortal, out System.DateTime currentPortalTime) {
            object[] results = this.Invoke("GetUpdatesFromPortal", new object[] {
                        clientInfo,
                        accountId,
                        lastUpdateIDImportedByClient});
            entityHistoryCollectionFromPortal = ((byte[])(results[1]));
            currentPortalTime = ((System.DateTime)(results[2]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        public void GetUpdatesFromPortalAsync(string clientInfo, int accountId, double lastUpdateIDImportedByClient) {
            this.GetUpdatesFromPortalAsync(clientInfo, accountId, lastUpdateIDImportedByClient, null);
        }
        
        public void GetUpdatesFromPortalAsync(string clientInfo, int accountId, double lastUpdateIDImportedByClient, object userState) {
            if ((this.GetUpdatesFromPortalOperationCompleted == null)) {
                this.GetUpdatesFromPortalOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUpdatesFromPortalOperationCompleted);
            }
            this.InvokeAsync("GetUpdatesFromPortal", new object[] {
                        clientInfo,
                        accountId,
                        lastUpdateIDImportedByClient}, this.GetUpdatesFromPortalOperationCompleted, userState);
        }
        
        private void OnGetUpdatesFromPortalOperationCompleted(object arg) {
            if ((this.GetUpdatesFromPortalCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUpdatesFromPortalCompleted(this, new GetUpdatesFromPortalCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/GetUpdatesFromPortal2", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes GetUpdatesFromPortal2(string clientInfo, int accountId, double lastUpdateIDImportedByClient, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] out byte[] entityHistoryCollectionFromPortal, out string currentPortalTime) {
            object[] results = this.Invoke("GetUpdatesFromPortal2", new object[] {
                        clientInfo,
                        accountId,
                        lastUpdateIDImportedByClient});
            entityHistoryCollectionFromPortal = ((byte[])(results[1]));
            currentPortalTime = ((string)(results[2]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        public void GetUpdatesFromPortal2Async(string clientInfo, int accountId, double lastUpdateIDImportedByClient) {
            this.GetUpdatesFromPortal2Async(clientInfo, accountId, lastUpdateIDImportedByClient, null);
        }
        
        public void GetUpdatesFromPortal2Async(string clientInfo, int accountId, double lastUpdateIDImportedByClient, object userState) {
            if ((this.GetUpdatesFromPortal2OperationCompleted == null)) {
                this.GetUpdatesFromPortal2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUpdatesFromPortal2OperationCompleted);
            }
            this.InvokeAsync("GetUpdatesFromPortal2", new object[] {
                        clientInfo,
                        accountId,
                        lastUpdateIDImportedByClient}, this.GetUpdatesFromPortal2OperationCompleted, userState);
        }
        
        private void OnGetUpdatesFromPortal2OperationCompleted(object arg) {
            if ((this.GetUpdatesFromPortal2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUpdatesFromPortal2Completed(this, new GetUpdatesFromPortal2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/SendUpdatesToPortal", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes SendUpdatesToPortal(string clientInfo, int accountId, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] entityHistoryCollectionFromClient, out System.DateTime currentPortalTime) {
            object[] results = this.Invoke("SendUpdatesToPortal", new object[] {
                        clientInfo,
                        accountId,
                        entityHistoryCollectionFromClient});
            currentPortalTime = ((System.DateTime)(results[1]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        public void SendUpdatesToPortalAsync(string clientInfo, int accountId, byte[] entityHistoryCollectionFromClient) {
            this.SendUpdatesToPortalAsync(clientInfo, accountId, entityHistoryCollectionFromClient, null);
        }
        
        public void SendUpdatesToPortalAsync(string clientInfo, int accountId, byte[] entityHistoryCollectionFromClient, object userState) {
            if ((this.SendUpdatesToPortalOperationCompleted == null)) {
                this.SendUpdatesToPortalOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSendUpdatesToPortalOperationCompleted);
            }
            this.InvokeAsync("SendUpdatesToPortal", new object[] {
                        clientInfo,
                        accountId,
                        entityHistoryCollectionFromClient}, this.SendUpdatesToPortalOperationCompleted, userState);
        }
        
        private void OnSendUpdatesToPortalOperationCompleted(object arg) {
            if ((this.SendUpdatesToPortalCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SendUpdatesToPortalCompleted(this, new SendUpdatesToPortalCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/SendUpdatesToPortal2", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes SendUpdatesToPortal2(string clientInfo, int accountId, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] entityHistoryCollectionFromClient, out string currentPortalTime) {
            object[] results = this.Invoke("SendUpdatesToPortal2", new object[] {
                        clientInfo,
                        accountId,
                        entityHistoryCollectionFromClient});
            currentPortalTime = ((string)(results[1]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        public void SendUpdatesToPortal2Async(string clientInfo, int accountId, byte[] entityHistoryCollectionFromClient) {
            this.SendUpdatesToPortal2Async(clientInfo, accountId, entityHistoryCollectionFromClient, null);
        }
        
        public void SendUpdatesToPortal2Async(string clientInfo, int accountId, byte[] entityHistoryCollectionFromClient, object userState) {
            if ((this.SendUpdatesToPortal2OperationCompleted == null)) {
                this.SendUpdatesToPortal2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnSendUpdatesToPortal2OperationCompleted);
            }
            this.InvokeAsync("SendUpdatesToPortal2", new object[] {
                        clientInfo,
                        accountId,
                        entityHistoryCollectionFromClient}, this.SendUpdatesToPortal2OperationCompleted, userState);
        }
        
        private void OnSendUpdatesToPortal2OperationCompleted(object arg) {
            if ((this.SendUpdatesToPortal2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SendUpdatesToPortal2Completed(this, new SendUpdatesToPortal2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/ReplicateGuestRecord", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes ReplicateGuestRecord(string securityToken, int ID, double referenceID, string status, string loginName, string password, string prefix, string firstName, string lastName, string email1, string email2, string url, string addressStreet1, string addressStreet2, string addressCity, string addressCountry, string addressState, string addressZip, string phone1, string phone2, string phone3, string source, string note) {
            object[] results = this.Invoke("ReplicateGuestRecord", new object[] {
                        securityToken,
                        ID,
                        referenceID,
                        status,
                        loginName,
                        password,
                        prefix,
                        firstName,
                        lastName,
                        email1,
                        email2,
                        url,
                        addressStreet1,
                        addressStreet2,
                        addressCity,
                        addressCountry,
                        addressState,
                        addressZip,
                        phone1,
                        phone2,
                        phone3,
                        source,
                        note});
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        public void ReplicateGuestRecordAsync(string securityToken, int ID, double referenceID, string status, string loginName, string password, string prefix, string firstName, string lastName, string email1, string email2, string url, string addressStreet1, string addressStreet2, string addressCity, string addressCountry, string addressState, string addressZip, string phone1, string phone2, string phone3, string source, string note) {
            this.ReplicateGuestRecordAsync(securityToken, ID, referenceID, status, loginName, password, prefix, firstName, lastName, email1, email2, url, addressStreet1, addressStreet2, addressCity, addressCountry, addressState, addressZip, phone1, phone2, phone3, source, note, null);
        }
        
        public void ReplicateGuestRecordAsync(string securityToken, int ID, double referenceID, string status, string loginName, string password, string prefix, string firstName, string lastName, string email1, string email2, string url, string addressStreet1, string addressStreet2, string addressCity, string addressCountry, string addressState, string addressZip, string phone1, string phone2, string phone3, string source, string note, object userState) {
            if ((this.ReplicateGuestRecordOperationCompleted == null)) {
                this.ReplicateGuestRecordOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReplicateGuestRecordOperationCompleted);
            }
            this.InvokeAsync("ReplicateGuestRecord", new object[] {
                        securityToken,
                        ID,
                        referenceID,
                        status,
                        loginName,
                        password,
                        prefix,
                        firstName,
                        lastName,
                        email1,
                        email2,
                        url,
                        addressStreet1,
                        addressStreet2,
                        addressCity,
                        addressCountry,
                        addressState,
                        addressZip,
                        phone1,
                        phone2,
                        phone3,
                        source,
                        note}, this.ReplicateGuestRecordOperationCompleted, userState);
        }
        
        private void OnReplicateGuestRecordOperationCompleted(object arg) {
            if ((this.ReplicateGuestRecordCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReplicateGuestRecordCompleted(this, new ReplicateGuestRecordCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/UpdateReservation", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes UpdateReservation(string securityToken, int serialNumber, double ID, string command, string args) {
            object[] results = this.Invoke("UpdateReservation", new object[] {
                        securityToken,
                        serialNumber,
                        ID,
                        command,
                        args});
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        public void UpdateReservationAsync(string securityToken, int serialNumber, double ID, string command, string args) {
            this.UpdateReservationAsync(securityToken, serialNumber, ID, command, args, null);
        }
        
        public void UpdateReservationAsync(string securityToken, int serialNumber, double ID, string command, string args, object userState) {
            if ((this.UpdateReservationOperationCompleted == null)) {
                this.UpdateReservationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateReservationOperationCompleted);
            }
            this.InvokeAsync("UpdateReservation", new object[] {
                        securityToken,
                        serialNumber,
                        ID,
                        command,
                        args}, this.UpdateReservationOperationCompleted, userState);
        }
        
        private void OnUpdateReservationOperationCompleted(object arg) {
            if ((this.UpdateReservationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateReservationCompleted(this, new UpdateReservationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/RequestAuthorization", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes RequestAuthorization(string clientInfo, int accountId, out AuthorizationStatus authorizationStatus) {
            object[] results = this.Invoke("RequestAuthorization", new object[] {
                        clientInfo,
                        accountId});
            authorizationStatus = ((AuthorizationStatus)(results[1]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        public void RequestAuthorizationAsync(string clientInfo, int accountId) {
            this.RequestAuthorizationAsync(clientInfo, accountId, null);
        }
        
        public void RequestAuthorizationAsync(string clientInfo, int accountId, object userState) {
            if ((this.RequestAuthorizationOperationCompleted == null)) {
                this.RequestAuthorizationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestAuthorizationOperationCompleted);
            }
            this.InvokeAsync("RequestAuthorization", new object[] {
                        clientInfo,
                        accountId}, this.RequestAuthorizationOperationCompleted, userState);
        }
        
        private void OnRequestAuthorizationOperationCompleted(object arg) {
            if ((this.RequestAuthorizationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RequestAuthorizationCompleted(this, new RequestAuthorizationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/GetLatestVersionFromPortal", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes GetLatestVersionFromPortal(string clientInfo, int accountId, string currentVersion, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] out byte[] updateFile) {
            object[] results = this.Invoke("GetLatestVersionFromPortal", new object[] {
                        clientInfo,
                        accountId,
                        currentVersion});
            updateFile = ((byte[])(results[1]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        public void GetLatestVersionFromPortalAsync(string clientInfo, int accountId, string currentVersion) {
            this.GetLatestVersionFromPortalAsync(clientInfo, accountId, currentVersion, null);
        }
        
        public void GetLatestVersionFromPortalAsync(string clientInfo, int accountId, string currentVersion, object userState) {
            if ((this.GetLatestVersionFromPortalOperationCompleted == null)) {
                this.GetLatestVersionFromPortalOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLatestVersionFromPortalOperationCompleted);
            }
            this.InvokeAsync("GetLatestVersionFromPortal", new object[] {
                        clientInfo,
                        accountId,
                        currentVersion}, this.GetLatestVersionFromPortalOperationCompleted, userState);
        }
        
        private void OnGetLatestVersionFromPortalOperationCompleted(object arg) {
            if ((this.GetLatestVersionFromPortalCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetLatestVersionFromPortalCompleted(this, new GetLatestVersionFromPortalCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/CheckForNewClientVersion", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes CheckForNewClientVersion(string clientInfo, int accountId, string currentVersion, out string path) {
            object[] results = this.Invoke("CheckForNewClientVersion", new object[] {
                        clientInfo,
                        accountId,
                        currentVersion});
            path = ((string)(results[1]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        public void CheckForNewClientVersionAsync(string clientInfo, int accountId, string currentVersion) {
            this.CheckForNewClientVersionAsync(clientInfo, accountId, currentVersion, null);
        }
        
        public void CheckForNewClientVersionAsync(string clientInfo, int accountId, string currentVersion, object userState) {
            if ((this.CheckForNewClientVersionOperationCompleted == null)) {
                this.CheckForNewClientVersionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCheckForNewClientVersionOperationCompleted);
            }
            this.InvokeAsync("CheckForNewClientVersion", new object[] {
                        clientInfo,
                        accountId,
                        currentVersion}, this.CheckForNewClientVersionOperationCompleted, userState);
        }
        
        private void OnCheckForNewClientVersionOperationCompleted(object arg) {
            if ((this.CheckForNewClientVersionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CheckForNewClientVersionCompleted(this, new CheckForNewClientVersionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/SetClientDownloadComplete", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes SetClientDownloadComplete(string clientInfo, int accountId) {
            object[] results = this.Invoke("SetClientDownloadComplete", new object[] {
                        clientInfo,
                        accountId});
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        public void SetClientDownloadCompleteAsync(string clientInfo, int accountId) {
            this.SetClientDownloadCompleteAsync(clientInfo, accountId, null);
        }
        
        public void SetClientDownloadCompleteAsync(string clientInfo, int accountId, object userState) {
            if ((this.SetClientDownloadCompleteOperationCompleted == null)) {
                this.SetClientDownloadCompleteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetClientDownloadCompleteOperationCompleted);
            }
            this.InvokeAsync("SetClientDownloadComplete", new object[] {
                        clientInfo,
                        accountId}, this.SetClientDownloadCompleteOperationCompleted, userState);
        }
        
        private void OnSetClientDownloadCompleteOperationCompleted(object arg) {
            if ((this.SetClientDownloadCompleteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetClientDownloadCompleteCompleted(this, new SetClientDownloadCompleteCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://secure.portal.example/Api/ResynchEntireClient", RequestNamespace="https://secure.portal.example/Api", ResponseNamespace="https://secure.portal.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes ResynchEntireClient(int accountId, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] entityHistoryCollectionFromClient) {
            object[] results = this.Invoke("ResynchEntireClient", new object[] {
                        accountId,
                        entityHistoryCollectionFromClient});
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        public void ResynchEntireClientAsync(int accountId, byte[] entityHistoryCollectionFromClient) {
            this.ResynchEntireClientAsync(accountId, entityHistoryCollectionFromClient, null);
        }
        
        public void ResynchEntireClientAsync(int accountId, byte[] entityHistoryCollectionFromClient, object userState) {
            if ((this.ResynchEntireClientOperationCompleted == null)) {
                this.ResynchEntireClientOperationCompleted = new System.Threading.SendOrPostCallback(this.OnResynchEntireClientOperationCompleted);
            }
            this.InvokeAsync("ResynchEntireClient", new object[] {
                        accountId,
                        entityHistoryCollectionFromClient}, this.ResynchEntireClientOperationCompleted, userState);
        }
        
        private void OnResynchEntireClientOperationCompleted(object arg) {
            if ((this.ResynchEntireClientCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ResynchEntireClientCompleted(this, new ResynchEntireClientCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}
