/*
 * Maps one FMMU entry of the slave description between XML and an object. ReadXml fills the
 * properties from the element's attributes and its text content, and WriteXml emits an Fmmu
 * element back from them. Each optional attribute has a Specified flag that ReadXml sets when the
 * attribute is present and WriteXml checks before writing it, so an absent attribute and one
 * holding false or zero stay distinct on a round trip.
 */
using BelneVel.Dtms.Common;
using System;
using System.Xml;


namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation {
    /// <remarks/>
    /// <xs:complexType name="FmmuType">
    ///   <xs:simpleContent>
    ///     <xs:extension base="Core:NMTOKEN20">
    ///       <xs:attribute name="Enabled" type="xsd:boolean" />
    ///       <xs:attribute name="Sm" type="xsd:unsignedInt" />
    ///       <xs:attribute name="Su" type="xsd:unsignedInt" />
    ///       <xs:attribute name="OpOnly" type="xsd:boolean" />
    ///     </xs:extension>
    ///   </xs:simpleContent>
    /// </xs:complexType>
    /// </remarks>
    internal class Fmmu : IXmlReadable, IXmlWritable {

        public Boolean Enabled { get; set; }
        public Boolean EnabledSpecified { get; set; }

        /// <summary>
        /// Read from the Sm attribute with XmlConvert.ToByte, so Sm="2" gives 2, while Sm="256" or
        /// non-numeric text throws.
        /// </summary>
        public byte SyncManager { get; set; }
        public bool SyncManagerSpecified { get; set; }

        public byte SyncUnit { get; set; }
        public Boolean SyncUnitSpecified { get; set; }

        public Boolean OnlyInOperational { get; set; }
        public Boolean OnlyInOperationalSpecified { get; set; }

        public FmmuType Type { get; set; }
        public Boolean TypeSpecified { get; set; }

        public Fmmu() {

        }

        public void ReadXml(XmlReader reader) {
            // Captured before the attribute loop, because once the reader sits on an attribute
            // IsEmptyElement reports false.
            bool isEmpty = reader.IsEmptyElement;
            // Clearing the flags means a reused instance does not carry attributes over from an
            // earlier element; the stale values stay but are ignored on write while their flag is
            // false.
            this.EnabledSpecified = false;
            this.SyncManagerSpecified = false;
            this.SyncUnitSpecified = false;
            this.OnlyInOperationalSpecified = false;
            // Namespace declarations, both the bare xmlns attribute and xmlns-prefixed ones, are
            // skipped; any other unknown attribute goes to UnexpectedAttribute.
            for (int i = reader.AttributeCount - 1; i >= 0; --i) {
                reader.MoveToAttribute(i);
                switch (reader.Name) {
                case "xmlns":
                    break;
                case "Enabled":
                    this.Enabled = XmlConvert.ToBoolean(reader.Value);
                    this.EnabledSpecified = true;
                    break;
                case "Sm":
                    this.SyncManager = XmlConvert.ToByte(reader.Value);
                    this.SyncManagerSpecified = true;
                    break;
                case "Su":
                    this.SyncUnit = XmlConvert.ToByte(reader.Value);
                    this.SyncUnitSpecified = true;
                    break;
                case "OpOnly":
                    this.OnlyInOperational = XmlConvert.ToBoolean(reader.Value);
                    this.OnlyInOperationalSpecified = true;
                    break;
                default:
                    if (reader.Prefix != "xmlns") {
                        SerializerHelper.UnexpectedAttribute(reader);
                    }
                    break;
                }
            }
            this.TypeSpecified = false;
            // An empty element leaves Type unspecified. Otherwise the loop reads nodes until the
            // first EndElement, which it takes as this element's closing tag.
            if (!isEmpty) {
                while (reader.Read()) {
                    XmlNodeType nodeType = reader.NodeType;
                    if (nodeType != XmlNodeType.EndElement) {
                        switch (nodeType) {
                        case XmlNodeType.Element:
                            String localName = reader.LocalName;
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case XmlNodeType.Text:
                            // If a comment splits the text, each text node is parsed in turn and
                            // the last one wins.
                            Type = EnumHelper.ParseFmmuType(reader.Value);
                            this.TypeSpecified = true;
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
            writer.WriteStartElement("Fmmu");
            if (this.EnabledSpecified) {
                SerializerHelper.WriteAttribute(writer, "Enabled", this.Enabled);
            }
            if (this.SyncManagerSpecified) {
                SerializerHelper.WriteAttribute(writer, "Sm", this.SyncManager);
            }
            if (this.SyncUnitSpecified) {
                SerializerHelper.WriteAttribute(writer, "Su", this.SyncUnit);
            }
            if (this.OnlyInOperationalSpecified) {
                SerializerHelper.WriteAttribute(writer, "OpOnly", this.OnlyInOperational);
            }
            // All attributes must be written before this, since text content closes the start tag
            // and XmlWriter rejects attributes after it; WriteRaw does no escaping.
            if (TypeSpecified) {
                writer.WriteRaw(EnumHelper.ToXmlString(Type));
            }
            writer.WriteEndElement();
        }
    }
}
