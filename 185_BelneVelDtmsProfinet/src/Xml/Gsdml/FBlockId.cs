namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    using BelneVel.Dtms.Common;
    using System.Xml;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.profibus.com/GSDML/2003/11/DeviceProfile")]
    public class FBlockId :
        FNumberValue<uint>
    {
        public FBlockId() : base("F_Block_ID") { }
    }
}
