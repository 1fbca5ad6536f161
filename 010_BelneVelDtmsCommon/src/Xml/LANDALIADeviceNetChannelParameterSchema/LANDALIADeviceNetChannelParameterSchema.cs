namespace BelneVel.Dtms.Common.Xml.LANDALIADeviceNetChannelParameterSchema {
    using System.Xml.Serialization;
    using System.Xml;
    using System.Xml.Schema;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class FDTChannel : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }
        
        public string fdt_tag {
            get;
            set;
        }
        
        public string fdt_id {
            get;
            set;
        }
        
        public bool protectedByChannelAssignment {
            get;
            set;
        }
        
        public bool protectedByChannelAssignmentSpecified {
            get;
            set;
        }
        
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.dataType fdt_dataType {
            get;
            set;
        }
        
        public uint fdt_bitLength {
            get;
            set;
        }
        
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.signalType fdt_signalType {
            get;
            set;
        }
        
        public ushort relativePosition {
            get;
            set;
        }
        
        public string frameApplicationTag {
            get;
            set;
        }

        public XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "FDTChannel", "x-schema:LANDALIADeviceNetChannelParameterSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool hasRequiredAttributes = false;
            bool hasRequiredAttributes2 = false;
            bool hasRequiredAttributes3 = false;
            bool hasRequiredAttributes4 = false;
            int l = reader.AttributeCount;
            while (l-- > 0) {
                reader.MoveToAttribute(l);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        // ignore namespace definitions
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "fdt:tag":
                        this.fdt_tag = string.Intern(reader.Value);
                        break;
                    case "fdt:id":
                        this.fdt_id = string.Intern(reader.Value);
                        break;
                    case "protectedByChannelAssignment":
                        this.protectedByChannelAssignment = global::System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                        this.protectedByChannelAssignmentSpecified = true;
                        break;
                    case "fdt:dataType":
                        this.fdt_dataType = global::BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ParsedataType(string.Intern(reader.Value));
                        hasRequiredAttributes = true;
                        break;
                    case "fdt:bitLength":
                        this.fdt_bitLength = uint.Parse(string.Intern(reader.Value), global::System.Globalization.CultureInfo.InvariantCulture);
                        hasRequiredAttributes2 = true;
                        break;
                    case "fdt:signalType":
                        this.fdt_signalType = global::BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ParsesignalType(string.Intern(reader.Value));
                        hasRequiredAttributes3 = true;
                        break;
                    case "relativePosition":
                        this.relativePosition = ushort.Parse(string.Intern(reader.Value), global::System.Globalization.CultureInfo.InvariantCulture);
                        hasRequiredAttributes4 = true;
                        break;
                    case "frameApplicationTag":
                        this.frameApplicationTag = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(this.fdt_tag == null, "tag");
            SerializerHelper.ExpectAttribute(this.fdt_id == null, "id");
            SerializerHelper.ExpectAttribute(!hasRequiredAttributes, "dataType");
            SerializerHelper.ExpectAttribute(!hasRequiredAttributes2, "bitLength");
            SerializerHelper.ExpectAttribute(!hasRequiredAttributes3, "signalType");
            SerializerHelper.ExpectAttribute(!hasRequiredAttributes4, "relativePosition");
            SerializerHelper.ExpectAttribute(this.frameApplicationTag == null, "frameApplicationTag");
            if (! isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case XmlNodeType.Element:
                            switch (reader.LocalName) {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Comment:
                            break;
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }
        
        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("FDTChannel", "x-schema:LANDALIADeviceNetChannelParameterSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("tag", "x-schema:FDTDataTypesSchema.xml", this.fdt_tag);
            writer.WriteAttributeString("id", "x-schema:FDTDataTypesSchema.xml", this.fdt_id);
            if (this.protectedByChannelAssignmentSpecified) {
                writer.WriteAttributeString("protectedByChannelAssignment", null, SerializerHelper.ToString(this.protectedByChannelAssignment));
            }
            writer.WriteAttributeString("dataType", "x-schema:FDTDataTypesSchema.xml", global::BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ToString(this.fdt_dataType));
            writer.WriteAttributeString("bitLength", "x-schema:FDTDataTypesSchema.xml", this.fdt_bitLength.ToString(global::System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("signalType", "x-schema:FDTDataTypesSchema.xml", global::BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ToString(this.fdt_signalType));
            writer.WriteAttributeString("relativePosition", null, this.relativePosition.ToString(global::System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("frameApplicationTag", null, this.frameApplicationTag);
			
            writer.WriteEndElement();
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class FDTChannelType : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }

        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.VersionInformation fdt_VersionInformation {
            get;
            set;
        }

        public XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "FDTChannelType", "x-schema:LANDALIADeviceNetChannelParameterSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            int l = reader.AttributeCount;
            while (l-- > 0) {
                reader.MoveToAttribute(l);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        // ignore namespace definitions
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            if (! isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case XmlNodeType.Element:
                            if (reader.LocalName == "VersionInformation") {
                                this.fdt_VersionInformation = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.VersionInformation();
                                this.fdt_VersionInformation.ReadXml(reader);
                            } else {
                                SerializerHelper.UnexpectedElement(reader);
                            }
                            break;
                        case XmlNodeType.Comment:
                            break;
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            SerializerHelper.ExpectElement((this.fdt_VersionInformation == null), "VersionInformation");
        }
        
        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("FDTChannelType", "x-schema:LANDALIADeviceNetChannelParameterSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if ((this.fdt_VersionInformation != null)) {
                this.fdt_VersionInformation.WriteXml(writer);
            }
			
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class LANDALIADeviceNetChannelParameterRoot : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {

        public string fdt_nodeId {
            get;
            set;
        }
        
        public FDTChannelType FDTChannelType
        {
            get;
            set;
        }
        
        public FDTChannel FDTChannel
        {
            get;
            set;
        }
	
		public static LANDALIADeviceNetChannelParameterRoot Parse(string value) {
			return SerializerHelper.Parse<LANDALIADeviceNetChannelParameterRoot>(value);
		}
		
		public static LANDALIADeviceNetChannelParameterRoot Load(string filename) {
			return SerializerHelper.LoadFromFile<LANDALIADeviceNetChannelParameterRoot>(filename);
		}
		
		public void Save(string filename) {
			SerializerHelper.WriteToFile(this, filename);
		}
		
		public override string ToString() {
			return SerializerHelper.ToString(this);
		}
        public XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "FDT", "x-schema:LANDALIADeviceNetChannelParameterSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            int l = reader.AttributeCount;
            while (l-- > 0) {
                reader.MoveToAttribute(l);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        // ignore namespace definitions
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            if (! isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "FDTChannelType":
                                    this.FDTChannelType = new FDTChannelType();
                                    this.FDTChannelType.ReadXml(reader);
                                    break;
                                case "FDTChannel":
                                    this.FDTChannel = new FDTChannel();
                                    this.FDTChannel.ReadXml(reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Comment:
                            break;
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            SerializerHelper.ExpectElement((this.FDTChannelType == null), "FDTChannelType");
            SerializerHelper.ExpectElement((this.FDTChannel == null), "FDTChannel");
        }
        
        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("FDT", "x-schema:LANDALIADeviceNetChannelParameterSchema.xml");
            writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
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
}
