namespace BelneVel.Dtms.Common.Xml.FDTCIPDTMParameterSchema
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class CIPNode : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {

        public CIPNode()
        {
            this.fdt_readAccess = true;
        }

        public string fdt_nodeId { get; set; }

        public bool fdt_readAccess { get; set; }

        public bool fdt_readAccessSpecified { get; set; }

        public bool fdt_writeAccess { get; set; }

        public bool fdt_writeAccessSpecified { get; set; }

        public byte[] fdtpar_configurationData { get; set; }

        public byte[] scId { get; set; }

        public byte[] unId { get; set; }

        public BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema.CIPDeviceIdentity cip_CIPDeviceIdentity { get; set; }

        public BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema.CIPNodeID cip_CIPNodeID { get; set; }

        public PossibleConnections PossibleConnections { get; set; }

        public CurrentConnections CurrentConnections { get; set; }

        public AssemblyMemberDefinitions AssemblyMemberDefinitions { get; set; }

        /// <summary>
        /// Returns always null.
        /// </summary>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "CIPNode", "x-schema:FDTCIPDTMParameterSchema.xml");
            bool fIsEmpty = reader.IsEmptyElement;

            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns": // ignore namespace declaration
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "fdt:readAccess":
                        this.fdt_readAccess = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                        this.fdt_readAccessSpecified = true;
                        break;
                    case "fdt:writeAccess":
                        this.fdt_writeAccess = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                        this.fdt_writeAccessSpecified = true;
                        break;
                    case "fdtpar:configurationData":
                        this.fdtpar_configurationData = SerializerHelper.ParseHexBinary(string.Intern(reader.Value));
                        break;
                    case "scId":
                        this.scId = SerializerHelper.ParseHexBinary(string.Intern(reader.Value));
                        break;
                    case "unId":
                        this.unId = SerializerHelper.ParseHexBinary(string.Intern(reader.Value));
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }

            if (!fIsEmpty)
            {
                while (reader.Read() && reader.NodeType != System.Xml.XmlNodeType.EndElement)
                {
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "CIPDeviceIdentity":
                                    this.cip_CIPDeviceIdentity = new BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema.CIPDeviceIdentity();
                                    this.cip_CIPDeviceIdentity.ReadXml(reader);
                                    break;
                                case "CIPNodeID":
                                    this.cip_CIPNodeID = new BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema.CIPNodeID();
                                    this.cip_CIPNodeID.ReadXml(reader);
                                    break;
                                case "PossibleConnections":
                                    this.PossibleConnections = new PossibleConnections();
                                    this.PossibleConnections.ReadXml(reader);
                                    break;
                                case "CurrentConnections":
                                    this.CurrentConnections = new CurrentConnections();
                                    this.CurrentConnections.ReadXml(reader);
                                    break;
                                case "AssemblyMemberDefinitions":
                                    this.AssemblyMemberDefinitions = new AssemblyMemberDefinitions();
                                    this.AssemblyMemberDefinitions.ReadXml(reader);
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
            SerializerHelper.ExpectElement(this.cip_CIPDeviceIdentity == null, "CIPDeviceIdentity");
            SerializerHelper.ExpectElement(this.cip_CIPNodeID == null, "CIPNodeID");
            SerializerHelper.ExpectElement(this.PossibleConnections == null, "PossibleConnections");
            SerializerHelper.ExpectElement(this.CurrentConnections == null, "CurrentConnections");
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("CIPNode", "x-schema:FDTCIPDTMParameterSchema.xml");
            if (this.fdt_nodeId != null)
            {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if (this.fdt_readAccessSpecified)
            {
                writer.WriteAttributeString("readAccess", "x-schema:FDTDataTypesSchema.xml", SerializerHelper.ToString(fdt_readAccess));
            }
            if (this.fdt_writeAccessSpecified)
            {
                writer.WriteAttributeString("writeAccess", "x-schema:FDTDataTypesSchema.xml", SerializerHelper.ToString(fdt_writeAccess));
            }
            if (this.fdtpar_configurationData != null)
            {
                writer.WriteAttributeString("configurationData", "x-schema:DTMParameterSchema.xml", SerializerHelper.ToHexBinary(this.fdtpar_configurationData));
            }
            if (this.scId != null)
            {
                writer.WriteAttributeString("scId", null, SerializerHelper.ToHexBinary(this.scId));
            }
            if (this.unId != null)
            {
                writer.WriteAttributeString("unId", null, SerializerHelper.ToHexBinary(this.unId));
            }
            if (this.cip_CIPDeviceIdentity != null)
            {
                this.cip_CIPDeviceIdentity.WriteXml(writer);
            }
            if (this.cip_CIPNodeID != null)
            {
                this.cip_CIPNodeID.WriteXml(writer);
            }
            if (this.PossibleConnections != null)
            {
                this.PossibleConnections.WriteXml(writer);
            }
            if (this.CurrentConnections != null)
            {
                this.CurrentConnections.WriteXml(writer);
            }
            if (this.AssemblyMemberDefinitions != null)
            {
                this.AssemblyMemberDefinitions.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
