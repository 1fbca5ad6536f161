#pragma warning disable 1591

namespace BelneVel.Dtms.Common.Xml.FDTDataTypesSchema {
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class SubstituteValue : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        /// <remarks/>
        public string nodeId {get;set;}

        /// <remarks/>
        public SubstituteType SubstituteType {get;set;}

        /// <remarks/>
        public Variant Variant {get;set;}

        /// <remarks/>
        public System.Xml.Schema.XmlSchema GetSchema() { return(null); }

        /// <remarks/>
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "SubstituteValue", "x-schema:FDTDataTypesSchema.xml");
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
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.EndElement:
                            goto loop;
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "SubstituteType":
                                    this.SubstituteType = new SubstituteType();
                                    this.SubstituteType.ReadXml(reader);
                                    break;
                                case "Variant":
                                    this.Variant = new Variant();
                                    this.Variant.ReadXml(reader);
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
        }

        /// <remarks/>
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("SubstituteValue", "x-schema:FDTDataTypesSchema.xml");
            if (nodeId != null)
                writer.WriteAttributeString("nodeId", null, nodeId);
            if (SubstituteType != null)
                SubstituteType.WriteXml(writer);
            if (Variant != null)
                Variant.WriteXml(writer);
            writer.WriteEndElement();
        }
    }
}

#pragma warning restore 1591
