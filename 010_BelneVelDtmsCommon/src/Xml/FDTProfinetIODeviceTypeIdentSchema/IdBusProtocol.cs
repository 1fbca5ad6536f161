namespace BelneVel.Dtms.Common.Xml.FDTProfinetIODeviceTypeIdentSchema {
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// The bus protocols a DTM supports, as a value or as patterns.
    /// </summary>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0")]
    public class IdBusProtocol : IXmlSerializable, IXmlWritable, IXmlReadable {

        public BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.busProtocol pnioident_busProtocol { get; set; }

        public bool pnioident_busProtocolSpecified { get; set; }

        public BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.RegExpr[] pnioident_RegExpr { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "IdBusProtocol", "x-schema:FDTProfinetIODeviceTypeIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            var list_pnioident_RegExpr = new System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.RegExpr>();
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "pnioident:busProtocol":
                        this.pnioident_busProtocol = BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.EnumerationHelper.ParsebusProtocol(string.Intern(reader.Value));
                        this.pnioident_busProtocolSpecified = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "RegExpr":
                                    SerializerHelper.ReadNew(list_pnioident_RegExpr, reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            this.pnioident_RegExpr = list_pnioident_RegExpr.ToArray();
        }

        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("IdBusProtocol", "x-schema:FDTProfinetIODeviceTypeIdentSchema.xml");
            if (this.pnioident_busProtocolSpecified) {
                writer.WriteAttributeString("busProtocol", "x-schema:FDTProfinetIOIdentSchema.xml", BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.EnumerationHelper.ToString(this.pnioident_busProtocol));
            }
            SerializerHelper.WriteXml(this.pnioident_RegExpr, writer, null, null);
            writer.WriteEndElement();
        }
    }
}
