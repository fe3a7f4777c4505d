namespace VALLEMEX.WebParts.Common.SharepointWebs {
    
    
    /// <remarks/>
    [System.Runtime.Serialization.DataContractAttribute(Name="CustomizedPageStatus", Namespace="http://schemas.microsoft.com/sharepoint/soap/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    public enum CustomizedPageStatus {
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        None,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Uncustomized,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Customized,
    }

}
