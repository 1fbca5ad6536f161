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
    internal class Connector : IXmlReadable, IXmlWritable
#pragma warning restore CS0051 // Inconsistent accessibility: parameter type is less accessible than method
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ReferencedPort { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint Color { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ColorSpecified { get; set; }

        public void ReadXml(XmlReader reader)
        {
            bool isEmptyElement = reader.IsEmptyElement;
            this.ColorSpecified = false;
            this.ReferencedPort = null;
            int attributeCount = reader.AttributeCount;
            for (int attribIndex = attributeCount - 1; attribIndex >= 0; --attribIndex)
            {
                reader.MoveToAttribute(attribIndex);
                switch (reader.Name)
                {
                    case "xmlns":
                        break;
                    case "referencedPort":
                        this.ReferencedPort = reader.ReadContentAsString();
                        break;
                    case "color":
                        this.Color = EtherCatSerializerHelper.ReadContentAsEtherCatUInt(reader);
                        this.ColorSpecified = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }

                        break;
                }
            }

            if (string.IsNullOrEmpty(this.ReferencedPort))
            {
                SerializerHelper.ExpectAttribute("referencedPort");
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
            writer.WriteStartElement("Connector");
            SerializerHelper.WriteAttribute(writer, "referencedPort", this.ReferencedPort);

            if (this.ColorSpecified)
            {
                EtherCatSerializerHelper.WriteEtherCatAttribute(writer, "color", this.Color);
            }

            writer.WriteEndElement();
        }
    }
}
