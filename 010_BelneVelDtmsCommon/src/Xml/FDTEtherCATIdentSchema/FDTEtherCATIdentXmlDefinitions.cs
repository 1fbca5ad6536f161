namespace BelneVel.Dtms.Common.Xml.FDTEtherCATIdentSchema
{
    using System;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="x-schema:FDTEtherCATIdentSchema.xml")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="x-schema:FDTEtherCATIdentSchema.xml", IsNullable=false)]
    public enum busProtocol {
        
        EtherCAT,
    }
    
    internal static class EnumerationHelper {
        
        internal static FDTEtherCATIdentSchema.busProtocol ParsebusProtocol(string value) {
            switch (value) {
                case "EtherCAT":
                    return FDTEtherCATIdentSchema.busProtocol.EtherCAT;
                default:
                    throw new System.InvalidOperationException(value + " is invalid for busProtocol");
            }
        }
        
        internal static string ToString(this FDTEtherCATIdentSchema.busProtocol value) {
            switch (value) {
                case FDTEtherCATIdentSchema.busProtocol.EtherCAT:
                    return "EtherCAT";
                default:
                    throw new System.InvalidOperationException(value + " is invalid fo busProtocol");
            }
        }
    }
}
