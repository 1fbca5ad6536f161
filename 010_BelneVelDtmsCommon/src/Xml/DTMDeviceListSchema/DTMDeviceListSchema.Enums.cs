namespace BelneVel.Dtms.Common.Xml.DTMDeviceListSchema {
    
    
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public enum errorInfo {
        
        Unknown,
        
        ok,
        
        failedToSet,
        
        failedDuplicateAddress,
        
        cancelled,
        
        dtmSpecificError,
    }
    
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public enum showUserInterface {
        
        Unknown,
        
        openUserInterface,
        
        noUserInterface,
        
        setNextValidAddress,
    }
}
