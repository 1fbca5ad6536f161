namespace BelneVel.Dtms.Common.Xml.FDTCIPDeviceTypeIdentSchema
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class IdBusProtocol : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public BelneVel.Dtms.Common.Xml.FDTCIPIdentSchema.busProtocol cipident_busProtocol { get; set; }

        public bool cipident_busProtocolSpecified { get; set; }

        public BelneVel.Dtms.Common.Xml.FDTCIPIdentSchema.RegExpr[] cipident_RegExpr { get; set; }

        /// <summary>
        /// Returns always null.
        /// </summary>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "IdBusProtocol", "x-schema:FDTCIPDeviceTypeIdentSchema.xml");
            bool fIsEmpty = reader.IsEmptyElement;

            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns": // ignore namespace declaration
                        break;
                    case "cipident:busProtocol":
                        this.cipident_busProtocol = BelneVel.Dtms.Common.Xml.FDTCIPIdentSchema.EnumerationHelper.ParsebusProtocol(string.Intern(reader.Value));
                        this.cipident_busProtocolSpecified = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }

            var __cipident_RegExprList = new System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTCIPIdentSchema.RegExpr>();

            if (!fIsEmpty)
            {
                while (reader.Read() && reader.NodeType != System.Xml.XmlNodeType.EndElement)
                {
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "RegExpr":
                                    SerializerHelper.ReadNew(__cipident_RegExprList, reader);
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
            this.cipident_RegExpr = __cipident_RegExprList.ToArray();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("IdBusProtocol", "x-schema:FDTCIPDeviceTypeIdentSchema.xml");
            if (this.cipident_busProtocolSpecified)
            {
                writer.WriteAttributeString("busProtocol", "x-schema:FDTCIPIdentSchema.xml", BelneVel.Dtms.Common.Xml.FDTCIPIdentSchema.EnumerationHelper.ToString(this.cipident_busProtocol));
            }
            SerializerHelper.WriteXml(this.cipident_RegExpr, writer, null, null);
            writer.WriteEndElement();
        }
    }
}

