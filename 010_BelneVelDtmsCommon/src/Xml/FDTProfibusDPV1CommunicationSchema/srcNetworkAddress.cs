namespace BelneVel.Dtms.Common.Xml.FDTProfibusDPV1CommunicationSchema {
    using System;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class srcNetworkAddress : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public NetworkAddress NetworkAddress {
            get;
            set;
        }

        #region IXmlSerializable Members
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "srcNetworkAddress", "x-schema:FDTProfibusDPV1CommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                if ((((string.Intern(reader.Name) == "xmlns") 
                            || (reader.Prefix == "xmlns")))) {
                }
                else {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "NetworkAddress":
                                    this.NetworkAddress = new NetworkAddress();
                                    this.NetworkAddress.ReadXml(reader);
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
            SerializerHelper.ExpectElement(this.NetworkAddress == null, "NetworkAddress");
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("srcNetworkAddress", "x-schema:FDTProfibusDPV1CommunicationSchema.xml");
            if ((this.NetworkAddress != null)) {
                this.NetworkAddress.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
        #endregion
    }
}
