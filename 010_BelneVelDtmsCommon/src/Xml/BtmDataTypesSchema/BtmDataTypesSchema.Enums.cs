namespace BelneVel.Dtms.Common.Xml.BtmDataTypesSchema {
    
    
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public enum usage {
        
        Unknown,
        
        contained,
        
        input,
        
        output,
        
        eventSource,
        
        eventSink,
    }
}