namespace BelneVel.Dtms.Common.Xml.FDTCIPDeviceTypeIdentSchema
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class DeviceIdentification : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public BelneVel.Dtms.Common.Xml.FDTCIPIdentSchema.idDTMSupportLevel cipident_idDTMSupportLevel { get; set; }

        public IdBusProtocol IdBusProtocol { get; set; }

        public BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema.CIPDeviceIdentity cip_CIPDeviceIdentity { get; set; }

        /// <summary>
        /// Returns always null.
        /// </summary>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }


        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DeviceIdentification", "x-schema:FDTCIPDeviceTypeIdentSchema.xml");
            bool fIsEmpty = reader.IsEmptyElement;
            bool cipident_idDTMSupportLevelSpecified = false;

            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns": // ignore namespace declaration
                        break;
                    case "cipident:idDTMSupportLevel":
                        this.cipident_idDTMSupportLevel = BelneVel.Dtms.Common.Xml.FDTCIPIdentSchema.EnumerationHelper.ParseidDTMSupportLevel(string.Intern(reader.Value));
                        cipident_idDTMSupportLevelSpecified = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!cipident_idDTMSupportLevelSpecified, "idDTMSupportLevel");
            if (!fIsEmpty)
            {
                while (reader.Read() && reader.NodeType != System.Xml.XmlNodeType.EndElement)
                {
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "IdBusProtocol":
                                    this.IdBusProtocol = new IdBusProtocol();
                                    this.IdBusProtocol.ReadXml(reader);
                                    break;
                                case "CIPDeviceIdentity":
                                    this.cip_CIPDeviceIdentity = new BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema.CIPDeviceIdentity();
                                    this.cip_CIPDeviceIdentity.ReadXml(reader);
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
            SerializerHelper.ExpectElement(this.IdBusProtocol == null, "IdBusProtocol");
            SerializerHelper.ExpectElement(this.cip_CIPDeviceIdentity == null, "CIPDeviceIdentity");
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("DeviceIdentification", "x-schema:FDTCIPDeviceTypeIdentSchema.xml");
            writer.WriteAttributeString("idDTMSupportLevel", "x-schema:FDTCIPIdentSchema.xml", BelneVel.Dtms.Common.Xml.FDTCIPIdentSchema.EnumerationHelper.ToString(this.cipident_idDTMSupportLevel));
            if (this.IdBusProtocol != null)
            {
                this.IdBusProtocol.WriteXml(writer);
            }
            if (this.cip_CIPDeviceIdentity != null)
            {
                this.cip_CIPDeviceIdentity.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}

namespace BelneVel.Dtms.Common.Xml.FDTCIPDeviceTypeIdentSchema
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class DeviceIdentifications : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public System.Guid fdt_busCategory { get; set; }

        public DeviceIdentification[] DeviceIdentification { get; set; }

        /// <summary>
        /// Returns always null.
        /// </summary>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DeviceIdentifications", "x-schema:FDTCIPDeviceTypeIdentSchema.xml");
            bool fIsEmpty = reader.IsEmptyElement;
            bool fdt_busCategorySpecified = false;

            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns": // ignore namespace declaration
                        break;
                    case "fdt:busCategory":
                        this.fdt_busCategory = new System.Guid(string.Intern(reader.Value));
                        fdt_busCategorySpecified = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!fdt_busCategorySpecified, "busCategory");

            var __DeviceIdentificationList = new System.Collections.Generic.List<DeviceIdentification>();

            if (!fIsEmpty)
            {
                while (reader.Read() && reader.NodeType != System.Xml.XmlNodeType.EndElement)
                {
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "DeviceIdentification":
                                    SerializerHelper.ReadNew(__DeviceIdentificationList, reader);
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
            this.DeviceIdentification = __DeviceIdentificationList.ToArray();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("DeviceIdentifications", "x-schema:FDTCIPDeviceTypeIdentSchema.xml");
            writer.WriteAttributeString("busCategory", "x-schema:FDTDataTypesSchema.xml", this.fdt_busCategory.ToString());
            SerializerHelper.WriteXml(this.DeviceIdentification, writer, null, null);
            writer.WriteEndElement();
        }
    }
}

namespace BelneVel.Dtms.Common.Xml.FDTCIPDeviceTypeIdentSchema
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class FDTCIPDeviceTypeIdentRoot : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {

        public DeviceIdentifications DeviceIdentifications { get; set; }


        public static FDTCIPDeviceTypeIdentRoot Parse(string value)
        {
            return SerializerHelper.Parse<FDTCIPDeviceTypeIdentRoot>(value);
        }

        public static FDTCIPDeviceTypeIdentRoot Load(string filename)
        {
            return SerializerHelper.LoadFromFile<FDTCIPDeviceTypeIdentRoot>(filename);
        }

        public void Save(string filename)
        {
            SerializerHelper.WriteToFile(this, filename);
        }

        public override string ToString()
        {
            return SerializerHelper.ToString(this);
        }


        /// <summary>
        /// Returns always null.
        /// </summary>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDT", "x-schema:FDTCIPDeviceTypeIdentSchema.xml");
            bool fIsEmpty = reader.IsEmptyElement;

            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns": // ignore namespace declaration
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
                                case "DeviceIdentifications":
                                    this.DeviceIdentifications = new DeviceIdentifications();
                                    this.DeviceIdentifications.ReadXml(reader);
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
            SerializerHelper.ExpectElement(this.DeviceIdentifications == null, "DeviceIdentifications");
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("FDT", "x-schema:FDTCIPDeviceTypeIdentSchema.xml");
            writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString("xmlns", "cipident", null, "x-schema:FDTCIPIdentSchema.xml");
            writer.WriteAttributeString("xmlns", "cip", null, "x-schema:DTMCIPDataTypeSchema.xml");
            writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
            if (this.DeviceIdentifications != null)
            {
                this.DeviceIdentifications.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
