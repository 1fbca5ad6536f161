namespace BelneVel.Dtms.Common.Xml.FDTProfibusDPV1CommunicationSchema {
    using System;
    using System.Xml.Serialization;
    using System.Globalization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class DisconnectResponse : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }
        
        public byte api {
            get;
            set;
        }
        
        public byte busAddress {
            get;
            set;
        }
        
        public System.Guid communicationReference {
            get;
            set;
        }
        
        public byte[] errorCode {
            get;
            set;
        }

        #region IXmlSerializable Members
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DisconnectResponse", "x-schema:FDTProfibusDPV1CommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool haveApi = false;
            bool haveBusAddress = false;
            bool haveCommunicationReference = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    case "api":
                        this.api = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        haveApi = true;
                        continue;
                    case "busAddress":
                        this.busAddress = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        haveBusAddress = true;
                        continue;
                    case "communicationReference":
                        this.communicationReference = new System.Guid(string.Intern(reader.Value));
                        haveCommunicationReference = true;
                        continue;
                    case "errorCode":
                        this.errorCode = SerializerHelper.ParseHexBinary(string.Intern(reader.Value));
                        continue;
                }
                if ((reader.Prefix == "xmlns")) {
                }
                else {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            SerializerHelper.ExpectAttribute(!haveApi, "api");
            SerializerHelper.ExpectAttribute(!haveBusAddress, "busAddress");
            SerializerHelper.ExpectAttribute(!haveCommunicationReference, "communicationReference");
            SerializerHelper.ExpectAttribute(this.errorCode == null, "errorCode");
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            string _ = reader.LocalName;
                            SerializerHelper.UnexpectedElement(reader);
                            continue;
                        case System.Xml.XmlNodeType.Comment:
                            continue;
                        case System.Xml.XmlNodeType.Whitespace:
                            continue;
                    }
                    SerializerHelper.UnexpectedNodeType(reader);
                }
            }
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("DisconnectResponse", "x-schema:FDTProfibusDPV1CommunicationSchema.xml");
            if ((this.fdt_nodeId != null)) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("api", null, this.api.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("busAddress", null, this.busAddress.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString("errorCode", null, SerializerHelper.ToHexBinary(this.errorCode));
            writer.WriteEndElement();
        }
        #endregion
    }
}
