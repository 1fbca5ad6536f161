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
    internal class EepromCategory : IXmlReadable
#pragma warning restore CS0051 // Inconsistent accessibility: parameter type is less accessible than method
    {
        public byte Number { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "hexBinary")]
        public byte[] Data { get; set; }

        public EepromCategory()
        {
        }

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
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }

                        break;
                }
            }

            bool numberDefined = false;
            this.Data = null;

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
                                    case "CatNo":
                                        this.Number = SerializerHelper.ReadElementContentAsByte(reader);
                                        numberDefined = true;
                                        break;
                                    case "Data":
                                        this.Data = SerializerHelper.ReadElementContentAsBinHex(reader);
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

            if (!numberDefined)
            {
                SerializerHelper.ExpectElement("CatNo");
            }

            if (this.Data == null)
            {
                SerializerHelper.ExpectElement("Data");
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Category");
            SerializerHelper.WriteElement(writer, "CatNo", (int)this.Number);
            SerializerHelper.WriteElementBinHex(writer, "Data", this.Data);
            writer.WriteEndElement();
        }
    }
}
