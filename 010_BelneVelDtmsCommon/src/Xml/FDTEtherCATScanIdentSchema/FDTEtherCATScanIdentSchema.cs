namespace BelneVel.Dtms.Common.Xml.FDTEtherCATScanIdentSchema {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class ConfiguredStationAddress : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public ushort configuredStationAddress { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"ConfiguredStationAddress", @"x-schema:FDTEtherCATScanIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;

            bool found_V_configuredStationAddress = false;
            for (int n = reader.AttributeCount - 1; n >= 0; n--) {
                reader.MoveToAttribute(n);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        continue;

                    case @"configuredStationAddress":
                        this.configuredStationAddress = ushort.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        found_V_configuredStationAddress = true;
                        continue;

                    default:
                        if (reader.Prefix == @"xmlns") {
                            continue;
                        }
                        SerializerHelper.UnexpectedAttribute(reader);
                        continue;
                }
            }

            // Element validation
            SerializerHelper.ExpectAttribute(!found_V_configuredStationAddress, @"configuredStationAddress");

            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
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
        }

        public void WriteXml(System.Xml.XmlWriter writer) {

            writer.WriteStartElement(@"ConfiguredStationAddress", @"x-schema:FDTEtherCATScanIdentSchema.xml");
            writer.WriteAttributeString(@"configuredStationAddress", null, this.configuredStationAddress.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class SerialNumber : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string serialNumber { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"SerialNumber", @"x-schema:FDTEtherCATScanIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;

            for (int n = reader.AttributeCount - 1; n >= 0; n--) {
                reader.MoveToAttribute(n);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        continue;

                    case @"serialNumber":
                        this.serialNumber = string.Intern(reader.Value);
                        continue;

                    default:
                        if (reader.Prefix == @"xmlns") {
                            continue;
                        }
                        SerializerHelper.UnexpectedAttribute(reader);
                        continue;
                }
            }

            // Element validation
            SerializerHelper.ExpectAttribute(this.serialNumber == null, @"serialNumber");

            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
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
        }

        public void WriteXml(System.Xml.XmlWriter writer) {

            writer.WriteStartElement(@"SerialNumber", @"x-schema:FDTEtherCATScanIdentSchema.xml");
            writer.WriteAttributeString(@"serialNumber", null, this.serialNumber);
            writer.WriteEndElement();
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class BusProtocol : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public global::BelneVel.Dtms.Common.Xml.FDTEtherCATIdentSchema.busProtocol ethercatident_busProtocol { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"BusProtocol", @"x-schema:FDTEtherCATScanIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;

            bool found_NS_ethercatident_busProtocol = false;
            for (int n = reader.AttributeCount - 1; n >= 0; n--) {
                reader.MoveToAttribute(n);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        continue;

                    case @"ethercatident:busProtocol":
                        this.ethercatident_busProtocol = global::BelneVel.Dtms.Common.Xml.FDTEtherCATIdentSchema.EnumerationHelper.ParsebusProtocol(string.Intern(reader.Value));
                        found_NS_ethercatident_busProtocol = true;
                        continue;

                    default:
                        if (reader.Prefix == @"xmlns") {
                            continue;
                        }
                        SerializerHelper.UnexpectedAttribute(reader);
                        continue;
                }
            }

            // Element validation
            SerializerHelper.ExpectAttribute(!found_NS_ethercatident_busProtocol, @"busProtocol");

            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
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
        }

        public void WriteXml(System.Xml.XmlWriter writer) {

            writer.WriteStartElement(@"BusProtocol", @"x-schema:FDTEtherCATScanIdentSchema.xml");
            writer.WriteAttributeString(@"busProtocol", @"x-schema:FDTEtherCATIdentSchema.xml", global::BelneVel.Dtms.Common.Xml.FDTEtherCATIdentSchema.EnumerationHelper.ToString(this.ethercatident_busProtocol));
            writer.WriteEndElement();
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class VendorId : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string ethercatident_vendorID { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"VendorId", @"x-schema:FDTEtherCATScanIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;

            for (int n = reader.AttributeCount - 1; n >= 0; n--) {
                reader.MoveToAttribute(n);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        continue;

                    case @"ethercatident:vendorID":
                        this.ethercatident_vendorID = string.Intern(reader.Value);
                        continue;

                    default:
                        if (reader.Prefix == @"xmlns") {
                            continue;
                        }
                        SerializerHelper.UnexpectedAttribute(reader);
                        continue;
                }
            }

            // Element validation
            SerializerHelper.ExpectAttribute(this.ethercatident_vendorID == null, @"vendorID");

            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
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
        }

        public void WriteXml(System.Xml.XmlWriter writer) {

            writer.WriteStartElement(@"VendorId", @"x-schema:FDTEtherCATScanIdentSchema.xml");
            writer.WriteAttributeString(@"vendorID", @"x-schema:FDTEtherCATIdentSchema.xml", this.ethercatident_vendorID);
            writer.WriteEndElement();
        }
    }
}
