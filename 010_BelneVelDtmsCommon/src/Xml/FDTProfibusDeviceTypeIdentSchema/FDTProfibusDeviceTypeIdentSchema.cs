namespace BelneVel.Dtms.Common.Xml.FDTProfibusDeviceTypeIdentSchema {
    using System.Xml.Serialization;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class IdBusProtocol : IXmlSerializable, IXmlWritable, IXmlReadable {
        public Xml.FDTProfibusIdentSchema.busProtocol profibusident_busProtocol {
            get;
            set;
        }
        
        public bool profibusident_busProtocolSpecified {
            get;
            set;
        }
        
        public Xml.FDTProfibusIdentSchema.RegExpr[] profibusident_RegExpr {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "IdBusProtocol", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "profibusident:busProtocol":
                        this.profibusident_busProtocol = Xml.FDTProfibusIdentSchema.EnumerationHelper.ParsebusProtocol(string.Intern(reader.Value));
                        this.profibusident_busProtocolSpecified = true;
                        continue;
                    default:
                        if (reader.Prefix == "xmlns") {
                            continue;
                        }
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }

            System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.RegExpr> list_1 = new System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.RegExpr>();
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "RegExpr":
                                    SerializerHelper.ReadNew(list_1, reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Comment:
                            break;
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            this.profibusident_RegExpr = list_1.ToArray();
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("IdBusProtocol", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            if (this.profibusident_busProtocolSpecified) {
            writer.WriteAttributeString("busProtocol", "x-schema:FDTProfibusIdentSchema.xml", BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.EnumerationHelper.ToString(this.profibusident_busProtocol));
            }
            SerializerHelper.WriteXml(this.profibusident_RegExpr, writer, null, null);
            writer.WriteEndElement();
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class IdTypeID : IXmlSerializable, IXmlWritable, IXmlReadable {
        public byte[] profibusident_identNumber {
            get;
            set;
        }
        public Xml.FDTProfibusIdentSchema.RegExpr[] profibusident_RegExpr {
            get;
            set;
        }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "IdTypeID", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "profibusident:identNumber":
                        this.profibusident_identNumber = SerializerHelper.ParseHexBinary(string.Intern(reader.Value));
                        continue;
                    default:
                        if (reader.Prefix == "xmlns") {
                            continue;
                        }
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }

            System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.RegExpr> list_1 = new System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.RegExpr>();
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "RegExpr":
                                    SerializerHelper.ReadNew(list_1, reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Comment:
                            break;
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            this.profibusident_RegExpr = list_1.ToArray();
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("IdTypeID", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            if (this.profibusident_identNumber != null) {
            writer.WriteAttributeString("identNumber", "x-schema:FDTProfibusIdentSchema.xml", SerializerHelper.ToHexBinary(this.profibusident_identNumber));
            }
            SerializerHelper.WriteXml(this.profibusident_RegExpr, writer, null, null);
            writer.WriteEndElement();
        }

    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class Manufacturer_id : IXmlSerializable, IXmlWritable, IXmlReadable {
        public ushort profibusident_manufacturer_id {
            get;
            set;
        }
        
        public bool profibusident_manufacturer_idSpecified {
            get;
            set;
        }
        
        public Xml.FDTProfibusIdentSchema.RegExpr[] profibusident_RegExpr {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "Manufacturer_id", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "profibusident:manufacturer_id":
                        this.profibusident_manufacturer_id = ushort.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        this.profibusident_manufacturer_idSpecified = true;
                        continue;
                    default:
                        if (reader.Prefix == "xmlns") {
                            continue;
                        }
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }

            System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.RegExpr> list_1 = new System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.RegExpr>();
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "RegExpr":
                                    SerializerHelper.ReadNew(list_1, reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Comment:
                            break;
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            this.profibusident_RegExpr = list_1.ToArray();
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("Manufacturer_id", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            if (this.profibusident_manufacturer_idSpecified) {
            writer.WriteAttributeString("manufacturer_id", "x-schema:FDTProfibusIdentSchema.xml", this.profibusident_manufacturer_id.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            SerializerHelper.WriteXml(this.profibusident_RegExpr, writer, null, null);
            writer.WriteEndElement();
        }
    }
}
