namespace BelneVel.Dtms.Common.Xml.FDTArcLinkChannelParameterSchema {
    
    
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public enum iecDataType {
        
        Unknown,
        
        BOOL,
        
        SINT,
        
        INT,
        
        DINT,
        
        LINT,
        
        USINT,
        
        UINT,
        
        UDINT,
        
        ULINT,
        
        REAL,
        
        LREAL,
        
        TIME,
        
        DATE,
        
        TIMEOFDAY,
        
        DATEANDTIME,
        
        STRING,
        
        BYTE,
        
        WORD,
        
        DWORD,
        
        LWORD,
        
        WSTRING,
        
        UNKNOWN_1,
    }
}
