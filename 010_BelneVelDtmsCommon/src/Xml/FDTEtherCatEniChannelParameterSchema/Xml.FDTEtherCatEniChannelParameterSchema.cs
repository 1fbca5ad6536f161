namespace BelneVel.Dtms.Common.Xml.FDTEtherCatEniChannelParameterSchema {
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class FDTChannel : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        private iecDataType iecDataTypeField;
        private uint fdt_bitLengthField;
        private bool fdt_bitLengthFieldSpecified;
        private BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.signalType fdt_signalTypeField;
        private string fdt_idField;
        private string frameApplicationTagField;
        private bool protectedByChannelAssignmentField;
        private uint bitPositionField;
        public iecDataType iecDataType {
            get {
                return this.iecDataTypeField;
            }
            set {
                this.iecDataTypeField = value;
            }
        }
        public uint fdt_bitLength {
            get {
                return this.fdt_bitLengthField;
            }
            set {
                this.fdt_bitLengthField = value;
            }
        }
        public bool fdt_bitLengthSpecified {
            get {
                return this.fdt_bitLengthFieldSpecified;
            }
            set {
                this.fdt_bitLengthFieldSpecified = value;
            }
        }
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.signalType fdt_signalType {
            get {
                return this.fdt_signalTypeField;
            }
            set {
                this.fdt_signalTypeField = value;
            }
        }
        public string fdt_id {
            get {
                return this.fdt_idField;
            }
            set {
                this.fdt_idField = value;
            }
        }
        public string frameApplicationTag {
            get {
                return this.frameApplicationTagField;
            }
            set {
                this.frameApplicationTagField = value;
            }
        }
        public bool protectedByChannelAssignment {
            get {
                return this.protectedByChannelAssignmentField;
            }
            set {
                this.protectedByChannelAssignmentField = value;
            }
        }
        public uint bitPosition {
            get {
                return this.bitPositionField;
            }
            set {
                this.bitPositionField = value;
            }
        }
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDTChannel", "x-schema:FDTEtherCatEniChannelParameterSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            bool valueSet_iecDataType = false;
            bool valueSet_fdt_signalType = false;
            bool valueSet_protectedByChannelAssignment = false;
            bool valueSet_bitPosition = false;
            for (int i = (reader.AttributeCount - 1); (0 <= i); i = (i - 1)) {
                reader.MoveToAttribute(i);
                switch (System.String.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "iecDataType":
                        this.iecDataType = EnumerationHelper.ParseiecDataType(System.String.Intern(reader.Value));
                        valueSet_iecDataType = true;
                        break;
                    case "fdt:bitLength":
                        fdt_bitLength = uint.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        fdt_bitLengthSpecified = true;
                        break;
                    case "fdt:signalType":
                        fdt_signalType = BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ParsesignalType(System.String.Intern(reader.Value));
                        valueSet_fdt_signalType = true;
                        break;
                    case "fdt:id":
                        fdt_id = System.String.Intern(reader.Value);
                        break;
                    case "frameApplicationTag":
                        frameApplicationTag = System.String.Intern(reader.Value);
                        break;
                    case "protectedByChannelAssignment":
                        protectedByChannelAssignment = System.Xml.XmlConvert.ToBoolean(System.String.Intern(reader.Value));
                        valueSet_protectedByChannelAssignment = true;
                        break;
                    case "bitPosition":
                        bitPosition = uint.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        valueSet_bitPosition = true;
                        break;
                    default:
                        if ((reader.Prefix == "xmlns")) {
                            break;
                        }
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!(valueSet_iecDataType), "iecDataType");
            SerializerHelper.ExpectAttribute(!(valueSet_fdt_signalType), "signalType");
            SerializerHelper.ExpectAttribute((fdt_id == null), "id");
            SerializerHelper.ExpectAttribute((frameApplicationTag == null), "frameApplicationTag");
            SerializerHelper.ExpectAttribute(!(valueSet_protectedByChannelAssignment), "protectedByChannelAssignment");
            SerializerHelper.ExpectAttribute(!(valueSet_bitPosition), "bitPosition");
            if ((isEmptyElement == false)) {
                while (reader.Read()) {
                    if ((reader.NodeType == System.Xml.XmlNodeType.EndElement)) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        case System.Xml.XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("FDTChannel", "x-schema:FDTEtherCatEniChannelParameterSchema.xml");
            writer.WriteAttributeString("iecDataType", null, EnumerationHelper.ToString(this.iecDataType));
            if (fdt_bitLengthSpecified) {
                writer.WriteAttributeString("bitLength", "x-schema:FDTDataTypesSchema.xml", System.Xml.XmlConvert.ToString(fdt_bitLength));
            }
            writer.WriteAttributeString("signalType", "x-schema:FDTDataTypesSchema.xml", BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ToString(fdt_signalType));
            writer.WriteAttributeString("id", "x-schema:FDTDataTypesSchema.xml", fdt_id);
            writer.WriteAttributeString("frameApplicationTag", null, frameApplicationTag);
            writer.WriteAttributeString("protectedByChannelAssignment", null, SerializerHelper.ToString(protectedByChannelAssignment));
            writer.WriteAttributeString("bitPosition", null, System.Xml.XmlConvert.ToString(bitPosition));
            writer.WriteEndElement();
        }
    }
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class FDTChannelType : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        private string fdt_nodeIdField;
        private BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.VersionInformation fdt_VersionInformationField;
        public string fdt_nodeId {
            get {
                return this.fdt_nodeIdField;
            }
            set {
                this.fdt_nodeIdField = value;
            }
        }
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.VersionInformation fdt_VersionInformation {
            get {
                return this.fdt_VersionInformationField;
            }
            set {
                this.fdt_VersionInformationField = value;
            }
        }
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDTChannelType", "x-schema:FDTEtherCatEniChannelParameterSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            for (int i = (reader.AttributeCount - 1); (0 <= i); i = (i - 1)) {
                reader.MoveToAttribute(i);
                switch (System.String.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "fdt:nodeId":
                        fdt_nodeId = System.String.Intern(reader.Value);
                        break;
                    default:
                        if ((reader.Prefix == "xmlns")) {
                            break;
                        }
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            if ((isEmptyElement == false)) {
                while (reader.Read()) {
                    if ((reader.NodeType == System.Xml.XmlNodeType.EndElement)) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            if ((reader.LocalName == "VersionInformation")) {
                                fdt_VersionInformation = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.VersionInformation();
                                this.fdt_VersionInformation.ReadXml(reader);
                            }
                            else {
                                SerializerHelper.UnexpectedElement(reader);
                            }
                            break;
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        case System.Xml.XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            SerializerHelper.ExpectElement((fdt_VersionInformation == null), "VersionInformation");
        }
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("FDTChannelType", "x-schema:FDTEtherCatEniChannelParameterSchema.xml");
            if ((fdt_nodeId != null)) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", fdt_nodeId);
            }
            if ((fdt_VersionInformation != null)) {
                this.fdt_VersionInformation.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class FDTEtherCatEniChannelParameterRoot : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        private decimal schemaVersionField;
        private bool schemaVersionFieldSpecified;
        private FDTChannelType fDTChannelTypeField;
        private FDTChannel fDTChannelField;
        public FDTEtherCatEniChannelParameterRoot() {
            this.schemaVersionField = 1.0M;
        }
        public decimal schemaVersion {
            get {
                return this.schemaVersionField;
            }
            set {
                this.schemaVersionField = value;
            }
        }
        public bool schemaVersionSpecified {
            get {
                return this.schemaVersionFieldSpecified;
            }
            set {
                this.schemaVersionFieldSpecified = value;
            }
        }
        public FDTChannelType FDTChannelType {
            get {
                return this.fDTChannelTypeField;
            }
            set {
                this.fDTChannelTypeField = value;
            }
        }
        public FDTChannel FDTChannel {
            get {
                return this.fDTChannelField;
            }
            set {
                this.fDTChannelField = value;
            }
        }
        public static FDTEtherCatEniChannelParameterRoot Parse(string value) {
            return SerializerHelper.Parse<FDTEtherCatEniChannelParameterRoot>(value);
        }
        public static FDTEtherCatEniChannelParameterRoot Load(string filename) {
            return SerializerHelper.LoadFromFile<FDTEtherCatEniChannelParameterRoot>(filename);
        }
        public void Save(string filename) {
            SerializerHelper.WriteToFile(this, filename);
        }
        public override string ToString() {
            return SerializerHelper.ToString((System.Xml.Serialization.IXmlSerializable)this);
        }
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDT", "x-schema:FDTEtherCatEniChannelParameterSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            for (int i = (reader.AttributeCount - 1); (0 <= i); i = (i - 1)) {
                reader.MoveToAttribute(i);
                switch (System.String.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "schemaVersion":
                        schemaVersion = decimal.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        schemaVersionSpecified = true;
                        break;
                    default:
                        if ((reader.Prefix == "xmlns")) {
                            break;
                        }
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            if ((isEmptyElement == false)) {
                while (reader.Read()) {
                    if ((reader.NodeType == System.Xml.XmlNodeType.EndElement)) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "FDTChannelType":
                                    FDTChannelType = new FDTChannelType();
                                    this.FDTChannelType.ReadXml(reader);
                                    break;
                                case "FDTChannel":
                                    FDTChannel = new FDTChannel();
                                    this.FDTChannel.ReadXml(reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        case System.Xml.XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            SerializerHelper.ExpectElement((FDTChannelType == null), "FDTChannelType");
            SerializerHelper.ExpectElement((FDTChannel == null), "FDTChannel");
        }
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("FDT", "x-schema:FDTEtherCatEniChannelParameterSchema.xml");
            writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
            if (schemaVersionSpecified) {
                writer.WriteAttributeString("schemaVersion", null, System.Xml.XmlConvert.ToString(schemaVersion));
            }
            if ((this.FDTChannelType != null)) {
                this.FDTChannelType.WriteXml(writer);
            }
            if ((this.FDTChannel != null)) {
                this.FDTChannel.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    internal static class EnumerationHelper {
        internal static iecDataType ParseiecDataType(string value) {
            if ((value == "BOOL")) {
                return iecDataType.BOOL;
            }
            if ((value == "SINT")) {
                return iecDataType.SINT;
            }
            if ((value == "INT")) {
                return iecDataType.INT;
            }
            if ((value == "DINT")) {
                return iecDataType.DINT;
            }
            if ((value == "LINT")) {
                return iecDataType.LINT;
            }
            if ((value == "USINT")) {
                return iecDataType.USINT;
            }
            if ((value == "UINT")) {
                return iecDataType.UINT;
            }
            if ((value == "UDINT")) {
                return iecDataType.UDINT;
            }
            if ((value == "ULINT")) {
                return iecDataType.ULINT;
            }
            if ((value == "REAL")) {
                return iecDataType.REAL;
            }
            if ((value == "LREAL")) {
                return iecDataType.LREAL;
            }
            if ((value == "TIME")) {
                return iecDataType.TIME;
            }
            if ((value == "DATE")) {
                return iecDataType.DATE;
            }
            if ((value == "TIMEOFDAY")) {
                return iecDataType.TIMEOFDAY;
            }
            if ((value == "DATEANDTIME")) {
                return iecDataType.DATEANDTIME;
            }
            if ((value == "STRING")) {
                return iecDataType.STRING;
            }
            if ((value == "BYTE")) {
                return iecDataType.BYTE;
            }
            if ((value == "WORD")) {
                return iecDataType.WORD;
            }
            if ((value == "DWORD")) {
                return iecDataType.DWORD;
            }
            if ((value == "LWORD")) {
                return iecDataType.LWORD;
            }
            if ((value == "WSTRING")) {
                return iecDataType.WSTRING;
            }
            if ((value == "UNKNOWN")) {
                return iecDataType.UNKNOWN_1;
            }
            throw new System.InvalidOperationException((value + " is invalid for iecDataType"));
        }
        internal static string ToString(this iecDataType value) {
            switch (value) {
                case iecDataType.BOOL:
                    return "BOOL";
                case iecDataType.SINT:
                    return "SINT";
                case iecDataType.INT:
                    return "INT";
                case iecDataType.DINT:
                    return "DINT";
                case iecDataType.LINT:
                    return "LINT";
                case iecDataType.USINT:
                    return "USINT";
                case iecDataType.UINT:
                    return "UINT";
                case iecDataType.UDINT:
                    return "UDINT";
                case iecDataType.ULINT:
                    return "ULINT";
                case iecDataType.REAL:
                    return "REAL";
                case iecDataType.LREAL:
                    return "LREAL";
                case iecDataType.TIME:
                    return "TIME";
                case iecDataType.DATE:
                    return "DATE";
                case iecDataType.TIMEOFDAY:
                    return "TIMEOFDAY";
                case iecDataType.DATEANDTIME:
                    return "DATEANDTIME";
                case iecDataType.STRING:
                    return "STRING";
                case iecDataType.BYTE:
                    return "BYTE";
                case iecDataType.WORD:
                    return "WORD";
                case iecDataType.DWORD:
                    return "DWORD";
                case iecDataType.LWORD:
                    return "LWORD";
                case iecDataType.WSTRING:
                    return "WSTRING";
                case iecDataType.UNKNOWN_1:
                    return "UNKNOWN";
            }
            throw new System.InvalidOperationException((value + " is invalid fo iecDataType"));
        }
    }
}
