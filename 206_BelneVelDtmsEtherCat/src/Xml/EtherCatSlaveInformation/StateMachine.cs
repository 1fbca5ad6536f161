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
    internal class StateMachine : IXmlReadable
#pragma warning restore CS0051 // Inconsistent accessibility: parameter type is less accessible than method
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort SetRetries { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort SetRetriesForPreop { get; set; }

        public void ReadXml(XmlReader reader)
        {
            bool isEmptyElement = reader.IsEmptyElement;
            bool setRetriesAttrib = false;
            bool setRetriesForPreopAttrib = false;
            int attributeCount = reader.AttributeCount;
            for (int attribIndex = attributeCount - 1; attribIndex >= 0; --attribIndex)
            {
                reader.MoveToAttribute(attribIndex);
                switch (reader.Name)
                {
                    case "xmlns":
                        break;
                    case "setRetries":
                        this.SetRetries = SerializerHelper.ReadContentAsUShort(reader);
                        setRetriesAttrib = true;
                        break;
                    case "setRetriesForPreop":
                        this.SetRetriesForPreop = SerializerHelper.ReadContentAsUShort(reader);
                        setRetriesForPreopAttrib = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }

                        break;
                }
            }

            if (!setRetriesAttrib)
            {
                SerializerHelper.ExpectAttribute("setRetries");
            }

            if (!setRetriesForPreopAttrib)
            {
                SerializerHelper.ExpectAttribute("setRetriesForPreop");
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
            writer.WriteStartElement("StateMachine");
            SerializerHelper.WriteAttribute(writer, "setRetries", this.SetRetries);
            SerializerHelper.WriteAttribute(writer, "setRetriesForPreop", this.SetRetriesForPreop);
            writer.WriteEndElement();
        }
    }
}
