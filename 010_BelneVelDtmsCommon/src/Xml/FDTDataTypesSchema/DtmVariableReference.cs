#pragma warning disable 1591

namespace BelneVel.Dtms.Common.Xml.FDTDataTypesSchema {
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class DtmVariableReference : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        /// <remarks/>
        public string nodeId {get;set;}

        /// <remarks/>
        public string reference {get;set;}

        /// <remarks/>
        public System.Xml.Schema.XmlSchema GetSchema() { return(null); }

        /// <remarks/>
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DtmVariableReference", "x-schema:FDTDataTypesSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "nodeId":
                        nodeId = string.Intern(reader.Value);
                        break;
                    case "reference":
                        reference = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(reference == null, "reference");
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.EndElement:
                            goto loop;
                        case System.Xml.XmlNodeType.Element:
                            string localName = reader.LocalName;
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case System.Xml.XmlNodeType.Comment:
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
                loop: ;
            }
        }

        /// <remarks/>
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("DtmVariableReference", "x-schema:FDTDataTypesSchema.xml");
            if (nodeId != null)
                writer.WriteAttributeString("nodeId", null, nodeId);
            writer.WriteAttributeString("reference", null, reference);
            writer.WriteEndElement();
        }
    }
}

#pragma warning restore 1591
