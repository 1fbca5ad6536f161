using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Globalization;
namespace BelneVel.Dtms.Common.Xml.FDTEtherCATCommunicationSchema {
    using System.Xml.Serialization;
    using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0")]
    public class ConnectRequest : IXmlSerializable, IXmlWritable, IXmlReadable {
        public string fdt_nodeId { get; set; }
        public string fdt_systemTag { get; set; }
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ConnectRequest", "x-schema:FDTEtherCATCommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int __i = reader.AttributeCount-1; 0 <= __i; --__i) {
                    reader.MoveToAttribute(__i);
                    switch (System.String.Intern(reader.Name)) {
                        case "xmlns":
                            break;
                        case "fdt:nodeId":
                            this.fdt_nodeId = System.String.Intern(reader.Value);
                            break;
                        case "fdt:systemTag":
                            this.fdt_systemTag = System.String.Intern(reader.Value);
                            break;
                        default:
                            if (reader.Prefix != "xmlns") SerializerHelper.UnexpectedAttribute(reader);
                            break;
                    }
            }
            SerializerHelper.ExpectAttribute(this.fdt_systemTag==null, "systemTag");
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) break;
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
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

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("ConnectRequest", "x-schema:FDTEtherCATCommunicationSchema.xml");
            if (this.fdt_nodeId!=null) writer.WriteAttributeString("nodeId",  "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            writer.WriteAttributeString("systemTag",  "x-schema:FDTDataTypesSchema.xml", this.fdt_systemTag);
            writer.WriteEndElement();
        }
    }

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0")]
    public class ConnectResponse : IXmlSerializable, IXmlWritable, IXmlReadable {
        public string fdt_nodeId { get; set; }
        public System.Guid communicationReference { get; set; }
        public CommunicationError fdt_CommunicationError { get; set; }
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ConnectResponse", "x-schema:FDTEtherCATCommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool communicationReferenceSpecified = false;
            for (int __i = reader.AttributeCount-1; 0 <= __i; --__i) {
                    reader.MoveToAttribute(__i);
                    switch (System.String.Intern(reader.Name)) {
                        case "xmlns":
                            break;
                        case "fdt:nodeId":
                            this.fdt_nodeId = System.String.Intern(reader.Value);
                            break;
                        case "communicationReference":
                            this.communicationReference = new System.Guid(System.String.Intern(reader.Value));
                            communicationReferenceSpecified = true;
                            break;
                        default:
                            if (reader.Prefix != "xmlns") SerializerHelper.UnexpectedAttribute(reader);
                            break;
                    }
            }
            SerializerHelper.ExpectAttribute(!communicationReferenceSpecified, "communicationReference");
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) break;
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "CommunicationError":
                                    this.fdt_CommunicationError = new CommunicationError();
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

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("ConnectResponse", "x-schema:FDTEtherCATCommunicationSchema.xml");
            if (this.fdt_nodeId!=null) writer.WriteAttributeString("nodeId",  "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            if (this.fdt_CommunicationError!=null) this.fdt_CommunicationError.WriteXml( writer);
            writer.WriteEndElement();
        }
    }

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0")]
    public class DisconnectRequest : IXmlSerializable, IXmlWritable, IXmlReadable {
        public string fdt_nodeId { get; set; }
        public System.Guid communicationReference { get; set; }
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DisconnectRequest", "x-schema:FDTEtherCATCommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool communicationReferenceSpecified = false;
            for (int __i = reader.AttributeCount-1; 0 <= __i; --__i) {
                    reader.MoveToAttribute(__i);
                    switch (System.String.Intern(reader.Name)) {
                        case "xmlns":
                            break;
                        case "fdt:nodeId":
                            this.fdt_nodeId = System.String.Intern(reader.Value);
                            break;
                        case "communicationReference":
                            this.communicationReference = new System.Guid(System.String.Intern(reader.Value));
                            communicationReferenceSpecified = true;
                            break;
                        default:
                            if (reader.Prefix != "xmlns") SerializerHelper.UnexpectedAttribute(reader);
                            break;
                    }
            }
            SerializerHelper.ExpectAttribute(!communicationReferenceSpecified, "communicationReference");
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) break;
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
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

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("DisconnectRequest", "x-schema:FDTEtherCATCommunicationSchema.xml");
            if (this.fdt_nodeId!=null) writer.WriteAttributeString("nodeId",  "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteEndElement();
        }
    }

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0")]
    public class DisconnectResponse : IXmlSerializable, IXmlWritable, IXmlReadable {
        public string fdt_nodeId { get; set; }
        public System.Guid communicationReference { get; set; }
        public CommunicationError fdt_CommunicationError { get; set; }
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DisconnectResponse", "x-schema:FDTEtherCATCommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool communicationReferenceSpecified = false;
            for (int __i = reader.AttributeCount-1; 0 <= __i; --__i) {
                    reader.MoveToAttribute(__i);
                    switch (System.String.Intern(reader.Name)) {
                        case "xmlns":
                            break;
                        case "fdt:nodeId":
                            this.fdt_nodeId = System.String.Intern(reader.Value);
                            break;
                        case "communicationReference":
                            this.communicationReference = new System.Guid(System.String.Intern(reader.Value));
                            communicationReferenceSpecified = true;
                            break;
                        default:
                            if (reader.Prefix != "xmlns") SerializerHelper.UnexpectedAttribute(reader);
                            break;
                    }
            }
            SerializerHelper.ExpectAttribute(!communicationReferenceSpecified, "communicationReference");
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) break;
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "CommunicationError":
                                    this.fdt_CommunicationError = new CommunicationError();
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

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("DisconnectResponse", "x-schema:FDTEtherCATCommunicationSchema.xml");
            if (this.fdt_nodeId!=null) writer.WriteAttributeString("nodeId",  "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            if (this.fdt_CommunicationError!=null) this.fdt_CommunicationError.WriteXml( writer);
            writer.WriteEndElement();
        }
    }

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0")]
    public class SequenceBegin : IXmlSerializable, IXmlWritable, IXmlReadable {
        public System.Guid communicationReference { get; set; }
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "SequenceBegin", "x-schema:FDTEtherCATCommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool communicationReferenceSpecified = false;
            for (int __i = reader.AttributeCount-1; 0 <= __i; --__i) {
                    reader.MoveToAttribute(__i);
                    switch (System.String.Intern(reader.Name)) {
                        case "xmlns":
                            break;
                        case "communicationReference":
                            this.communicationReference = new System.Guid(System.String.Intern(reader.Value));
                            communicationReferenceSpecified = true;
                            break;
                        default:
                            if (reader.Prefix != "xmlns") SerializerHelper.UnexpectedAttribute(reader);
                            break;
                    }
            }
            SerializerHelper.ExpectAttribute(!communicationReferenceSpecified, "communicationReference");
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) break;
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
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

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("SequenceBegin", "x-schema:FDTEtherCATCommunicationSchema.xml");
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteEndElement();
        }
    }

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0")]
    public class SequenceEnd : IXmlSerializable, IXmlWritable, IXmlReadable {
        public System.Guid communicationReference { get; set; }
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "SequenceEnd", "x-schema:FDTEtherCATCommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool communicationReferenceSpecified = false;
            for (int __i = reader.AttributeCount-1; 0 <= __i; --__i) {
                    reader.MoveToAttribute(__i);
                    switch (System.String.Intern(reader.Name)) {
                        case "xmlns":
                            break;
                        case "communicationReference":
                            this.communicationReference = new System.Guid(System.String.Intern(reader.Value));
                            communicationReferenceSpecified = true;
                            break;
                        default:
                            if (reader.Prefix != "xmlns") SerializerHelper.UnexpectedAttribute(reader);
                            break;
                    }
            }
            SerializerHelper.ExpectAttribute(!communicationReferenceSpecified, "communicationReference");
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) break;
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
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

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("SequenceEnd", "x-schema:FDTEtherCATCommunicationSchema.xml");
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteEndElement();
        }
    }

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0")]
    public class SequenceStart : IXmlSerializable, IXmlWritable, IXmlReadable {
        public System.Guid communicationReference { get; set; }
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "SequenceStart", "x-schema:FDTEtherCATCommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool communicationReferenceSpecified = false;
            for (int __i = reader.AttributeCount-1; 0 <= __i; --__i) {
                    reader.MoveToAttribute(__i);
                    switch (System.String.Intern(reader.Name)) {
                        case "xmlns":
                            break;
                        case "communicationReference":
                            this.communicationReference = new System.Guid(System.String.Intern(reader.Value));
                            communicationReferenceSpecified = true;
                            break;
                        default:
                            if (reader.Prefix != "xmlns") SerializerHelper.UnexpectedAttribute(reader);
                            break;
                    }
            }
            SerializerHelper.ExpectAttribute(!communicationReferenceSpecified, "communicationReference");
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) break;
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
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

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("SequenceStart", "x-schema:FDTEtherCATCommunicationSchema.xml");
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteEndElement();
        }
    }

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0")]
    public class Abort : IXmlSerializable, IXmlWritable, IXmlReadable {
        public System.Guid communicationReference { get; set; }
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "Abort", "x-schema:FDTEtherCATCommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool communicationReferenceSpecified = false;
            for (int __i = reader.AttributeCount-1; 0 <= __i; --__i) {
                    reader.MoveToAttribute(__i);
                    switch (System.String.Intern(reader.Name)) {
                        case "xmlns":
                            break;
                        case "communicationReference":
                            this.communicationReference = new System.Guid(System.String.Intern(reader.Value));
                            communicationReferenceSpecified = true;
                            break;
                        default:
                            if (reader.Prefix != "xmlns") SerializerHelper.UnexpectedAttribute(reader);
                            break;
                    }
            }
            SerializerHelper.ExpectAttribute(!communicationReferenceSpecified, "communicationReference");
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) break;
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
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

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("Abort", "x-schema:FDTEtherCATCommunicationSchema.xml");
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteEndElement();
        }
    }

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0")]
    public class SdoObject : IXmlSerializable, IXmlWritable, IXmlReadable {
        public ushort odIndex { get; set; }
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "SdoObject", "x-schema:FDTEtherCATCommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool odIndexSpecified = false;
            for (int __i = reader.AttributeCount-1; 0 <= __i; --__i) {
                    reader.MoveToAttribute(__i);
                    switch (System.String.Intern(reader.Name)) {
                        case "xmlns":
                            break;
                        case "odIndex":
                            this.odIndex = System.UInt16.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                            odIndexSpecified = true;
                            break;
                        default:
                            if (reader.Prefix != "xmlns") SerializerHelper.UnexpectedAttribute(reader);
                            break;
                    }
            }
            SerializerHelper.ExpectAttribute(!odIndexSpecified, "odIndex");
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) break;
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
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

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("SdoObject", "x-schema:FDTEtherCATCommunicationSchema.xml");
            writer.WriteAttributeString("odIndex", null, this.odIndex.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }
    }

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0")]
    public class SdoListRequest : IXmlSerializable, IXmlWritable, IXmlReadable {
        public string fdt_nodeId { get; set; }
        public System.Guid communicationReference { get; set; }
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "SdoListRequest", "x-schema:FDTEtherCATCommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool communicationReferenceSpecified = false;
            for (int __i = reader.AttributeCount-1; 0 <= __i; --__i) {
                    reader.MoveToAttribute(__i);
                    switch (System.String.Intern(reader.Name)) {
                        case "xmlns":
                            break;
                        case "fdt:nodeId":
                            this.fdt_nodeId = System.String.Intern(reader.Value);
                            break;
                        case "communicationReference":
                            this.communicationReference = new System.Guid(System.String.Intern(reader.Value));
                            communicationReferenceSpecified = true;
                            break;
                        default:
                            if (reader.Prefix != "xmlns") SerializerHelper.UnexpectedAttribute(reader);
                            break;
                    }
            }
            SerializerHelper.ExpectAttribute(!communicationReferenceSpecified, "communicationReference");
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) break;
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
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

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("SdoListRequest", "x-schema:FDTEtherCATCommunicationSchema.xml");
            if (this.fdt_nodeId!=null) writer.WriteAttributeString("nodeId",  "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteEndElement();
        }
    }
}
