/*
 * An XDR ElementType declaration. It holds content, model and order settings, the data type, and
 * the attribute, element and group references that make up its content model.
 */
using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms {
    public class XmlDomElement {
        /// <summary>
        /// These are only fallbacks. A value is written out only while its Specified flag is true,
        /// and it is kept when the attribute is absent on read.
        /// </summary>
        public XmlDomElement() {
            this.Content = XmlDomContent.Mixed;
            this.Model = XmlDomModel.Closed;
            this.Order = XmlDomOrder.Sequential;
        }

        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("content")]
        public XmlDomContent Content { get; set; }

        [XmlIgnore]
        public bool ContentSpecified { get; set; }

        [XmlAttribute("type", Namespace = "urn:schemas-microsoft-com:datatypes")]
        public string Type { get; set; }

        [XmlAttribute("model")]
        public XmlDomModel Model { get; set; }

        [XmlIgnore]
        public bool ModelSpecified { get; set; }

        [XmlAttribute("order")]
        public XmlDomOrder Order { get; set; }

        [XmlIgnore]
        public bool OrderSpecified { get; set; }

        [XmlElement("attribute")]
        public XmlDomAttributeReference[] Attributes { get; set; }

        [XmlElement("element")]
        public XmlDomElementReference[] Elements { get; set; }

        [XmlElement("group")]
        public XmlDomGroup[] Groups { get; set; }
    }
}
