namespace Norvedex.Pms.ImmediateJobs.NorvedexPortalApi {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Web.Services;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="PmsApiSoap", Namespace="https://portal.lodging.example/Api")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BaseReflectedInfo))]
    public class PmsApi : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback TestConnectivityOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLatestJobFilesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetJobFileDownloadUrlOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLatestVersionFromPortalOperationCompleted;
        
        private System.Threading.SendOrPostCallback CheckForNewClientVersionOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetClientDownloadCompleteOperationCompleted;
        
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
        
        private System.Threading.SendOrPostCallback HapiCreateCustomerOperationCompleted;
        
        private System.Threading.SendOrPostCallback HapiCreateSensitiveFormOperationCompleted;
        
        private System.Threading.SendOrPostCallback HapiGetSensitiveFormOperationCompleted;
        
        private System.Threading.SendOrPostCallback HapiCloseSessionOperationCompleted;
        
        private System.Threading.SendOrPostCallback HapiCreateSessionOperationCompleted;
        
        private System.Threading.SendOrPostCallback HapiCreatePaymentGateWayOperationCompleted;
        
        private System.Threading.SendOrPostCallback HapiCreatePanPrivateOperationCompleted;
        
        private System.Threading.SendOrPostCallback HapiCreatePanRevealOperationCompleted;
        
        private System.Threading.SendOrPostCallback HapiProcessAuthorizeOperationCompleted;
        
        private System.Threading.SendOrPostCallback HapiProcessCreditOperationCompleted;
        
        private System.Threading.SendOrPostCallback HapiProcessSaleOperationCompleted;
        
        private System.Threading.SendOrPostCallback HapiProcessRefundOperationCompleted;
        
        private System.Threading.SendOrPostCallback HapiProcessCaptureOperationCompleted;
        
        private System.Threading.SendOrPostCallback HapiValidateSensitiveFormOperationCompleted;
        
        private System.Threading.SendOrPostCallback HapiCreateUserPanOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetRestoreInformationDiagnostic2OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetRestoreInformationDiagnosticOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetRestoreInformation2OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetRestoreInformationOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetPortalTimeOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetRestoreChunkOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetRestoreDictionariesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetRestoreChunk2OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLastUpdateIDImportedByPortalOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUpdatesFromPortalOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUpdatesFromPortal2OperationCompleted;
        
        private System.Threading.SendOrPostCallback SendUpdatesToPortalOperationCompleted;
        
        private System.Threading.SendOrPostCallback SendUpdatesToPortal2OperationCompleted;
        
        private System.Threading.SendOrPostCallback ResynchEntireClientOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateReviewReminderEmailJobOperationCompleted;
        
        private System.Threading.SendOrPostCallback RescheduleReviewReminderEmailJobOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteReviewReminderEmailJobOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReplicateGuestRecordOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateReservationOperationCompleted;
        
        private System.Threading.SendOrPostCallback RequestAuthorizationOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public PmsApi() {
            this.Url = global::Norvedex.Pms.ImmediateJobs.Properties.Settings.Default.Norvedex_Pms_ImmediateJobs_localhostNorvedexPortalApi_PmsApi;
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
                if (((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false) 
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
        
        /// <remarks/>
        public event TestConnectivityCompletedEventHandler TestConnectivityCompleted;
        
        /// <remarks/>
        public event GetLatestJobFilesCompletedEventHandler GetLatestJobFilesCompleted;
        
        /// <remarks/>
        public event GetJobFileDownloadUrlCompletedEventHandler GetJobFileDownloadUrlCompleted;
        
        /// <remarks/>
        public event GetLatestVersionFromPortalCompletedEventHandler GetLatestVersionFromPortalCompleted;
        
        /// <remarks/>
        public event CheckForNewClientVersionCompletedEventHandler CheckForNewClientVersionCompleted;
        
        /// <remarks/>
        public event SetClientDownloadCompleteCompletedEventHandler SetClientDownloadCompleteCompleted;
        
        /// <remarks/>
        public event SetJobDownloadCompleteCompletedEventHandler SetJobDownloadCompleteCompleted;
        
        /// <remarks/>
        public event RemoveComputersForPaidCompletedEventHandler RemoveComputersForPaidCompleted;
        
        /// <remarks/>
        public event HowManyComputersForPaidCompletedEventHandler HowManyComputersForPaidCompleted;
        
        /// <remarks/>
        public event GetComputerStatusCompletedEventHandler GetComputerStatusCompleted;
        
        /// <remarks/>
        public event GetComputerStatus2CompletedEventHandler GetComputerStatus2Completed;
        
        /// <remarks/>
        public event ActivateComputerCompletedEventHandler ActivateComputerCompleted;
        
        /// <remarks/>
        public event DeactivateComputerCompletedEventHandler DeactivateComputerCompleted;
        
        /// <remarks/>
        public event DeactivateAllComputersForPaidCompletedEventHandler DeactivateAllComputersForPaidCompleted;
        
        /// <remarks/>
        public event ValidateMovementTicketCompletedEventHandler ValidateMovementTicketCompleted;
        
        /// <remarks/>
        public event ValidateMovementTicket2CompletedEventHandler ValidateMovementTicket2Completed;
        
        /// <remarks/>
        public event GetValidMovementTicketCompletedEventHandler GetValidMovementTicketCompleted;
        
        /// <remarks/>
        public event SetComputerMovingCompletedEventHandler SetComputerMovingCompleted;
        
        /// <remarks/>
        public event MoveComputerCompletedEventHandler MoveComputerCompleted;
        
        /// <remarks/>
        public event RequestComputerActivityCompletedEventHandler RequestComputerActivityCompleted;
        
        /// <remarks/>
        public event HapiCreateCustomerCompletedEventHandler HapiCreateCustomerCompleted;
        
        /// <remarks/>
        public event HapiCreateSensitiveFormCompletedEventHandler HapiCreateSensitiveFormCompleted;
        
        /// <remarks/>
        public event HapiGetSensitiveFormCompletedEventHandler HapiGetSensitiveFormCompleted;
        
        /// <remarks/>
        public event HapiCloseSessionCompletedEventHandler HapiCloseSessionCompleted;
        
        /// <remarks/>
        public event HapiCreateSessionCompletedEventHandler HapiCreateSessionCompleted;
        
        /// <remarks/>
        public event HapiCreatePaymentGateWayCompletedEventHandler HapiCreatePaymentGateWayCompleted;
        
        /// <remarks/>
        public event HapiCreatePanPrivateCompletedEventHandler HapiCreatePanPrivateCompleted;
        
        /// <remarks/>
        public event HapiCreatePanRevealCompletedEventHandler HapiCreatePanRevealCompleted;
        
        /// <remarks/>
        public event HapiProcessAuthorizeCompletedEventHandler HapiProcessAuthorizeCompleted;
        
        /// <remarks/>
        public event HapiProcessCreditCompletedEventHandler HapiProcessCreditCompleted;
        
        /// <remarks/>
        public event HapiProcessSaleCompletedEventHandler HapiProcessSaleCompleted;
        
        /// <remarks/>
        public event HapiProcessRefundCompletedEventHandler HapiProcessRefundCompleted;
        
        /// <remarks/>
        public event HapiProcessCaptureCompletedEventHandler HapiProcessCaptureCompleted;
        
        /// <remarks/>
        public event HapiValidateSensitiveFormCompletedEventHandler HapiValidateSensitiveFormCompleted;
        
        /// <remarks/>
        public event HapiCreateUserPanCompletedEventHandler HapiCreateUserPanCompleted;
        
        /// <remarks/>
        public event GetRestoreInformationDiagnostic2CompletedEventHandler GetRestoreInformationDiagnostic2Completed;
        
        /// <remarks/>
        public event GetRestoreInformationDiagnosticCompletedEventHandler GetRestoreInformationDiagnosticCompleted;
        
        /// <remarks/>
        public event GetRestoreInformation2CompletedEventHandler GetRestoreInformation2Completed;
        
        /// <remarks/>
        public event GetRestoreInformationCompletedEventHandler GetRestoreInformationCompleted;
        
        /// <remarks/>
        public event GetPortalTimeCompletedEventHandler GetPortalTimeCompleted;
        
        /// <remarks/>
        public event GetRestoreChunkCompletedEventHandler GetRestoreChunkCompleted;
        
        /// <remarks/>
        public event GetRestoreDictionariesCompletedEventHandler GetRestoreDictionariesCompleted;
        
        /// <remarks/>
        public event GetRestoreChunk2CompletedEventHandler GetRestoreChunk2Completed;
        
        /// <remarks/>
        public event GetLastUpdateIDImportedByPortalCompletedEventHandler GetLastUpdateIDImportedByPortalCompleted;
        
        /// <remarks/>
        public event GetUpdatesFromPortalCompletedEventHandler GetUpdatesFromPortalCompleted;
        
        /// <remarks/>
        public event GetUpdatesFromPortal2CompletedEventHandler GetUpdatesFromPortal2Completed;
        
        /// <remarks/>
        public event SendUpdatesToPortalCompletedEventHandler SendUpdatesToPortalCompleted;
        
        /// <remarks/>
        public event SendUpdatesToPortal2CompletedEventHandler SendUpdatesToPortal2Completed;
        
        /// <remarks/>
        public event ResynchEntireClientCompletedEventHandler ResynchEntireClientCompleted;
        
        /// <remarks/>
        public event CreateReviewReminderEmailJobCompletedEventHandler CreateReviewReminderEmailJobCompleted;
        
        /// <remarks/>
        public event RescheduleReviewReminderEmailJobCompletedEventHandler RescheduleReviewReminderEmailJobCompleted;
        
        /// <remarks/>
        public event DeleteReviewReminderEmailJobCompletedEventHandler DeleteReviewReminderEmailJobCompleted;
        
        /// <remarks/>
        public event ReplicateGuestRecordCompletedEventHandler ReplicateGuestRecordCompleted;
        
        /// <remarks/>
        public event UpdateReservationCompletedEventHandler UpdateReservationCompleted;
        
        /// <remarks/>
        public event RequestAuthorizationCompletedEventHandler RequestAuthorizationCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/TestConnectivity", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string TestConnectivity() {
            object[] results = this.Invoke("TestConnectivity", new object[0]);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void TestConnectivityAsync() {
            this.TestConnectivityAsync(null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/GetLatestJobFiles", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FileDescriptor[] GetLatestJobFiles() {
            object[] results = this.Invoke("GetLatestJobFiles", new object[0]);
            return ((FileDescriptor[])(results[0]));
        }
        
        /// <remarks/>
        public void GetLatestJobFilesAsync() {
            this.GetLatestJobFilesAsync(null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/GetJobFileDownloadUrl", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetJobFileDownloadUrl(int accountId) {
            object[] results = this.Invoke("GetJobFileDownloadUrl", new object[] {
                        accountId});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetJobFileDownloadUrlAsync(int accountId) {
            this.GetJobFileDownloadUrlAsync(accountId, null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/GetLatestVersionFromPortal", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes GetLatestVersionFromPortal(string clientInfo, int accountId, string currentVersion, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] out byte[] updateFile) {
            object[] results = this.Invoke("GetLatestVersionFromPortal", new object[] {
                        clientInfo,
                        accountId,
                        currentVersion});
            updateFile = ((byte[])(results[1]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void GetLatestVersionFromPortalAsync(string clientInfo, int accountId, string currentVersion) {
            this.GetLatestVersionFromPortalAsync(clientInfo, accountId, currentVersion, null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/CheckForNewClientVersion", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes CheckForNewClientVersion(string clientInfo, int accountId, string currentVersion, out string path) {
            object[] results = this.Invoke("CheckForNewClientVersion", new object[] {
                        clientInfo,
                        accountId,
                        currentVersion});
            path = ((string)(results[1]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void CheckForNewClientVersionAsync(string clientInfo, int accountId, string currentVersion) {
            this.CheckForNewClientVersionAsync(clientInfo, accountId, currentVersion, null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/SetClientDownloadComplete", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes SetClientDownloadComplete(string clientInfo, int accountId) {
            object[] results = this.Invoke("SetClientDownloadComplete", new object[] {
                        clientInfo,
                        accountId});
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void SetClientDownloadCompleteAsync(string clientInfo, int accountId) {
            this.SetClientDownloadCompleteAsync(clientInfo, accountId, null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/SetJobDownloadComplete", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes SetJobDownloadComplete(int accountId) {
            object[] results = this.Invoke("SetJobDownloadComplete", new object[] {
                        accountId});
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void SetJobDownloadCompleteAsync(int accountId) {
            this.SetJobDownloadCompleteAsync(accountId, null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/RemoveComputersForPaid", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes RemoveComputersForPaid(int accountId) {
            object[] results = this.Invoke("RemoveComputersForPaid", new object[] {
                        accountId});
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void RemoveComputersForPaidAsync(int accountId) {
            this.RemoveComputersForPaidAsync(accountId, null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/HowManyComputersForPaid", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes HowManyComputersForPaid(int accountId, out int count) {
            object[] results = this.Invoke("HowManyComputersForPaid", new object[] {
                        accountId});
            count = ((int)(results[1]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void HowManyComputersForPaidAsync(int accountId) {
            this.HowManyComputersForPaidAsync(accountId, null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/GetComputerStatus", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes GetComputerStatus(string machineIdentification, int accountId, out string status) {
            object[] results = this.Invoke("GetComputerStatus", new object[] {
                        machineIdentification,
                        accountId});
            status = ((string)(results[1]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void GetComputerStatusAsync(string machineIdentification, int accountId) {
            this.GetComputerStatusAsync(machineIdentification, accountId, null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/GetComputerStatus2", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes GetComputerStatus2(string machineIdentification, int accountId, bool checkCheckForPaid, out string status) {
            object[] results = this.Invoke("GetComputerStatus2", new object[] {
                        machineIdentification,
                        accountId,
                        checkCheckForPaid});
            status = ((string)(results[1]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void GetComputerStatus2Async(string machineIdentification, int accountId, bool checkCheckForPaid) {
            this.GetComputerStatus2Async(machineIdentification, accountId, checkCheckForPaid, null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/ActivateComputer", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes ActivateComputer(string machineIdentification, int accountId) {
            object[] results = this.Invoke("ActivateComputer", new object[] {
                        machineIdentification,
                        accountId});
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void ActivateComputerAsync(string machineIdentification, int accountId) {
            this.ActivateComputerAsync(machineIdentification, accountId, null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/DeactivateComputer", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes DeactivateComputer(string machineIdentification, int accountId) {
            object[] results = this.Invoke("DeactivateComputer", new object[] {
                        machineIdentification,
                        accountId});
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void DeactivateComputerAsync(string machineIdentification, int accountId) {
            this.DeactivateComputerAsync(machineIdentification, accountId, null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/DeactivateAllComputersForPaid", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes DeactivateAllComputersForPaid(int accountId) {
            object[] results = this.Invoke("DeactivateAllComputersForPaid", new object[] {
                        accountId});
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void DeactivateAllComputersForPaidAsync(int accountId) {
            this.DeactivateAllComputersForPaidAsync(accountId, null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/ValidateMovementTicket", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes ValidateMovementTicket(int accountId, string ticket) {
            object[] results = this.Invoke("ValidateMovementTicket", new object[] {
                        accountId,
                        ticket});
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void ValidateMovementTicketAsync(int accountId, string ticket) {
            this.ValidateMovementTicketAsync(accountId, ticket, null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/ValidateMovementTicket2", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes ValidateMovementTicket2(string clientInfo, int accountId, string ticket) {
            object[] results = this.Invoke("ValidateMovementTicket2", new object[] {
                        clientInfo,
                        accountId,
                        ticket});
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void ValidateMovementTicket2Async(string clientInfo, int accountId, string ticket) {
            this.ValidateMovementTicket2Async(clientInfo, accountId, ticket, null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/GetValidMovementTicket", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes GetValidMovementTicket(int accountId, out string ticket) {
            object[] results = this.Invoke("GetValidMovementTicket", new object[] {
                        accountId});
            ticket = ((string)(results[1]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void GetValidMovementTicketAsync(int accountId) {
            this.GetValidMovementTicketAsync(accountId, null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/SetComputerMoving", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes SetComputerMoving(int accountId, string ticket) {
            object[] results = this.Invoke("SetComputerMoving", new object[] {
                        accountId,
                        ticket});
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void SetComputerMovingAsync(int accountId, string ticket) {
            this.SetComputerMovingAsync(accountId, ticket, null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/MoveComputer", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes MoveComputer(string machineIdentification, int accountId, string ticket) {
            object[] results = this.Invoke("MoveComputer", new object[] {
                        machineIdentification,
                        accountId,
                        ticket});
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void MoveComputerAsync(string machineIdentification, int accountId, string ticket) {
            this.MoveComputerAsync(machineIdentification, accountId, ticket, null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/RequestComputerActivity", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes RequestComputerActivity(string machineId, int accountId, out string computerStatus) {
            object[] results = this.Invoke("RequestComputerActivity", new object[] {
                        machineId,
                        accountId});
            computerStatus = ((string)(results[1]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void RequestComputerActivityAsync(string machineId, int accountId) {
            this.RequestComputerActivityAsync(machineId, accountId, null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/HapiCreateCustomer", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes HapiCreateCustomer(string clientInfo, int accountId) {
            object[] results = this.Invoke("HapiCreateCustomer", new object[] {
                        clientInfo,
                        accountId});
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void HapiCreateCustomerAsync(string clientInfo, int accountId) {
            this.HapiCreateCustomerAsync(clientInfo, accountId, null);
        }
        
        /// <remarks/>
        public void HapiCreateCustomerAsync(string clientInfo, int accountId, object userState) {
            if ((this.HapiCreateCustomerOperationCompleted == null)) {
                this.HapiCreateCustomerOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHapiCreateCustomerOperationCompleted);
            }
            this.InvokeAsync("HapiCreateCustomer", new object[] {
                        clientInfo,
                        accountId}, this.HapiCreateCustomerOperationCompleted, userState);
        }
        
        private void OnHapiCreateCustomerOperationCompleted(object arg) {
            if ((this.HapiCreateCustomerCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HapiCreateCustomerCompleted(this, new HapiCreateCustomerCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/HapiCreateSensitiveForm", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes HapiCreateSensitiveForm(string clientInfo, int accountId, string sessionId, string typeString, out string formString, out string errorMessage) {
            object[] results = this.Invoke("HapiCreateSensitiveForm", new object[] {
                        clientInfo,
                        accountId,
                        sessionId,
                        typeString});
            formString = ((string)(results[1]));
            errorMessage = ((string)(results[2]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void HapiCreateSensitiveFormAsync(string clientInfo, int accountId, string sessionId, string typeString) {
            this.HapiCreateSensitiveFormAsync(clientInfo, accountId, sessionId, typeString, null);
        }
        
        /// <remarks/>
        public void HapiCreateSensitiveFormAsync(string clientInfo, int accountId, string sessionId, string typeString, object userState) {
            if ((this.HapiCreateSensitiveFormOperationCompleted == null)) {
                this.HapiCreateSensitiveFormOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHapiCreateSensitiveFormOperationCompleted);
            }
            this.InvokeAsync("HapiCreateSensitiveForm", new object[] {
                        clientInfo,
                        accountId,
                        sessionId,
                        typeString}, this.HapiCreateSensitiveFormOperationCompleted, userState);
        }
        
        private void OnHapiCreateSensitiveFormOperationCompleted(object arg) {
            if ((this.HapiCreateSensitiveFormCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HapiCreateSensitiveFormCompleted(this, new HapiCreateSensitiveFormCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/HapiGetSensitiveForm", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes HapiGetSensitiveForm(string clientInfo, int accountId, string sessionId, string oldFormString, out string newFormString, out string errorMessage) {
            object[] results = this.Invoke("HapiGetSensitiveForm", new object[] {
                        clientInfo,
                        accountId,
                        sessionId,
                        oldFormString});
            newFormString = ((string)(results[1]));
            errorMessage = ((string)(results[2]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void HapiGetSensitiveFormAsync(string clientInfo, int accountId, string sessionId, string oldFormString) {
            this.HapiGetSensitiveFormAsync(clientInfo, accountId, sessionId, oldFormString, null);
        }
        
        /// <remarks/>
        public void HapiGetSensitiveFormAsync(string clientInfo, int accountId, string sessionId, string oldFormString, object userState) {
            if ((this.HapiGetSensitiveFormOperationCompleted == null)) {
                this.HapiGetSensitiveFormOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHapiGetSensitiveFormOperationCompleted);
            }
            this.InvokeAsync("HapiGetSensitiveForm", new object[] {
                        clientInfo,
                        accountId,
                        sessionId,
                        oldFormString}, this.HapiGetSensitiveFormOperationCompleted, userState);
        }
        
        private void OnHapiGetSensitiveFormOperationCompleted(object arg) {
            if ((this.HapiGetSensitiveFormCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HapiGetSensitiveFormCompleted(this, new HapiGetSensitiveFormCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/HapiCloseSession", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes HapiCloseSession(string clientInfo, int accountId, string sessionId, out string errorMessage) {
            object[] results = this.Invoke("HapiCloseSession", new object[] {
                        clientInfo,
                        accountId,
                        sessionId});
            errorMessage = ((string)(results[1]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void HapiCloseSessionAsync(string clientInfo, int accountId, string sessionId) {
            this.HapiCloseSessionAsync(clientInfo, accountId, sessionId, null);
        }
        
        /// <remarks/>
        public void HapiCloseSessionAsync(string clientInfo, int accountId, string sessionId, object userState) {
            if ((this.HapiCloseSessionOperationCompleted == null)) {
                this.HapiCloseSessionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHapiCloseSessionOperationCompleted);
            }
            this.InvokeAsync("HapiCloseSession", new object[] {
                        clientInfo,
                        accountId,
                        sessionId}, this.HapiCloseSessionOperationCompleted, userState);
        }
        
        private void OnHapiCloseSessionOperationCompleted(object arg) {
            if ((this.HapiCloseSessionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HapiCloseSessionCompleted(this, new HapiCloseSessionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/HapiCreateSession", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes HapiCreateSession(string clientInfo, int accountId, out string hapiSession, out string errorMessage) {
            object[] results = this.Invoke("HapiCreateSession", new object[] {
                        clientInfo,
                        accountId});
            hapiSession = ((string)(results[1]));
            errorMessage = ((string)(results[2]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void HapiCreateSessionAsync(string clientInfo, int accountId) {
            this.HapiCreateSessionAsync(clientInfo, accountId, null);
        }
        
        /// <remarks/>
        public void HapiCreateSessionAsync(string clientInfo, int accountId, object userState) {
            if ((this.HapiCreateSessionOperationCompleted == null)) {
                this.HapiCreateSessionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHapiCreateSessionOperationCompleted);
            }
            this.InvokeAsync("HapiCreateSession", new object[] {
                        clientInfo,
                        accountId}, this.HapiCreateSessionOperationCompleted, userState);
        }
        
        private void OnHapiCreateSessionOperationCompleted(object arg) {
            if ((this.HapiCreateSessionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HapiCreateSessionCompleted(this, new HapiCreateSessionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/HapiCreatePaymentGateWay", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes HapiCreatePaymentGateWay(string clientInfo, int accountId, string intuitTicket, out int paymentGatewayCount) {
            object[] results = this.Invoke("HapiCreatePaymentGateWay", new object[] {
                        clientInfo,
                        accountId,
                        intuitTicket});
            paymentGatewayCount = ((int)(results[1]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void HapiCreatePaymentGateWayAsync(string clientInfo, int accountId, string intuitTicket) {
            this.HapiCreatePaymentGateWayAsync(clientInfo, accountId, intuitTicket, null);
        }
        
        /// <remarks/>
        public void HapiCreatePaymentGateWayAsync(string clientInfo, int accountId, string intuitTicket, object userState) {
            if ((this.HapiCreatePaymentGateWayOperationCompleted == null)) {
                this.HapiCreatePaymentGateWayOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHapiCreatePaymentGateWayOperationCompleted);
            }
            this.InvokeAsync("HapiCreatePaymentGateWay", new object[] {
                        clientInfo,
                        accountId,
                        intuitTicket}, this.HapiCreatePaymentGateWayOperationCompleted, userState);
        }
        
        private void OnHapiCreatePaymentGateWayOperationCompleted(object arg) {
            if ((this.HapiCreatePaymentGateWayCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HapiCreatePaymentGateWayCompleted(this, new HapiCreatePaymentGateWayCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/HapiCreatePanPrivate", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes HapiCreatePanPrivate(string clientInfo, int accountId, string panName, string accountNum) {
            object[] results = this.Invoke("HapiCreatePanPrivate", new object[] {
                        clientInfo,
                        accountId,
                        panName,
                        accountNum});
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void HapiCreatePanPrivateAsync(string clientInfo, int accountId, string panName, string accountNum) {
            this.HapiCreatePanPrivateAsync(clientInfo, accountId, panName, accountNum, null);
        }
        
        /// <remarks/>
        public void HapiCreatePanPrivateAsync(string clientInfo, int accountId, string panName, string accountNum, object userState) {
            if ((this.HapiCreatePanPrivateOperationCompleted == null)) {
                this.HapiCreatePanPrivateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHapiCreatePanPrivateOperationCompleted);
            }
            this.InvokeAsync("HapiCreatePanPrivate", new object[] {
                        clientInfo,
                        accountId,
                        panName,
                        accountNum}, this.HapiCreatePanPrivateOperationCompleted, userState);
        }
        
        private void OnHapiCreatePanPrivateOperationCompleted(object arg) {
            if ((this.HapiCreatePanPrivateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HapiCreatePanPrivateCompleted(this, new HapiCreatePanPrivateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/HapiCreatePanReveal", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes HapiCreatePanReveal(string clientInfo, int accountId, string panName, string smsNumber, bool isEmail, string forID) {
            object[] results = this.Invoke("HapiCreatePanReveal", new object[] {
                        clientInfo,
                        accountId,
                        panName,
                        smsNumber,
                        isEmail,
                        forID});
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void HapiCreatePanRevealAsync(string clientInfo, int accountId, string panName, string smsNumber, bool isEmail, string forID) {
            this.HapiCreatePanRevealAsync(clientInfo, accountId, panName, smsNumber, isEmail, forID, null);
        }
        
        /// <remarks/>
        public void HapiCreatePanRevealAsync(string clientInfo, int accountId, string panName, string smsNumber, bool isEmail, string forID, object userState) {
            if ((this.HapiCreatePanRevealOperationCompleted == null)) {
                this.HapiCreatePanRevealOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHapiCreatePanRevealOperationCompleted);
            }
            this.InvokeAsync("HapiCreatePanReveal", new object[] {
                        clientInfo,
                        accountId,
                        panName,
                        smsNumber,
                        isEmail,
                        forID}, this.HapiCreatePanRevealOperationCompleted, userState);
        }
        
        private void OnHapiCreatePanRevealOperationCompleted(object arg) {
            if ((this.HapiCreatePanRevealCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HapiCreatePanRevealCompleted(this, new HapiCreatePanRevealCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/HapiProcessAuthorize", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes HapiProcessAuthorize(string clientInfo, int accountId, string serialAuthorize, out string serialResponse, out string errorMessage) {
            object[] results = this.Invoke("HapiProcessAuthorize", new object[] {
                        clientInfo,
                        accountId,
                        serialAuthorize});
            serialResponse = ((string)(results[1]));
            errorMessage = ((string)(results[2]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void HapiProcessAuthorizeAsync(string clientInfo, int accountId, string serialAuthorize) {
            this.HapiProcessAuthorizeAsync(clientInfo, accountId, serialAuthorize, null);
        }
        
        /// <remarks/>
        public void HapiProcessAuthorizeAsync(string clientInfo, int accountId, string serialAuthorize, object userState) {
            if ((this.HapiProcessAuthorizeOperationCompleted == null)) {
                this.HapiProcessAuthorizeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHapiProcessAuthorizeOperationCompleted);
            }
            this.InvokeAsync("HapiProcessAuthorize", new object[] {
                        clientInfo,
                        accountId,
                        serialAuthorize}, this.HapiProcessAuthorizeOperationCompleted, userState);
        }
        
        private void OnHapiProcessAuthorizeOperationCompleted(object arg) {
            if ((this.HapiProcessAuthorizeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HapiProcessAuthorizeCompleted(this, new HapiProcessAuthorizeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/HapiProcessCredit", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes HapiProcessCredit(string clientInfo, int accountId, string serialCredit, out string serialResponse, out string errorMessage) {
            object[] results = this.Invoke("HapiProcessCredit", new object[] {
                        clientInfo,
                        accountId,
                        serialCredit});
            serialResponse = ((string)(results[1]));
            errorMessage = ((string)(results[2]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void HapiProcessCreditAsync(string clientInfo, int accountId, string serialCredit) {
            this.HapiProcessCreditAsync(clientInfo, accountId, serialCredit, null);
        }
        
        /// <remarks/>
        public void HapiProcessCreditAsync(string clientInfo, int accountId, string serialCredit, object userState) {
            if ((this.HapiProcessCreditOperationCompleted == null)) {
                this.HapiProcessCreditOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHapiProcessCreditOperationCompleted);
            }
            this.InvokeAsync("HapiProcessCredit", new object[] {
                        clientInfo,
                        accountId,
                        serialCredit}, this.HapiProcessCreditOperationCompleted, userState);
        }
        
        private void OnHapiProcessCreditOperationCompleted(object arg) {
            if ((this.HapiProcessCreditCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HapiProcessCreditCompleted(this, new HapiProcessCreditCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/HapiProcessSale", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes HapiProcessSale(string clientInfo, int accountId, string serialSale, out string serialResponse, out string errorMessage) {
            object[] results = this.Invoke("HapiProcessSale", new object[] {
                        clientInfo,
                        accountId,
                        serialSale});
            serialResponse = ((string)(results[1]));
            errorMessage = ((string)(results[2]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void HapiProcessSaleAsync(string clientInfo, int accountId, string serialSale) {
            this.HapiProcessSaleAsync(clientInfo, accountId, serialSale, null);
        }
        
        /// <remarks/>
        public void HapiProcessSaleAsync(string clientInfo, int accountId, string serialSale, object userState) {
            if ((this.HapiProcessSaleOperationCompleted == null)) {
                this.HapiProcessSaleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHapiProcessSaleOperationCompleted);
            }
            this.InvokeAsync("HapiProcessSale", new object[] {
                        clientInfo,
                        accountId,
                        serialSale}, this.HapiProcessSaleOperationCompleted, userState);
        }
        
        private void OnHapiProcessSaleOperationCompleted(object arg) {
            if ((this.HapiProcessSaleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HapiProcessSaleCompleted(this, new HapiProcessSaleCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/HapiProcessRefund", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes HapiProcessRefund(string clientInfo, int accountId, string serialRefund, out string serialResponse, out string errorMessage) {
            object[] results = this.Invoke("HapiProcessRefund", new object[] {
                        clientInfo,
                        accountId,
                        serialRefund});
            serialResponse = ((string)(results[1]));
            errorMessage = ((string)(results[2]));
            return ((PortalApiReturnCodes)(results[0]));
        }

        /// <remarks/>
        public void HapiProcessRefundAsync(string clientInfo, int accountId, string serialRefund) {
            this.HapiProcessRefundAsync(clientInfo, accountId, serialRefund, null);
        }
        
        /// <remarks/>
        public void HapiProcessRefundAsync(string clientInfo, int accountId, string serialRefund, object userState) {
            if ((this.HapiProcessRefundOperationCompleted == null)) {
                this.HapiProcessRefundOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHapiProcessRefundOperationCompleted);
            }
            this.InvokeAsync("HapiProcessRefund", new object[] {
                        clientInfo,
                        accountId,
                        serialRefund}, this.HapiProcessRefundOperationCompleted, userState);
        }
        
        private void OnHapiProcessRefundOperationCompleted(object arg) {
            if ((this.HapiProcessRefundCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HapiProcessRefundCompleted(this, new HapiProcessRefundCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/HapiProcessCapture", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes HapiProcessCapture(string clientInfo, int accountId, string serialCapture, out string serialResponse, out string errorMessage) {
            object[] results = this.Invoke("HapiProcessCapture", new object[] {
                        clientInfo,
                        accountId,
                        serialCapture});
            serialResponse = ((string)(results[1]));
            errorMessage = ((string)(results[2]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void HapiProcessCaptureAsync(string clientInfo, int accountId, string serialCapture) {
            this.HapiProcessCaptureAsync(clientInfo, accountId, serialCapture, null);
        }
        
        /// <remarks/>
        public void HapiProcessCaptureAsync(string clientInfo, int accountId, string serialCapture, object userState) {
            if ((this.HapiProcessCaptureOperationCompleted == null)) {
                this.HapiProcessCaptureOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHapiProcessCaptureOperationCompleted);
            }
            this.InvokeAsync("HapiProcessCapture", new object[] {
                        clientInfo,
                        accountId,
                        serialCapture}, this.HapiProcessCaptureOperationCompleted, userState);
        }
        
        private void OnHapiProcessCaptureOperationCompleted(object arg) {
            if ((this.HapiProcessCaptureCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HapiProcessCaptureCompleted(this, new HapiProcessCaptureCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/HapiValidateSensitiveForm", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes HapiValidateSensitiveForm(string clientInfo, int accountId, string formString, string sessionId, out string newFormString, out string errorMessage) {
            object[] results = this.Invoke("HapiValidateSensitiveForm", new object[] {
                        clientInfo,
                        accountId,
                        formString,
                        sessionId});
            newFormString = ((string)(results[1]));
            errorMessage = ((string)(results[2]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void HapiValidateSensitiveFormAsync(string clientInfo, int accountId, string formString, string sessionId) {
            this.HapiValidateSensitiveFormAsync(clientInfo, accountId, formString, sessionId, null);
        }
        
        /// <remarks/>
        public void HapiValidateSensitiveFormAsync(string clientInfo, int accountId, string formString, string sessionId, object userState) {
            if ((this.HapiValidateSensitiveFormOperationCompleted == null)) {
                this.HapiValidateSensitiveFormOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHapiValidateSensitiveFormOperationCompleted);
            }
            this.InvokeAsync("HapiValidateSensitiveForm", new object[] {
                        clientInfo,
                        accountId,
                        formString,
                        sessionId}, this.HapiValidateSensitiveFormOperationCompleted, userState);
        }
        
        private void OnHapiValidateSensitiveFormOperationCompleted(object arg) {
            if ((this.HapiValidateSensitiveFormCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HapiValidateSensitiveFormCompleted(this, new HapiValidateSensitiveFormCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/HapiCreateUserPan", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes HapiCreateUserPan(string clientInfo, int accountId, string panName, string formId, string sessionId, out string panString, out string errorMessage) {
            object[] results = this.Invoke("HapiCreateUserPan", new object[] {
                        clientInfo,
                        accountId,
                        panName,
                        formId,
                        sessionId});
            panString = ((string)(results[1]));
            errorMessage = ((string)(results[2]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void HapiCreateUserPanAsync(string clientInfo, int accountId, string panName, string formId, string sessionId) {
            this.HapiCreateUserPanAsync(clientInfo, accountId, panName, formId, sessionId, null);
        }
        
        /// <remarks/>
        public void HapiCreateUserPanAsync(string clientInfo, int accountId, string panName, string formId, string sessionId, object userState) {
            if ((this.HapiCreateUserPanOperationCompleted == null)) {
                this.HapiCreateUserPanOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHapiCreateUserPanOperationCompleted);
            }
            this.InvokeAsync("HapiCreateUserPan", new object[] {
                        clientInfo,
                        accountId,
                        panName,
                        formId,
                        sessionId}, this.HapiCreateUserPanOperationCompleted, userState);
        }
        
        private void OnHapiCreateUserPanOperationCompleted(object arg) {
            if ((this.HapiCreateUserPanCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HapiCreateUserPanCompleted(this, new HapiCreateUserPanCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/GetRestoreInformationDiagnostic2", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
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
        
        /// <remarks/>
        public void GetRestoreInformationDiagnostic2Async(string clientInfo, int accountId) {
            this.GetRestoreInformationDiagnostic2Async(clientInfo, accountId, null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/GetRestoreInformationDiagnostic", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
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
        
        /// <remarks/>
        public void GetRestoreInformationDiagnosticAsync(string clientInfo, int accountId) {
            this.GetRestoreInformationDiagnosticAsync(clientInfo, accountId, null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/GetRestoreInformation2", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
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
        
        /// <remarks/>
        public void GetRestoreInformation2Async(string clientInfo, int accountId) {
            this.GetRestoreInformation2Async(clientInfo, accountId, null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/GetRestoreInformation", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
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
        
        /// <remarks/>
        public void GetRestoreInformationAsync(string clientInfo, int accountId) {
            this.GetRestoreInformationAsync(clientInfo, accountId, null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/GetPortalTime", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes GetPortalTime(int accountId, out System.DateTime currentPortalTime) {
            object[] results = this.Invoke("GetPortalTime", new object[] {
                        accountId});
            currentPortalTime = ((System.DateTime)(results[1]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void GetPortalTimeAsync(int accountId) {
            this.GetPortalTimeAsync(accountId, null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/GetRestoreChunk", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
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
        
        /// <remarks/>
        public void GetRestoreChunkAsync(string clientInfo, int accountId, int lastReceivedSerialNumber) {
            this.GetRestoreChunkAsync(clientInfo, accountId, lastReceivedSerialNumber, null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/GetRestoreDictionaries", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes GetRestoreDictionaries(string clientInfo, int accountId, int minSerialNumber, int maxSerialNumber, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] out byte[] binarySerialNumbers) {
            object[] results = this.Invoke("GetRestoreDictionaries", new object[] {
                        clientInfo,
                        accountId,
                        minSerialNumber,
                        maxSerialNumber});
            binarySerialNumbers = ((byte[])(results[1]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void GetRestoreDictionariesAsync(string clientInfo, int accountId, int minSerialNumber, int maxSerialNumber) {
            this.GetRestoreDictionariesAsync(clientInfo, accountId, minSerialNumber, maxSerialNumber, null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/GetRestoreChunk2", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes GetRestoreChunk2(string clientInfo, int accountId, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] binarySerialNumbers, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] out byte[] entityHistoryCollection) {
            object[] results = this.Invoke("GetRestoreChunk2", new object[] {
                        clientInfo,
                        accountId,
                        binarySerialNumbers});
            entityHistoryCollection = ((byte[])(results[1]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void GetRestoreChunk2Async(string clientInfo, int accountId, byte[] binarySerialNumbers) {
            this.GetRestoreChunk2Async(clientInfo, accountId, binarySerialNumbers, null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/GetLastUpdateIDImportedByPortal", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes GetLastUpdateIDImportedByPortal(string clientInfo, int accountId, out double lastUpdateIDImportedByPortal) {
            object[] results = this.Invoke("GetLastUpdateIDImportedByPortal", new object[] {
                        clientInfo,
                        accountId});
            lastUpdateIDImportedByPortal = ((double)(results[1]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void GetLastUpdateIDImportedByPortalAsync(string clientInfo, int accountId) {
            this.GetLastUpdateIDImportedByPortalAsync(clientInfo, accountId, null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/GetUpdatesFromPortal", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes GetUpdatesFromPortal(string clientInfo, int accountId, double lastUpdateIDImportedByClient, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] out byte[] entityHistoryCollectionFromPortal, out System.DateTime currentPortalTime) {
            object[] results = this.Invoke("GetUpdatesFromPortal", new object[] {
                        clientInfo,
                        accountId,
                        lastUpdateIDImportedByClient});
            entityHistoryCollectionFromPortal = ((byte[])(results[1]));
            currentPortalTime = ((System.DateTime)(results[2]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void GetUpdatesFromPortalAsync(string clientInfo, int accountId, double lastUpdateIDImportedByClient) {
            this.GetUpdatesFromPortalAsync(clientInfo, accountId, lastUpdateIDImportedByClient, null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/GetUpdatesFromPortal2", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes GetUpdatesFromPortal2(string clientInfo, int accountId, double lastUpdateIDImportedByClient, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] out byte[] entityHistoryCollectionFromPortal, out string currentPortalTime) {
            object[] results = this.Invoke("GetUpdatesFromPortal2", new object[] {
                        clientInfo,
                        accountId,
                        lastUpdateIDImportedByClient});
            entityHistoryCollectionFromPortal = ((byte[])(results[1]));
            currentPortalTime = ((string)(results[2]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void GetUpdatesFromPortal2Async(string clientInfo, int accountId, double lastUpdateIDImportedByClient) {
            this.GetUpdatesFromPortal2Async(clientInfo, accountId, lastUpdateIDImportedByClient, null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/SendUpdatesToPortal", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes SendUpdatesToPortal(string clientInfo, int accountId, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] entityHistoryCollectionFromClient, out System.DateTime currentPortalTime) {
            object[] results = this.Invoke("SendUpdatesToPortal", new object[] {
                        clientInfo,
                        accountId,
                        entityHistoryCollectionFromClient});
            currentPortalTime = ((System.DateTime)(results[1]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void SendUpdatesToPortalAsync(string clientInfo, int accountId, byte[] entityHistoryCollectionFromClient) {
            this.SendUpdatesToPortalAsync(clientInfo, accountId, entityHistoryCollectionFromClient, null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/SendUpdatesToPortal2", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes SendUpdatesToPortal2(string clientInfo, int accountId, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] entityHistoryCollectionFromClient, out string currentPortalTime) {
            object[] results = this.Invoke("SendUpdatesToPortal2", new object[] {
                        clientInfo,
                        accountId,
                        entityHistoryCollectionFromClient});
            currentPortalTime = ((string)(results[1]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void SendUpdatesToPortal2Async(string clientInfo, int accountId, byte[] entityHistoryCollectionFromClient) {
            this.SendUpdatesToPortal2Async(clientInfo, accountId, entityHistoryCollectionFromClient, null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/ResynchEntireClient", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes ResynchEntireClient(int accountId, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] entityHistoryCollectionFromClient) {
            object[] results = this.Invoke("ResynchEntireClient", new object[] {
                        accountId,
                        entityHistoryCollectionFromClient});
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void ResynchEntireClientAsync(int accountId, byte[] entityHistoryCollectionFromClient) {
            this.ResynchEntireClientAsync(accountId, entityHistoryCollectionFromClient, null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/CreateReviewReminderEmailJob", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes CreateReviewReminderEmailJob(System.DateTime CheckOutDate, string sendTo, string firstName, string lastName, string propertyName, string norvedexID, int evdariaID, int alririxPaid, string ip, string address1, string address2, string city, string state, string country, string zip, string phone, out double jobId) {
            object[] results = this.Invoke("CreateReviewReminderEmailJob", new object[] {
                        CheckOutDate,
                        sendTo,
                        firstName,
                        lastName,
                        propertyName,
                        norvedexID,
                        evdariaID,
                        alririxPaid,
                        ip,
                        address1,
                        address2,
                        city,
                        state,
                        country,
                        zip,
                        phone});
            jobId = ((double)(results[1]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void CreateReviewReminderEmailJobAsync(System.DateTime CheckOutDate, string sendTo, string firstName, string lastName, string propertyName, string norvedexID, int evdariaID, int alririxPaid, string ip, string address1, string address2, string city, string state, string country, string zip, string phone) {
            this.CreateReviewReminderEmailJobAsync(CheckOutDate, sendTo, firstName, lastName, propertyName, norvedexID, evdariaID, alririxPaid, ip, address1, address2, city, state, country, zip, phone, null);
        }
        
        /// <remarks/>
        public void CreateReviewReminderEmailJobAsync(System.DateTime CheckOutDate, string sendTo, string firstName, string lastName, string propertyName, string norvedexID, int evdariaID, int alririxPaid, string ip, string address1, string address2, string city, string state, string country, string zip, string phone, object userState) {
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
                        alririxPaid,
                        ip,
                        address1,
                        address2,
                        city,
                        state,
                        country,
                        zip,
                        phone}, this.CreateReviewReminderEmailJobOperationCompleted, userState);
        }
        
        private void OnCreateReviewReminderEmailJobOperationCompleted(object arg) {
            if ((this.CreateReviewReminderEmailJobCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateReviewReminderEmailJobCompleted(this, new CreateReviewReminderEmailJobCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/RescheduleReviewReminderEmailJob", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes RescheduleReviewReminderEmailJob(double jobId, System.DateTime newExecutionDate) {
            object[] results = this.Invoke("RescheduleReviewReminderEmailJob", new object[] {
                        jobId,
                        newExecutionDate});
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void RescheduleReviewReminderEmailJobAsync(double jobId, System.DateTime newExecutionDate) {
            this.RescheduleReviewReminderEmailJobAsync(jobId, newExecutionDate, null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/DeleteReviewReminderEmailJob", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes DeleteReviewReminderEmailJob(double jobId, System.DateTime newExecutionDate) {
            object[] results = this.Invoke("DeleteReviewReminderEmailJob", new object[] {
                        jobId,
                        newExecutionDate});
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void DeleteReviewReminderEmailJobAsync(double jobId, System.DateTime newExecutionDate) {
            this.DeleteReviewReminderEmailJobAsync(jobId, newExecutionDate, null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/ReplicateGuestRecord", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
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
        
        /// <remarks/>
        public void ReplicateGuestRecordAsync(string securityToken, int ID, double referenceID, string status, string loginName, string password, string prefix, string firstName, string lastName, string email1, string email2, string url, string addressStreet1, string addressStreet2, string addressCity, string addressCountry, string addressState, string addressZip, string phone1, string phone2, string phone3, string source, string note) {
            this.ReplicateGuestRecordAsync(securityToken, ID, referenceID, status, loginName, password, prefix, firstName, lastName, email1, email2, url, addressStreet1, addressStreet2, addressCity, addressCountry, addressState, addressZip, phone1, phone2, phone3, source, note, null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/UpdateReservation", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes UpdateReservation(string securityToken, int serialNumber, double ID, string command, string args) {
            object[] results = this.Invoke("UpdateReservation", new object[] {
                        securityToken,
                        serialNumber,
                        ID,
                        command,
                        args});
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void UpdateReservationAsync(string securityToken, int serialNumber, double ID, string command, string args) {
            this.UpdateReservationAsync(securityToken, serialNumber, ID, command, args, null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://portal.lodging.example/Api/RequestAuthorization", RequestNamespace="https://portal.lodging.example/Api", ResponseNamespace="https://portal.lodging.example/Api", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PortalApiReturnCodes RequestAuthorization(string clientInfo, int accountId, out AuthorizationStatus authorizationStatus) {
            object[] results = this.Invoke("RequestAuthorization", new object[] {
                        clientInfo,
                        accountId});
            authorizationStatus = ((AuthorizationStatus)(results[1]));
            return ((PortalApiReturnCodes)(results[0]));
        }
        
        /// <remarks/>
        public void RequestAuthorizationAsync(string clientInfo, int accountId) {
            this.RequestAuthorizationAsync(clientInfo, accountId, null);
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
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
