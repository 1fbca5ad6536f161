namespace BelneVel.Dtms.Common.Xml.FDTDevIOCommunicationSchema {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class ConnectRequest : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        /// <remarks/>
        public string fdt_nodeId {
            get;
            set;
        }
        
        /// <remarks/>
        public string fdt_systemTag {
            get;
            set;
        }

        /// <remarks/>
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        /// <remarks/>
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ConnectRequest", "x-schema:FDTDevIOCommunicationSchema.xml");

            bool isEmptyElement = reader.IsEmptyElement;

            for (int i_ConnectRequestAttributes = reader.AttributeCount - 1; 0 <= i_ConnectRequestAttributes; i_ConnectRequestAttributes--) {
                reader.MoveToAttribute(i_ConnectRequestAttributes);
                switch (string.Intern(reader.Name)) {
                    case "xmlns" : {
                        break;
                    }
                    case "fdt:nodeId" : {
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    }
                    case "fdt:systemTag" : {
                        this.fdt_systemTag = string.Intern(reader.Value);
                        break;
                    }
                    default : {
                        if (reader.Prefix == "xmlns") {break;}
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                    }
                }
            }
            SerializerHelper.ExpectAttribute(this.fdt_systemTag == null, "systemTag");

            if (!isEmptyElement) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.EndElement : {
                            goto end_of_ConnectRequest_element;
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
                end_of_ConnectRequest_element: {}
            }
        }

        /// <remarks/>
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("ConnectRequest", "x-schema:FDTDevIOCommunicationSchema.xml");

            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("systemTag", "x-schema:FDTDataTypesSchema.xml", this.fdt_systemTag);

            writer.WriteEndElement();
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class ConnectResponse : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        /// <remarks/>
        public string fdt_nodeId {
            get;
            set;
        }
        
        /// <remarks/>
        public System.Guid communicationReference {
            get;
            set;
        }
        
        /// <remarks/>
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError fdt_CommunicationError {
            get;
            set;
        }

        /// <remarks/>
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        /// <remarks/>
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ConnectResponse", "x-schema:FDTDevIOCommunicationSchema.xml");

            bool isEmptyElement = reader.IsEmptyElement;
            bool communicationReferenceFound = false;

            for (int i_ConnectResponseAttributes = reader.AttributeCount - 1; 0 <= i_ConnectResponseAttributes; i_ConnectResponseAttributes--) {
                reader.MoveToAttribute(i_ConnectResponseAttributes);
                switch (string.Intern(reader.Name)) {
                    case "xmlns" : {
                        break;
                    }
                    case "fdt:nodeId" : {
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    }
                    case "communicationReference" : {
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        communicationReferenceFound = true;
                        break;
                    }
                    default : {
                        if (reader.Prefix == "xmlns") {break;}
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                    }
                }
            }
            SerializerHelper.ExpectAttribute(!communicationReferenceFound, "communicationReference");

            if (!isEmptyElement) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.EndElement : {
                            goto end_of_ConnectResponse_element;
                        }
                        case System.Xml.XmlNodeType.Element : {
                            switch (reader.LocalName) {
                                case "CommunicationError" : {
                                    this.fdt_CommunicationError = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError();
                                    this.fdt_CommunicationError.ReadXml(reader);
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
                end_of_ConnectResponse_element: {}
            }
        }

        /// <remarks/>
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("ConnectResponse", "x-schema:FDTDevIOCommunicationSchema.xml");

            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());

            if (this.fdt_CommunicationError != null) {
                this.fdt_CommunicationError.WriteXml(writer);
            }

            writer.WriteEndElement();
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class DisconnectRequest : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        /// <remarks/>
        public string fdt_nodeId {
            get;
            set;
        }
        
        /// <remarks/>
        public System.Guid communicationReference {
            get;
            set;
        }
        
        /// <remarks/>
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        /// <remarks/>
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DisconnectRequest", "x-schema:FDTDevIOCommunicationSchema.xml");

            bool isEmptyElement = reader.IsEmptyElement;
            bool communicationReferenceFound = false;

            for (int i_DisconnectRequestAttributes = reader.AttributeCount - 1; 0 <= i_DisconnectRequestAttributes; i_DisconnectRequestAttributes--) {
                reader.MoveToAttribute(i_DisconnectRequestAttributes);
                switch (string.Intern(reader.Name)) {
                    case "xmlns" : {
                        break;
                    }
                    case "fdt:nodeId" : {
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    }
                    case "communicationReference" : {
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        communicationReferenceFound = true;
                        break;
                    }
                    default : {
                        if (reader.Prefix == "xmlns") {break;}
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                    }
                }
            }
            SerializerHelper.ExpectAttribute(!communicationReferenceFound, "communicationReference");

            if (!isEmptyElement) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.EndElement : {
                            goto end_of_DisconnectRequest_element;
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
                end_of_DisconnectRequest_element: {}
            }
        }

        /// <remarks/>
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("DisconnectRequest", "x-schema:FDTDevIOCommunicationSchema.xml");

            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());

            writer.WriteEndElement();
        }
    }
}
