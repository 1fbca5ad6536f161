#pragma warning disable 1591

namespace BelneVel.Dtms.Common.Xml.FDTDataTypesSchema {
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;
    using System.Globalization;

    /// <remarks/>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class StructuredElement : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        /// <remarks/>
        public string nodeId {get;set;}

        /// <remarks/>
        public uint bitLength {get;set;}

        /// <remarks/>
        public Display Display {get;set;}

        /// <remarks/>
        public DtmVariableReference DtmVariableReference {get;set;}

        /// <remarks/>
        public System.Xml.Schema.XmlSchema GetSchema() { return(null); }

        /// <remarks/>
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "StructuredElement", "x-schema:FDTDataTypesSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool bitLength_specified = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "nodeId":
                        nodeId = string.Intern(reader.Value);
                        break;
                    case "bitLength":
                        bitLength = uint.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        bitLength_specified = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!bitLength_specified, "bitLength");
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.EndElement:
                            goto loop;
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "Display":
                                    this.Display = new Display();
                                    this.Display.ReadXml(reader);
                                    break;
                                case "DtmVariableReference":
                                    this.DtmVariableReference = new DtmVariableReference();
                                    this.DtmVariableReference.ReadXml(reader);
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
            writer.WriteStartElement("StructuredElement", "x-schema:FDTDataTypesSchema.xml");
            if (nodeId != null)
                writer.WriteAttributeString("nodeId", null, nodeId);
            writer.WriteAttributeString("bitLength", null, bitLength.ToString(CultureInfo.InvariantCulture));
            if (Display != null)
                Display.WriteXml(writer);
            if (DtmVariableReference != null)
                DtmVariableReference.WriteXml(writer);
            writer.WriteEndElement();
        }
    }
}

#pragma warning restore 1591
