namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.profibus.com/GSDML/2003/11/DeviceProfile")]
    public class FDestAdd : FEnumValue
    {
        public FDestAdd() : base("F_Dest_Add"){}
    }
}
