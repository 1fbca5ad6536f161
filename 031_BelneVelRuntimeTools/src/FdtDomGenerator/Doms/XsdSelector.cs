using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms
{
    /// <summary>
    /// Holds one xpath attribute; selector and field children both use it.
    /// </summary>
    public class XsdSelector
    {
        [XmlAttribute("xpath")]
        public string XPath { get; set; }
    }
}
