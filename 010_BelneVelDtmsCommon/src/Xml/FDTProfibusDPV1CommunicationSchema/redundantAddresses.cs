namespace BelneVel.Dtms.Common.Xml.FDTProfibusDPV1CommunicationSchema {
    using System;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class redundantAddresses : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public BelneVel.Dtms.Common.Xml.DTMParameterSchema.SlaveAddress[] fdtparam_SlaveAddress {
            get;
            set;
        }

        #region IXmlSerializable Members
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "redundantAddresses", "x-schema:FDTProfibusDPV1CommunicationSchema.xml");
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
            System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.DTMParameterSchema.SlaveAddress> _fdtparam_SlaveAddress = new System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.DTMParameterSchema.SlaveAddress>();
            if (!isEmpty) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "SlaveAddress":
                                    SerializerHelper.ReadNew(_fdtparam_SlaveAddress, reader);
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
            this.fdtparam_SlaveAddress = _fdtparam_SlaveAddress.ToArray();
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("redundantAddresses", "x-schema:FDTProfibusDPV1CommunicationSchema.xml");
            SerializerHelper.WriteXml(this.fdtparam_SlaveAddress, writer, null, null);
            writer.WriteEndElement();
        }
        #endregion
    }
}
