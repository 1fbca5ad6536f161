#pragma warning disable 1591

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
    internal class ShiftTime : IXmlReadable
#pragma warning restore CS0051 // Inconsistent accessibility: parameter type is less accessible than method
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Input { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool InputSpecified { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort  MinBeforeFrame { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MinBeforeFrameSpecified { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort MinAfterSync { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MinAfterSyncSpecified { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public short Factor { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FactorSpecified { get; set; }

        [System.Xml.Serialization.XmlTextAttribute()]
        public int Value { get; set; }

        public ShiftTime()
        {
        }

        public void ReadXml(XmlReader reader)
        {
            bool isEmptyElement = reader.IsEmptyElement;
            this.InputSpecified = false;
            this.MinAfterSyncSpecified = false;
            this.MinBeforeFrameSpecified = false;
            this.FactorSpecified = false;
            int attributeCount = reader.AttributeCount;
            for (int attribIndex = attributeCount - 1; attribIndex >= 0; --attribIndex)
            {
                reader.MoveToAttribute(attribIndex);
                switch (reader.Name)
                {
                    case "xmlns":
                        break;
                    case "Input":
                        this.Input = reader.ReadContentAsBoolean();
                        this.InputSpecified = true;
                        break;
                    case "MinBeforeFrame":
                        this.MinBeforeFrame = SerializerHelper.ReadContentAsUShort(reader);
                        this.MinBeforeFrameSpecified = true;
                        break;
                    case "MinAfterSync":
                        this.MinAfterSync = SerializerHelper.ReadContentAsUShort(reader);
                        this.MinAfterSyncSpecified = true;
                        break;
                    case "Factor":
                        this.Factor = SerializerHelper.ReadContentAsShort(reader);
                        this.FactorSpecified = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }

                        break;
                }
            }

            bool isValueDefined = false;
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
                            // Value
                            this.Value = XmlConvert.ToInt32(reader.Value);
                            isValueDefined = true;
                            break;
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

            if (!isValueDefined)
            {
                SerializerHelper.ExpectText();
            }
        }

        public void WriteXml(string localName, XmlWriter writer)
        {
            writer.WriteStartElement(localName);

            if (this.InputSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "Input", this.Input);
            }

            if (this.MinBeforeFrameSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "MinBeforeFrame", this.MinBeforeFrame);
            }

            if (this.MinAfterSyncSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "MinAfterSync", this.MinAfterSync);
            }

            if (this.FactorSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "Factor", this.Factor);
            }

            writer.WriteRaw(XmlConvert.ToString(this.Value));
            writer.WriteEndElement();
        }
    }
}

#pragma warning restore 1591
