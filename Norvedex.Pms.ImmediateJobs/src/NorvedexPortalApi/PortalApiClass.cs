// The data types wsdl.exe writes beside the PmsApi proxy (PmsApi.cs), in the proxy's namespace: the
// portal's return codes and authorization status, and the file descriptor GetLatestJobFiles returns
// (the wire form of Norvedex.Common.FileDescriptor / BaseReflectedInfo: their public fields).
namespace Norvedex.Pms.ImmediateJobs.NorvedexPortalApi {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://portal.lodging.example/Api")]
    public enum AuthorizationStatus {
        /// <remarks/>
        Authorized,
        /// <remarks/>
        Unauthorized,
    }

    /// <remarks/>
    // The first twelve as in Norvedex.Pms.Business.PortalApiReturnCodes; the rest are the codes the
    // portal also returns to the Jobs copy of this proxy (Norvedex.Pms.Jobs), so that XmlSerializer can read every one.
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://portal.lodging.example/Api")]
    public enum PortalApiReturnCodes {
        /// <remarks/>
        Success,
        /// <remarks/>
        JobFilesOutdated,
        /// <remarks/>
        InvalidAccountID,
        /// <remarks/>
        AuthenticationFailed,
        /// <remarks/>
        InstanceIDMismatch,
        /// <remarks/>
        OtherException,
        /// <remarks/>
        ClientSchemaTooOld,
        /// <remarks/>
        DiagnosticMode,
        /// <remarks/>
        Locked,
        /// <remarks/>
        ComputerMismatch,
        /// <remarks/>
        PortalDisabled,
        /// <remarks/>
        BadLocalReplication,
        /// <remarks/>
        OK,
        /// <remarks/>
        OK_NoMoreData,
        /// <remarks/>
        OK_MoreData_HighID,
        /// <remarks/>
        Failure,
        /// <remarks/>
        AccountDoesNotExist,
        /// <remarks/>
        AccountResubmissionRequired,
        /// <remarks/>
        AccountSynchDisabled,
        /// <remarks/>
        BehindPortal,
        /// <remarks/>
        ClientIPAddressNotInRange,
        /// <remarks/>
        ClientKeyExpired,
        /// <remarks/>
        ClientVersionTooLow,
        /// <remarks/>
        ClientVersionValidationFailed,
        /// <remarks/>
        ClientVersionValidationFailed2,
        /// <remarks/>
        ComputerHasMoved,
        /// <remarks/>
        CurrentClientVersionWouldViolateSubscription,
        /// <remarks/>
        DataChecksumError,
        /// <remarks/>
        DeploymentRequired,
        /// <remarks/>
        SendingDeniedDueToDiagnosticsMode,
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FileDescriptor))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://portal.lodging.example/Api")]
    public partial class BaseReflectedInfo {
        private string nameField;
        private string typeNameField;
        /// <remarks/>
        public string Name { get { return this.nameField; } set { this.nameField = value; } }
        /// <remarks/>
        public string TypeName { get { return this.typeNameField; } set { this.typeNameField = value; } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://portal.lodging.example/Api")]
    public partial class FileDescriptor : BaseReflectedInfo {
        private string hashField;
        private byte[] fileContentsField;
        private bool isFileContentsZippedField;
        private string pathField;
        /// <remarks/>
        public string Hash { get { return this.hashField; } set { this.hashField = value; } }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] FileContents { get { return this.fileContentsField; } set { this.fileContentsField = value; } }
        /// <remarks/>
        public bool IsFileContentsZipped { get { return this.isFileContentsZippedField; } set { this.isFileContentsZippedField = value; } }
        /// <remarks/>
        public string Path { get { return this.pathField; } set { this.pathField = value; } }
    }
}
