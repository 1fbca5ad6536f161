namespace BelneVel.Dtms.Common.Xml.FDTEtherCATCommunicationSchema {
    
    
    /// <summary>
    ///This module provides the request and response structures for EtherCAT communication services.</summary>
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class SdoUploadResponse : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable  {
        
        #region IXmlSerializable interface
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"SdoUploadResponse", @"x-schema:FDTEtherCATCommunicationSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool communicationReference_parsed = false;
            bool odIndex_parsed = false;
            
            for(int attribute = reader.AttributeCount - 1; attribute >= 0 ; --attribute)
            {
                reader.MoveToAttribute(attribute);
                switch (string.Intern(reader.Name))
                {
                    case @"xmlns":
                    continue;
                    case @"fdt:nodeId":
                    this.fdt_nodeId = string.Intern(reader.Value);
                    continue;
                    case @"communicationReference":
                    this.communicationReference = new System.Guid(string.Intern(reader.Value));
                    communicationReference_parsed = true;
                    continue;
                    case @"odIndex":
                    this.odIndex = ushort.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                    odIndex_parsed = true;
                    continue;
                    case @"odSubIndex":
                    this.odSubIndex = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                    this.odSubIndexSpecified = true;
                    continue;
                    default:
                    if(!(reader.Prefix==@"xmlns")) SerializerHelper.UnexpectedAttribute(reader);
                    break;
                }
            }
            
            SerializerHelper.ExpectAttribute(!communicationReference_parsed, @"communicationReference");
            SerializerHelper.ExpectAttribute(!odIndex_parsed, @"odIndex");
            if(!empty)
            {
                
                while(reader.Read())
                {
                    if(reader.NodeType == System.Xml.XmlNodeType.EndElement) break;
                    switch(reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                        switch (reader.LocalName)
                        {
                            case @"CommunicationError":
                            this.fdt_CommunicationError = new Xml.FDTDataTypesSchema.CommunicationError();
                            this.fdt_CommunicationError.ReadXml(reader);
                            break;
                            case @"CommunicationData":
                            this.fdt_CommunicationData = new Xml.FDTDataTypesSchema.CommunicationData();
                            this.fdt_CommunicationData.ReadXml(reader);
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
            SerializerHelper.ExpectElement(this.fdt_CommunicationData == null, @"CommunicationData");
        }
        
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement(@"SdoUploadResponse", @"x-schema:FDTEtherCATCommunicationSchema.xml");
            if(this.fdt_nodeId!=null) writer.WriteAttributeString(@"nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            writer.WriteAttributeString(@"communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString(@"odIndex", null, this.odIndex.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if(this.odSubIndexSpecified) writer.WriteAttributeString(@"odSubIndex", null, this.odSubIndex.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if(this.fdt_CommunicationError != null) this.fdt_CommunicationError.WriteXml(writer);
            if(this.fdt_CommunicationData != null) this.fdt_CommunicationData.WriteXml(writer);
            writer.WriteEndElement();
        }
        #endregion
        
        // fdt:nodeId
        /// <remarks>
        ///The Node identifier for Communication over Channel in an instance of FdtCommunication.
        ///</remarks>
        public string fdt_nodeId { get; set; }
        
        // communicationReference
        public System.Guid communicationReference { get; set; }
        
        // odIndex
        public ushort odIndex { get; set; }
        
        // odSubIndex
        public byte odSubIndex { get; set; }
        
        // odSubIndex is a optional attribute
        public bool odSubIndexSpecified { get; set; }
        
        // fdt:CommunicationError
        public Xml.FDTDataTypesSchema.CommunicationError fdt_CommunicationError { get; set; }
        
        // fdt:CommunicationData
        public Xml.FDTDataTypesSchema.CommunicationData fdt_CommunicationData { get; set; }
    }
    
    /// <summary>
    ///This module provides the request and response structures for EtherCAT communication services.</summary>
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class SdoDownloadRequest : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable  {
        
        #region IXmlSerializable interface
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"SdoDownloadRequest", @"x-schema:FDTEtherCATCommunicationSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool communicationReference_parsed = false;
            bool odIndex_parsed = false;
            
            for(int attribute = reader.AttributeCount - 1; attribute >= 0 ; --attribute)
            {
                reader.MoveToAttribute(attribute);
                switch (string.Intern(reader.Name))
                {
                    case @"xmlns":
                    continue;
                    case @"fdt:nodeId":
                    this.fdt_nodeId = string.Intern(reader.Value);
                    continue;
                    case @"communicationReference":
                    this.communicationReference = new System.Guid(string.Intern(reader.Value));
                    communicationReference_parsed = true;
                    continue;
                    case @"odIndex":
                    this.odIndex = ushort.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                    odIndex_parsed = true;
                    continue;
                    case @"odSubIndex":
                    this.odSubIndex = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                    this.odSubIndexSpecified = true;
                    continue;
                    default:
                    if(!(reader.Prefix==@"xmlns")) SerializerHelper.UnexpectedAttribute(reader);
                    break;
                }
            }
            
            SerializerHelper.ExpectAttribute(!communicationReference_parsed, @"communicationReference");
            SerializerHelper.ExpectAttribute(!odIndex_parsed, @"odIndex");
            if(!empty)
            {
                
                while(reader.Read())
                {
                    if(reader.NodeType == System.Xml.XmlNodeType.EndElement) break;
                    switch(reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                        switch (reader.LocalName)
                        {
                            case @"CommunicationData":
                            this.fdt_CommunicationData = new Xml.FDTDataTypesSchema.CommunicationData();
                            this.fdt_CommunicationData.ReadXml(reader);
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
            SerializerHelper.ExpectElement(this.fdt_CommunicationData == null, @"CommunicationData");
        }
        
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement(@"SdoDownloadRequest", @"x-schema:FDTEtherCATCommunicationSchema.xml");
            if(this.fdt_nodeId!=null) writer.WriteAttributeString(@"nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            writer.WriteAttributeString(@"communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString(@"odIndex", null, this.odIndex.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if(this.odSubIndexSpecified) writer.WriteAttributeString(@"odSubIndex", null, this.odSubIndex.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if(this.fdt_CommunicationData != null) this.fdt_CommunicationData.WriteXml(writer);
            writer.WriteEndElement();
        }
        #endregion
        
        // fdt:nodeId
        /// <remarks>
        ///The Node identifier for Communication over Channel in an instance of FdtCommunication.
        ///</remarks>
        public string fdt_nodeId { get; set; }
        
        // communicationReference
        public System.Guid communicationReference { get; set; }
        
        // odIndex
        public ushort odIndex { get; set; }
        
        // odSubIndex
        public byte odSubIndex { get; set; }
        
        // odSubIndex is a optional attribute
        public bool odSubIndexSpecified { get; set; }
        
        // fdt:CommunicationData
        public Xml.FDTDataTypesSchema.CommunicationData fdt_CommunicationData { get; set; }
    }
    
    /// <summary>
    ///This module provides the request and response structures for EtherCAT communication services.</summary>
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class SdoDownloadResponse : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable  {
        
        #region IXmlSerializable interface
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"SdoDownloadResponse", @"x-schema:FDTEtherCATCommunicationSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool communicationReference_parsed = false;
            bool odIndex_parsed = false;
            
            for(int attribute = reader.AttributeCount - 1; attribute >= 0 ; --attribute)
            {
                reader.MoveToAttribute(attribute);
                switch (string.Intern(reader.Name))
                {
                    case @"xmlns":
                    continue;
                    case @"fdt:nodeId":
                    this.fdt_nodeId = string.Intern(reader.Value);
                    continue;
                    case @"communicationReference":
                    this.communicationReference = new System.Guid(string.Intern(reader.Value));
                    communicationReference_parsed = true;
                    continue;
                    case @"odIndex":
                    this.odIndex = ushort.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                    odIndex_parsed = true;
                    continue;
                    case @"odSubIndex":
                    this.odSubIndex = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                    this.odSubIndexSpecified = true;
                    continue;
                    default:
                    if(!(reader.Prefix==@"xmlns")) SerializerHelper.UnexpectedAttribute(reader);
                    break;
                }
            }
            
            SerializerHelper.ExpectAttribute(!communicationReference_parsed, @"communicationReference");
            SerializerHelper.ExpectAttribute(!odIndex_parsed, @"odIndex");
            if(!empty)
            {
                
                while(reader.Read())
                {
                    if(reader.NodeType == System.Xml.XmlNodeType.EndElement) break;
                    switch(reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                        switch (reader.LocalName)
                        {
                            case @"CommunicationError":
                            this.fdt_CommunicationError = new Xml.FDTDataTypesSchema.CommunicationError();
                            this.fdt_CommunicationError.ReadXml(reader);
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
        }
        
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement(@"SdoDownloadResponse", @"x-schema:FDTEtherCATCommunicationSchema.xml");
            if(this.fdt_nodeId!=null) writer.WriteAttributeString(@"nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            writer.WriteAttributeString(@"communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString(@"odIndex", null, this.odIndex.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if(this.odSubIndexSpecified) writer.WriteAttributeString(@"odSubIndex", null, this.odSubIndex.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if(this.fdt_CommunicationError != null) this.fdt_CommunicationError.WriteXml(writer);
            writer.WriteEndElement();
        }
        #endregion
        
        // fdt:nodeId
        /// <remarks>
        ///The Node identifier for Communication over Channel in an instance of FdtCommunication.
        ///</remarks>
        public string fdt_nodeId { get; set; }
        
        // communicationReference
        public System.Guid communicationReference { get; set; }
        
        // odIndex
        public ushort odIndex { get; set; }
        
        // odSubIndex
        public byte odSubIndex { get; set; }
        
        // odSubIndex is a optional attribute
        public bool odSubIndexSpecified { get; set; }
        
        // fdt:CommunicationError
        public Xml.FDTDataTypesSchema.CommunicationError fdt_CommunicationError { get; set; }
    }
    
    /// <summary>
    ///This module provides the request and response structures for EtherCAT communication services.</summary>
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class SetSlaveStateRequest : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable  {
        
        #region IXmlSerializable interface
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"SetSlaveStateRequest", @"x-schema:FDTEtherCATCommunicationSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool communicationReference_parsed = false;
            bool slaveState_parsed = false;
            
            for(int attribute = reader.AttributeCount - 1; attribute >= 0 ; --attribute)
            {
                reader.MoveToAttribute(attribute);
                switch (string.Intern(reader.Name))
                {
                    case @"xmlns":
                    continue;
                    case @"fdt:nodeId":
                    this.fdt_nodeId = string.Intern(reader.Value);
                    continue;
                    case @"communicationReference":
                    this.communicationReference = new System.Guid(string.Intern(reader.Value));
                    communicationReference_parsed = true;
                    continue;
                    case @"slaveState":
                    this.slaveState = EnumerationHelper.ParseslaveState(string.Intern(reader.Value));
                    slaveState_parsed = true;
                    continue;
                    default:
                    if(!(reader.Prefix==@"xmlns")) SerializerHelper.UnexpectedAttribute(reader);
                    break;
                }
            }
            
            SerializerHelper.ExpectAttribute(!communicationReference_parsed, @"communicationReference");
            SerializerHelper.ExpectAttribute(!slaveState_parsed, @"slaveState");
            if(!empty)
            {
                
                while(reader.Read())
                {
                    if(reader.NodeType == System.Xml.XmlNodeType.EndElement) break;
                    switch(reader.NodeType)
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
            writer.WriteStartElement(@"SetSlaveStateRequest", @"x-schema:FDTEtherCATCommunicationSchema.xml");
            if(this.fdt_nodeId!=null) writer.WriteAttributeString(@"nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            writer.WriteAttributeString(@"communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString(@"slaveState", null, EnumerationHelper.ToString(this.slaveState));
            writer.WriteEndElement();
        }
        #endregion
        
        // fdt:nodeId
        /// <remarks>
        ///The Node identifier for Communication over Channel in an instance of FdtCommunication.
        ///</remarks>
        public string fdt_nodeId { get; set; }
        
        // communicationReference
        public System.Guid communicationReference { get; set; }
        
        // slaveState
        public slaveState slaveState { get; set; }
    }
    
    /// <summary>
    ///This module provides the request and response structures for EtherCAT communication services.</summary>
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class SetSlaveStateResponse : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable  {
        
        #region IXmlSerializable interface
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"SetSlaveStateResponse", @"x-schema:FDTEtherCATCommunicationSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool communicationReference_parsed = false;
            bool slaveState_parsed = false;
            
            for(int attribute = reader.AttributeCount - 1; attribute >= 0 ; --attribute)
            {
                reader.MoveToAttribute(attribute);
                switch (string.Intern(reader.Name))
                {
                    case @"xmlns":
                    continue;
                    case @"fdt:nodeId":
                    this.fdt_nodeId = string.Intern(reader.Value);
                    continue;
                    case @"communicationReference":
                    this.communicationReference = new System.Guid(string.Intern(reader.Value));
                    communicationReference_parsed = true;
                    continue;
                    case @"slaveState":
                    this.slaveState = EnumerationHelper.ParseslaveState(string.Intern(reader.Value));
                    slaveState_parsed = true;
                    continue;
                    default:
                    if(!(reader.Prefix==@"xmlns")) SerializerHelper.UnexpectedAttribute(reader);
                    break;
                }
            }
            
            SerializerHelper.ExpectAttribute(!communicationReference_parsed, @"communicationReference");
            SerializerHelper.ExpectAttribute(!slaveState_parsed, @"slaveState");
            if(!empty)
            {
                
                while(reader.Read())
                {
                    if(reader.NodeType == System.Xml.XmlNodeType.EndElement) break;
                    switch(reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                        switch (reader.LocalName)
                        {
                            case @"CommunicationError":
                            this.fdt_CommunicationError = new Xml.FDTDataTypesSchema.CommunicationError();
                            this.fdt_CommunicationError.ReadXml(reader);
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
        }
        
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement(@"SetSlaveStateResponse", @"x-schema:FDTEtherCATCommunicationSchema.xml");
            if(this.fdt_nodeId!=null) writer.WriteAttributeString(@"nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            writer.WriteAttributeString(@"communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString(@"slaveState", null, EnumerationHelper.ToString(this.slaveState));
            if(this.fdt_CommunicationError != null) this.fdt_CommunicationError.WriteXml(writer);
            writer.WriteEndElement();
        }
        #endregion
        
        // fdt:nodeId
        /// <remarks>
        ///The Node identifier for Communication over Channel in an instance of FdtCommunication.
        ///</remarks>
        public string fdt_nodeId { get; set; }
        
        // communicationReference
        public System.Guid communicationReference { get; set; }
        
        // slaveState
        public slaveState slaveState { get; set; }
        
        // fdt:CommunicationError
        public Xml.FDTDataTypesSchema.CommunicationError fdt_CommunicationError { get; set; }
    }
    
    /// <summary>
    ///This module provides the request and response structures for EtherCAT communication services.</summary>
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class GetSlaveStateRequest : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable  {
        
        #region IXmlSerializable interface
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"GetSlaveStateRequest", @"x-schema:FDTEtherCATCommunicationSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool communicationReference_parsed = false;
            
            for(int attribute = reader.AttributeCount - 1; attribute >= 0 ; --attribute)
            {
                reader.MoveToAttribute(attribute);
                switch (string.Intern(reader.Name))
                {
                    case @"xmlns":
                    continue;
                    case @"fdt:nodeId":
                    this.fdt_nodeId = string.Intern(reader.Value);
                    continue;
                    case @"communicationReference":
                    this.communicationReference = new System.Guid(string.Intern(reader.Value));
                    communicationReference_parsed = true;
                    continue;
                    default:
                    if(!(reader.Prefix==@"xmlns")) SerializerHelper.UnexpectedAttribute(reader);
                    break;
                }
            }
            
            SerializerHelper.ExpectAttribute(!communicationReference_parsed, @"communicationReference");
            if(!empty)
            {
                
                while(reader.Read())
                {
                    if(reader.NodeType == System.Xml.XmlNodeType.EndElement) break;
                    switch(reader.NodeType)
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
            writer.WriteStartElement(@"GetSlaveStateRequest", @"x-schema:FDTEtherCATCommunicationSchema.xml");
            if(this.fdt_nodeId!=null) writer.WriteAttributeString(@"nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            writer.WriteAttributeString(@"communicationReference", null, this.communicationReference.ToString());
            writer.WriteEndElement();
        }
        #endregion
        
        // fdt:nodeId
        /// <remarks>
        ///The Node identifier for Communication over Channel in an instance of FdtCommunication.
        ///</remarks>
        public string fdt_nodeId { get; set; }
        
        // communicationReference
        public System.Guid communicationReference { get; set; }
    }
    
    /// <summary>
    ///This module provides the request and response structures for EtherCAT communication services.</summary>
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class GetSlaveStateResponse : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable  {
        
        #region IXmlSerializable interface
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"GetSlaveStateResponse", @"x-schema:FDTEtherCATCommunicationSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool communicationReference_parsed = false;
            bool slaveState_parsed = false;
            
            for(int attribute = reader.AttributeCount - 1; attribute >= 0 ; --attribute)
            {
                reader.MoveToAttribute(attribute);
                switch (string.Intern(reader.Name))
                {
                    case @"xmlns":
                    continue;
                    case @"fdt:nodeId":
                    this.fdt_nodeId = string.Intern(reader.Value);
                    continue;
                    case @"communicationReference":
                    this.communicationReference = new System.Guid(string.Intern(reader.Value));
                    communicationReference_parsed = true;
                    continue;
                    case @"slaveState":
                    this.slaveState = EnumerationHelper.ParseslaveState(string.Intern(reader.Value));
                    slaveState_parsed = true;
                    continue;
                    default:
                    if(!(reader.Prefix==@"xmlns")) SerializerHelper.UnexpectedAttribute(reader);
                    break;
                }
            }
            
            SerializerHelper.ExpectAttribute(!communicationReference_parsed, @"communicationReference");
            SerializerHelper.ExpectAttribute(!slaveState_parsed, @"slaveState");
            if(!empty)
            {
                
                while(reader.Read())
                {
                    if(reader.NodeType == System.Xml.XmlNodeType.EndElement) break;
                    switch(reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                        switch (reader.LocalName)
                        {
                            case @"CommunicationError":
                            this.fdt_CommunicationError = new Xml.FDTDataTypesSchema.CommunicationError();
                            this.fdt_CommunicationError.ReadXml(reader);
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
        }
        
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement(@"GetSlaveStateResponse", @"x-schema:FDTEtherCATCommunicationSchema.xml");
            if(this.fdt_nodeId!=null) writer.WriteAttributeString(@"nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            writer.WriteAttributeString(@"communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString(@"slaveState", null, EnumerationHelper.ToString(this.slaveState));
            if(this.fdt_CommunicationError != null) this.fdt_CommunicationError.WriteXml(writer);
            writer.WriteEndElement();
        }
        #endregion
        
        // fdt:nodeId
        /// <remarks>
        ///The Node identifier for Communication over Channel in an instance of FdtCommunication.
        ///</remarks>
        public string fdt_nodeId { get; set; }
        
        // communicationReference
        public System.Guid communicationReference { get; set; }
        
        // slaveState
        public slaveState slaveState { get; set; }
        
        // fdt:CommunicationError
        public Xml.FDTDataTypesSchema.CommunicationError fdt_CommunicationError { get; set; }
    }
    
    /// <summary>
    ///This module provides the request and response structures for EtherCAT communication services.</summary>
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class FileUploadRequest : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable  {
        
        #region IXmlSerializable interface
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"FileUploadRequest", @"x-schema:FDTEtherCATCommunicationSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool communicationReference_parsed = false;
            bool password_parsed = false;
            
            for(int attribute = reader.AttributeCount - 1; attribute >= 0 ; --attribute)
            {
                reader.MoveToAttribute(attribute);
                switch (string.Intern(reader.Name))
                {
                    case @"xmlns":
                    continue;
                    case @"communicationReference":
                    this.communicationReference = new System.Guid(string.Intern(reader.Value));
                    communicationReference_parsed = true;
                    continue;
                    case @"password":
                    this.password = uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                    password_parsed = true;
                    continue;
                    case @"fileName":
                    this.fileName = string.Intern(reader.Value);
                    continue;
                    default:
                    if(!(reader.Prefix==@"xmlns")) SerializerHelper.UnexpectedAttribute(reader);
                    break;
                }
            }
            
            SerializerHelper.ExpectAttribute(!communicationReference_parsed, @"communicationReference");
            SerializerHelper.ExpectAttribute(!password_parsed, @"password");
            SerializerHelper.ExpectAttribute(this.fileName == null, @"fileName");
            if(!empty)
            {
                
                while(reader.Read())
                {
                    if(reader.NodeType == System.Xml.XmlNodeType.EndElement) break;
                    switch(reader.NodeType)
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
            writer.WriteStartElement(@"FileUploadRequest", @"x-schema:FDTEtherCATCommunicationSchema.xml");
            writer.WriteAttributeString(@"communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString(@"password", null, this.password.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString(@"fileName", null, this.fileName);
            writer.WriteEndElement();
        }
        #endregion
        
        // communicationReference
        public System.Guid communicationReference { get; set; }
        
        // password
        public uint password { get; set; }
        
        // fileName
        public string fileName { get; set; }
    }
    
    /// <summary>
    ///This module provides the request and response structures for EtherCAT communication services.</summary>
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class FileUploadResponse : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable  {
        
        #region IXmlSerializable interface
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, @"FileUploadResponse", @"x-schema:FDTEtherCATCommunicationSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool communicationReference_parsed = false;
            
            for(int attribute = reader.AttributeCount - 1; attribute >= 0 ; --attribute)
            {
                reader.MoveToAttribute(attribute);
                switch (string.Intern(reader.Name))
                {
                    case @"xmlns":
                    continue;
                    case @"fdt:nodeId":
                    this.fdt_nodeId = string.Intern(reader.Value);
                    continue;
                    case @"communicationReference":
                    this.communicationReference = new System.Guid(string.Intern(reader.Value));
                    communicationReference_parsed = true;
                    continue;
                    case @"fileName":
                    this.fileName = string.Intern(reader.Value);
                    continue;
                    default:
                    if(!(reader.Prefix==@"xmlns")) SerializerHelper.UnexpectedAttribute(reader);
                    break;
                }
            }
            
            SerializerHelper.ExpectAttribute(!communicationReference_parsed, @"communicationReference");
            SerializerHelper.ExpectAttribute(this.fileName == null, @"fileName");
            if(!empty)
            {
                
                while(reader.Read())
                {
                    if(reader.NodeType == System.Xml.XmlNodeType.EndElement) break;
                    switch(reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                        switch (reader.LocalName)
                        {
                            case @"CommunicationError":
                            this.fdt_CommunicationError = new Xml.FDTDataTypesSchema.CommunicationError();
                            this.fdt_CommunicationError.ReadXml(reader);
                            break;
                            case @"CommunicationData":
                            this.fdt_CommunicationData = new Xml.FDTDataTypesSchema.CommunicationData();
                            this.fdt_CommunicationData.ReadXml(reader);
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
            SerializerHelper.ExpectElement(this.fdt_CommunicationData == null, @"CommunicationData");
        }
        
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement(@"FileUploadResponse", @"x-schema:FDTEtherCATCommunicationSchema.xml");
            if(this.fdt_nodeId!=null) writer.WriteAttributeString(@"nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            writer.WriteAttributeString(@"communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString(@"fileName", null, this.fileName);
            if(this.fdt_CommunicationError != null) this.fdt_CommunicationError.WriteXml(writer);
            if(this.fdt_CommunicationData != null) this.fdt_CommunicationData.WriteXml(writer);
            writer.WriteEndElement();
        }
        #endregion
        
        // fdt:nodeId
        /// <remarks>
        ///The Node identifier for Communication over Channel in an instance of FdtCommunication.
        ///</remarks>
        public string fdt_nodeId { get; set; }
        
        // communicationReference
        public System.Guid communicationReference { get; set; }
        
        // fileName
        public string fileName { get; set; }
        
        // fdt:CommunicationError
        public Xml.FDTDataTypesSchema.CommunicationError fdt_CommunicationError { get; set; }
        
        // fdt:CommunicationData
        public Xml.FDTDataTypesSchema.CommunicationData fdt_CommunicationData { get; set; }
    }
}
