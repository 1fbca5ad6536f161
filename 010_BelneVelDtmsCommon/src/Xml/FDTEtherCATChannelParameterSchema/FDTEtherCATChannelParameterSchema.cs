namespace BelneVel.Dtms.Common.Xml.FDTEtherCATChannelParameterSchema {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class TxPdoRef : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        /// <remarks/>
        public uint fdt_index {
            get;
            set;
        }
        
        /// <remarks/>
        public uint fdt_bitPosition {
            get;
            set;
        }
        
        /// <remarks/>
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        /// <remarks/>
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "TxPdoRef", "x-schema:FDTEtherCATChannelParameterSchema.xml");

            bool isEmptyElement = reader.IsEmptyElement;
            bool indexFound = false;
            bool bitPositionFound = false;

            for (int i_TxPdoRefAttributes = reader.AttributeCount - 1; 0 <= i_TxPdoRefAttributes; i_TxPdoRefAttributes--) {
                reader.MoveToAttribute(i_TxPdoRefAttributes);
                switch (string.Intern(reader.Name)) {
                    case "xmlns" : {
                        break;
                    }
                    case "fdt:index" : {
                        this.fdt_index = uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        indexFound = true;
                        break;
                    }
                    case "fdt:bitPosition" : {
                        this.fdt_bitPosition = uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        bitPositionFound = true;
                        break;
                    }
                    default : {
                        if (reader.Prefix == "xmlns") {break;}
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                    }
                }
            }
            SerializerHelper.ExpectAttribute(!indexFound, "index");
            SerializerHelper.ExpectAttribute(!bitPositionFound, "bitPosition");

            if (!isEmptyElement) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.EndElement : {
                            goto end_of_TxPdoRef_element;
                        }
                        case System.Xml.XmlNodeType.Element : {
                            switch (reader.LocalName) {
                                default : {
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                            }
                            break;
                        }
                        case System.Xml.XmlNodeType.Comment: {
                            break;
                        }
                        case System.Xml.XmlNodeType.Whitespace: {
                            break;
                        }
                        default : {
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        }
                    }
                }
                end_of_TxPdoRef_element: {}
            }
        }

        /// <remarks/>
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("TxPdoRef", "x-schema:FDTEtherCATChannelParameterSchema.xml");

            writer.WriteAttributeString("index", "x-schema:FDTDataTypesSchema.xml", this.fdt_index.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("bitPosition", "x-schema:FDTDataTypesSchema.xml", this.fdt_bitPosition.ToString(System.Globalization.CultureInfo.InvariantCulture));

            writer.WriteEndElement();
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class CoEEntry : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        /// <remarks/>
        public ushort odIndex {
            get;
            set;
        }
        
        /// <remarks/>
        public byte odSubIndex {
            get;
            set;
        }
        
        /// <remarks/>
        public uint fdt_bitPosition {
            get;
            set;
        }
        
        /// <remarks/>
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        /// <remarks/>
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "CoEEntry", "x-schema:FDTEtherCATChannelParameterSchema.xml");

            bool isEmptyElement = reader.IsEmptyElement;
            bool odIndexFound = false;
            bool odSubIndexFound = false;
            bool bitPositionFound = false;

            for (int i_CoEEntryAttributes = reader.AttributeCount - 1; 0 <= i_CoEEntryAttributes; i_CoEEntryAttributes--) {
                reader.MoveToAttribute(i_CoEEntryAttributes);
                switch (string.Intern(reader.Name)) {
                    case "xmlns" : {
                        break;
                    }
                    case "odIndex" : {
                        this.odIndex = ushort.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        odIndexFound = true;
                        break;
                    }
                    case "odSubIndex" : {
                        this.odSubIndex = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        odSubIndexFound = true;
                        break;
                    }
                    case "fdt:bitPosition" : {
                        this.fdt_bitPosition = uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        bitPositionFound = true;
                        break;
                    }
                    default : {
                        if (reader.Prefix == "xmlns") {break;}
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                    }
                }
            }
            SerializerHelper.ExpectAttribute(!odIndexFound, "odIndex");
            SerializerHelper.ExpectAttribute(!odSubIndexFound, "odSubIndex");
            SerializerHelper.ExpectAttribute(!bitPositionFound, "bitPosition");

            if (!isEmptyElement) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.EndElement : {
                            goto end_of_CoEEntry_element;
                        }
                        case System.Xml.XmlNodeType.Element : {
                            switch (reader.LocalName) {
                                default : {
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                            }
                            break;
                        }
                        case System.Xml.XmlNodeType.Comment: {
                            break;
                        }
                        case System.Xml.XmlNodeType.Whitespace: {
                            break;
                        }
                        default : {
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        }
                    }
                }
                end_of_CoEEntry_element: {}
            }
        }

        /// <remarks/>
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("CoEEntry", "x-schema:FDTEtherCATChannelParameterSchema.xml");

            writer.WriteAttributeString("odIndex", null, this.odIndex.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("odSubIndex", null, this.odSubIndex.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("bitPosition", "x-schema:FDTDataTypesSchema.xml", this.fdt_bitPosition.ToString(System.Globalization.CultureInfo.InvariantCulture));

            writer.WriteEndElement();
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class FDTChannel : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        /// <remarks/>
        public iecDataType iecDataType {
            get;
            set;
        }

        public bool iecDataTypeSpecified {
            get;
            set;
        }

        /// <remarks/>
        public uint fdt_bitLength {
            get;
            set;
        }
        
        /// <remarks/>
        public bool fdt_bitLengthSpecified {
            get;
            set;
        }

        /// <remarks/>
        public string fdt_nodeId {
            get;
            set;
        }

        /// <remarks/>
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.signalType fdt_signalType {
            get;
            set;
        }
        
        /// <remarks/>
        public string fdt_name {
            get;
            set;
        }

        /// <remarks/>
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.dataType fdt_dataType {
            get;
            set;
        }
        
        /// <remarks/>
        public string scale {
            get;
            set;
        }
        
        /// <remarks/>
        public string frameApplicationTag {
            get;
            set;
        }
        
        /// <remarks/>
        public bool protectedByChannelAssignment {
            get;
            set;
        }

        /// <remarks/>
        public CoEEntry CoEEntry {
            get;
            set;
        }
        
        /// <remarks/>
        public RxPdoRef RxPdoRef {
            get;
            set;
        }
        
        /// <remarks/>
        public TxPdoRef TxPdoRef {
            get;
            set;
        }

        /// <remarks/>
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        /// <remarks/>
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDTChannel", "x-schema:FDTEtherCATChannelParameterSchema.xml");

            bool isEmptyElement = reader.IsEmptyElement;
            bool signalTypeFound = false;
            bool dataTypeFound = false;
            bool protectedByChannelAssignmentFound = false;

            for (int i_FDTChannelAttributes = reader.AttributeCount - 1; 0 <= i_FDTChannelAttributes; i_FDTChannelAttributes--) {
                reader.MoveToAttribute(i_FDTChannelAttributes);
                switch (string.Intern(reader.Name)) {
                    case "xmlns" : {
                        break;
                    }
                    case "iecDataType" : {
                        this.iecDataType = EnumerationHelper.ParseiecDataType(string.Intern(reader.Value));
                        this.iecDataTypeSpecified = true;
                        break;
                    }
                    case "fdt:bitLength" : {
                        this.fdt_bitLength = uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        this.fdt_bitLengthSpecified = true;
                        break;
                    }
                    case "fdt:nodeId" : {
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    }
                    case "fdt:signalType" : {
                        this.fdt_signalType = BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ParsesignalType(string.Intern(reader.Value));
                        signalTypeFound = true;
                        break;
                    }
                    case "fdt:name" : {
                        this.fdt_name = string.Intern(reader.Value);
                        break;
                    }
                    case "fdt:dataType" : {
                        this.fdt_dataType = BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ParsedataType(string.Intern(reader.Value));
                        dataTypeFound = true;
                        break;
                    }
                    case "scale" : {
                        this.scale = string.Intern(reader.Value);
                        break;
                    }
                    case "frameApplicationTag" : {
                        this.frameApplicationTag = string.Intern(reader.Value);
                        break;
                    }
                    case "protectedByChannelAssignment" : {
                        this.protectedByChannelAssignment = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                        protectedByChannelAssignmentFound = true;
                        break;
                    }
                    default : {
                        if (reader.Prefix == "xmlns") {break;}
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                    }
                }
            }
            SerializerHelper.ExpectAttribute(!signalTypeFound, "signalType");
            SerializerHelper.ExpectAttribute(this.fdt_name == null, "name");
            SerializerHelper.ExpectAttribute(!dataTypeFound, "dataType");
            SerializerHelper.ExpectAttribute(this.frameApplicationTag == null, "frameApplicationTag");
            SerializerHelper.ExpectAttribute(!protectedByChannelAssignmentFound, "protectedByChannelAssignment");

            if (!isEmptyElement) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.EndElement : {
                            goto end_of_FDTChannel_element;
                        }
                        case System.Xml.XmlNodeType.Element : {
                            switch (reader.LocalName) {
                                case "CoEEntry" : {
                                    this.CoEEntry = new CoEEntry();
                                    this.CoEEntry.ReadXml(reader);
                                    break;
                                }
                                case "RxPdoRef" : {
                                    this.RxPdoRef = new RxPdoRef();
                                    this.RxPdoRef.ReadXml(reader);
                                    break;
                                }
                                case "TxPdoRef" : {
                                    this.TxPdoRef = new TxPdoRef();
                                    this.TxPdoRef.ReadXml(reader);
                                    break;
                                }
                                default : {
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                            }
                            break;
                        }
                        case System.Xml.XmlNodeType.Comment: {
                            break;
                        }
                        case System.Xml.XmlNodeType.Whitespace: {
                            break;
                        }
                        default : {
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        }
                    }
                }
                end_of_FDTChannel_element: {}
            }

            SerializerHelper.ExpectElement(this.CoEEntry == null, "CoEEntry");
        }

        /// <remarks/>
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("FDTChannel", "x-schema:FDTEtherCATChannelParameterSchema.xml");

            if (this.iecDataTypeSpecified) {
                writer.WriteAttributeString("iecDataType", null, EnumerationHelper.ToString(this.iecDataType));
            }
            if (this.fdt_bitLengthSpecified) {
                writer.WriteAttributeString("bitLength", "x-schema:FDTDataTypesSchema.xml", this.fdt_bitLength.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("signalType", "x-schema:FDTDataTypesSchema.xml", BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ToString(this.fdt_signalType));
            writer.WriteAttributeString("name", "x-schema:FDTDataTypesSchema.xml", this.fdt_name);
            writer.WriteAttributeString("dataType", "x-schema:FDTDataTypesSchema.xml", BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ToString(this.fdt_dataType));
            if (this.scale != null) {
                writer.WriteAttributeString("scale", null, this.scale);
            }
            writer.WriteAttributeString("frameApplicationTag", null, this.frameApplicationTag);
            writer.WriteAttributeString("protectedByChannelAssignment", null, SerializerHelper.ToString(this.protectedByChannelAssignment));

            if (this.CoEEntry != null) {
                this.CoEEntry.WriteXml(writer);
            }
            if (this.RxPdoRef != null) {
                this.RxPdoRef.WriteXml(writer);
            }
            if (this.TxPdoRef != null) {
                this.TxPdoRef.WriteXml(writer);
            }

            writer.WriteEndElement();
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class FDTChannelType : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        /// <remarks/>
        public string fdt_nodeId {
            get;
            set;
        }

        /// <remarks/>
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.VersionInformation fdt_VersionInformation {
            get;
            set;
        }

        /// <remarks/>
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        /// <remarks/>
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDTChannelType", "x-schema:FDTEtherCATChannelParameterSchema.xml");

            bool isEmptyElement = reader.IsEmptyElement;

            for (int i_FDTChannelTypeAttributes = reader.AttributeCount - 1; 0 <= i_FDTChannelTypeAttributes; i_FDTChannelTypeAttributes--) {
                reader.MoveToAttribute(i_FDTChannelTypeAttributes);
                switch (string.Intern(reader.Name)) {
                    case "xmlns" : {
                        break;
                    }
                    case "fdt:nodeId" : {
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    }
                    default : {
                        if (reader.Prefix == "xmlns") {break;}
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                    }
                }
            }

            if (!isEmptyElement) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.EndElement : {
                            goto end_of_FDTChannelType_element;
                        }
                        case System.Xml.XmlNodeType.Element : {
                            switch (reader.LocalName) {
                                case "VersionInformation" : {
                                    this.fdt_VersionInformation = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.VersionInformation();
                                    this.fdt_VersionInformation.ReadXml(reader);
                                    break;
                                }
                                default : {
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                            }
                            break;
                        }
                        case System.Xml.XmlNodeType.Comment: {
                            break;
                        }
                        case System.Xml.XmlNodeType.Whitespace: {
                            break;
                        }
                        default : {
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        }
                    }
                }
                end_of_FDTChannelType_element: {}
            }

            SerializerHelper.ExpectElement(this.fdt_VersionInformation == null, "VersionInformation");
        }

        /// <remarks/>
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("FDTChannelType", "x-schema:FDTEtherCATChannelParameterSchema.xml");

            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }

            if (this.fdt_VersionInformation != null) {
                this.fdt_VersionInformation.WriteXml(writer);
            }

            writer.WriteEndElement();
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class FDTEtherCATChannelParameterRoot : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        /// <remarks/>
        public FDTEtherCATChannelParameterRoot() {
            this.schemaVersion = 1.0M;
            }
        
        /// <remarks/>
        public decimal schemaVersion {
            get;
            set;
        }
        
        /// <remarks/>
        public bool schemaVersionSpecified {
            get;
            set;
        }

        /// <remarks/>
        public string fdt_nodeId
        {
            get;
            set;
        }


        /// <remarks/>
        public FDTChannelType FDTChannelType {
            get;
            set;
        }
        
        /// <remarks/>
        public FDTChannel FDTChannel {
            get;
            set;
        }

        /// <remarks/>
        public static FDTEtherCATChannelParameterRoot Parse(string value) {
            return SerializerHelper.Parse<FDTEtherCATChannelParameterRoot>(value);
        }

        /// <remarks/>
        public static FDTEtherCATChannelParameterRoot Load(string filename) {
            return SerializerHelper.LoadFromFile<FDTEtherCATChannelParameterRoot>(filename);
        }
        
        /// <remarks/>
        public void Save(string filename) {
            SerializerHelper.WriteToFile(this, filename);
        }
        
        /// <remarks/>
        public override string ToString() {
            return SerializerHelper.ToString(this);
        }
        
        /// <remarks/>
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        /// <remarks/>
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDT", "x-schema:FDTEtherCATChannelParameterSchema.xml");

            bool isEmptyElement = reader.IsEmptyElement;

            for (int i_FDTEtherCATChannelParameterRootAttributes = reader.AttributeCount - 1; 0 <= i_FDTEtherCATChannelParameterRootAttributes; i_FDTEtherCATChannelParameterRootAttributes--) {
                reader.MoveToAttribute(i_FDTEtherCATChannelParameterRootAttributes);
                switch (string.Intern(reader.Name)) {
                    case "xmlns" : {
                        break;
                    }
                    case "schemaVersion" : {
                        this.schemaVersion = decimal.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        this.schemaVersionSpecified = true;
                        break;
                    }
                    case "fdt:nodeId" : {
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    }
                    default : {
                        if (reader.Prefix == "xmlns") {break;}
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                    }
                }
            }

            if (!isEmptyElement) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.EndElement : {
                            goto end_of_FDTEtherCATChannelParameterRoot_element;
                        }
                        case System.Xml.XmlNodeType.Element : {
                            switch (reader.LocalName) {
                                case "FDTChannelType" : {
                                    this.FDTChannelType = new FDTChannelType();
                                    this.FDTChannelType.ReadXml(reader);
                                    break;
                                }
                                case "FDTChannel" : {
                                    this.FDTChannel = new FDTChannel();
                                    this.FDTChannel.ReadXml(reader);
                                    break;
                                }
                                default : {
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                            }
                            break;
                        }
                        case System.Xml.XmlNodeType.Comment: {
                            break;
                        }
                        case System.Xml.XmlNodeType.Whitespace: {
                            break;
                        }
                        default : {
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        }
                    }
                }
                end_of_FDTEtherCATChannelParameterRoot_element: {}
            }

            SerializerHelper.ExpectElement(this.FDTChannelType == null, "FDTChannelType");
            SerializerHelper.ExpectElement(this.FDTChannel == null, "FDTChannel");
        }
        
        /// <remarks/>
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("FDT", "x-schema:FDTEtherCATChannelParameterSchema.xml");
            writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");

            if (this.schemaVersionSpecified) {
                writer.WriteAttributeString("schemaVersion", null, this.schemaVersion.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }

            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }


            if (this.FDTChannelType != null) {
                this.FDTChannelType.WriteXml(writer);
            }

            if (this.FDTChannel != null) {
                this.FDTChannel.WriteXml(writer);
            }

            writer.WriteEndElement();
        }
    }

    #region Enumerations

    internal static class EnumerationHelper {
        internal static iecDataType ParseiecDataType(string value) {
            switch (value) {
                case "BOOL": return iecDataType.BOOL;
                case "SINT": return iecDataType.SINT;
                case "INT": return iecDataType.INT;
                case "DINT": return iecDataType.DINT;
                case "LINT": return iecDataType.LINT;
                case "USINT": return iecDataType.USINT;
                case "UINT": return iecDataType.UINT;
                case "UDINT": return iecDataType.UDINT;
                case "ULINT": return iecDataType.ULINT;
                case "REAL": return iecDataType.REAL;
                case "LREAL": return iecDataType.LREAL;
                case "TIME": return iecDataType.TIME;
                case "DATE": return iecDataType.DATE;
                case "TIMEOFDAY": return iecDataType.TIMEOFDAY;
                case "DATEANDTIME": return iecDataType.DATEANDTIME;
                case "STRING": return iecDataType.STRING;
                case "BYTE": return iecDataType.BYTE;
                case "WORD": return iecDataType.WORD;
                case "DWORD": return iecDataType.DWORD;
                case "LWORD": return iecDataType.LWORD;
                case "WSTRING": return iecDataType.WSTRING;
                case "UNKNOWN": return iecDataType.UNKNOWN_1;
                default : throw new System.InvalidOperationException(value + " is invalid for iecDataType");
            }
        }
        
        internal static string ToString(this iecDataType value) {
            switch (value) {
                case iecDataType.BOOL: return "BOOL";
                case iecDataType.SINT: return "SINT";
                case iecDataType.INT: return "INT";
                case iecDataType.DINT: return "DINT";
                case iecDataType.LINT: return "LINT";
                case iecDataType.USINT: return "USINT";
                case iecDataType.UINT: return "UINT";
                case iecDataType.UDINT: return "UDINT";
                case iecDataType.ULINT: return "ULINT";
                case iecDataType.REAL: return "REAL";
                case iecDataType.LREAL: return "LREAL";
                case iecDataType.TIME: return "TIME";
                case iecDataType.DATE: return "DATE";
                case iecDataType.TIMEOFDAY: return "TIMEOFDAY";
                case iecDataType.DATEANDTIME: return "DATEANDTIME";
                case iecDataType.STRING: return "STRING";
                case iecDataType.BYTE: return "BYTE";
                case iecDataType.WORD: return "WORD";
                case iecDataType.DWORD: return "DWORD";
                case iecDataType.LWORD: return "LWORD";
                case iecDataType.WSTRING: return "WSTRING";
                case iecDataType.UNKNOWN_1: return "UNKNOWN";
                default: throw new System.InvalidOperationException(value.ToString() + " is invalid fo iecDataType");
            }
        }
    }

    #endregion
}
