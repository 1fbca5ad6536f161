namespace BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema {
    
    
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public enum dataType {
        
        Unknown,
        
        byte_1,
        
        float_1,
        
        double_1,
        
        int_1,
        
        unsigned,
        
        enumerator,
        
        bitEnumerator,
        
        index,
        
        ascii,
        
        password,
        
        bitString,
        
        hexString,
        
        date,
        
        time,
        
        dateAndTime,
        
        duration,
        
        binary,
        
        structured,
        
        dtmSpecific,
    }
}
