namespace BelneVel.Dtms.Common.Xml.FDTCIPIdentSchema {
    
    
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public enum busProtocol {
        
        Unknown,
        
        protocol_CIP_DeviceNet,
        
        protocol_CIP_EthernetIP,
        
        protocol_CIP_ControlNet,
    }
    
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public enum idDTMSupportLevel {
        
        Unknown,
        
        genericSupport,
        
        profileSupport,
        
        blockspecificProfileSupport,
        
        specificSupport,
        
        identSupport,
    }
}
