namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;
    using System.Xml.Schema;
    using BelneVel.Dtms.Common;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1086.0")]
    [System.SerializableAttribute()]
#pragma warning disable CS0051 // Inconsistent accessibility: parameter type is less accessible than method
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    internal class DistributedClockDescription : IXmlReadable
#pragma warning restore CS0051 // Inconsistent accessibility: parameter type is less accessible than method
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Unknown64Bit { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Unknown64BitSpecified { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("UnknownFRMW")]
        public bool UnknownFrame { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnknownFrameSpecified { get; set; }

        [System.Xml.Serialization.XmlArrayItemAttribute("OpMode", IsNullable = false)]
        public OperationMode[] OperationModes { get; set; }

        public DistributedClockDescription()
        {
        }

        public void ReadXml(XmlReader reader)
        {
            bool isEmptyElement = reader.IsEmptyElement;
            this.Unknown64BitSpecified = false;
            this.UnknownFrameSpecified = false;
            int attributeCount = reader.AttributeCount;
            for (int attribIndex = attributeCount - 1; attribIndex >= 0; --attribIndex)
            {
                reader.MoveToAttribute(attribIndex);
                switch (reader.Name)
                {
                    case "xmlns":
                        break;
                    case "Unknown64Bit":
                        this.Unknown64Bit = reader.ReadContentAsBoolean();
                        this.Unknown64BitSpecified = true;
                        break;
                    case "UnknownFRMW":
                        this.UnknownFrame = reader.ReadContentAsBoolean();
                        this.UnknownFrameSpecified = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }

                        break;
                }
            }

            this.OperationModes = null;
            if (!isEmptyElement)
            {
                var operationModeList = new List<OperationMode>();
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
                            if (reader.LocalName == "OpMode")
                            {
                                SerializerHelper.ReadNewEx(operationModeList, reader);
                            }
                            else
                            {
                                SerializerHelper.UnexpectedElement(reader);
                            }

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

                this.OperationModes = operationModeList.ToArray();
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Dc");

            if (this.Unknown64BitSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "Unknown64Bit", this.Unknown64Bit);
            }
            if (this.UnknownFrameSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "UnknownFRMW", this.UnknownFrame);
            }

            SerializerHelper.WriteArray(writer, this.OperationModes);

            writer.WriteEndElement();
        }
    }
}
