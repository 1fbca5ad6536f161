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
    internal class OperationModeSyncManager : IXmlReadable, IXmlWritable
#pragma warning restore CS0051 // Inconsistent accessibility: parameter type is less accessible than method
    {
        [System.Xml.Serialization.XmlAttributeAttribute("No")]
        public byte Number { get; set; }

        public byte SyncType { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public bool SyncTypeSpecified { get; set; }

        public CycleTime CycleTime { get; set; }

        public ShiftTime ShiftTime { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("Pdo")]
        public PdoReference[] Pdo { get; set; }


        public OperationModeSyncManager()
        {
        }

        public void ReadXml(XmlReader reader)
        {
            bool isEmptyElement = reader.IsEmptyElement;
            bool numberDefined = false;
            int attributeCount = reader.AttributeCount;
            for (int attribIndex = attributeCount - 1; attribIndex >= 0; --attribIndex)
            {
                reader.MoveToAttribute(attribIndex);
                switch (reader.Name)
                {
                    case "xmlns":
                        break;
                    case "No":
                        this.Number = SerializerHelper.ReadContentAsByte(reader);
                        numberDefined = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }

                        break;
                }
            }

            if (!numberDefined)
            {
                SerializerHelper.ExpectAttribute("No");
            }

            var pdoList = new List<PdoReference>();
            this.SyncTypeSpecified = false;
            this.CycleTime = null;
            this.ShiftTime = null;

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
                                    case "SyncType":
                                        this.SyncType = SerializerHelper.ReadElementContentAsByte(reader);
                                        this.SyncTypeSpecified = true;
                                        break;
                                    case "CycleTime":
                                        this.CycleTime = SerializerHelper.Read<CycleTime>(reader);
                                        break;
                                    case "ShiftTime":
                                        this.ShiftTime = SerializerHelper.Read<ShiftTime>(reader);
                                        break;
                                    case "Pdo":
                                        SerializerHelper.ReadNewEx(pdoList, reader);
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

            this.Pdo = pdoList.ToArray();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Sm");
            SerializerHelper.WriteAttribute(writer, "No", this.Number);

            if (this.SyncTypeSpecified)
            {
                SerializerHelper.WriteElement(writer, "SyncType", this.SyncType);
            }
            if (this.CycleTime != null)
            {
                this.CycleTime.WriteXml("CycleTime", writer);
            }
            if (this.ShiftTime != null)
            {
                this.ShiftTime.WriteXml("ShiftTime", writer);
            }
            SerializerHelper.WriteArray(writer, this.Pdo);

            writer.WriteEndElement();
        }
    }
}
