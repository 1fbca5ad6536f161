namespace BelneVel.Dtms.Common.Xml.FDTCIPDTMParameterSchema {
    using System.Xml;
    using System.Xml.Linq;
    using System.Xml.Serialization;

    /// <summary>
    /// The trigger and transport class of a CIP connection.
    /// Nothing here reads its parts, so the element is kept whole and written back unchanged.
    /// </summary>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0")]
    public class TriggerAndTransport : IXmlSerializable, IXmlWritable, IXmlReadable {

        private XElement element;

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "TriggerAndTransport", "x-schema:FDTCIPDTMParameterSchema.xml");
            using (XmlReader subtree = reader.ReadSubtree()) {
                subtree.MoveToContent();
                this.element = XElement.Load(subtree);
            }
        }

        public void WriteXml(XmlWriter writer) {
            if (this.element != null) {
                this.element.WriteTo(writer);
                return;
            }
            writer.WriteStartElement("TriggerAndTransport", "x-schema:FDTCIPDTMParameterSchema.xml");
            writer.WriteEndElement();
        }
    }
}
