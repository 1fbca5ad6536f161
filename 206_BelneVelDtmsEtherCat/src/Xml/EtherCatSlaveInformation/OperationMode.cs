namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    using System;
    using System.Linq;
    using System.Xml;
    using System.Xml.Schema;
    using BelneVel.Dtms.Common;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1086.0")]
    [System.SerializableAttribute()]
#pragma warning disable CS0051 // Inconsistent accessibility: parameter type is less accessible than method
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    internal class OperationMode : IXmlReadable, IXmlWritable
#pragma warning restore CS0051 // Inconsistent accessibility: parameter type is less accessible than method
    {
        public string Name { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("Desc")]
        public string Description { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public ushort AssignActivate { get; set; }

        public CycleTime CycleTimeSync0 { get; set; }

        public ShiftTime ShiftTimeSync0 { get; set; }

        public CycleTime CycleTimeSync1 { get; set; }

        public ShiftTime ShiftTimeSync1 { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("Sm")]
        public OperationModeSyncManager[] SyncManager { get; set; }

        public VendorSpecific VendorSpecific { get; set; }

        public OperationMode()
        {
        }

        public void ReadXml(XmlReader reader)
        {
            bool isEmptyElement = reader.IsEmptyElement;

            int attributeCount = reader.AttributeCount;
            for (int attribIndex = attributeCount - 1; attribIndex >= 0; --attribIndex)
            {
                reader.MoveToAttribute(attribIndex);
                if (reader.Name != "xmlns" &&
                    reader.Prefix != "xmlns")
                {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }

            this.Name = null;
            this.Description = null;
            var syncManagerItems = new System.Collections.Generic.List<OperationModeSyncManager>();
            bool assignActivateDefined = false;
            this.CycleTimeSync0 = null;
            this.ShiftTimeSync0 = null;
            this.CycleTimeSync1 = null;
            this.ShiftTimeSync1 = null;
            this.SyncManager = null;
            this.VendorSpecific = null;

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
                                    case "Name":            this.Name            = reader.ReadString(); break;
                                    case "Desc":            this.Description     = reader.ReadString(); break;
                                    case "AssignActivate":
                                        this.AssignActivate = EtherCatSerializerHelper.ReadElementContentAsEtherCatUShort(reader);
                                        assignActivateDefined = true;
                                        break;

                                    case "CycleTimeSync0":  this.CycleTimeSync0  = SerializerHelper.Read<CycleTime>(reader); break;
                                    case "ShiftTimeSync0":  this.ShiftTimeSync0  = SerializerHelper.Read<ShiftTime>(reader); break;
                                    case "CycleTimeSync1":  this.CycleTimeSync1  = SerializerHelper.Read<CycleTime>(reader); break;
                                    case "ShiftTimeSync1":  this.ShiftTimeSync1  = SerializerHelper.Read<ShiftTime>(reader); break;

                                    case "Sm":
                                        SerializerHelper.ReadNewEx(syncManagerItems, reader);
                                        break;

                                    case "VendorSpecific":  this.VendorSpecific = SerializerHelper.Read<VendorSpecific>(reader); break;
                                    default:                SerializerHelper.UnexpectedElement(reader);                          break;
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

            this.SyncManager = syncManagerItems.ToArray();

            if (!assignActivateDefined)
            {
                SerializerHelper.ExpectElement("AssignActivate");
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("OpMode");
            SerializerHelper.WriteElement(writer, "Name", this.Name);
            SerializerHelper.WriteElement(writer, "Desc", this.Description);
            SerializerHelper.WriteElement(writer, "AssignActivate", this.AssignActivate);
            if (this.CycleTimeSync0 != null) this.CycleTimeSync0.WriteXml("CycleTimeSync0", writer);
            if (this.ShiftTimeSync0 != null) this.ShiftTimeSync0.WriteXml("ShiftTimeSync0", writer);
            if (this.CycleTimeSync1 != null) this.CycleTimeSync1.WriteXml("CycleTimeSync1", writer);
            if (this.ShiftTimeSync1 != null) this.ShiftTimeSync1.WriteXml("ShiftTimeSync1", writer);
            SerializerHelper.WriteArray(writer, this.SyncManager);
            if (this.VendorSpecific != null) this.VendorSpecific.WriteXml(writer);
            writer.WriteEndElement();
        }
    }
}
