#pragma warning disable 1591

namespace BelneVel.Dtms.Common.Xml.FDTDataTypesSchema {
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;
    using System.Collections.Generic;

    /// <remarks/>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class StructuredElements : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        /// <remarks/>
        public string nodeId {get;set;}

        /// <remarks/>
        public StructuredElement[] StructuredElement {get;set;}

        /// <remarks/>
        public System.Xml.Schema.XmlSchema GetSchema() { return(null); }

        /// <remarks/>
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "StructuredElements", "x-schema:FDTDataTypesSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "nodeId":
                        nodeId = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            List<StructuredElement> structuredElements = new List<StructuredElement>();
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.EndElement:
                            goto loop;
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "StructuredElement":
                                    SerializerHelper.ReadNew(structuredElements, reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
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
            StructuredElement = structuredElements.ToArray();
        }

        /// <remarks/>
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("StructuredElements", "x-schema:FDTDataTypesSchema.xml");
            if (nodeId != null)
                writer.WriteAttributeString("nodeId", null, nodeId);
            SerializerHelper.WriteXml(StructuredElement, writer, null, null);
            writer.WriteEndElement();
        }
    }
}

#pragma warning restore 1591
