namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    using System;
    using System.Xml;
    using System.Xml.Schema;
    using BelneVel.Dtms.Common;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1086.0")]
    [System.SerializableAttribute()]
#pragma warning disable CS0051 // Inconsistent accessibility: parameter type is less accessible than method
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    internal class Mailbox : IXmlReadable
#pragma warning restore CS0051 // Inconsistent accessibility: parameter type is less accessible than method
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort PollTime { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PollTimeSpecified { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool WriteFSoESlaveAddressSupported { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WriteFSoESlaveAddressSupportedSpecified { get; set; }

        public void ReadXml(XmlReader reader)
        {
            bool isEmptyElement = reader.IsEmptyElement;
            int attributeCount = reader.AttributeCount;
            for (int attribIndex = attributeCount - 1; attribIndex >= 0; --attribIndex)
            {
                reader.MoveToAttribute(attribIndex);
                switch (reader.Name)
                {
                    case "xmlns":
                        break;
                    case "pollTime":
                        this.PollTime = SerializerHelper.ReadContentAsUShort(reader);
                        this.PollTimeSpecified = true;
                        break;
                    case "writeFSoESlaveAddressSupported":
                        this.WriteFSoESlaveAddressSupported = reader.ReadContentAsBoolean();
                        this.WriteFSoESlaveAddressSupportedSpecified = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }

                        break;
                }
            }

            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    var nodeType = reader.NodeType;

                    if (nodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }

                    switch (nodeType)
                    {
                        case XmlNodeType.Element:
                            {
                                var localName = reader.LocalName;
                                SerializerHelper.UnexpectedElement(reader);
                                break;
                            }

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

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Mailbox");
            if (this.PollTimeSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "pollTime", this.PollTime);
            }
            if (this.WriteFSoESlaveAddressSupportedSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "writeFSoESlaveAddressSupported", this.WriteFSoESlaveAddressSupported);
            }
            writer.WriteEndElement();
        }
    }
}
