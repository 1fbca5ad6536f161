namespace BelneVel.Dtms.Common.Xml.FDTProfinetIODeviceTypeIdentSchema {
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// The manufacturers a DTM supports, as a value or as patterns.
    /// </summary>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0")]
    public class IdManufacturer : IXmlSerializable, IXmlWritable, IXmlReadable {

        public uint fdt_manufacturerId { get; set; }

        public bool fdt_manufacturerIdSpecified { get; set; }

        public BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.RegExpr[] pnioident_RegExpr { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "IdManufacturer", "x-schema:FDTProfinetIODeviceTypeIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            var list_pnioident_RegExpr = new System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.RegExpr>();
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "fdt:manufacturerId":
                        this.fdt_manufacturerId = uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        this.fdt_manufacturerIdSpecified = true;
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
            writer.WriteStartElement("IdManufacturer", "x-schema:FDTProfinetIODeviceTypeIdentSchema.xml");
            if (this.fdt_manufacturerIdSpecified) {
                writer.WriteAttributeString("manufacturerId", "x-schema:FDTDataTypesSchema.xml", this.fdt_manufacturerId.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            SerializerHelper.WriteXml(this.pnioident_RegExpr, writer, null, null);
            writer.WriteEndElement();
        }
    }
}
