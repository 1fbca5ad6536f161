namespace BelneVel.Dtms.Common.Xml.FDTProfibusChannelParameterSchema {
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class FDTChannel : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string fdt_nodeId { get; set; }
        public string fdt_tag { get; set; }
        public string fdt_id { get; set; }
        public string fdt_descriptor { get; set; }
        public bool protectedByChannelAssignment { get; set; }
        public uint number { get; set; }
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.dataType fdt_dataType { get; set; }
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.signalType fdt_signalType { get; set; }
        public string frameApplicationTag { get; set; }
        public BelneVel.Dtms.Common.Xml.FDTApplicationIdSchema.applicationId appId_applicationId { get; set; }
        public bool appId_applicationIdSpecified { get; set; }

        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.SemanticInformation[] fdt_SemanticInformation { get; set; }
        
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.BitEnumeratorEntries fdt_BitEnumeratorEntries { get; set; }
        
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumeratorEntries fdt_EnumeratorEntries { get; set; }
        
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.Unit fdt_Unit { get; set; }
        
        public DpAddress DpAddress { get; set; }
        
        public DpV1Address DpV1Address { get; set; }
        
        public StatusInformation StatusInformation { get; set; }
        
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.Alarms fdt_Alarms { get; set; }
        
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.Ranges fdt_Ranges { get; set; }
        
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.Deadband fdt_Deadband { get; set; }
        
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.SubstituteValue fdt_SubstituteValue { get; set; }
        
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.StructuredElements fdt_StructuredElements { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"FDTChannel", @"x-schema:FDTProfibusChannelParameterSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            bool hasProtectedByChannelAssignment = false;
            bool hasNumber = false;
            bool hasDataType = false;
            bool hasSignalType = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        continue;
                    
                    case @"fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    
                    case @"fdt:tag":
                        this.fdt_tag = string.Intern(reader.Value);
                        continue;
                    
                    case @"fdt:id":
                        this.fdt_id = string.Intern(reader.Value);
                        continue;
                    
                    case @"fdt:descriptor":
                        this.fdt_descriptor = string.Intern(reader.Value);
                        continue;
                    
                    case @"protectedByChannelAssignment":
                        this.protectedByChannelAssignment = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                        hasProtectedByChannelAssignment = true;
                        continue;
                    
                    case @"number":
                        this.number = System.UInt32.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        hasNumber = true;
                        continue;
                    
                    case @"fdt:dataType":
                        this.fdt_dataType = BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ParsedataType(string.Intern(reader.Value));
                        hasDataType = true;
                        continue;
                    
                    case @"fdt:signalType":
                        this.fdt_signalType = BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ParsesignalType(string.Intern(reader.Value));
                        hasSignalType = true;
                        continue;
                    
                    case @"frameApplicationTag":
                        this.frameApplicationTag = string.Intern(reader.Value);
                        continue;
                    
                    case @"appId:applicationId":
                        this.appId_applicationId = BelneVel.Dtms.Common.Xml.FDTApplicationIdSchema.EnumerationHelper.ParseapplicationId(string.Intern(reader.Value));
                        this.appId_applicationIdSpecified = true;
                        continue;
                    
                }
                if (!(reader.Prefix == @"xmlns")) {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            SerializerHelper.ExpectAttribute(this.fdt_tag == null, @"tag");
            SerializerHelper.ExpectAttribute(this.fdt_id == null, @"id");
            SerializerHelper.ExpectAttribute(!hasProtectedByChannelAssignment, @"protectedByChannelAssignment");
            SerializerHelper.ExpectAttribute(!hasNumber, @"number");
            SerializerHelper.ExpectAttribute(!hasDataType, @"dataType");
            SerializerHelper.ExpectAttribute(!hasSignalType, @"signalType");
            System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.SemanticInformation> fdt_SemanticInformation_list = new System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.SemanticInformation>();
            if (!isEmptyElement) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element: {
                                switch (reader.LocalName) {
                                    case @"SemanticInformation":
                                        SerializerHelper.ReadNew(fdt_SemanticInformation_list, reader);
                                        break;
                                    case @"BitEnumeratorEntries":
                                        this.fdt_BitEnumeratorEntries = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.BitEnumeratorEntries();
                                        this.fdt_BitEnumeratorEntries.ReadXml(reader);
                                        break;
                                    case @"EnumeratorEntries":
                                        this.fdt_EnumeratorEntries = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumeratorEntries();
                                        this.fdt_EnumeratorEntries.ReadXml(reader);
                                        break;
                                    case @"Unit":
                                        this.fdt_Unit = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.Unit();
                                        this.fdt_Unit.ReadXml(reader);
                                        break;
                                    case @"DpAddress":
                                        this.DpAddress = new DpAddress();
                                        this.DpAddress.ReadXml(reader);
                                        break;
                                    case @"DpV1Address":
                                        this.DpV1Address = new DpV1Address();
                                        this.DpV1Address.ReadXml(reader);
                                        break;
                                    case @"StatusInformation":
                                        this.StatusInformation = new StatusInformation();
                                        this.StatusInformation.ReadXml(reader);
                                        break;
                                    case @"Alarms":
                                        this.fdt_Alarms = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.Alarms();
                                        this.fdt_Alarms.ReadXml(reader);
                                        break;
                                    case @"Ranges":
                                        this.fdt_Ranges = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.Ranges();
                                        this.fdt_Ranges.ReadXml(reader);
                                        break;
                                    case @"Deadband":
                                        this.fdt_Deadband = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.Deadband();
                                        this.fdt_Deadband.ReadXml(reader);
                                        break;
                                    case @"SubstituteValue":
                                        this.fdt_SubstituteValue = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.SubstituteValue();
                                        this.fdt_SubstituteValue.ReadXml(reader);
                                        break;
                                    case @"StructuredElements":
                                        this.fdt_StructuredElements = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.StructuredElements();
                                        this.fdt_StructuredElements.ReadXml(reader);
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
            this.fdt_SemanticInformation = fdt_SemanticInformation_list.ToArray();
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("FDTChannel", @"x-schema:FDTProfibusChannelParameterSchema.xml"); // @FDTChannel
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString(@"nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString(@"tag", @"x-schema:FDTDataTypesSchema.xml", this.fdt_tag);
            writer.WriteAttributeString(@"id", @"x-schema:FDTDataTypesSchema.xml", this.fdt_id);
            if (this.fdt_descriptor != null) {
                writer.WriteAttributeString(@"descriptor", @"x-schema:FDTDataTypesSchema.xml", this.fdt_descriptor);
            }
            writer.WriteAttributeString(@"protectedByChannelAssignment", null, SerializerHelper.ToString(this.protectedByChannelAssignment));
            writer.WriteAttributeString(@"number", null, this.number.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString(@"dataType", @"x-schema:FDTDataTypesSchema.xml", BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ToString(this.fdt_dataType));
            writer.WriteAttributeString(@"signalType", @"x-schema:FDTDataTypesSchema.xml", BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ToString(this.fdt_signalType));
            if (this.frameApplicationTag != null) {
                writer.WriteAttributeString(@"frameApplicationTag", null, this.frameApplicationTag);
            }
            if (this.appId_applicationIdSpecified) {
                writer.WriteAttributeString(@"applicationId", @"x-schema:FDTApplicationIdSchema.xml", BelneVel.Dtms.Common.Xml.FDTApplicationIdSchema.EnumerationHelper.ToString(this.appId_applicationId));
            }
            SerializerHelper.WriteXml(this.fdt_SemanticInformation, writer, null, null);
            if (this.fdt_BitEnumeratorEntries != null) {
                this.fdt_BitEnumeratorEntries.WriteXml(writer);
            }
            if (this.fdt_EnumeratorEntries != null) {
                this.fdt_EnumeratorEntries.WriteXml(writer);
            }
            if (this.fdt_Unit != null) {
                this.fdt_Unit.WriteXml(writer);
            }
            if (this.DpAddress != null) {
                this.DpAddress.WriteXml(writer);
            }
            if (this.DpV1Address != null) {
                this.DpV1Address.WriteXml(writer);
            }
            if (this.StatusInformation != null) {
                this.StatusInformation.WriteXml(writer);
            }
            if (this.fdt_Alarms != null) {
                this.fdt_Alarms.WriteXml(writer);
            }
            if (this.fdt_Ranges != null) {
                this.fdt_Ranges.WriteXml(writer);
            }
            if (this.fdt_Deadband != null) {
                this.fdt_Deadband.WriteXml(writer);
            }
            if (this.fdt_SubstituteValue != null) {
                this.fdt_SubstituteValue.WriteXml(writer);
            }
            if (this.fdt_StructuredElements != null) {
                this.fdt_StructuredElements.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class FDTChannelType : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string fdt_nodeId { get; set; }
        public System.Guid gatewayBusCategory { get; set; }
        public bool gatewayBusCategorySpecified { get; set; }

        public bool statusChannel { get; set; }
        public bool statusChannelSpecified { get; set; }

        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.VersionInformation fdt_VersionInformation { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"FDTChannelType", @"x-schema:FDTProfibusChannelParameterSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        continue;
                    case @"fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    case @"gatewayBusCategory":
                        this.gatewayBusCategory = System.Guid.Parse(string.Intern(reader.Value));
                        this.gatewayBusCategorySpecified = true;
                        continue;
                    case @"statusChannel":
                        this.statusChannel = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                        this.statusChannelSpecified = true;
                        continue;
                }
                if (!(reader.Prefix == @"xmlns")) {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            if (!isEmptyElement) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element: {
                                switch (reader.LocalName) {
                                    case @"VersionInformation":
                                        this.fdt_VersionInformation = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.VersionInformation();
                                        this.fdt_VersionInformation.ReadXml(reader);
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
            SerializerHelper.ExpectElement(this.fdt_VersionInformation == null, @"VersionInformation");
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement(@"FDTChannelType", @"x-schema:FDTProfibusChannelParameterSchema.xml"); // @FDTChannelType
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString(@"nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if (this.gatewayBusCategorySpecified) {
                writer.WriteAttributeString(@"gatewayBusCategory", null, this.gatewayBusCategory.ToString());
            }
            if (this.statusChannelSpecified) {
                writer.WriteAttributeString(@"statusChannel", null, SerializerHelper.ToString(this.statusChannel));
            }
            if (this.fdt_VersionInformation != null) {
                this.fdt_VersionInformation.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class FDTProfibusChannelParameterRoot : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public FDTProfibusChannelParameterRoot() {
            this.schemaVersion = ((decimal)(1.21M));
        }

        public decimal schemaVersion { get; set; }
        public bool schemaVersionSpecified { get; set; }

        public string fdt_nodeId { get; set; }
        
        public FDTChannelType FDTChannelType { get; set; }
        
        public FDTChannel FDTChannel { get; set; }

        public static FDTProfibusChannelParameterRoot Parse(string value) {
            return SerializerHelper.Parse<FDTProfibusChannelParameterRoot>(value);
        }

        public static FDTProfibusChannelParameterRoot Load(string filename) {
            return SerializerHelper.LoadFromFile<FDTProfibusChannelParameterRoot>(filename);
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
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"FDT", @"x-schema:FDTProfibusChannelParameterSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        continue;
                    case @"schemaVersion":
                        this.schemaVersion = System.Decimal.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        this.schemaVersionSpecified = true;
                        continue;
                    case @"fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        continue;
                }
                if (!(reader.Prefix == @"xmlns")) {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            if (!isEmptyElement) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element: {
                                switch (reader.LocalName) {
                                    case @"FDTChannelType":
                                        this.FDTChannelType = new FDTChannelType();
                                        this.FDTChannelType.ReadXml(reader);
                                        break;
                                    case @"FDTChannel":
                                        this.FDTChannel = new FDTChannel();
                                        this.FDTChannel.ReadXml(reader);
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
            SerializerHelper.ExpectElement(this.FDTChannelType == null, @"FDTChannelType");
            SerializerHelper.ExpectElement(this.FDTChannel == null, @"FDTChannel");
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement(@"FDT", @"x-schema:FDTProfibusChannelParameterSchema.xml"); // @FDT
            writer.WriteAttributeString(@"xmlns", @"dt", null, @"urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString(@"xmlns", @"appId", null, @"x-schema:FDTApplicationIdSchema.xml");
            writer.WriteAttributeString(@"xmlns", @"fdt", null, @"x-schema:FDTDataTypesSchema.xml");
            if (this.schemaVersionSpecified) {
                writer.WriteAttributeString(@"schemaVersion", null, this.schemaVersion.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString(@"nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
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
    internal static class EnumerationHelper {
        internal static logic Parselogic(string value) {
            switch (value) {
                case @"positive":
                    return logic.positive;
                case @"negative":
                    return logic.negative;
                default:
                    throw new System.InvalidOperationException(value + @" is invalid for logic");
            }
        }
        internal static string ToString(this logic value) {
            switch (value) {
                case logic.positive:
                    return @"positive";
                case logic.negative:
                    return @"negative";
                default:
                    throw new System.InvalidOperationException(value + @" is invalid fo logic");
            }
        }
    }
}
