namespace BelneVel.Dtms.Common.Xml.FDTCIPScanIdentSchema {
    
    
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public enum configuredState {
        
        Unknown,
        
        configuredAndPhysicallyAvailable,
        
        configuredAndNotPhysicallyAvailable,
        
        availableButNotConfigured,
        
        notApplicable,
    }
    
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public enum resultState {
        
        Unknown,
        
        provisional,
        
        final,
        
        error,
        idle,
    }
}
