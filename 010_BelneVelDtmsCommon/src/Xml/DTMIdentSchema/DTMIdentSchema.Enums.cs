namespace BelneVel.Dtms.Common.Xml.DTMIdentSchema {
    
    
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
