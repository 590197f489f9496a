// The companion types wsdl.exe writes beside the PmsApi proxy (PmsApi.cs): one delegate and one
// AsyncCompletedEventArgs per web method, with Result and one property per out parameter.
namespace Norvedex.Pms.ImmediateJobs.NorvedexPortalApi {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void TestConnectivityCompletedEventHandler(object sender, TestConnectivityCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TestConnectivityCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal TestConnectivityCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public string Result { get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void GetLatestJobFilesCompletedEventHandler(object sender, GetLatestJobFilesCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetLatestJobFilesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetLatestJobFilesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public FileDescriptor[] Result { get { this.RaiseExceptionIfNecessary(); return ((FileDescriptor[])(this.results[0])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void GetJobFileDownloadUrlCompletedEventHandler(object sender, GetJobFileDownloadUrlCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetJobFileDownloadUrlCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetJobFileDownloadUrlCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public string Result { get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void GetLatestVersionFromPortalCompletedEventHandler(object sender, GetLatestVersionFromPortalCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetLatestVersionFromPortalCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetLatestVersionFromPortalCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
        public byte[] UpdateFile { get { this.RaiseExceptionIfNecessary(); return ((byte[])(this.results[1])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void CheckForNewClientVersionCompletedEventHandler(object sender, CheckForNewClientVersionCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CheckForNewClientVersionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal CheckForNewClientVersionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
        public string Path { get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[1])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void SetClientDownloadCompleteCompletedEventHandler(object sender, SetClientDownloadCompleteCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SetClientDownloadCompleteCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal SetClientDownloadCompleteCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void SetJobDownloadCompleteCompletedEventHandler(object sender, SetJobDownloadCompleteCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SetJobDownloadCompleteCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal SetJobDownloadCompleteCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void RemoveComputersForPaidCompletedEventHandler(object sender, RemoveComputersForPaidCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class RemoveComputersForPaidCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal RemoveComputersForPaidCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void HowManyComputersForPaidCompletedEventHandler(object sender, HowManyComputersForPaidCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class HowManyComputersForPaidCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal HowManyComputersForPaidCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
        public int Count { get { this.RaiseExceptionIfNecessary(); return ((int)(this.results[1])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void GetComputerStatusCompletedEventHandler(object sender, GetComputerStatusCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetComputerStatusCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetComputerStatusCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
        public string Status { get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[1])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void GetComputerStatus2CompletedEventHandler(object sender, GetComputerStatus2CompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetComputerStatus2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetComputerStatus2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
        public string Status { get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[1])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void ActivateComputerCompletedEventHandler(object sender, ActivateComputerCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ActivateComputerCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal ActivateComputerCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void DeactivateComputerCompletedEventHandler(object sender, DeactivateComputerCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class DeactivateComputerCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal DeactivateComputerCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void DeactivateAllComputersForPaidCompletedEventHandler(object sender, DeactivateAllComputersForPaidCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class DeactivateAllComputersForPaidCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal DeactivateAllComputersForPaidCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void ValidateMovementTicketCompletedEventHandler(object sender, ValidateMovementTicketCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ValidateMovementTicketCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal ValidateMovementTicketCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void ValidateMovementTicket2CompletedEventHandler(object sender, ValidateMovementTicket2CompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ValidateMovementTicket2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal ValidateMovementTicket2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void GetValidMovementTicketCompletedEventHandler(object sender, GetValidMovementTicketCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetValidMovementTicketCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetValidMovementTicketCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
        public string Ticket { get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[1])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void SetComputerMovingCompletedEventHandler(object sender, SetComputerMovingCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SetComputerMovingCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal SetComputerMovingCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void MoveComputerCompletedEventHandler(object sender, MoveComputerCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class MoveComputerCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal MoveComputerCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void RequestComputerActivityCompletedEventHandler(object sender, RequestComputerActivityCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class RequestComputerActivityCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal RequestComputerActivityCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
        public string ComputerStatus { get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[1])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void HapiCreateCustomerCompletedEventHandler(object sender, HapiCreateCustomerCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class HapiCreateCustomerCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal HapiCreateCustomerCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void HapiCreateSensitiveFormCompletedEventHandler(object sender, HapiCreateSensitiveFormCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class HapiCreateSensitiveFormCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal HapiCreateSensitiveFormCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
        public string FormString { get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[1])); } }
        public string ErrorMessage { get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[2])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void HapiGetSensitiveFormCompletedEventHandler(object sender, HapiGetSensitiveFormCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class HapiGetSensitiveFormCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal HapiGetSensitiveFormCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
        public string NewFormString { get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[1])); } }
        public string ErrorMessage { get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[2])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void HapiCloseSessionCompletedEventHandler(object sender, HapiCloseSessionCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class HapiCloseSessionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal HapiCloseSessionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
        public string ErrorMessage { get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[1])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void HapiCreateSessionCompletedEventHandler(object sender, HapiCreateSessionCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class HapiCreateSessionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal HapiCreateSessionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
        public string HapiSession { get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[1])); } }
        public string ErrorMessage { get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[2])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void HapiCreatePaymentGateWayCompletedEventHandler(object sender, HapiCreatePaymentGateWayCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class HapiCreatePaymentGateWayCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal HapiCreatePaymentGateWayCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
        public int PaymentGatewayCount { get { this.RaiseExceptionIfNecessary(); return ((int)(this.results[1])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void HapiCreatePanPrivateCompletedEventHandler(object sender, HapiCreatePanPrivateCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class HapiCreatePanPrivateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal HapiCreatePanPrivateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void HapiCreatePanRevealCompletedEventHandler(object sender, HapiCreatePanRevealCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class HapiCreatePanRevealCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal HapiCreatePanRevealCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void HapiProcessAuthorizeCompletedEventHandler(object sender, HapiProcessAuthorizeCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class HapiProcessAuthorizeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal HapiProcessAuthorizeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
        public string SerialResponse { get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[1])); } }
        public string ErrorMessage { get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[2])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void HapiProcessCreditCompletedEventHandler(object sender, HapiProcessCreditCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class HapiProcessCreditCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal HapiProcessCreditCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
        public string SerialResponse { get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[1])); } }
        public string ErrorMessage { get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[2])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void HapiProcessSaleCompletedEventHandler(object sender, HapiProcessSaleCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class HapiProcessSaleCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal HapiProcessSaleCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
        public string SerialResponse { get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[1])); } }
        public string ErrorMessage { get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[2])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void HapiProcessRefundCompletedEventHandler(object sender, HapiProcessRefundCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class HapiProcessRefundCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal HapiProcessRefundCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
        public string SerialResponse { get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[1])); } }
        public string ErrorMessage { get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[2])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void HapiProcessCaptureCompletedEventHandler(object sender, HapiProcessCaptureCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class HapiProcessCaptureCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal HapiProcessCaptureCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
        public string SerialResponse { get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[1])); } }
        public string ErrorMessage { get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[2])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void HapiValidateSensitiveFormCompletedEventHandler(object sender, HapiValidateSensitiveFormCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class HapiValidateSensitiveFormCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal HapiValidateSensitiveFormCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
        public string NewFormString { get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[1])); } }
        public string ErrorMessage { get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[2])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void HapiCreateUserPanCompletedEventHandler(object sender, HapiCreateUserPanCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class HapiCreateUserPanCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal HapiCreateUserPanCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
        public string PanString { get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[1])); } }
        public string ErrorMessage { get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[2])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void GetRestoreInformationDiagnostic2CompletedEventHandler(object sender, GetRestoreInformationDiagnostic2CompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetRestoreInformationDiagnostic2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetRestoreInformationDiagnostic2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
        public int MinSerialNumber { get { this.RaiseExceptionIfNecessary(); return ((int)(this.results[1])); } }
        public int MaxSerialNumber { get { this.RaiseExceptionIfNecessary(); return ((int)(this.results[2])); } }
        public int NumberOfEntities { get { this.RaiseExceptionIfNecessary(); return ((int)(this.results[3])); } }
        public string CurrentPortalTime { get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[4])); } }
        public string InstanceId { get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[5])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void GetRestoreInformationDiagnosticCompletedEventHandler(object sender, GetRestoreInformationDiagnosticCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetRestoreInformationDiagnosticCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetRestoreInformationDiagnosticCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
        public int MinSerialNumber { get { this.RaiseExceptionIfNecessary(); return ((int)(this.results[1])); } }
        public int MaxSerialNumber { get { this.RaiseExceptionIfNecessary(); return ((int)(this.results[2])); } }
        public int NumberOfEntities { get { this.RaiseExceptionIfNecessary(); return ((int)(this.results[3])); } }
        public System.DateTime CurrentPortalTime { get { this.RaiseExceptionIfNecessary(); return ((System.DateTime)(this.results[4])); } }
        public string InstanceId { get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[5])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void GetRestoreInformation2CompletedEventHandler(object sender, GetRestoreInformation2CompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetRestoreInformation2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetRestoreInformation2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
        public int MinSerialNumber { get { this.RaiseExceptionIfNecessary(); return ((int)(this.results[1])); } }
        public int MaxSerialNumber { get { this.RaiseExceptionIfNecessary(); return ((int)(this.results[2])); } }
        public int NumberOfEntities { get { this.RaiseExceptionIfNecessary(); return ((int)(this.results[3])); } }
        public string CurrentPortalTime { get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[4])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void GetRestoreInformationCompletedEventHandler(object sender, GetRestoreInformationCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetRestoreInformationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetRestoreInformationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
        public int MinSerialNumber { get { this.RaiseExceptionIfNecessary(); return ((int)(this.results[1])); } }
        public int MaxSerialNumber { get { this.RaiseExceptionIfNecessary(); return ((int)(this.results[2])); } }
        public int NumberOfEntities { get { this.RaiseExceptionIfNecessary(); return ((int)(this.results[3])); } }
        public System.DateTime CurrentPortalTime { get { this.RaiseExceptionIfNecessary(); return ((System.DateTime)(this.results[4])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void GetPortalTimeCompletedEventHandler(object sender, GetPortalTimeCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetPortalTimeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetPortalTimeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
        public System.DateTime CurrentPortalTime { get { this.RaiseExceptionIfNecessary(); return ((System.DateTime)(this.results[1])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void GetRestoreChunkCompletedEventHandler(object sender, GetRestoreChunkCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetRestoreChunkCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetRestoreChunkCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
        public byte[] EntityHistoryCollection { get { this.RaiseExceptionIfNecessary(); return ((byte[])(this.results[1])); } }
        public int NumberOfEntities { get { this.RaiseExceptionIfNecessary(); return ((int)(this.results[2])); } }
        public int LastSerialInChunk { get { this.RaiseExceptionIfNecessary(); return ((int)(this.results[3])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void GetRestoreDictionariesCompletedEventHandler(object sender, GetRestoreDictionariesCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetRestoreDictionariesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetRestoreDictionariesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
        public byte[] BinarySerialNumbers { get { this.RaiseExceptionIfNecessary(); return ((byte[])(this.results[1])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void GetRestoreChunk2CompletedEventHandler(object sender, GetRestoreChunk2CompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetRestoreChunk2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetRestoreChunk2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
        public byte[] EntityHistoryCollection { get { this.RaiseExceptionIfNecessary(); return ((byte[])(this.results[1])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void GetLastUpdateIDImportedByPortalCompletedEventHandler(object sender, GetLastUpdateIDImportedByPortalCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetLastUpdateIDImportedByPortalCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetLastUpdateIDImportedByPortalCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
        public double LastUpdateIDImportedByPortal { get { this.RaiseExceptionIfNecessary(); return ((double)(this.results[1])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void GetUpdatesFromPortalCompletedEventHandler(object sender, GetUpdatesFromPortalCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetUpdatesFromPortalCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetUpdatesFromPortalCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
        public byte[] EntityHistoryCollectionFromPortal { get { this.RaiseExceptionIfNecessary(); return ((byte[])(this.results[1])); } }
        public System.DateTime CurrentPortalTime { get { this.RaiseExceptionIfNecessary(); return ((System.DateTime)(this.results[2])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void GetUpdatesFromPortal2CompletedEventHandler(object sender, GetUpdatesFromPortal2CompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetUpdatesFromPortal2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetUpdatesFromPortal2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
        public byte[] EntityHistoryCollectionFromPortal { get { this.RaiseExceptionIfNecessary(); return ((byte[])(this.results[1])); } }
        public string CurrentPortalTime { get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[2])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void SendUpdatesToPortalCompletedEventHandler(object sender, SendUpdatesToPortalCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SendUpdatesToPortalCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal SendUpdatesToPortalCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
        public System.DateTime CurrentPortalTime { get { this.RaiseExceptionIfNecessary(); return ((System.DateTime)(this.results[1])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void SendUpdatesToPortal2CompletedEventHandler(object sender, SendUpdatesToPortal2CompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SendUpdatesToPortal2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal SendUpdatesToPortal2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
        public string CurrentPortalTime { get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[1])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void ResynchEntireClientCompletedEventHandler(object sender, ResynchEntireClientCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ResynchEntireClientCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal ResynchEntireClientCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void CreateReviewReminderEmailJobCompletedEventHandler(object sender, CreateReviewReminderEmailJobCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CreateReviewReminderEmailJobCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal CreateReviewReminderEmailJobCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
        public double JobId { get { this.RaiseExceptionIfNecessary(); return ((double)(this.results[1])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void RescheduleReviewReminderEmailJobCompletedEventHandler(object sender, RescheduleReviewReminderEmailJobCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class RescheduleReviewReminderEmailJobCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal RescheduleReviewReminderEmailJobCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void DeleteReviewReminderEmailJobCompletedEventHandler(object sender, DeleteReviewReminderEmailJobCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class DeleteReviewReminderEmailJobCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal DeleteReviewReminderEmailJobCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void ReplicateGuestRecordCompletedEventHandler(object sender, ReplicateGuestRecordCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ReplicateGuestRecordCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal ReplicateGuestRecordCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void UpdateReservationCompletedEventHandler(object sender, UpdateReservationCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class UpdateReservationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal UpdateReservationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void RequestAuthorizationCompletedEventHandler(object sender, RequestAuthorizationCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class RequestAuthorizationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal RequestAuthorizationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public PortalApiReturnCodes Result { get { this.RaiseExceptionIfNecessary(); return ((PortalApiReturnCodes)(this.results[0])); } }
        public AuthorizationStatus AuthorizationStatus { get { this.RaiseExceptionIfNecessary(); return ((AuthorizationStatus)(this.results[1])); } }
    }
}
