namespace BelneVel.Dtms.Common.Xml.FDTProfibusDPV1CommunicationSchema {
    using System;
    using System.Xml.Serialization;
    using System.Globalization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class ConnectRequest : IXmlSerializable, IXmlWritable, IXmlReadable {
        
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
        
        public string fdt_systemTag {
            get;
            set;
        }
        
        public BelneVel.Dtms.Common.Xml.DTMParameterSchema.SlaveAddress[] redundantAddresses {
            get;
            set;
        }
        
        public srcNetworkAddress srcNetworkAddress {
            get;
            set;
        }
        
        public destNetworkAddress destNetworkAddress {
            get;
            set;
        }

        #region IXmlSerializable Members
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ConnectRequest", "x-schema:FDTProfibusDPV1CommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool haveApi = false;
            bool haveBusAddress = false;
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
                    case "fdt:systemTag":
                        this.fdt_systemTag = string.Intern(reader.Value);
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
            System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.DTMParameterSchema.SlaveAddress> _redundantAddresses = new System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.DTMParameterSchema.SlaveAddress>();
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "redundantAddresses":
                                    SerializerHelper.ReadList(_redundantAddresses, reader);
                                    continue;
                                case "srcNetworkAddress":
                                    this.srcNetworkAddress = new srcNetworkAddress();
                                    this.srcNetworkAddress.ReadXml(reader);
                                    continue;
                                case "destNetworkAddress":
                                    this.destNetworkAddress = new destNetworkAddress();
                                    this.destNetworkAddress.ReadXml(reader);
                                    continue;
                            }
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
            this.redundantAddresses = _redundantAddresses.ToArray();
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("ConnectRequest", "x-schema:FDTProfibusDPV1CommunicationSchema.xml");
            if ((this.fdt_nodeId != null)) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("api", null, this.api.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("busAddress", null, this.busAddress.ToString(CultureInfo.InvariantCulture));
            if ((this.fdt_systemTag != null)) {
                writer.WriteAttributeString("systemTag", "x-schema:FDTDataTypesSchema.xml", this.fdt_systemTag);
            }
            SerializerHelper.WriteXml(this.redundantAddresses, writer, "redundantAddresses", "x-schema:FDTProfibusDPV1CommunicationSchema.xml");
            if ((this.srcNetworkAddress != null)) {
                this.srcNetworkAddress.WriteXml(writer);
            }
            if ((this.destNetworkAddress != null)) {
                this.destNetworkAddress.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
        #endregion
    }
}
