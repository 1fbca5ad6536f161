namespace BelneVel.Dtms.Common.Xml.FDTInterbusDeviceTypeIdentSchema {
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class IdManufacturer : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string ibsident_manufacturerName { get; set; }
        public BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr[] ibsident_RegExpr { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"IdManufacturer", @"x-schema:FDTInterbusDeviceTypeIdentSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement; // Cache, because we are going to read attributes.
            // Read attributes.
            for (int ibsident_attributeIndex = reader.AttributeCount - 1; ibsident_attributeIndex >= 0; ibsident_attributeIndex--) {
                reader.MoveToAttribute(ibsident_attributeIndex);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        // Ignore namespace declaration pseudo-attribute.
                        break;
                    case @"ibsident:manufacturerName":
                        this.ibsident_manufacturerName = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix != @"xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            // Read child elements.
            System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr> ibsident_childList = new System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr>();
            if (!isEmptyElement) {
                while (reader.Read()) {
                    // Check for closing tag.
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                        break;
                    // Test node type.
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            // Test element name.
                            switch (reader.LocalName) {
                                case @"RegExpr":
                                    SerializerHelper.ReadNew<BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr>(ibsident_childList, reader);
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
                            // Unexpected node type.  (Note: Text and CDATA are not expected.)
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            this.ibsident_RegExpr = ibsident_childList.ToArray();
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            // Write element start tag.
            writer.WriteStartElement(@"IdManufacturer", @"x-schema:FDTInterbusDeviceTypeIdentSchema.xml");
            // Write attributes.
            if (this.ibsident_manufacturerName != null)
                writer.WriteAttributeString(@"manufacturerName", @"x-schema:FDTInterbusIdentSchema.xml", this.ibsident_manufacturerName);
            // Write child elements.
            SerializerHelper.WriteXml(this.ibsident_RegExpr, writer, null, null);
            // Write element end tag.
            writer.WriteEndElement();
        }
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class IdSoftwareRevision : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string ibsident_firmwareRevision { get; set; }
        public BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr[] ibsident_RegExpr { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"IdSoftwareRevision", @"x-schema:FDTInterbusDeviceTypeIdentSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement; // Cache, because we are going to read attributes.
            // Read attributes.
            for (int ibsident_attributeIndex = reader.AttributeCount - 1; ibsident_attributeIndex >= 0; ibsident_attributeIndex--) {
                reader.MoveToAttribute(ibsident_attributeIndex);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        // Ignore namespace declaration pseudo-attribute.
                        break;
                    case @"ibsident:firmwareRevision":
                        this.ibsident_firmwareRevision = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix != @"xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            // Read child elements.
            System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr> ibsident_childList = new System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr>();
            if (!isEmptyElement) {
                while (reader.Read()) {
                    // Check for closing tag.
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                        break;
                    // Test node type.
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            // Test element name.
                            switch (reader.LocalName) {
                                case @"RegExpr":
                                    SerializerHelper.ReadNew<BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr>(ibsident_childList, reader);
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
                            // Unexpected node type.  (Note: Text and CDATA are not expected.)
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            this.ibsident_RegExpr = ibsident_childList.ToArray();
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            // Write element start tag.
            writer.WriteStartElement(@"IdSoftwareRevision", @"x-schema:FDTInterbusDeviceTypeIdentSchema.xml");
            // Write attributes.
            if (this.ibsident_firmwareRevision != null)
                writer.WriteAttributeString(@"firmwareRevision", @"x-schema:FDTInterbusIdentSchema.xml", this.ibsident_firmwareRevision);
            // Write child elements.
            SerializerHelper.WriteXml(this.ibsident_RegExpr, writer, null, null);
            // Write element end tag.
            writer.WriteEndElement();
        }
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class IdentCode : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public byte ibsident_identCode { get; set; }
        public BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr[] ibsident_RegExpr { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"IdentCode", @"x-schema:FDTInterbusDeviceTypeIdentSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement; // Cache, because we are going to read attributes.
            bool ibsident_identCodeIsSet = false;
            // Read attributes.
            for (int ibsident_attributeIndex = reader.AttributeCount - 1; ibsident_attributeIndex >= 0; ibsident_attributeIndex--) {
                reader.MoveToAttribute(ibsident_attributeIndex);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        // Ignore namespace declaration pseudo-attribute.
                        break;
                    case @"ibsident:identCode":
                        this.ibsident_identCode = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        ibsident_identCodeIsSet = true;
                        break;
                    default:
                        if (reader.Prefix != @"xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!ibsident_identCodeIsSet, "identCode");
            // Read child elements.
            System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr> ibsident_childList = new System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr>();
            if (!isEmptyElement) {
                while (reader.Read()) {
                    // Check for closing tag.
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                        break;
                    // Test node type.
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            // Test element name.
                            switch (reader.LocalName) {
                                case @"RegExpr":
                                    SerializerHelper.ReadNew<BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr>(ibsident_childList, reader);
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
                            // Unexpected node type.  (Note: Text and CDATA are not expected.)
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            this.ibsident_RegExpr = ibsident_childList.ToArray();
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            // Write element start tag.
            writer.WriteStartElement(@"IdentCode", @"x-schema:FDTInterbusDeviceTypeIdentSchema.xml");
            // Write attributes.
            writer.WriteAttributeString(@"identCode", @"x-schema:FDTInterbusIdentSchema.xml", this.ibsident_identCode.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // Write child elements.
            SerializerHelper.WriteXml(this.ibsident_RegExpr, writer, null, null);
            // Write element end tag.
            writer.WriteEndElement();
        }
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class ProcessLength : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public byte ibsident_PDLength { get; set; }
        public BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr[] ibsident_RegExpr { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"ProcessLength", @"x-schema:FDTInterbusDeviceTypeIdentSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement; // Cache, because we are going to read attributes.
            bool ibsident_PDLengthIsSet = false;
            // Read attributes.
            for (int ibsident_attributeIndex = reader.AttributeCount - 1; ibsident_attributeIndex >= 0; ibsident_attributeIndex--) {
                reader.MoveToAttribute(ibsident_attributeIndex);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        // Ignore namespace declaration pseudo-attribute.
                        break;
                    case @"ibsident:PDLength":
                        this.ibsident_PDLength = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        ibsident_PDLengthIsSet = true;
                        break;
                    default:
                        if (reader.Prefix != @"xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!ibsident_PDLengthIsSet, "PDLength");
            // Read child elements.
            System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr> ibsident_childList = new System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr>();
            if (!isEmptyElement) {
                while (reader.Read()) {
                    // Check for closing tag.
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                        break;
                    // Test node type.
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            // Test element name.
                            switch (reader.LocalName) {
                                case @"RegExpr":
                                    SerializerHelper.ReadNew<BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr>(ibsident_childList, reader);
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
                            // Unexpected node type.  (Note: Text and CDATA are not expected.)
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            this.ibsident_RegExpr = ibsident_childList.ToArray();
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            // Write element start tag.
            writer.WriteStartElement(@"ProcessLength", @"x-schema:FDTInterbusDeviceTypeIdentSchema.xml");
            // Write attributes.
            writer.WriteAttributeString(@"PDLength", @"x-schema:FDTInterbusIdentSchema.xml", this.ibsident_PDLength.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // Write child elements.
            SerializerHelper.WriteXml(this.ibsident_RegExpr, writer, null, null);
            // Write element end tag.
            writer.WriteEndElement();
        }
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class ParamLength : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public byte ibsident_PALength { get; set; }
        public BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr[] ibsident_RegExpr { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"ParamLength", @"x-schema:FDTInterbusDeviceTypeIdentSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement; // Cache, because we are going to read attributes.
            bool ibsident_PALengthIsSet = false;
            // Read attributes.
            for (int ibsident_attributeIndex = reader.AttributeCount - 1; ibsident_attributeIndex >= 0; ibsident_attributeIndex--) {
                reader.MoveToAttribute(ibsident_attributeIndex);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        // Ignore namespace declaration pseudo-attribute.
                        break;
                    case @"ibsident:PALength":
                        this.ibsident_PALength = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        ibsident_PALengthIsSet = true;
                        break;
                    default:
                        if (reader.Prefix != @"xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!ibsident_PALengthIsSet, "PALength");
            // Read child elements.
            System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr> ibsident_childList = new System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr>();
            if (!isEmptyElement) {
                while (reader.Read()) {
                    // Check for closing tag.
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                        break;
                    // Test node type.
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            // Test element name.
                            switch (reader.LocalName) {
                                case @"RegExpr":
                                    SerializerHelper.ReadNew<BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr>(ibsident_childList, reader);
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
                            // Unexpected node type.  (Note: Text and CDATA are not expected.)
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            this.ibsident_RegExpr = ibsident_childList.ToArray();
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            // Write element start tag.
            writer.WriteStartElement(@"ParamLength", @"x-schema:FDTInterbusDeviceTypeIdentSchema.xml");
            // Write attributes.
            writer.WriteAttributeString(@"PALength", @"x-schema:FDTInterbusIdentSchema.xml", this.ibsident_PALength.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // Write child elements.
            SerializerHelper.WriteXml(this.ibsident_RegExpr, writer, null, null);
            // Write element end tag.
            writer.WriteEndElement();
        }
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class IdHardwareRevision : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string ibsident_hardwareRevision { get; set; }
        public BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr[] ibsident_RegExpr { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"IdHardwareRevision", @"x-schema:FDTInterbusDeviceTypeIdentSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement; // Cache, because we are going to read attributes.
            // Read attributes.
            for (int ibsident_attributeIndex = reader.AttributeCount - 1; ibsident_attributeIndex >= 0; ibsident_attributeIndex--) {
                reader.MoveToAttribute(ibsident_attributeIndex);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        // Ignore namespace declaration pseudo-attribute.
                        break;
                    case @"ibsident:hardwareRevision":
                        this.ibsident_hardwareRevision = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix != @"xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            // Read child elements.
            System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr> ibsident_childList = new System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr>();
            if (!isEmptyElement) {
                while (reader.Read()) {
                    // Check for closing tag.
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                        break;
                    // Test node type.
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            // Test element name.
                            switch (reader.LocalName) {
                                case @"RegExpr":
                                    SerializerHelper.ReadNew<BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr>(ibsident_childList, reader);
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
                            // Unexpected node type.  (Note: Text and CDATA are not expected.)
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            this.ibsident_RegExpr = ibsident_childList.ToArray();
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            // Write element start tag.
            writer.WriteStartElement(@"IdHardwareRevision", @"x-schema:FDTInterbusDeviceTypeIdentSchema.xml");
            // Write attributes.
            if (this.ibsident_hardwareRevision != null)
                writer.WriteAttributeString(@"hardwareRevision", @"x-schema:FDTInterbusIdentSchema.xml", this.ibsident_hardwareRevision);
            // Write child elements.
            SerializerHelper.WriteXml(this.ibsident_RegExpr, writer, null, null);
            // Write element end tag.
            writer.WriteEndElement();
        }
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class OrderId : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string ibsident_orderId { get; set; }
        public BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr[] ibsident_RegExpr { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"OrderId", @"x-schema:FDTInterbusDeviceTypeIdentSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement; // Cache, because we are going to read attributes.
            // Read attributes.
            for (int ibsident_attributeIndex = reader.AttributeCount - 1; ibsident_attributeIndex >= 0; ibsident_attributeIndex--) {
                reader.MoveToAttribute(ibsident_attributeIndex);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        // Ignore namespace declaration pseudo-attribute.
                        break;
                    case @"ibsident:orderId":
                        this.ibsident_orderId = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix != @"xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            // Read child elements.
            System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr> ibsident_childList = new System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr>();
            if (!isEmptyElement) {
                while (reader.Read()) {
                    // Check for closing tag.
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                        break;
                    // Test node type.
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            // Test element name.
                            switch (reader.LocalName) {
                                case @"RegExpr":
                                    SerializerHelper.ReadNew<BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr>(ibsident_childList, reader);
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
                            // Unexpected node type.  (Note: Text and CDATA are not expected.)
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            this.ibsident_RegExpr = ibsident_childList.ToArray();
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            // Write element start tag.
            writer.WriteStartElement(@"OrderId", @"x-schema:FDTInterbusDeviceTypeIdentSchema.xml");
            // Write attributes.
            if (this.ibsident_orderId != null)
                writer.WriteAttributeString(@"orderId", @"x-schema:FDTInterbusIdentSchema.xml", this.ibsident_orderId);
            // Write child elements.
            SerializerHelper.WriteXml(this.ibsident_RegExpr, writer, null, null);
            // Write element end tag.
            writer.WriteEndElement();
        }
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class VendorId : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public ulong ibsident_vendorId { get; set; }
        public bool ibsident_vendorIdSpecified { get; set; }
        public BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr[] ibsident_RegExpr { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"VendorId", @"x-schema:FDTInterbusDeviceTypeIdentSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement; // Cache, because we are going to read attributes.
            // Read attributes.
            for (int ibsident_attributeIndex = reader.AttributeCount - 1; ibsident_attributeIndex >= 0; ibsident_attributeIndex--) {
                reader.MoveToAttribute(ibsident_attributeIndex);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        // Ignore namespace declaration pseudo-attribute.
                        break;
                    case @"ibsident:vendorId":
                        this.ibsident_vendorId = ulong.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        this.ibsident_vendorIdSpecified = true;
                        break;
                    default:
                        if (reader.Prefix != @"xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            // Read child elements.
            System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr> ibsident_childList = new System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr>();
            if (!isEmptyElement) {
                while (reader.Read()) {
                    // Check for closing tag.
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                        break;
                    // Test node type.
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            // Test element name.
                            switch (reader.LocalName) {
                                case @"RegExpr":
                                    SerializerHelper.ReadNew<BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr>(ibsident_childList, reader);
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
                            // Unexpected node type.  (Note: Text and CDATA are not expected.)
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            this.ibsident_RegExpr = ibsident_childList.ToArray();
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            // Write element start tag.
            writer.WriteStartElement(@"VendorId", @"x-schema:FDTInterbusDeviceTypeIdentSchema.xml");
            // Write attributes.
            if (this.ibsident_vendorIdSpecified)
                writer.WriteAttributeString(@"vendorId", @"x-schema:FDTInterbusIdentSchema.xml", this.ibsident_vendorId.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // Write child elements.
            SerializerHelper.WriteXml(this.ibsident_RegExpr, writer, null, null);
            // Write element end tag.
            writer.WriteEndElement();
        }
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class DeviceFamily : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string ibsident_deviceFamily { get; set; }
        public BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr[] ibsident_RegExpr { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"DeviceFamily", @"x-schema:FDTInterbusDeviceTypeIdentSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement; // Cache, because we are going to read attributes.
            // Read attributes.
            for (int ibsident_attributeIndex = reader.AttributeCount - 1; ibsident_attributeIndex >= 0; ibsident_attributeIndex--) {
                reader.MoveToAttribute(ibsident_attributeIndex);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        // Ignore namespace declaration pseudo-attribute.
                        break;
                    case @"ibsident:deviceFamily":
                        this.ibsident_deviceFamily = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix != @"xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            // Read child elements.
            System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr> ibsident_childList = new System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr>();
            if (!isEmptyElement) {
                while (reader.Read()) {
                    // Check for closing tag.
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                        break;
                    // Test node type.
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            // Test element name.
                            switch (reader.LocalName) {
                                case @"RegExpr":
                                    SerializerHelper.ReadNew<BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.RegExpr>(ibsident_childList, reader);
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
                            // Unexpected node type.  (Note: Text and CDATA are not expected.)
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            this.ibsident_RegExpr = ibsident_childList.ToArray();
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            // Write element start tag.
            writer.WriteStartElement(@"DeviceFamily", @"x-schema:FDTInterbusDeviceTypeIdentSchema.xml");
            // Write attributes.
            if (this.ibsident_deviceFamily != null)
                writer.WriteAttributeString(@"deviceFamily", @"x-schema:FDTInterbusIdentSchema.xml", this.ibsident_deviceFamily);
            // Write child elements.
            SerializerHelper.WriteXml(this.ibsident_RegExpr, writer, null, null);
            // Write element end tag.
            writer.WriteEndElement();
        }
    }
}
