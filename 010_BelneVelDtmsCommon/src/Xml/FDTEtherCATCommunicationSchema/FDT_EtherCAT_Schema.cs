namespace BelneVel.Dtms.Common.Xml.FDTEtherCATCommunicationSchema
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class SdoListResponse : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public string fdt_nodeId {
            get;
            set;
        }

        public System.Guid communicationReference {
            get;
            set;
        }

        public SdoObject[] SdoObject {
            get;
            set;
        }

        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError fdt_CommunicationError {
            get;
            set;
        }
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "SdoListResponse", "x-schema:FDTEtherCATCommunicationSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            // Read attributes
            bool communicationReference_specified = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i -= 1)
            {
                reader.MoveToAttribute(i);
 switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        communicationReference_specified = true;
                        break;
                    default:
                        if (!(reader.Prefix == "xmlns"))
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
 SerializerHelper.ExpectAttribute(!communicationReference_specified, "communicationReference");
            // Read child elements
            System.Collections.Generic.List<SdoObject> sdoObject_List = new System.Collections.Generic.List<SdoObject>();
            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    System.Xml.XmlNodeType nodeType = reader.NodeType;
                    if (nodeType == System.Xml.XmlNodeType.EndElement) break;
                    switch (nodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
 switch (reader.LocalName)
                            {
                                case "SdoObject":
                                    SerializerHelper.ReadNew(sdoObject_List, reader);
                                    break;
                                case "CommunicationError":
                                    this.fdt_CommunicationError = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError();
                                    this.fdt_CommunicationError.ReadXml(reader);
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
            }
 this.SdoObject = sdoObject_List.ToArray();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("SdoListResponse", "x-schema:FDTEtherCATCommunicationSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            SerializerHelper.WriteXml(this.SdoObject, writer, null, null);
            if (this.fdt_CommunicationError != null) {
                this.fdt_CommunicationError.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class SdoObjectDescriptionRequest : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public string fdt_nodeId {
            get;
            set;
        }

        public System.Guid communicationReference {
            get;
            set;
        }

        public ushort odIndex {
            get;
            set;
        }
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "SdoObjectDescriptionRequest", "x-schema:FDTEtherCATCommunicationSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            // Read attributes
            bool communicationReference_specified = false;
            bool odIndex_specified = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i -= 1)
            {
                reader.MoveToAttribute(i);
 switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        communicationReference_specified = true;
                        break;
                    case "odIndex":
                        this.odIndex = ushort.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        odIndex_specified = true;
                        break;
                    default:
                        if (!(reader.Prefix == "xmlns"))
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
 SerializerHelper.ExpectAttribute(!communicationReference_specified, "communicationReference");
            SerializerHelper.ExpectAttribute(!odIndex_specified, "odIndex");
            // Read child elements
            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    System.Xml.XmlNodeType nodeType = reader.NodeType;
                    if (nodeType == System.Xml.XmlNodeType.EndElement) break;
                    switch (nodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
 string localName = reader.LocalName;
                            SerializerHelper.UnexpectedElement(reader);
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
            }
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("SdoObjectDescriptionRequest", "x-schema:FDTEtherCATCommunicationSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString("odIndex", null, this.odIndex.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class SdoObjectDescription : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public ushort dataType {
            get;
            set;
        }

        public byte objectCode {
            get;
            set;
        }

        public byte objectCategory {
            get;
            set;
        }

        public byte maxSubIndex {
            get;
            set;
        }

        public string fdt_descriptor {
            get;
            set;
        }
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "SdoObjectDescription", "x-schema:FDTEtherCATCommunicationSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            // Read attributes
            bool dataType_specified = false;
            bool objectCode_specified = false;
            bool objectCategory_specified = false;
            bool maxSubIndex_specified = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i -= 1)
            {
                reader.MoveToAttribute(i);
 switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    case "dataType":
                        this.dataType = ushort.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        dataType_specified = true;
                        break;
                    case "objectCode":
                        this.objectCode = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        objectCode_specified = true;
                        break;
                    case "objectCategory":
                        this.objectCategory = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        objectCategory_specified = true;
                        break;
                    case "maxSubIndex":
                        this.maxSubIndex = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        maxSubIndex_specified = true;
                        break;
                    case "fdt:descriptor":
                        this.fdt_descriptor = string.Intern(reader.Value);
                        break;
                    default:
                        if (!(reader.Prefix == "xmlns"))
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
 SerializerHelper.ExpectAttribute(!dataType_specified, "dataType");
            SerializerHelper.ExpectAttribute(!objectCode_specified, "objectCode");
            SerializerHelper.ExpectAttribute(!objectCategory_specified, "objectCategory");
            SerializerHelper.ExpectAttribute(!maxSubIndex_specified, "maxSubIndex");
            SerializerHelper.ExpectAttribute(this.fdt_descriptor == null, "descriptor");
            // Read child elements
            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    System.Xml.XmlNodeType nodeType = reader.NodeType;
                    if (nodeType == System.Xml.XmlNodeType.EndElement) break;
                    switch (nodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
 string localName = reader.LocalName;
                            SerializerHelper.UnexpectedElement(reader);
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
            }
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("SdoObjectDescription", "x-schema:FDTEtherCATCommunicationSchema.xml");
            writer.WriteAttributeString("dataType", null, this.dataType.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("objectCode", null, this.objectCode.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("objectCategory", null, this.objectCategory.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("maxSubIndex", null, this.maxSubIndex.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("descriptor", "x-schema:FDTDataTypesSchema.xml", this.fdt_descriptor);
            writer.WriteEndElement();
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class SdoObjectDescriptionResponse : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public string fdt_nodeId {
            get;
            set;
        }

        public System.Guid communicationReference {
            get;
            set;
        }

        public ushort odIndex {
            get;
            set;
        }

        public SdoObjectDescription SdoObjectDescription {
            get;
            set;
        }

        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError fdt_CommunicationError {
            get;
            set;
        }
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "SdoObjectDescriptionResponse", "x-schema:FDTEtherCATCommunicationSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            // Read attributes
            bool communicationReference_specified = false;
            bool odIndex_specified = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i -= 1)
            {
                reader.MoveToAttribute(i);
 switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        communicationReference_specified = true;
                        break;
                    case "odIndex":
                        this.odIndex = ushort.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        odIndex_specified = true;
                        break;
                    default:
                        if (!(reader.Prefix == "xmlns"))
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
 SerializerHelper.ExpectAttribute(!communicationReference_specified, "communicationReference");
            SerializerHelper.ExpectAttribute(!odIndex_specified, "odIndex");
            // Read child elements
            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    System.Xml.XmlNodeType nodeType = reader.NodeType;
                    if (nodeType == System.Xml.XmlNodeType.EndElement) break;
                    switch (nodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
 switch (reader.LocalName)
                            {
                                case "SdoObjectDescription":
                                    this.SdoObjectDescription = new SdoObjectDescription();
                                    this.SdoObjectDescription.ReadXml(reader);
                                    break;
                                case "CommunicationError":
                                    this.fdt_CommunicationError = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError();
                                    this.fdt_CommunicationError.ReadXml(reader);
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
            }
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("SdoObjectDescriptionResponse", "x-schema:FDTEtherCATCommunicationSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString("odIndex", null, this.odIndex.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (this.SdoObjectDescription != null) {
                this.SdoObjectDescription.WriteXml(writer);
            }
            if (this.fdt_CommunicationError != null) {
                this.fdt_CommunicationError.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class SdoEntryDescriptionRequest : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public string fdt_nodeId {
            get;
            set;
        }

        public System.Guid communicationReference {
            get;
            set;
        }

        public ushort odIndex {
            get;
            set;
        }

        public byte odSubIndex {
            get;
            set;
        }
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "SdoEntryDescriptionRequest", "x-schema:FDTEtherCATCommunicationSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            // Read attributes
            bool communicationReference_specified = false;
            bool odIndex_specified = false;
            bool odSubIndex_specified = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i -= 1)
            {
                reader.MoveToAttribute(i);
 switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        communicationReference_specified = true;
                        break;
                    case "odIndex":
                        this.odIndex = ushort.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        odIndex_specified = true;
                        break;
                    case "odSubIndex":
                        this.odSubIndex = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        odSubIndex_specified = true;
                        break;
                    default:
                        if (!(reader.Prefix == "xmlns"))
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
 SerializerHelper.ExpectAttribute(!communicationReference_specified, "communicationReference");
            SerializerHelper.ExpectAttribute(!odIndex_specified, "odIndex");
            SerializerHelper.ExpectAttribute(!odSubIndex_specified, "odSubIndex");
            // Read child elements
            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    System.Xml.XmlNodeType nodeType = reader.NodeType;
                    if (nodeType == System.Xml.XmlNodeType.EndElement) break;
                    switch (nodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
 string localName = reader.LocalName;
                            SerializerHelper.UnexpectedElement(reader);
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
            }
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("SdoEntryDescriptionRequest", "x-schema:FDTEtherCATCommunicationSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString("odIndex", null, this.odIndex.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("odSubIndex", null, this.odSubIndex.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class SdoEntryDescription : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public byte valueInfo {
            get;
            set;
        }

        public ushort dataType {
            get;
            set;
        }

        public uint fdt_bitLength {
            get;
            set;
        }

        public accessRights accessRights {
            get;
            set;
        }

        public bool rxPdoMappable {
            get;
            set;
        }

        public bool txPdoMappable {
            get;
            set;
        }

        public ushort unitTypeIndex {
            get;
            set;
        }

        public byte[] fdt_binData {
            get;
            set;
        }
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "SdoEntryDescription", "x-schema:FDTEtherCATCommunicationSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            // Read attributes
            bool valueInfo_specified = false;
            bool dataType_specified = false;
            bool fdt_bitLength_specified = false;
            bool accessRights_specified = false;
            bool rxPdoMappable_specified = false;
            bool txPdoMappable_specified = false;
            bool unitTypeIndex_specified = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i -= 1)
            {
                reader.MoveToAttribute(i);
 switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    case "valueInfo":
                        this.valueInfo = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        valueInfo_specified = true;
                        break;
                    case "dataType":
                        this.dataType = ushort.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        dataType_specified = true;
                        break;
                    case "fdt:bitLength":
                        this.fdt_bitLength = uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        fdt_bitLength_specified = true;
                        break;
                    case "accessRights":
                        this.accessRights = EnumerationHelper.ParseaccessRights(string.Intern(reader.Value));
                        accessRights_specified = true;
                        break;
                    case "rxPdoMappable":
                        this.rxPdoMappable = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                        rxPdoMappable_specified = true;
                        break;
                    case "txPdoMappable":
                        this.txPdoMappable = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                        txPdoMappable_specified = true;
                        break;
                    case "unitTypeIndex":
                        this.unitTypeIndex = ushort.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        unitTypeIndex_specified = true;
                        break;
                    case "fdt:binData":
                        this.fdt_binData = SerializerHelper.ParseHexBinary(string.Intern(reader.Value));
                        break;
                    default:
                        if (!(reader.Prefix == "xmlns"))
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
 SerializerHelper.ExpectAttribute(!valueInfo_specified, "valueInfo");
            SerializerHelper.ExpectAttribute(!dataType_specified, "dataType");
            SerializerHelper.ExpectAttribute(!fdt_bitLength_specified, "bitLength");
            SerializerHelper.ExpectAttribute(!accessRights_specified, "accessRights");
            SerializerHelper.ExpectAttribute(!rxPdoMappable_specified, "rxPdoMappable");
            SerializerHelper.ExpectAttribute(!txPdoMappable_specified, "txPdoMappable");
            SerializerHelper.ExpectAttribute(!unitTypeIndex_specified, "unitTypeIndex");
            SerializerHelper.ExpectAttribute(this.fdt_binData == null, "binData");
            // Read child elements
            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    System.Xml.XmlNodeType nodeType = reader.NodeType;
                    if (nodeType == System.Xml.XmlNodeType.EndElement) break;
                    switch (nodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
 string localName = reader.LocalName;
                            SerializerHelper.UnexpectedElement(reader);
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
            }
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("SdoEntryDescription", "x-schema:FDTEtherCATCommunicationSchema.xml");
            writer.WriteAttributeString("valueInfo", null, this.valueInfo.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("dataType", null, this.dataType.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("bitLength", "x-schema:FDTDataTypesSchema.xml", this.fdt_bitLength.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("accessRights", null, EnumerationHelper.ToString(this.accessRights));
            writer.WriteAttributeString("rxPdoMappable", null, SerializerHelper.ToString(this.rxPdoMappable));
            writer.WriteAttributeString("txPdoMappable", null, SerializerHelper.ToString(this.txPdoMappable));
            writer.WriteAttributeString("unitTypeIndex", null, this.unitTypeIndex.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("binData", "x-schema:FDTDataTypesSchema.xml", SerializerHelper.ToHexBinary(this.fdt_binData));
            writer.WriteEndElement();
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class SdoEntryDescriptionResponse : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public string fdt_nodeId {
            get;
            set;
        }

        public System.Guid communicationReference {
            get;
            set;
        }

        public ushort odIndex {
            get;
            set;
        }

        public byte odSubIndex {
            get;
            set;
        }

        public SdoEntryDescription SdoEntryDescription {
            get;
            set;
        }

        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError fdt_CommunicationError {
            get;
            set;
        }
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "SdoEntryDescriptionResponse", "x-schema:FDTEtherCATCommunicationSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            // Read attributes
            bool communicationReference_specified = false;
            bool odIndex_specified = false;
            bool odSubIndex_specified = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i -= 1)
            {
                reader.MoveToAttribute(i);
 switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        communicationReference_specified = true;
                        break;
                    case "odIndex":
                        this.odIndex = ushort.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        odIndex_specified = true;
                        break;
                    case "odSubIndex":
                        this.odSubIndex = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        odSubIndex_specified = true;
                        break;
                    default:
                        if (!(reader.Prefix == "xmlns"))
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
 SerializerHelper.ExpectAttribute(!communicationReference_specified, "communicationReference");
            SerializerHelper.ExpectAttribute(!odIndex_specified, "odIndex");
            SerializerHelper.ExpectAttribute(!odSubIndex_specified, "odSubIndex");
            // Read child elements
            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    System.Xml.XmlNodeType nodeType = reader.NodeType;
                    if (nodeType == System.Xml.XmlNodeType.EndElement) break;
                    switch (nodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
 switch (reader.LocalName)
                            {
                                case "SdoEntryDescription":
                                    this.SdoEntryDescription = new SdoEntryDescription();
                                    this.SdoEntryDescription.ReadXml(reader);
                                    break;
                                case "CommunicationError":
                                    this.fdt_CommunicationError = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError();
                                    this.fdt_CommunicationError.ReadXml(reader);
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
            }
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("SdoEntryDescriptionResponse", "x-schema:FDTEtherCATCommunicationSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString("odIndex", null, this.odIndex.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("odSubIndex", null, this.odSubIndex.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (this.SdoEntryDescription != null) {
                this.SdoEntryDescription.WriteXml(writer);
            }
            if (this.fdt_CommunicationError != null) {
                this.fdt_CommunicationError.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class SdoUploadRequest : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public string fdt_nodeId {
            get;
            set;
        }

        public System.Guid communicationReference {
            get;
            set;
        }

        public ushort odIndex {
            get;
            set;
        }

        public byte odSubIndex {
            get;
            set;
        }

        public bool odSubIndexSpecified {
            get;
            set;
        }
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "SdoUploadRequest", "x-schema:FDTEtherCATCommunicationSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            // Read attributes
            bool communicationReference_specified = false;
            bool odIndex_specified = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i -= 1)
            {
                reader.MoveToAttribute(i);
 switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        communicationReference_specified = true;
                        break;
                    case "odIndex":
                        this.odIndex = ushort.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        odIndex_specified = true;
                        break;
                    case "odSubIndex":
                        this.odSubIndex = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        this.odSubIndexSpecified = true;
                        break;
                    default:
                        if (!(reader.Prefix == "xmlns"))
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
 SerializerHelper.ExpectAttribute(!communicationReference_specified, "communicationReference");
            SerializerHelper.ExpectAttribute(!odIndex_specified, "odIndex");
            // Read child elements
            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    System.Xml.XmlNodeType nodeType = reader.NodeType;
                    if (nodeType == System.Xml.XmlNodeType.EndElement) break;
                    switch (nodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
 string localName = reader.LocalName;
                            SerializerHelper.UnexpectedElement(reader);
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
            }
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("SdoUploadRequest", "x-schema:FDTEtherCATCommunicationSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString("odIndex", null, this.odIndex.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (this.odSubIndexSpecified) {
                writer.WriteAttributeString("odSubIndex", null, this.odSubIndex.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            writer.WriteEndElement();
        }
    }
}
