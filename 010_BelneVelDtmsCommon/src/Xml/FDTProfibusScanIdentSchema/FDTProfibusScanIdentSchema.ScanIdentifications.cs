namespace BelneVel.Dtms.Common.Xml.FDTProfibusScanIdentSchema {

    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class ScanIdentification_IM : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {

        public configuredState configuredState { get; set; }

        public bool configuredStateSpecified { get; set; }

        public FDTDataTypesSchema.CommunicationError fdt_CommunicationError { get; set; }

        public IdAddress IdAddress { get; set; }

        public IdTypeID IdTypeID { get; set; }

        public IdBusProtocol IdBusProtocol { get; set; }

        public Manufacturer_id Manufacturer_id { get; set; }

        public Order_id Order_id { get; set; }

        public IdHardwareRevision IdHardwareRevision { get; set; }

        public IdSoftwareRevision IdSoftwareRevision { get; set; }

        public ProfileID ProfileID { get; set; }

        public ProfileSpecificType ProfileSpecificType { get; set; }

        public IdSerialNumber IdSerialNumber { get; set; }

        public ImVersion ImVersion { get; set; }

        public TagFunction TagFunction { get; set; }

        public TagLocation TagLocation { get; set; }

        public ImSupported ImSupported { get; set; }

        public ManufacturerSpecificExtension ManufacturerSpecificExtension { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ScanIdentification_IM", "x-schema:FDTProfibusScanIdentSchema.xml");
                        bool empty = reader.IsEmptyElement;
                        for (int i = (reader.AttributeCount - 1); (0 <= i); i = (i - 1)) {
                        reader.MoveToAttribute(i);
                        switch (string.Intern(reader.Name)) {
                            case @"xmlns":
                                break;
                            case @"configuredState":
                                this.configuredState = EnumerationHelper.ParseconfiguredState(string.Intern(reader.Value));
                                configuredStateSpecified = true;
                                break;
                            default:
                                if ((reader.Prefix != @"xmlns")) {
                                    SerializerHelper.UnexpectedAttribute(reader);
                                }
                                break;
                        }
                    }
                    if ((empty == false)) {
                        while (reader.Read()) {
                            switch (reader.NodeType) {
                                case System.Xml.XmlNodeType.EndElement:
                                    goto exit;
                                case System.Xml.XmlNodeType.Element:
                                    switch (reader.LocalName) {
                                        case @"CommunicationError":
                                            fdt_CommunicationError = new FDTDataTypesSchema.CommunicationError();
                                            fdt_CommunicationError.ReadXml(reader);
                                            break;
                                        case @"IdAddress":
                                            this.IdAddress = new IdAddress();
                                            this.IdAddress.ReadXml(reader);
                                            break;
                                        case @"IdTypeID":
                                            this.IdTypeID = new IdTypeID();
                                            this.IdTypeID.ReadXml(reader);
                                            break;
                                        case @"IdBusProtocol":
                                            this.IdBusProtocol = new IdBusProtocol();
                                            this.IdBusProtocol.ReadXml(reader);
                                            break;
                                        case @"Manufacturer_id":
                                            this.Manufacturer_id = new Manufacturer_id();
                                            this.Manufacturer_id.ReadXml(reader);
                                            break;
                                        case @"Order_id":
                                            this.Order_id = new Order_id();
                                            this.Order_id.ReadXml(reader);
                                            break;
                                        case @"IdHardwareRevision":
                                            this.IdHardwareRevision = new IdHardwareRevision();
                                            this.IdHardwareRevision.ReadXml(reader);
                                            break;
                                        case @"IdSoftwareRevision":
                                            this.IdSoftwareRevision = new IdSoftwareRevision();
                                            this.IdSoftwareRevision.ReadXml(reader);
                                            break;
                                        case @"ProfileID":
                                            this.ProfileID = new ProfileID();
                                            this.ProfileID.ReadXml(reader);
                                            break;
                                        case @"ProfileSpecificType":
                                            this.ProfileSpecificType = new ProfileSpecificType();
                                            this.ProfileSpecificType.ReadXml(reader);
                                            break;
                                        case @"IdSerialNumber":
                                            this.IdSerialNumber = new IdSerialNumber();
                                            this.IdSerialNumber.ReadXml(reader);
                                            break;
                                        case @"ImVersion":
                                            this.ImVersion = new ImVersion();
                                            this.ImVersion.ReadXml(reader);
                                            break;
                                        case @"TagFunction":
                                            this.TagFunction = new TagFunction();
                                            this.TagFunction.ReadXml(reader);
                                            break;
                                        case @"TagLocation":
                                            this.TagLocation = new TagLocation();
                                            this.TagLocation.ReadXml(reader);
                                            break;
                                        case @"ImSupported":
                                            this.ImSupported = new ImSupported();
                                            this.ImSupported.ReadXml(reader);
                                            break;
                                        case @"ManufacturerSpecificExtension":
                                            this.ManufacturerSpecificExtension = new ManufacturerSpecificExtension();
                                            this.ManufacturerSpecificExtension.ReadXml(reader);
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
                    exit:;
                    }
                    SerializerHelper.ExpectElement((this.IdAddress == null), "IdAddress");
                    SerializerHelper.ExpectElement((this.IdTypeID == null), "IdTypeID");
                    SerializerHelper.ExpectElement((this.IdBusProtocol == null), "IdBusProtocol");
                    SerializerHelper.ExpectElement((this.Manufacturer_id == null), "Manufacturer_id");
                    SerializerHelper.ExpectElement((this.Order_id == null), "Order_id");
                    SerializerHelper.ExpectElement((this.IdHardwareRevision == null), "IdHardwareRevision");
                    SerializerHelper.ExpectElement((this.IdSoftwareRevision == null), "IdSoftwareRevision");
                    SerializerHelper.ExpectElement((this.ProfileID == null), "ProfileID");
                    SerializerHelper.ExpectElement((this.ProfileSpecificType == null), "ProfileSpecificType");
                    SerializerHelper.ExpectElement((this.IdSerialNumber == null), "IdSerialNumber");
                    SerializerHelper.ExpectElement((this.ImVersion == null), "ImVersion");
                    SerializerHelper.ExpectElement((this.TagFunction == null), "TagFunction");
                    SerializerHelper.ExpectElement((this.TagLocation == null), "TagLocation");
                    SerializerHelper.ExpectElement((this.ImSupported == null), "ImSupported");
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement(@"ScanIdentification_IM", @"x-schema:FDTProfibusScanIdentSchema.xml");
                    if (configuredStateSpecified) {
                            writer.WriteAttributeString(@"configuredState", null, EnumerationHelper.ToString(this.configuredState));
                        }
                    if ((fdt_CommunicationError != null)) {
                            fdt_CommunicationError.WriteXml(writer);
                        }
                    if ((this.IdAddress != null)) {
                            this.IdAddress.WriteXml(writer);
                        }
                    if ((this.IdTypeID != null)) {
                            this.IdTypeID.WriteXml(writer);
                        }
                    if ((this.IdBusProtocol != null)) {
                            this.IdBusProtocol.WriteXml(writer);
                        }
                    if ((this.Manufacturer_id != null)) {
                            this.Manufacturer_id.WriteXml(writer);
                        }
                    if ((this.Order_id != null)) {
                            this.Order_id.WriteXml(writer);
                        }
                    if ((this.IdHardwareRevision != null)) {
                            this.IdHardwareRevision.WriteXml(writer);
                        }
                    if ((this.IdSoftwareRevision != null)) {
                            this.IdSoftwareRevision.WriteXml(writer);
                        }
                    if ((this.ProfileID != null)) {
                            this.ProfileID.WriteXml(writer);
                        }
                    if ((this.ProfileSpecificType != null)) {
                            this.ProfileSpecificType.WriteXml(writer);
                        }
                    if ((this.IdSerialNumber != null)) {
                            this.IdSerialNumber.WriteXml(writer);
                        }
                    if ((this.ImVersion != null)) {
                            this.ImVersion.WriteXml(writer);
                        }
                    if ((this.TagFunction != null)) {
                            this.TagFunction.WriteXml(writer);
                        }
                    if ((this.TagLocation != null)) {
                            this.TagLocation.WriteXml(writer);
                        }
                    if ((this.ImSupported != null)) {
                            this.ImSupported.WriteXml(writer);
                        }
                    if ((this.ManufacturerSpecificExtension != null)) {
                            this.ManufacturerSpecificExtension.WriteXml(writer);
                        }
            writer.WriteEndElement();
        }
    }

    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class ScanIdentification_PA : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {

        public configuredState configuredState { get; set; }

        public bool configuredStateSpecified { get; set; }

        public FDTDataTypesSchema.CommunicationError fdt_CommunicationError { get; set; }

        public IdAddress IdAddress { get; set; }

        public IdTypeID IdTypeID { get; set; }

        public IdBusProtocol IdBusProtocol { get; set; }

        public IdSoftwareRevisionPA IdSoftwareRevisionPA { get; set; }

        public IdHardwareRevisionPA IdHardwareRevisionPA { get; set; }

        public ProfileRevisionPA ProfileRevisionPA { get; set; }

        public Device_man_id Device_man_id { get; set; }

        public Device_id Device_id { get; set; }

        public ProfileSpecificTypePA ProfileSpecificTypePA { get; set; }

        public IdSerialNumber IdSerialNumber { get; set; }

        public IdTag IdTag { get; set; }

        public ManufacturerSpecificExtension ManufacturerSpecificExtension { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ScanIdentification_PA", "x-schema:FDTProfibusScanIdentSchema.xml");
                        bool empty = reader.IsEmptyElement;
                        for (int i = (reader.AttributeCount - 1); (0 <= i); i = (i - 1)) {
                        reader.MoveToAttribute(i);
                        switch (string.Intern(reader.Name)) {
                            case @"xmlns":
                                break;
                            case @"configuredState":
                                this.configuredState = EnumerationHelper.ParseconfiguredState(string.Intern(reader.Value));
                                configuredStateSpecified = true;
                                break;
                            default:
                                if ((reader.Prefix != @"xmlns")) {
                                    SerializerHelper.UnexpectedAttribute(reader);
                                }
                                break;
                        }
                    }
                    if ((empty == false)) {
                        while (reader.Read()) {
                            switch (reader.NodeType) {
                                case System.Xml.XmlNodeType.EndElement:
                                    goto exit;
                                case System.Xml.XmlNodeType.Element:
                                    switch (reader.LocalName) {
                                        case @"CommunicationError":
                                            fdt_CommunicationError = new FDTDataTypesSchema.CommunicationError();
                                            fdt_CommunicationError.ReadXml(reader);
                                            break;
                                        case @"IdAddress":
                                            this.IdAddress = new IdAddress();
                                            this.IdAddress.ReadXml(reader);
                                            break;
                                        case @"IdTypeID":
                                            this.IdTypeID = new IdTypeID();
                                            this.IdTypeID.ReadXml(reader);
                                            break;
                                        case @"IdBusProtocol":
                                            this.IdBusProtocol = new IdBusProtocol();
                                            this.IdBusProtocol.ReadXml(reader);
                                            break;
                                        case @"IdSoftwareRevisionPA":
                                            this.IdSoftwareRevisionPA = new IdSoftwareRevisionPA();
                                            this.IdSoftwareRevisionPA.ReadXml(reader);
                                            break;
                                        case @"IdHardwareRevisionPA":
                                            this.IdHardwareRevisionPA = new IdHardwareRevisionPA();
                                            this.IdHardwareRevisionPA.ReadXml(reader);
                                            break;
                                        case @"ProfileRevisionPA":
                                            this.ProfileRevisionPA = new ProfileRevisionPA();
                                            this.ProfileRevisionPA.ReadXml(reader);
                                            break;
                                        case @"Device_man_id":
                                            this.Device_man_id = new Device_man_id();
                                            this.Device_man_id.ReadXml(reader);
                                            break;
                                        case @"Device_id":
                                            this.Device_id = new Device_id();
                                            this.Device_id.ReadXml(reader);
                                            break;
                                        case @"ProfileSpecificTypePA":
                                            this.ProfileSpecificTypePA = new ProfileSpecificTypePA();
                                            this.ProfileSpecificTypePA.ReadXml(reader);
                                            break;
                                        case @"IdSerialNumber":
                                            this.IdSerialNumber = new IdSerialNumber();
                                            this.IdSerialNumber.ReadXml(reader);
                                            break;
                                        case @"IdTag":
                                            this.IdTag = new IdTag();
                                            this.IdTag.ReadXml(reader);
                                            break;
                                        case @"ManufacturerSpecificExtension":
                                            this.ManufacturerSpecificExtension = new ManufacturerSpecificExtension();
                                            this.ManufacturerSpecificExtension.ReadXml(reader);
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
                    exit:;
                    }
                    SerializerHelper.ExpectElement((this.IdAddress == null), "IdAddress");
                    SerializerHelper.ExpectElement((this.IdTypeID == null), "IdTypeID");
                    SerializerHelper.ExpectElement((this.IdBusProtocol == null), "IdBusProtocol");
                    SerializerHelper.ExpectElement((this.IdSoftwareRevisionPA == null), "IdSoftwareRevisionPA");
                    SerializerHelper.ExpectElement((this.IdHardwareRevisionPA == null), "IdHardwareRevisionPA");
                    SerializerHelper.ExpectElement((this.ProfileRevisionPA == null), "ProfileRevisionPA");
                    SerializerHelper.ExpectElement((this.Device_man_id == null), "Device_man_id");
                    SerializerHelper.ExpectElement((this.Device_id == null), "Device_id");
                    SerializerHelper.ExpectElement((this.ProfileSpecificTypePA == null), "ProfileSpecificTypePA");
                    SerializerHelper.ExpectElement((this.IdSerialNumber == null), "IdSerialNumber");
                    SerializerHelper.ExpectElement((this.IdTag == null), "IdTag");
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement(@"ScanIdentification_PA", @"x-schema:FDTProfibusScanIdentSchema.xml");
                    if (configuredStateSpecified) {
                            writer.WriteAttributeString(@"configuredState", null, EnumerationHelper.ToString(this.configuredState));
                        }
                    if ((fdt_CommunicationError != null)) {
                            fdt_CommunicationError.WriteXml(writer);
                        }
                    if ((this.IdAddress != null)) {
                            this.IdAddress.WriteXml(writer);
                        }
                    if ((this.IdTypeID != null)) {
                            this.IdTypeID.WriteXml(writer);
                        }
                    if ((this.IdBusProtocol != null)) {
                            this.IdBusProtocol.WriteXml(writer);
                        }
                    if ((this.IdSoftwareRevisionPA != null)) {
                            this.IdSoftwareRevisionPA.WriteXml(writer);
                        }
                    if ((this.IdHardwareRevisionPA != null)) {
                            this.IdHardwareRevisionPA.WriteXml(writer);
                        }
                    if ((this.ProfileRevisionPA != null)) {
                            this.ProfileRevisionPA.WriteXml(writer);
                        }
                    if ((this.Device_man_id != null)) {
                            this.Device_man_id.WriteXml(writer);
                        }
                    if ((this.Device_id != null)) {
                            this.Device_id.WriteXml(writer);
                        }
                    if ((this.ProfileSpecificTypePA != null)) {
                            this.ProfileSpecificTypePA.WriteXml(writer);
                        }
                    if ((this.IdSerialNumber != null)) {
                            this.IdSerialNumber.WriteXml(writer);
                        }
                    if ((this.IdTag != null)) {
                            this.IdTag.WriteXml(writer);
                        }
                    if ((this.ManufacturerSpecificExtension != null)) {
                            this.ManufacturerSpecificExtension.WriteXml(writer);
                        }
            writer.WriteEndElement();
        }
    }

    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class ScanIdentifications : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {

        public System.Guid fdt_busCategory { get; set; }

        public resultState resultState { get; set; }

        public ScanIdentification_DP[] ScanIdentification_DP { get; set; }

        public ScanIdentification_IM[] ScanIdentification_IM { get; set; }

        public ScanIdentification_PA[] ScanIdentification_PA { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ScanIdentifications", "x-schema:FDTProfibusScanIdentSchema.xml");
                    bool empty = reader.IsEmptyElement;
                    bool busCategorySpecified = false;
                    bool resultStateSpecified = false;
                    for (int i = (reader.AttributeCount - 1); (0 <= i); i = (i - 1)) {
                        reader.MoveToAttribute(i);
                        switch (string.Intern(reader.Name)) {
                            case @"xmlns":
                                break;
                            case @"fdt:busCategory":
                                fdt_busCategory = new System.Guid(string.Intern(reader.Value));
                                busCategorySpecified = true;
                                break;
                            case @"resultState":
                                this.resultState = EnumerationHelper.ParseresultState(string.Intern(reader.Value));
                                resultStateSpecified = true;
                                break;
                            default:
                                if ((reader.Prefix != @"xmlns")) {
                                    SerializerHelper.UnexpectedAttribute(reader);
                                }
                                break;
                        }
                    }
                    SerializerHelper.ExpectAttribute((busCategorySpecified == false), "busCategory");
                    SerializerHelper.ExpectAttribute((resultStateSpecified == false), "resultState");
                    System.Collections.Generic.List<ScanIdentification_DP> ScanIdentification_DPList = new System.Collections.Generic.List<ScanIdentification_DP>();
                    System.Collections.Generic.List<ScanIdentification_IM> ScanIdentification_IMList = new System.Collections.Generic.List<ScanIdentification_IM>();
                    System.Collections.Generic.List<ScanIdentification_PA> ScanIdentification_PAList = new System.Collections.Generic.List<ScanIdentification_PA>();
                    if ((empty == false)) {
                        while (reader.Read()) {
                            switch (reader.NodeType) {
                                case System.Xml.XmlNodeType.EndElement:
                                    goto exit;
                                case System.Xml.XmlNodeType.Element:
                                    switch (reader.LocalName) {
                                        case @"ScanIdentification_DP":
                                            SerializerHelper.ReadNew<ScanIdentification_DP>(ScanIdentification_DPList, reader);
                                            break;
                                        case @"ScanIdentification_IM":
                                            SerializerHelper.ReadNew<ScanIdentification_IM>(ScanIdentification_IMList, reader);
                                            break;
                                        case @"ScanIdentification_PA":
                                            SerializerHelper.ReadNew<ScanIdentification_PA>(ScanIdentification_PAList, reader);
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
                    exit:;
                    }
                    this.ScanIdentification_DP = ScanIdentification_DPList.ToArray();
                    this.ScanIdentification_IM = ScanIdentification_IMList.ToArray();
                    this.ScanIdentification_PA = ScanIdentification_PAList.ToArray();
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement(@"ScanIdentifications", @"x-schema:FDTProfibusScanIdentSchema.xml");
                    writer.WriteAttributeString(@"busCategory", @"x-schema:FDTDataTypesSchema.xml", fdt_busCategory.ToString());
                    writer.WriteAttributeString(@"resultState", null, EnumerationHelper.ToString(this.resultState));
                    SerializerHelper.WriteXml(this.ScanIdentification_DP, writer, null, null);
                    SerializerHelper.WriteXml(this.ScanIdentification_IM, writer, null, null);
                    SerializerHelper.WriteXml(this.ScanIdentification_PA, writer, null, null);
            writer.WriteEndElement();
        }
    }

    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class FDTProfibusScanIdentRoot : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {

        public ScanIdentifications ScanIdentifications { get; set; }

        public static FDTProfibusScanIdentRoot Parse(string value) {
            return SerializerHelper.Parse<FDTProfibusScanIdentRoot>(value);
        }

        public static FDTProfibusScanIdentRoot Load(string filename) {
            return SerializerHelper.LoadFromFile<FDTProfibusScanIdentRoot>(filename);
        }

        public void Save(string filename) {
            SerializerHelper.WriteToFile(this, filename);
        }

        public override string ToString() {
            return SerializerHelper.ToString(this);
        }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDT", "x-schema:FDTProfibusScanIdentSchema.xml");
                    bool empty = reader.IsEmptyElement;
                    for (int i = (reader.AttributeCount - 1); (0 <= i); i = (i - 1)) {
                        reader.MoveToAttribute(i);
                        switch (string.Intern(reader.Name)) {
                            case @"xmlns":
                                break;
                            default:
                                if ((reader.Prefix != @"xmlns")) {
                                    SerializerHelper.UnexpectedAttribute(reader);
                                }
                                break;
                        }
                    }
                    if ((empty == false)) {
                        while (reader.Read()) {
                            switch (reader.NodeType) {
                                case System.Xml.XmlNodeType.EndElement:
                                    goto exit;
                                case System.Xml.XmlNodeType.Element:
                                    switch (reader.LocalName) {
                                        case @"ScanIdentifications":
                                            this.ScanIdentifications = new ScanIdentifications();
                                            this.ScanIdentifications.ReadXml(reader);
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
                    exit:;
                    }
                    SerializerHelper.ExpectElement((this.ScanIdentifications == null), "ScanIdentifications");
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement(@"FDT", @"x-schema:FDTProfibusScanIdentSchema.xml");
            writer.WriteAttributeString(@"xmlns", @"dt", null, @"urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString(@"xmlns", @"profibusident", null, @"x-schema:FDTProfibusIdentSchema.xml");
            writer.WriteAttributeString(@"xmlns", @"fdt", null, @"x-schema:FDTDataTypesSchema.xml");
                    if ((this.ScanIdentifications != null)) {
                            this.ScanIdentifications.WriteXml(writer);
                        }
            writer.WriteEndElement();
        }
    }

    static class EnumerationHelper {

        internal static resultState ParseresultState(string value) {
            switch (value) {
                case @"provisional":
                    return resultState.provisional;
                case @"final":
                    return resultState.final;
                case @"error":
                    return resultState.error;
                default:
                    throw new System.InvalidOperationException(string.Concat(value, @" is invalid for resultState"));
            }
        }

        internal static string ToString(this resultState value) {
            switch (value) {
                case resultState.provisional:
                    return @"provisional";
                case resultState.final:
                    return @"final";
                case resultState.error:
                    return @"error";
                default:
                    throw new System.InvalidOperationException(string.Concat(value.ToString(), @" is invalid fo resultState"));
            }
        }

        internal static configuredState ParseconfiguredState(string value) {
            switch (value) {
                case @"configuredAndPhysicallyAvailable":
                    return configuredState.configuredAndPhysicallyAvailable;
                case @"configuredAndNotPhysicallyAvailable":
                    return configuredState.configuredAndNotPhysicallyAvailable;
                case @"availableButNotConfigured":
                    return configuredState.availableButNotConfigured;
                case @"notApplicable":
                    return configuredState.notApplicable;
                default:
                    throw new System.InvalidOperationException(string.Concat(value, @" is invalid for configuredState"));
            }
        }

        internal static string ToString(this configuredState value) {
            switch (value) {
                case configuredState.configuredAndPhysicallyAvailable:
                    return @"configuredAndPhysicallyAvailable";
                case configuredState.configuredAndNotPhysicallyAvailable:
                    return @"configuredAndNotPhysicallyAvailable";
                case configuredState.availableButNotConfigured:
                    return @"availableButNotConfigured";
                case configuredState.notApplicable:
                    return @"notApplicable";
                default:
                    throw new System.InvalidOperationException(string.Concat(value.ToString(), @" is invalid fo configuredState"));
            }
        }
    }
}
