namespace BelneVel.Dtms.Common.Xml.FDTProcessImageSchema {
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class Signals : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string fdt_nodeId { get; set; }

        public Signal[] Signal { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"Signals", @"x-schema:FDTProcessImageSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        continue;
                    case @"fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        continue;
                }
                if (!(reader.Prefix == @"xmlns")) {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            System.Collections.Generic.List<Signal> Signal_list = new System.Collections.Generic.List<Signal>();
            if (!isEmptyElement) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element: {
                                switch (reader.LocalName) {
                                    case @"Signal":
                                        SerializerHelper.ReadNew(Signal_list, reader);
                                        break;
                                    default:
                                        SerializerHelper.UnexpectedElement(reader); break;
                                }
                                break;
                            }
                        case System.Xml.XmlNodeType.Comment:
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            this.Signal = Signal_list.ToArray();
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement(@"Signals", @"x-schema:FDTProcessImageSchema.xml"); // @Signals
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString(@"nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            SerializerHelper.WriteXml(this.Signal, writer, null, null);
            writer.WriteEndElement();
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class Signal : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string fdt_nodeId { get; set; }
        public string name { get; set; }
        public iecDataType iecDataType { get; set; }
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.dataType fdt_dataType { get; set; }
        public uint dataLength { get; set; }
        public uint startAddress { get; set; }
        public uint addressOffset { get; set; }
        public bool addressOffsetSpecified { get; set; }

        public Signals Signals { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"Signal", @"x-schema:FDTProcessImageSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            bool hasName = false;
            bool hasIecDataType = false;
            bool hasDataType = false;
            bool hasDataLength = false;
            bool hasStartAddress = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        continue;
                    case @"fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    case @"name":
                        this.name = string.Intern(reader.Value);
                        hasName = true;
                        continue;
                    case @"iecDataType":
                        this.iecDataType = EnumerationHelper.ParseiecDataType(string.Intern(reader.Value));
                        hasIecDataType = true;
                        continue;
                    case @"fdt:dataType":
                        this.fdt_dataType = BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ParsedataType(string.Intern(reader.Value));
                        hasDataType = true;
                        continue;
                    case @"dataLength":
                        this.dataLength = System.UInt32.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        hasDataLength = true;
                        continue;
                    case @"startAddress":
                        this.startAddress = System.UInt32.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        hasStartAddress = true;
                        continue;
                    case @"addressOffset":
                        this.addressOffset = System.UInt32.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        this.addressOffsetSpecified = true;
                        continue;
                }
                if (!(reader.Prefix == @"xmlns")) {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            SerializerHelper.ExpectAttribute(!hasName, @"name");
            SerializerHelper.ExpectAttribute(!hasIecDataType, @"iecDataType");
            SerializerHelper.ExpectAttribute(!hasDataType, @"dataType");
            SerializerHelper.ExpectAttribute(!hasDataLength, @"dataLength");
            SerializerHelper.ExpectAttribute(!hasStartAddress, @"startAddress");
            if (!isEmptyElement) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element: {
                                switch (reader.LocalName) {
                                    case @"Signals":
                                        this.Signals = new Signals();
                                        this.Signals.ReadXml(reader);
                                        break;
                                    default:
                                        SerializerHelper.UnexpectedElement(reader); break;
                                }
                                break;
                            }
                        case System.Xml.XmlNodeType.Comment:
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            SerializerHelper.ExpectElement(this.Signals == null, @"Signals");
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement(@"Signal", @"x-schema:FDTProcessImageSchema.xml"); // @Signal
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString(@"nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString(@"name", null, this.name);
            writer.WriteAttributeString(@"iecDataType", null, EnumerationHelper.ToString(this.iecDataType));
            writer.WriteAttributeString(@"dataType", @"x-schema:FDTDataTypesSchema.xml", BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ToString(this.fdt_dataType));
            writer.WriteAttributeString(@"dataLength", null, this.dataLength.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString(@"startAddress", null, this.startAddress.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (this.addressOffsetSpecified) {
                writer.WriteAttributeString(@"addressOffset", null, this.addressOffset.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if (this.Signals != null) {
                this.Signals.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
