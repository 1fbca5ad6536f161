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
    internal class PdoReference : IXmlReadable, IXmlWritable
#pragma warning restore CS0051 // Inconsistent accessibility: parameter type is less accessible than method
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte OSFactor { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OSFactorSpecified { get; set; }

        [System.Xml.Serialization.XmlTextAttribute()]
        public ushort Index { get; set; }


        public PdoReference()
        {
        }

        public void ReadXml(XmlReader reader)
        {
            bool isEmptyElement = reader.IsEmptyElement;
            this.OSFactorSpecified = false;
            int attributeCount = reader.AttributeCount;
            for (int attribIndex = attributeCount - 1; attribIndex >= 0; --attribIndex)
            {
                reader.MoveToAttribute(attribIndex);
                switch (reader.Name)
                {
                    case "xmlns":
                        break;
                    case "OSFac":
                        this.OSFactor = SerializerHelper.ReadContentAsByte(reader);
                        this.OSFactorSpecified = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }

                        break;
                }
            }

            bool indexDefined = false;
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

                        case XmlNodeType.Text:
                            this.Index = EtherCatSerializerHelper.ReadContentAsEtherCatUShort(reader);
                            indexDefined = true;
                            break;
                        case XmlNodeType.Comment:
                            break;
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }

                    if (indexDefined)
                    {
                        break;
                    }
                }
            }

            if (!indexDefined)
            {
                SerializerHelper.ExpectElement("Index");
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Pdo");

            if (this.OSFactorSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "OSFac", this.OSFactor);
            }

            writer.WriteRaw(XmlConvert.ToString(this.Index));

            writer.WriteEndElement();
        }
    }
}
