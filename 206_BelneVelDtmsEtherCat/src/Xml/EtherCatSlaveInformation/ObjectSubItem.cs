/*
 * Reads and writes one SubItem entry, made of a name, an optional Info block, optional default
 * data and flags. ReadXml clears the fields and then fills each from the child element of the same
 * name, in whatever order the children appear. WriteXml emits them in schema order, handing Info
 * to ObjectSubItemInfo and Flags to MemberFlags.
 */
using BelneVel.Dtms.Common;
using System;
using System.Xml;


namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation {
    /// <remarks/>
    /// <xs:complexType name="ObjectSubItemType">
    ///   <xs:sequence>
    ///     <xs:element name="Name" type="xsd:string" />
    ///     <xs:element minOccurs="0" name="Info" type="ObjectSubItemInfoType" />
    ///     <xs:element minOccurs="0" name="DefaultData" type="xsd:hexBinary" />
    ///     <xs:element name="Flags" type="MemberFlagsType" />
    ///   </xs:sequence>
    /// </xs:complexType>
    /// </remarks>
    internal class ObjectSubItem : IXmlReadable, IXmlWritable {
        public String Name { get; set; }

        public ObjectSubItemInfo Info { get; set; }

        public byte[] DefaultData { get; set; }

        public MemberFlags Flags { get; set; }

        public ObjectSubItem() {

        }

        public void ReadXml(XmlReader reader) {
            // Taken before the attribute loop moves the reader, since IsEmptyElement only answers
            // for the element node.
            bool isEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; --i) {
                reader.MoveToAttribute(i);
                if (reader.Name != "xmlns" && reader.Prefix != "xmlns") {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            // Reset so that a child missing from this element leaves null rather than a value from
            // an earlier read; ReadXml does not check which children were present.
            Name = null;
            Info = null;
            DefaultData = null;
            Flags = null;
            if (!isEmpty) {
                // The loop ends at the first EndElement, taken as this element's closing tag;
                // comments and whitespace are skipped and other node kinds go to
                // UnexpectedNodeType.
                while (reader.Read()) {
                    var nodeType = reader.NodeType;
                    if (nodeType != XmlNodeType.EndElement) {
                        switch (nodeType) {
                        case XmlNodeType.Element:
                            switch (reader.LocalName) {
                            case "Name":
                                // A repeated child replaces the earlier value, so the last
                                // occurrence wins.
                                Name = reader.ReadString();
                                break;
                            case "Info":
                                Info = SerializerHelper.Read<ObjectSubItemInfo>(reader);
                                break;
                            case "DefaultData":
                                DefaultData = SerializerHelper.ReadElementContentAsBinHex(reader);
                                break;
                            case "Flags":
                                Flags = SerializerHelper.Read<MemberFlags>(reader);
                                break;
                            default:
                                SerializerHelper.UnexpectedElement(reader);
                                break;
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
                    } else {
                        break;
                    }
                }
            }
        }

        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("SubItem");
            SerializerHelper.WriteElement(writer, "Name", this.Name);
            // Info and Flags are left out when null; Info.WriteXml writes its own Info element.
            if (this.Info != null) {
                this.Info.WriteXml(writer);
            }
            SerializerHelper.WriteElementBinHex(writer, "DefaultData", this.DefaultData);
            if (this.Flags != null) {
                this.Flags.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
