namespace BelneVel.Dtms.Common.Xml.FDTEtherCATCommunicationSchema
{
    using System;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using BelneVel.Dtms.Common.Xml.FDTEtherCATScanIdentSchema;
    using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class FileDownloadRequest : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public System.Guid communicationReference { get; set; }
        
        public uint password { get; set; }
        
        public string fileName { get; set; }
        
        public CommunicationData fdt_CommunicationData { get; set; }

        public XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "FileDownloadRequest", "x-schema:FDTEtherCATCommunicationSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool has_communicationReference = false;
            bool has_password = false;
            for (int index = reader.AttributeCount - 1; index >= 0; --index) {
                reader.MoveToAttribute(index);
                switch (String.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(String.Intern(reader.Value));
                        has_communicationReference = true;
                        continue;
                    case "password":
                        this.password = UInt32.Parse(String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        has_password = true;
                        continue;
                    case "fileName":
                        this.fileName = String.Intern(reader.Value);
                        continue;
                }
                if ((reader.Prefix == "xmlns"))
                    continue;
                SerializerHelper.UnexpectedAttribute(reader);
            }
            SerializerHelper.ExpectAttribute(!has_communicationReference,"communicationReference");
            SerializerHelper.ExpectAttribute(!has_password,"password");
            SerializerHelper.ExpectAttribute(this.fileName == null,"fileName");
            if (!empty) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType) {
                        case XmlNodeType.Element:
                            if (reader.LocalName == "CommunicationData") {
                                this.fdt_CommunicationData = new CommunicationData();
                                this.fdt_CommunicationData.ReadXml(reader);
                                break;
                            }
                            SerializerHelper.UnexpectedElement(reader);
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
            SerializerHelper.ExpectElement(this.fdt_CommunicationData == null,"CommunicationData");
        }

        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("FileDownloadRequest", "x-schema:FDTEtherCATCommunicationSchema.xml");
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString("password", null, this.password.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("fileName", null, this.fileName);
            if (this.fdt_CommunicationData != null) {
                this.fdt_CommunicationData.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class FileDownloadResponse : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId { get; set; }
        
        public System.Guid communicationReference { get; set; }
        
        public string fileName { get; set; }
        
        public CommunicationError fdt_CommunicationError { get; set; }

        public XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "FileDownloadResponse", "x-schema:FDTEtherCATCommunicationSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool has_communicationReference = false;
            for (int index = reader.AttributeCount - 1; index >= 0; --index) {
                reader.MoveToAttribute(index);
                switch (String.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        this.fdt_nodeId = String.Intern(reader.Value);
                        continue;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(String.Intern(reader.Value));
                        has_communicationReference = true;
                        continue;
                    case "fileName":
                        this.fileName = String.Intern(reader.Value);
                        continue;
                }
                if ((reader.Prefix == "xmlns"))
                    continue;
                SerializerHelper.UnexpectedAttribute(reader);
            }
            SerializerHelper.ExpectAttribute(!has_communicationReference,"communicationReference");
            SerializerHelper.ExpectAttribute(this.fileName == null,"fileName");
            if (!empty) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType) {
                        case XmlNodeType.Element:
                            if (reader.LocalName == "CommunicationError") {
                                this.fdt_CommunicationError = new CommunicationError();
                                this.fdt_CommunicationError.ReadXml(reader);
                                break;
                            }
                            SerializerHelper.UnexpectedElement(reader);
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
            writer.WriteStartElement("FileDownloadResponse", "x-schema:FDTEtherCATCommunicationSchema.xml");
            if ((this.fdt_nodeId != null)) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString("fileName", null, this.fileName);
            if (this.fdt_CommunicationError != null) {
                this.fdt_CommunicationError.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class EBusScanRequest : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public System.Guid communicationReference { get; set; }

        public XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "EBusScanRequest", "x-schema:FDTEtherCATCommunicationSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool has_communicationReference = false;
            for (int index = reader.AttributeCount - 1; index >= 0; --index) {
                reader.MoveToAttribute(index);
                switch (String.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(String.Intern(reader.Value));
                        has_communicationReference = true;
                        continue;
                }
                if ((reader.Prefix == "xmlns"))
                    continue;
                SerializerHelper.UnexpectedAttribute(reader);
            }
            SerializerHelper.ExpectAttribute(!has_communicationReference,"communicationReference");
            if (!empty) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType) {
                        case XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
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
            writer.WriteStartElement("EBusScanRequest", "x-schema:FDTEtherCATCommunicationSchema.xml");
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class EBusScanResponse : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public System.Guid communicationReference { get; set; }
        
        public ScanIdentifications ecatscan_ScanIdentifications { get; set; }
        
        public CommunicationError fdt_CommunicationError { get; set; }

        public XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "EBusScanResponse", "x-schema:FDTEtherCATCommunicationSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool has_communicationReference = false;
            for (int index = reader.AttributeCount - 1; index >= 0; --index) {
                reader.MoveToAttribute(index);
                switch (String.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(String.Intern(reader.Value));
                        has_communicationReference = true;
                        continue;
                }
                if ((reader.Prefix == "xmlns"))
                    continue;
                SerializerHelper.UnexpectedAttribute(reader);
            }
            SerializerHelper.ExpectAttribute(!has_communicationReference,"communicationReference");
            if (!empty) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType) {
                        case XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "ScanIdentifications":
                                    this.ecatscan_ScanIdentifications = new ScanIdentifications();
                                    this.ecatscan_ScanIdentifications.ReadXml(reader);
                                    break;
                                case "CommunicationError":
                                    this.fdt_CommunicationError = new CommunicationError();
                                    this.fdt_CommunicationError.ReadXml(reader);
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
            SerializerHelper.ExpectElement(this.ecatscan_ScanIdentifications == null,"ScanIdentifications");
        }

        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("EBusScanResponse", "x-schema:FDTEtherCATCommunicationSchema.xml");
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            if (this.ecatscan_ScanIdentifications != null) {
                this.ecatscan_ScanIdentifications.WriteXml(writer);
            }
            if (this.fdt_CommunicationError != null) {
                this.fdt_CommunicationError.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class AddCommunicationReferenceRequest : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public System.Guid communicationReference { get; set; }
        
        public string fdt_systemTag { get; set; }
        
        public System.Guid childCommunicationReference { get; set; }

        public XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "AddCommunicationReferenceRequest", "x-schema:FDTEtherCATCommunicationSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool has_communicationReference = false;
            bool has_childCommunicationReference = false;
            for (int index = reader.AttributeCount - 1; index >= 0; --index) {
                reader.MoveToAttribute(index);
                switch (String.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(String.Intern(reader.Value));
                        has_communicationReference = true;
                        continue;
                    case "fdt:systemTag":
                        this.fdt_systemTag = String.Intern(reader.Value);
                        continue;
                    case "childCommunicationReference":
                        this.childCommunicationReference = new System.Guid(String.Intern(reader.Value));
                        has_childCommunicationReference = true;
                        continue;
                }
                if ((reader.Prefix == "xmlns"))
                    continue;
                SerializerHelper.UnexpectedAttribute(reader);
            }
            SerializerHelper.ExpectAttribute(!has_communicationReference,"communicationReference");
            SerializerHelper.ExpectAttribute(this.fdt_systemTag == null,"systemTag");
            SerializerHelper.ExpectAttribute(!has_childCommunicationReference,"childCommunicationReference");
            if (!empty) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType) {
                        case XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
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
            writer.WriteStartElement("AddCommunicationReferenceRequest", "x-schema:FDTEtherCATCommunicationSchema.xml");
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString("systemTag", "x-schema:FDTDataTypesSchema.xml", this.fdt_systemTag);
            writer.WriteAttributeString("childCommunicationReference", null, this.childCommunicationReference.ToString());
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class AddCommunicationReferenceResponse : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public System.Guid communicationReference { get; set; }
        
        public CommunicationError fdt_CommunicationError { get; set; }

        public XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "AddCommunicationReferenceResponse", "x-schema:FDTEtherCATCommunicationSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool has_communicationReference = false;
            for (int index = reader.AttributeCount - 1; index >= 0; --index) {
                reader.MoveToAttribute(index);
                switch (String.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(String.Intern(reader.Value));
                        has_communicationReference = true;
                        continue;
                }
                if ((reader.Prefix == "xmlns"))
                    continue;
                SerializerHelper.UnexpectedAttribute(reader);
            }
            SerializerHelper.ExpectAttribute(!has_communicationReference,"communicationReference");
            if (!empty) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType) {
                        case XmlNodeType.Element:
                            if (reader.LocalName == "CommunicationError") {
                                this.fdt_CommunicationError = new CommunicationError();
                                this.fdt_CommunicationError.ReadXml(reader);
                                break;
                            }
                            SerializerHelper.UnexpectedElement(reader);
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
            writer.WriteStartElement("AddCommunicationReferenceResponse", "x-schema:FDTEtherCATCommunicationSchema.xml");
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            if (this.fdt_CommunicationError != null) {
                this.fdt_CommunicationError.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class RemoveCommunicationReferenceRequest : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public System.Guid communicationReference { get; set; }

        public XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "RemoveCommunicationReferenceRequest", "x-schema:FDTEtherCATCommunicationSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool has_communicationReference = false;
            for (int index = reader.AttributeCount - 1; index >= 0; --index) {
                reader.MoveToAttribute(index);
                switch (String.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(String.Intern(reader.Value));
                        has_communicationReference = true;
                        continue;
                }
                if ((reader.Prefix == "xmlns"))
                    continue;
                SerializerHelper.UnexpectedAttribute(reader);
            }
            SerializerHelper.ExpectAttribute(!has_communicationReference,"communicationReference");
            if (!empty) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType) {
                        case XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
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
            writer.WriteStartElement("RemoveCommunicationReferenceRequest", "x-schema:FDTEtherCATCommunicationSchema.xml");
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class RemoveCommunicationReferenceResponse : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public System.Guid communicationReference { get; set; }
        
        public CommunicationError fdt_CommunicationError { get; set; }

        public XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "RemoveCommunicationReferenceResponse", "x-schema:FDTEtherCATCommunicationSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool has_communicationReference = false;
            for (int index = reader.AttributeCount - 1; index >= 0; --index) {
                reader.MoveToAttribute(index);
                switch (String.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(String.Intern(reader.Value));
                        has_communicationReference = true;
                        continue;
                }
                if ((reader.Prefix == "xmlns"))
                    continue;
                SerializerHelper.UnexpectedAttribute(reader);
            }
            SerializerHelper.ExpectAttribute(!has_communicationReference,"communicationReference");
            if (!empty) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType) {
                        case XmlNodeType.Element:
                            if (reader.LocalName == "CommunicationError") {
                                this.fdt_CommunicationError = new CommunicationError();
                                this.fdt_CommunicationError.ReadXml(reader);
                                break;
                            }
                            SerializerHelper.UnexpectedElement(reader);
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
            writer.WriteStartElement("RemoveCommunicationReferenceResponse", "x-schema:FDTEtherCATCommunicationSchema.xml");
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            if (this.fdt_CommunicationError != null) {
                this.fdt_CommunicationError.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class ReadRequest : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public System.Guid communicationReference { get; set; }
        
        public ushort physAddr { get; set; }
        
        public uint fdt_byteLength { get; set; }

        public XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ReadRequest", "x-schema:FDTEtherCATCommunicationSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool has_communicationReference = false;
            bool has_physAddr = false;
            bool has_fdt_byteLength = false;
            for (int index = reader.AttributeCount - 1; index >= 0; --index) {
                reader.MoveToAttribute(index);
                switch (String.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(String.Intern(reader.Value));
                        has_communicationReference = true;
                        continue;
                    case "physAddr":
                        this.physAddr = UInt16.Parse(String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        has_physAddr = true;
                        continue;
                    case "fdt:byteLength":
                        this.fdt_byteLength = UInt32.Parse(String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        has_fdt_byteLength = true;
                        continue;
                }
                if ((reader.Prefix == "xmlns"))
                    continue;
                SerializerHelper.UnexpectedAttribute(reader);
            }
            SerializerHelper.ExpectAttribute(!has_communicationReference,"communicationReference");
            SerializerHelper.ExpectAttribute(!has_physAddr,"physAddr");
            SerializerHelper.ExpectAttribute(!has_fdt_byteLength,"byteLength");
            if (!empty) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType) {
                        case XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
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
            writer.WriteStartElement("ReadRequest", "x-schema:FDTEtherCATCommunicationSchema.xml");
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString("physAddr", null, this.physAddr.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("byteLength", "x-schema:FDTDataTypesSchema.xml", this.fdt_byteLength.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class ReadResponse : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public System.Guid communicationReference { get; set; }
        
        public ushort physAddr { get; set; }
        
        public CommunicationData fdt_CommunicationData { get; set; }
        
        public CommunicationError fdt_CommunicationError { get; set; }

        public XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ReadResponse", "x-schema:FDTEtherCATCommunicationSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool has_communicationReference = false;
            bool has_physAddr = false;
            for (int index = reader.AttributeCount - 1; index >= 0; --index) {
                reader.MoveToAttribute(index);
                switch (String.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(String.Intern(reader.Value));
                        has_communicationReference = true;
                        continue;
                    case "physAddr":
                        this.physAddr = UInt16.Parse(String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        has_physAddr = true;
                        continue;
                }
                if ((reader.Prefix == "xmlns"))
                    continue;
                SerializerHelper.UnexpectedAttribute(reader);
            }
            SerializerHelper.ExpectAttribute(!has_communicationReference,"communicationReference");
            SerializerHelper.ExpectAttribute(!has_physAddr,"physAddr");
            if (!empty) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType) {
                        case XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "CommunicationData":
                                    this.fdt_CommunicationData = new CommunicationData();
                                    this.fdt_CommunicationData.ReadXml(reader);
                                    break;
                                case "CommunicationError":
                                    this.fdt_CommunicationError = new CommunicationError();
                                    this.fdt_CommunicationError.ReadXml(reader);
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
        }

        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("ReadResponse", "x-schema:FDTEtherCATCommunicationSchema.xml");
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString("physAddr", null, this.physAddr.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (this.fdt_CommunicationData != null) {
                this.fdt_CommunicationData.WriteXml(writer);
            }
            if (this.fdt_CommunicationError != null) {
                this.fdt_CommunicationError.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
