namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml;
    using System.Xml.Schema;
    using BelneVel.Dtms.Common;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1086.0")]
    [System.SerializableAttribute()]
#pragma warning disable CS0051 // Inconsistent accessibility: parameter type is less accessible than method
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    internal class EepromDescription : IXmlReadable
#pragma warning restore CS0051 // Inconsistent accessibility: parameter type is less accessible than method
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool AssignToPdi { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AssignToPdiSpecified { get; set; }

        public int ByteSize { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "hexBinary")]
        public byte[] ConfigData { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "hexBinary")]
        public byte[] BootStrap { get; set; }

        public EepromCategory Category { get; set; }

        public EepromDescription()
        {
        }

        public void ReadXml(XmlReader reader)
        {
            bool isEmptyElement = reader.IsEmptyElement;
            this.AssignToPdiSpecified = false;
            int attributeCount = reader.AttributeCount;
            for (int attribIndex = attributeCount - 1; attribIndex >= 0; --attribIndex)
            {
                reader.MoveToAttribute(attribIndex);
                switch (reader.Name)
                {
                    case "xmlns":
                        break;
                    case "AssignToPdi":
                        this.AssignToPdi = reader.ReadContentAsBoolean();
                        this.AssignToPdiSpecified = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }

                        break;
                }
            }

            this.ConfigData = null;
            this.BootStrap = null;
            this.Category = null;

            bool byteSizeDefined = false;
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
                                switch (reader.LocalName)
                                {
                                    case "ByteSize":
                                        this.ByteSize = reader.ReadElementContentAsInt();
                                        byteSizeDefined = true;
                                        break;
                                    case "ConfigData":
                                        this.ConfigData = SerializerHelper.ReadElementContentAsBinHex(reader);
                                        break;
                                    case "BootStrap":
                                        this.BootStrap = SerializerHelper.ReadElementContentAsBinHex(reader);
                                        break;
                                    case "Category":
                                        this.Category = SerializerHelper.Read<EepromCategory>(reader);
                                        break;
                                    default:
                                        SerializerHelper.UnexpectedElement(reader);
                                        break;
                                }

                                break;
                            }

                        case XmlNodeType.Comment:
                            continue;
                        case XmlNodeType.Whitespace:
                            continue;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }

            if (!byteSizeDefined)
            {
                SerializerHelper.ExpectElement("ByteSize");
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Eeprom");
            if (this.AssignToPdiSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "AssignToPdi", this.AssignToPdi);
            }
            SerializerHelper.WriteElement(writer, "ByteSize", this.ByteSize);
            SerializerHelper.WriteElementBinHex(writer, "ConfigData", this.ConfigData);
            SerializerHelper.WriteElementBinHex(writer, "BootStrap", this.BootStrap);

            if (this.Category != null)
            {
                this.Category.WriteXml(writer);
            }

            writer.WriteEndElement();
        }
    }
}
