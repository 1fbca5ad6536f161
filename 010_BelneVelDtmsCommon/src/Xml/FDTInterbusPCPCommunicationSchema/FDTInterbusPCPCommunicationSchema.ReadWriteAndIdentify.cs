namespace BelneVel.Dtms.Common.Xml.FDTInterbusPCPCommunicationSchema
{
    
    
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class DisconnectRequest : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
       
        public string fdt_nodeId { get; set; }

        public byte reasonCode { get; set; }

        public byte[] abortDetail { get; set; }

        public System.Guid communicationReference { get; set; }
        
        public System.Xml.Schema.XmlSchema GetSchema() { return(null); }
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DisconnectRequest", "x-schema:FDTInterbusPCPCommunicationSchema.xml");
            bool empty=reader.IsEmptyElement;
            bool found_reasonCode=false;
            bool found_communicationReference=false;
            for (int i = reader.AttributeCount-1; 0<=i; i--)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        this.fdt_nodeId=string.Intern(reader.Value);
                        break;
                    case "reasonCode":
                        this.reasonCode=byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        found_reasonCode=true;
                        break;
                    case "abortDetail":
                        this.abortDetail=SerializerHelper.ParseHexBinary(string.Intern(reader.Value));
                        break;
                    case "communicationReference":
                        this.communicationReference=new System.Guid(string.Intern(reader.Value));
                        found_communicationReference=true;
                        break;
                    default:
                        if(reader.Prefix!="xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!found_reasonCode, "reasonCode");
            SerializerHelper.ExpectAttribute(this.abortDetail==null, "abortDetail");
            SerializerHelper.ExpectAttribute(!found_communicationReference, "communicationReference");
            if(!empty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }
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
            writer.WriteStartElement("DisconnectRequest", "x-schema:FDTInterbusPCPCommunicationSchema.xml");
            if(this.fdt_nodeId!=null)
            {
                    writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("reasonCode", null, this.reasonCode.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("abortDetail", null, SerializerHelper.ToHexBinary(this.abortDetail));
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteEndElement();
        }
    }
    
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class DisconnectResponse : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
       
        public string fdt_nodeId { get; set; }

        public System.Guid communicationReference { get; set; }

        public byte[] errorCode { get; set; }
        
        public System.Xml.Schema.XmlSchema GetSchema() { return(null); }
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DisconnectResponse", "x-schema:FDTInterbusPCPCommunicationSchema.xml");
            bool empty=reader.IsEmptyElement;
            bool found_communicationReference=false;
            for (int i = reader.AttributeCount-1; 0<=i; i--)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        this.fdt_nodeId=string.Intern(reader.Value);
                        break;
                    case "communicationReference":
                        this.communicationReference=new System.Guid(string.Intern(reader.Value));
                        found_communicationReference=true;
                        break;
                    case "errorCode":
                        this.errorCode=SerializerHelper.ParseHexBinary(string.Intern(reader.Value));
                        break;
                    default:
                        if(reader.Prefix!="xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!found_communicationReference, "communicationReference");
            SerializerHelper.ExpectAttribute(this.errorCode==null, "errorCode");
            if(!empty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }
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
            writer.WriteStartElement("DisconnectResponse", "x-schema:FDTInterbusPCPCommunicationSchema.xml");
            if(this.fdt_nodeId!=null)
            {
                    writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString("errorCode", null, SerializerHelper.ToHexBinary(this.errorCode));
            writer.WriteEndElement();
        }
    }
    
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class ReadRequest : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
       
        public string fdt_nodeId { get; set; }

        public byte invokeId { get; set; }

        public ushort index { get; set; }

        public byte subIndex { get; set; }

        public System.Guid communicationReference { get; set; }
        
        public System.Xml.Schema.XmlSchema GetSchema() { return(null); }
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ReadRequest", "x-schema:FDTInterbusPCPCommunicationSchema.xml");
            bool empty=reader.IsEmptyElement;
            bool found_invokeId=false;
            bool found_index=false;
            bool found_subIndex=false;
            bool found_communicationReference=false;
            for (int i = reader.AttributeCount-1; 0<=i; i--)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        this.fdt_nodeId=string.Intern(reader.Value);
                        break;
                    case "invokeId":
                        this.invokeId=byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        found_invokeId=true;
                        break;
                    case "index":
                        this.index=ushort.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        found_index=true;
                        break;
                    case "subIndex":
                        this.subIndex=byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        found_subIndex=true;
                        break;
                    case "communicationReference":
                        this.communicationReference=new System.Guid(string.Intern(reader.Value));
                        found_communicationReference=true;
                        break;
                    default:
                        if(reader.Prefix!="xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!found_invokeId, "invokeId");
            SerializerHelper.ExpectAttribute(!found_index, "index");
            SerializerHelper.ExpectAttribute(!found_subIndex, "subIndex");
            SerializerHelper.ExpectAttribute(!found_communicationReference, "communicationReference");
            if(!empty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }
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
            writer.WriteStartElement("ReadRequest", "x-schema:FDTInterbusPCPCommunicationSchema.xml");
            if(this.fdt_nodeId!=null)
            {
                    writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("invokeId", null, this.invokeId.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("index", null, this.index.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("subIndex", null, this.subIndex.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteEndElement();
        }
    }
    
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class ReadResponse : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
       
        public string fdt_nodeId { get; set; }

        public System.Guid communicationReference { get; set; }

        public byte[] errorCode { get; set; }

        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationData fdt_CommunicationData { get; set; }
        
        public System.Xml.Schema.XmlSchema GetSchema() { return(null); }
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ReadResponse", "x-schema:FDTInterbusPCPCommunicationSchema.xml");
            bool empty=reader.IsEmptyElement;
            bool found_communicationReference=false;
            for (int i = reader.AttributeCount-1; 0<=i; i--)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        this.fdt_nodeId=string.Intern(reader.Value);
                        break;
                    case "communicationReference":
                        this.communicationReference=new System.Guid(string.Intern(reader.Value));
                        found_communicationReference=true;
                        break;
                    case "errorCode":
                        this.errorCode=SerializerHelper.ParseHexBinary(string.Intern(reader.Value));
                        break;
                    default:
                        if(reader.Prefix!="xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!found_communicationReference, "communicationReference");
            SerializerHelper.ExpectAttribute(this.errorCode==null, "errorCode");
            if(!empty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "CommunicationData":
                                    this.fdt_CommunicationData=new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationData();
                                    this.fdt_CommunicationData.ReadXml(reader);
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
            SerializerHelper.ExpectElement(this.fdt_CommunicationData == null, "CommunicationData");
        }
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("ReadResponse", "x-schema:FDTInterbusPCPCommunicationSchema.xml");
            if(this.fdt_nodeId!=null)
            {
                    writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString("errorCode", null, SerializerHelper.ToHexBinary(this.errorCode));
            if((this.fdt_CommunicationData!=null))
            {
                this.fdt_CommunicationData.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class WriteRequest : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
       
        public string fdt_nodeId { get; set; }

        public byte invokeId { get; set; }

        public ushort index { get; set; }

        public byte subIndex { get; set; }

        public System.Guid communicationReference { get; set; }

        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationData fdt_CommunicationData { get; set; }
        
        public System.Xml.Schema.XmlSchema GetSchema() { return(null); }
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "WriteRequest", "x-schema:FDTInterbusPCPCommunicationSchema.xml");
            bool empty=reader.IsEmptyElement;
            bool found_invokeId=false;
            bool found_index=false;
            bool found_subIndex=false;
            bool found_communicationReference=false;
            for (int i = reader.AttributeCount-1; 0<=i; i--)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        this.fdt_nodeId=string.Intern(reader.Value);
                        break;
                    case "invokeId":
                        this.invokeId=byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        found_invokeId=true;
                        break;
                    case "index":
                        this.index=ushort.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        found_index=true;
                        break;
                    case "subIndex":
                        this.subIndex=byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        found_subIndex=true;
                        break;
                    case "communicationReference":
                        this.communicationReference=new System.Guid(string.Intern(reader.Value));
                        found_communicationReference=true;
                        break;
                    default:
                        if(reader.Prefix!="xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!found_invokeId, "invokeId");
            SerializerHelper.ExpectAttribute(!found_index, "index");
            SerializerHelper.ExpectAttribute(!found_subIndex, "subIndex");
            SerializerHelper.ExpectAttribute(!found_communicationReference, "communicationReference");
            if(!empty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "CommunicationData":
                                    this.fdt_CommunicationData=new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationData();
                                    this.fdt_CommunicationData.ReadXml(reader);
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
            SerializerHelper.ExpectElement(this.fdt_CommunicationData == null, "CommunicationData");
        }
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("WriteRequest", "x-schema:FDTInterbusPCPCommunicationSchema.xml");
            if(this.fdt_nodeId!=null)
            {
                    writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("invokeId", null, this.invokeId.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("index", null, this.index.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("subIndex", null, this.subIndex.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            if((this.fdt_CommunicationData!=null))
            {
                this.fdt_CommunicationData.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class WriteResponse : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
       
        public string fdt_nodeId { get; set; }

        public System.Guid communicationReference { get; set; }

        public byte[] errorCode { get; set; }
        
        public System.Xml.Schema.XmlSchema GetSchema() { return(null); }
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "WriteResponse", "x-schema:FDTInterbusPCPCommunicationSchema.xml");
            bool empty=reader.IsEmptyElement;
            bool found_communicationReference=false;
            for (int i = reader.AttributeCount-1; 0<=i; i--)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        this.fdt_nodeId=string.Intern(reader.Value);
                        break;
                    case "communicationReference":
                        this.communicationReference=new System.Guid(string.Intern(reader.Value));
                        found_communicationReference=true;
                        break;
                    case "errorCode":
                        this.errorCode=SerializerHelper.ParseHexBinary(string.Intern(reader.Value));
                        break;
                    default:
                        if(reader.Prefix!="xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!found_communicationReference, "communicationReference");
            SerializerHelper.ExpectAttribute(this.errorCode==null, "errorCode");
            if(!empty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }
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
            writer.WriteStartElement("WriteResponse", "x-schema:FDTInterbusPCPCommunicationSchema.xml");
            if(this.fdt_nodeId!=null)
            {
                    writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString("errorCode", null, SerializerHelper.ToHexBinary(this.errorCode));
            writer.WriteEndElement();
        }
    }
    
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class IdentifyRequest : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
       
        public string fdt_nodeId { get; set; }

        public byte invokeId { get; set; }

        public System.Guid communicationReference { get; set; }
        
        public System.Xml.Schema.XmlSchema GetSchema() { return(null); }
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "IdentifyRequest", "x-schema:FDTInterbusPCPCommunicationSchema.xml");
            bool empty=reader.IsEmptyElement;
            bool found_invokeId=false;
            bool found_communicationReference=false;
            for (int i = reader.AttributeCount-1; 0<=i; i--)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        this.fdt_nodeId=string.Intern(reader.Value);
                        break;
                    case "invokeId":
                        this.invokeId=byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        found_invokeId=true;
                        break;
                    case "communicationReference":
                        this.communicationReference=new System.Guid(string.Intern(reader.Value));
                        found_communicationReference=true;
                        break;
                    default:
                        if(reader.Prefix!="xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!found_invokeId, "invokeId");
            SerializerHelper.ExpectAttribute(!found_communicationReference, "communicationReference");
            if(!empty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }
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
            writer.WriteStartElement("IdentifyRequest", "x-schema:FDTInterbusPCPCommunicationSchema.xml");
            if(this.fdt_nodeId!=null)
            {
                    writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("invokeId", null, this.invokeId.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteEndElement();
        }
    }
    
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class IdentifyResponse : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
       
        public string fdt_nodeId { get; set; }

        public System.Guid communicationReference { get; set; }

        public string manufacturerName { get; set; }

        public string deviceName { get; set; }

        public string revision { get; set; }

        public byte[] errorCode { get; set; }
        
        public System.Xml.Schema.XmlSchema GetSchema() { return(null); }
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "IdentifyResponse", "x-schema:FDTInterbusPCPCommunicationSchema.xml");
            bool empty=reader.IsEmptyElement;
            bool found_communicationReference=false;
            for (int i = reader.AttributeCount-1; 0<=i; i--)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        this.fdt_nodeId=string.Intern(reader.Value);
                        break;
                    case "communicationReference":
                        this.communicationReference=new System.Guid(string.Intern(reader.Value));
                        found_communicationReference=true;
                        break;
                    case "manufacturerName":
                        this.manufacturerName=string.Intern(reader.Value);
                        break;
                    case "deviceName":
                        this.deviceName=string.Intern(reader.Value);
                        break;
                    case "revision":
                        this.revision=string.Intern(reader.Value);
                        break;
                    case "errorCode":
                        this.errorCode=SerializerHelper.ParseHexBinary(string.Intern(reader.Value));
                        break;
                    default:
                        if(reader.Prefix!="xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!found_communicationReference, "communicationReference");
            SerializerHelper.ExpectAttribute(this.manufacturerName==null, "manufacturerName");
            SerializerHelper.ExpectAttribute(this.deviceName==null, "deviceName");
            SerializerHelper.ExpectAttribute(this.revision==null, "revision");
            SerializerHelper.ExpectAttribute(this.errorCode==null, "errorCode");
            if(!empty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }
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
            writer.WriteStartElement("IdentifyResponse", "x-schema:FDTInterbusPCPCommunicationSchema.xml");
            if(this.fdt_nodeId!=null)
            {
                    writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString("manufacturerName", null, this.manufacturerName);
            writer.WriteAttributeString("deviceName", null, this.deviceName);
            writer.WriteAttributeString("revision", null, this.revision);
            writer.WriteAttributeString("errorCode", null, SerializerHelper.ToHexBinary(this.errorCode));
            writer.WriteEndElement();
        }
    }
    
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class SequenceBegin : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {

        public uint sequenceTime { get; set; }

        public bool sequenceTimeSpecified { get; set; }

        public uint delayTime { get; set; }

        public bool delayTimeSpecified { get; set; }

        public System.Guid communicationReference { get; set; }
        
        public System.Xml.Schema.XmlSchema GetSchema() { return(null); }
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "SequenceBegin", "x-schema:FDTInterbusPCPCommunicationSchema.xml");
            bool empty=reader.IsEmptyElement;
            bool found_communicationReference=false;
            for (int i = reader.AttributeCount-1; 0<=i; i--)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                    case "sequenceTime":
                        this.sequenceTime=uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        this.sequenceTimeSpecified=true;
                        break;
                    case "delayTime":
                        this.delayTime=uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        this.delayTimeSpecified=true;
                        break;
                    case "communicationReference":
                        this.communicationReference=new System.Guid(string.Intern(reader.Value));
                        found_communicationReference=true;
                        break;
                    default:
                        if(reader.Prefix!="xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!found_communicationReference, "communicationReference");
            if(!empty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }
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
            writer.WriteStartElement("SequenceBegin", "x-schema:FDTInterbusPCPCommunicationSchema.xml");
            if(this.sequenceTimeSpecified)
               writer.WriteAttributeString("sequenceTime", null, this.sequenceTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if(this.delayTimeSpecified)
               writer.WriteAttributeString("delayTime", null, this.delayTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteEndElement();
        }
    }
}
