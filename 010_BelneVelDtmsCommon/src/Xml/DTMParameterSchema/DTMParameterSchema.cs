namespace BelneVel.Dtms.Common.Xml.DTMParameterSchema
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class InternalChannel : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable,System.IEquatable<InternalChannel>
    {
        public InternalChannel()
        {
            this.fdt_readAccess = true;
        }

        public bool Equals(InternalChannel other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return this.fdt_readAccess == other.fdt_readAccess &&
              this.fdt_readAccessSpecified == other.fdt_readAccessSpecified &&
              this.fdt_writeAccess == other.fdt_writeAccess &&
              this.fdt_writeAccessSpecified == other.fdt_writeAccessSpecified &&
              object.Equals(this.Module, other.Module);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != this.GetType())
                return false;
            return Equals((InternalChannel) obj);
        }

        public override int GetHashCode()
        {
            var hash = global::BelneVel.CoreUtil.Hashing.HashCode.Init;
            hash = global::BelneVel.CoreUtil.Hashing.HashCodeBuilder.With(hash, fdt_readAccess);
            hash = global::BelneVel.CoreUtil.Hashing.HashCodeBuilder.With(hash, fdt_readAccessSpecified);
            hash = global::BelneVel.CoreUtil.Hashing.HashCodeBuilder.With(hash, fdt_writeAccess);
            hash = global::BelneVel.CoreUtil.Hashing.HashCodeBuilder.With(hash, fdt_writeAccessSpecified);
            hash = global::BelneVel.CoreUtil.Hashing.HashCodeBuilder.With(hash, this.Module);
            return (int) hash;
        }

        public static bool operator ==(InternalChannel left, InternalChannel right) => object.Equals(left, right);
        public static bool operator !=(InternalChannel left, InternalChannel right) => !object.Equals(left, right);

        public bool fdt_readAccess { get; set; }

        public bool fdt_readAccessSpecified { get; set; }

        public bool fdt_writeAccess { get; set; }

        public bool fdt_writeAccessSpecified { get; set; }

        public string fdt_nodeId { get; set; }

        public Module Module { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "InternalChannel", "x-schema:DTMParameterSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            for (int index = reader.AttributeCount - 1; index >= 0; index--)
            {
                reader.MoveToAttribute(index);
                switch (reader.Name)
                {
                    case "xmlns":
                        break;
                    case "fdt:readAccess":
                        this.fdt_readAccess = System.Xml.XmlConvert.ToBoolean(reader.Value);
                        this.fdt_readAccessSpecified = true;
                        break;
                    case "fdt:writeAccess":
                        this.fdt_writeAccess = System.Xml.XmlConvert.ToBoolean(reader.Value);
                        this.fdt_writeAccessSpecified = true;
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }

            if (isEmptyElement)
                return;

            while (reader.Read())
            {
                System.Xml.XmlNodeType nodeType = reader.NodeType;
                if (nodeType == System.Xml.XmlNodeType.EndElement)
                    break;

                switch (nodeType)
                {
                    case System.Xml.XmlNodeType.Element:
                        if (reader.LocalName == "Module")
                        {
                            this.Module = new Module();
                            this.Module.ReadXml(reader);
                        }
                        else
                        {
                            SerializerHelper.UnexpectedElement(reader);
                        }
                        break;
                    case System.Xml.XmlNodeType.Comment:
                    case System.Xml.XmlNodeType.Whitespace:
                        break;
                    default:
                        SerializerHelper.UnexpectedNodeType(reader);
                        break;
                }
            }
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("InternalChannel", "x-schema:DTMParameterSchema.xml");
            if (this.fdt_readAccessSpecified)
                writer.WriteAttributeString("readAccess", "x-schema:FDTDataTypesSchema.xml", SerializerHelper.ToString(this.fdt_readAccess));
            if (this.fdt_writeAccessSpecified)
                writer.WriteAttributeString("writeAccess", "x-schema:FDTDataTypesSchema.xml", SerializerHelper.ToString(this.fdt_writeAccess));
            if (this.fdt_nodeId != null)
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            if (this.Module != null)
                this.Module.WriteXml(writer);
            writer.WriteEndElement();
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class InternalTopology : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable,System.IEquatable<InternalTopology>
    {
        public InternalTopology()
        {
            this.fdt_readAccess = true;
        }

        public bool Equals(InternalTopology other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return global::BelneVel.CoreUtil.ExtensionMethods.EnumerableExtensions.EnumerableEqual(this.InternalChannel, other.InternalChannel);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != this.GetType())
                return false;
            return Equals((InternalTopology) obj);
        }

        public override int GetHashCode()
        {
            return (int) global::BelneVel.CoreUtil.Hashing.HashCodeBuilder
              .WithMany(global::BelneVel.CoreUtil.Hashing.HashCode.Init, this.InternalChannel);
        }

        public static bool operator ==(InternalTopology left, InternalTopology right) => object.Equals(left, right);
        public static bool operator !=(InternalTopology left, InternalTopology right) => !object.Equals(left, right);

        public bool fdt_readAccess { get; set; }

        public bool fdt_readAccessSpecified { get; set; }

        public bool fdt_writeAccess { get; set; }

        public bool fdt_writeAccessSpecified { get; set; }

        public string fdt_nodeId { get; set; }

        public BusInformation BusInformation { get; set; }

        public InternalChannel[] InternalChannel { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "InternalTopology", "x-schema:DTMParameterSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            for (int index = reader.AttributeCount - 1; index >= 0; index--)
            {
                reader.MoveToAttribute(index);
                switch (reader.Name)
                {
                    case "xmlns":
                        break;
                    case "fdt:readAccess":
                        this.fdt_readAccess = System.Xml.XmlConvert.ToBoolean(reader.Value);
                        this.fdt_readAccessSpecified = true;
                        break;
                    case "fdt:writeAccess":
                        this.fdt_writeAccess = System.Xml.XmlConvert.ToBoolean(reader.Value);
                        this.fdt_writeAccessSpecified = true;
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }

            var channels = new System.Collections.Generic.List<InternalChannel>();
            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    System.Xml.XmlNodeType nodeType = reader.NodeType;
                    if (nodeType == System.Xml.XmlNodeType.EndElement)
                        break;

                    switch (nodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "BusInformation":
                                    this.BusInformation = new BusInformation();
                                    this.BusInformation.ReadXml(reader);
                                    break;
                                case "InternalChannel":
                                    SerializerHelper.ReadNew<InternalChannel>(channels, reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Comment:
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            this.InternalChannel = channels.ToArray();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("InternalTopology", "x-schema:DTMParameterSchema.xml");
            if (this.fdt_readAccessSpecified)
                writer.WriteAttributeString("readAccess", "x-schema:FDTDataTypesSchema.xml", SerializerHelper.ToString(this.fdt_readAccess));
            if (this.fdt_writeAccessSpecified)
                writer.WriteAttributeString("writeAccess", "x-schema:FDTDataTypesSchema.xml", SerializerHelper.ToString(this.fdt_writeAccess));
            if (this.fdt_nodeId != null)
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            if (this.BusInformation != null)
                this.BusInformation.WriteXml(writer);
            SerializerHelper.WriteXml<InternalChannel>(this.InternalChannel, writer, (string) null, (string) null);
            writer.WriteEndElement();
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class DtmDevice : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public DtmDevice()
        {
            this.fdt_readAccess = true;
        }

        public string fdt_nodeId { get; set; }

        public bool fdt_readAccess { get; set; }

        public bool fdt_readAccessSpecified { get; set; }

        public bool fdt_writeAccess { get; set; }

        public bool fdt_writeAccessSpecified { get; set; }

        public string fdt_tag { get; set; }

        public bool redundant { get; set; }

        public bool redundantSpecified { get; set; }

        public global::BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.ChannelReferences fdt_ChannelReferences { get; set; }

        public BusInformation[] BusInformation { get; set; }

        public InternalTopology InternalTopology { get; set; }

        public ExportedVariables ExportedVariables { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DtmDevice", "x-schema:DTMParameterSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            for (int index = reader.AttributeCount - 1; index >= 0; index--)
            {
                reader.MoveToAttribute(index);
                switch (reader.Name)
                {
                    case "xmlns":
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "fdt:readAccess":
                        this.fdt_readAccess = System.Xml.XmlConvert.ToBoolean(reader.Value);
                        this.fdt_readAccessSpecified = true;
                        break;
                    case "fdt:writeAccess":
                        this.fdt_writeAccess = System.Xml.XmlConvert.ToBoolean(reader.Value);
                        this.fdt_writeAccessSpecified = true;
                        break;
                    case "fdt:tag":
                        this.fdt_tag = string.Intern(reader.Value);
                        break;
                    case "redundant":
                        this.redundant = System.Xml.XmlConvert.ToBoolean(reader.Value);
                        this.redundantSpecified = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(this.fdt_tag == null, "tag");

            var busInformation = new System.Collections.Generic.List<BusInformation>();
            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    System.Xml.XmlNodeType nodeType = reader.NodeType;
                    if (nodeType == System.Xml.XmlNodeType.EndElement)
                        break;

                    switch (nodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "ChannelReferences":
                                    this.fdt_ChannelReferences = new global::BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.ChannelReferences();
                                    this.fdt_ChannelReferences.ReadXml(reader);
                                    break;
                                case "BusInformation":
                                    SerializerHelper.ReadNew<BusInformation>(busInformation, reader);
                                    break;
                                case "InternalTopology":
                                    this.InternalTopology = new InternalTopology();
                                    this.InternalTopology.ReadXml(reader);
                                    break;
                                case "ExportedVariables":
                                    this.ExportedVariables = new ExportedVariables();
                                    this.ExportedVariables.ReadXml(reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Comment:
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            this.BusInformation = busInformation.ToArray();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("DtmDevice", "x-schema:DTMParameterSchema.xml");
            if (this.fdt_nodeId != null)
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            if (this.fdt_readAccessSpecified)
                writer.WriteAttributeString("readAccess", "x-schema:FDTDataTypesSchema.xml", SerializerHelper.ToString(this.fdt_readAccess));
            if (this.fdt_writeAccessSpecified)
                writer.WriteAttributeString("writeAccess", "x-schema:FDTDataTypesSchema.xml", SerializerHelper.ToString(this.fdt_writeAccess));
            writer.WriteAttributeString("tag", "x-schema:FDTDataTypesSchema.xml", this.fdt_tag);
            if (this.redundantSpecified)
                writer.WriteAttributeString("redundant", null, SerializerHelper.ToString(this.redundant));
            if (this.fdt_ChannelReferences != null)
                this.fdt_ChannelReferences.WriteXml(writer);
            SerializerHelper.WriteXml<BusInformation>(this.BusInformation, writer, (string) null, (string) null);
            if (this.InternalTopology != null)
                this.InternalTopology.WriteXml(writer);
            if (this.ExportedVariables != null)
                this.ExportedVariables.WriteXml(writer);
            writer.WriteEndElement();
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class DTMParameterRoot : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public DTMParameterRoot()
        {
        }

        public string fdt_nodeId { get; set; }

        public global::BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.storageState fdt_storageState { get; set; }

        public global::BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.dataSetState fdt_dataSetState { get; set; }

        public bool fdt_modifiedInDevice { get; set; }

        public bool fdt_modifiedInDeviceSpecified { get; set; }

        public global::BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.DtmDeviceType fdt_DtmDeviceType { get; set; }

        public DtmDevice DtmDevice { get; set; }

        public static DTMParameterRoot Parse(string value)
        {
            return SerializerHelper.Parse<DTMParameterRoot>(value);
        }

        public static DTMParameterRoot Load(string filename)
        {
            return SerializerHelper.LoadFromFile<DTMParameterRoot>(filename);
        }

        public void Save(string filename)
        {
            SerializerHelper.WriteToFile(this, filename);
        }

        public override string ToString()
        {
            return SerializerHelper.ToString((System.Xml.Serialization.IXmlSerializable) this);
        }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDT", "x-schema:DTMParameterSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            bool hasStorageState = false;
            bool hasDataSetState = false;
            for (int index = reader.AttributeCount - 1; index >= 0; index--)
            {
                reader.MoveToAttribute(index);
                switch (reader.Name)
                {
                    case "xmlns":
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "fdt:storageState":
                        this.fdt_storageState = global::BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ParsestorageState(string.Intern(reader.Value));
                        hasStorageState = true;
                        break;
                    case "fdt:dataSetState":
                        this.fdt_dataSetState = global::BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ParsedataSetState(string.Intern(reader.Value));
                        hasDataSetState = true;
                        break;
                    case "fdt:modifiedInDevice":
                        this.fdt_modifiedInDevice = System.Xml.XmlConvert.ToBoolean(reader.Value);
                        this.fdt_modifiedInDeviceSpecified = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!hasStorageState, "storageState");
            SerializerHelper.ExpectAttribute(!hasDataSetState, "dataSetState");

            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    System.Xml.XmlNodeType nodeType = reader.NodeType;
                    if (nodeType == System.Xml.XmlNodeType.EndElement)
                        break;

                    switch (nodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "DtmDeviceType":
                                    this.fdt_DtmDeviceType = new global::BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.DtmDeviceType();
                                    this.fdt_DtmDeviceType.ReadXml(reader);
                                    break;
                                case "DtmDevice":
                                    this.DtmDevice = new DtmDevice();
                                    this.DtmDevice.ReadXml(reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Comment:
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            SerializerHelper.ExpectElement(this.fdt_DtmDeviceType == null, "DtmDeviceType");
            SerializerHelper.ExpectElement(this.DtmDevice == null, "DtmDevice");
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("FDT", "x-schema:DTMParameterSchema.xml");
            writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
            writer.WriteAttributeString("xmlns", "ecat", null, "x-schema:FDTEtherCATParameterSchema.xml");
            writer.WriteAttributeString("xmlns", "pnio", null, "x-schema:FDTProfinetIOParameterSchema.xml");
            writer.WriteAttributeString("xmlns", "cip", null, "x-schema:LANDALIADeviceNetDTMParameterSchema.xml");
            if (this.fdt_nodeId != null)
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            writer.WriteAttributeString("storageState", "x-schema:FDTDataTypesSchema.xml", global::BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ToString(this.fdt_storageState));
            writer.WriteAttributeString("dataSetState", "x-schema:FDTDataTypesSchema.xml", global::BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ToString(this.fdt_dataSetState));
            if (this.fdt_modifiedInDeviceSpecified)
                writer.WriteAttributeString("modifiedInDevice", "x-schema:FDTDataTypesSchema.xml", SerializerHelper.ToString(this.fdt_modifiedInDevice));
            if (this.fdt_DtmDeviceType != null)
                this.fdt_DtmDeviceType.WriteXml(writer);
            if (this.DtmDevice != null)
                this.DtmDevice.WriteXml(writer);
            writer.WriteEndElement();
        }
    }
}
