namespace Norvedex.Pms.Jobs.NorvedexPortalApi {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://Secure.Mellerix.com/Api")]
    public enum AuthorizationStatus {
        
        /// <remarks/>
        Authorized,
        
        /// <remarks/>
        Unauthorized,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://Secure.Mellerix.com/Api")]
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
    }
}
