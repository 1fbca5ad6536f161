namespace BelneVel.Dtms.Common.Xml.FDTProfibusDPV1CommunicationSchema {
    using System;
    using System.Xml.Serialization;
    using System.Globalization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class NetworkAddress : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public byte api {
            get;
            set;
        }
        
        public byte scl {
            get;
            set;
        }
        
        public byte[] networkMACAddress {
            get;
            set;
        }

        #region IXmlSerializable Members
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "NetworkAddress", "x-schema:FDTProfibusDPV1CommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool haveApi = false;
            bool haveScl = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "api":
                        this.api = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        haveApi = true;
                        continue;
                    case "scl":
                        this.scl = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        haveScl = true;
                        continue;
                    case "networkMACAddress":
                        this.networkMACAddress = SerializerHelper.ParseHexBinary(string.Intern(reader.Value));
                        continue;
                }
                if ((reader.Prefix == "xmlns")) {
                }
                else {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            SerializerHelper.ExpectAttribute(!haveApi, "api");
            SerializerHelper.ExpectAttribute(!haveScl, "scl");
            SerializerHelper.ExpectAttribute(this.networkMACAddress == null, "networkMACAddress");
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
            writer.WriteStartElement("NetworkAddress", "x-schema:FDTProfibusDPV1CommunicationSchema.xml");
            writer.WriteAttributeString("api", null, this.api.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("scl", null, this.scl.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("networkMACAddress", null, SerializerHelper.ToHexBinary(this.networkMACAddress));
            writer.WriteEndElement();
        }
        #endregion
    }
}
