namespace BelneVel.Dtms.Common.Xml.FDTCIPCommunicationSchema
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class ServiceResponse : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {

        public string fdt_nodeId { get; set; }

        public byte cip_serviceCode { get; set; }

        public byte statusCode { get; set; }

        public byte[] extendedStatusCode { get; set; }

        /// <summary>
        /// Returns always null.
        /// </summary>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ServiceResponse", "x-schema:FDTCIPCommunicationSchema.xml");
            bool fIsEmpty = reader.IsEmptyElement;
            bool cip_serviceCodeSpecified = false;
            bool statusCodeSpecified = false;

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
                    case "cip:serviceCode":
                        this.cip_serviceCode = System.Byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        cip_serviceCodeSpecified = true;
                        break;
                    case "statusCode":
                        this.statusCode = System.Byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        statusCodeSpecified = true;
                        break;
                    case "extendedStatusCode":
                        this.extendedStatusCode = SerializerHelper.ParseHexBinary(string.Intern(reader.Value));
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!cip_serviceCodeSpecified, "serviceCode");
            SerializerHelper.ExpectAttribute(!statusCodeSpecified, "statusCode");
            if (!fIsEmpty)
            {
                while (reader.Read() && reader.NodeType != System.Xml.XmlNodeType.EndElement)
                {
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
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
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("ServiceResponse", "x-schema:FDTCIPCommunicationSchema.xml");
            if (this.fdt_nodeId != null)
            {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("serviceCode", "x-schema:DTMCIPDataTypeSchema.xml", this.cip_serviceCode.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("statusCode", null, this.statusCode.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (this.extendedStatusCode != null)
            {
                writer.WriteAttributeString("extendedStatusCode", null, SerializerHelper.ToHexBinary(this.extendedStatusCode));
            }
            writer.WriteEndElement();
        }
    }
}

namespace BelneVel.Dtms.Common.Xml.FDTCIPCommunicationSchema
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class ConnectRequest : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {

        public string fdt_nodeId { get; set; }

        public BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema.CIPPath cip_CIPPath { get; set; }

        /// <summary>
        /// Returns always null.
        /// </summary>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ConnectRequest", "x-schema:FDTCIPCommunicationSchema.xml");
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
                                case "CIPPath":
                                    this.cip_CIPPath = new BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema.CIPPath();
                                    this.cip_CIPPath.ReadXml(reader);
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
            SerializerHelper.ExpectElement(this.cip_CIPPath == null, "CIPPath");
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("ConnectRequest", "x-schema:FDTCIPCommunicationSchema.xml");
            if (this.fdt_nodeId != null)
            {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if (this.cip_CIPPath != null)
            {
                this.cip_CIPPath.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}

namespace BelneVel.Dtms.Common.Xml.FDTCIPCommunicationSchema
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class ConnectResponse : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {

        public string fdt_nodeId { get; set; }

        public System.Guid communicationReference { get; set; }

        public BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema.CIPDevice cip_CIPDevice { get; set; }

        /// <summary>
        /// Returns always null.
        /// </summary>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ConnectResponse", "x-schema:FDTCIPCommunicationSchema.xml");
            bool fIsEmpty = reader.IsEmptyElement;
            bool communicationReferenceSpecified = false;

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
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        communicationReferenceSpecified = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!communicationReferenceSpecified, "communicationReference");
            if (!fIsEmpty)
            {
                while (reader.Read() && reader.NodeType != System.Xml.XmlNodeType.EndElement)
                {
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "CIPDevice":
                                    this.cip_CIPDevice = new BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema.CIPDevice();
                                    this.cip_CIPDevice.ReadXml(reader);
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
            SerializerHelper.ExpectElement(this.cip_CIPDevice == null, "CIPDevice");
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("ConnectResponse", "x-schema:FDTCIPCommunicationSchema.xml");
            if (this.fdt_nodeId != null)
            {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            if (this.cip_CIPDevice != null)
            {
                this.cip_CIPDevice.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
