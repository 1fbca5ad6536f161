/*
 * Maps one sync manager entry between XML and an object. Nine optional attributes carry sizes,
 * start address, control byte, watchdog and the Virtual, OpOnly and Enable switches, and the
 * element's text gives the required Type. Each attribute has a Specified flag that ReadXml sets
 * when it sees the attribute and WriteXml checks before emitting it. Sizes, start address and
 * control byte are parsed through EtherCatSerializerHelper, while Watchdog and the booleans use
 * XmlConvert. WriteXml always writes Type, producing an Sm element.
 */
using BelneVel.Dtms.Common;
using System;
using System.Xml;


namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation {
    /// <remarks/>
    /// <xs:complexType name="syncManagerType">
    ///   <xs:simpleContent>
    ///     <xs:extension base="Core:NMTOKEN20">
    ///       <xs:attribute name="MinSize" type="xsd:unsignedInt" />
    ///       <xs:attribute name="MaxSize" type="xsd:unsignedInt" />
    ///       <xs:attribute name="DefaultSize" type="xsd:unsignedInt" />
    ///       <xs:attribute name="StartAddress" type="xsd:unsignedInt" />
    ///       <xs:attribute name="ControlByte" type="xsd:unsignedInt" />
    ///       <xs:attribute name="Watchdog" type="xsd:unsignedInt" />
    ///       <xs:attribute name="Virtual" type="xsd:boolean" />
    ///       <xs:attribute name="OpOnly" type="xsd:boolean" />
    ///       <xs:attribute name="Enable" type="xsd:boolean" />
    ///     </xs:extension>
    ///   </xs:simpleContent>
    /// </xs:complexType>
    ///
    /// <remarks/>
    /// <xs:simpleType name="NMTOKEN20">
    ///   <xs:restriction base="xsd:string">
    ///     <xs:maxLength value="20" />
    ///   </xs:restriction>
    /// </xs:simpleType>
    /// </remarks>
    internal class SyncManager : IXmlReadable, IXmlWritable {
        /// <summary>
        /// MinSize, MaxSize, DefaultSize and StartAddress are 16-bit values read through
        /// EtherCatSerializerHelper.ReadContentAsEtherCatUShort, not XmlConvert.
        /// </summary>
        public UInt16 MinSize { get; set; }
        public Boolean MinSizeSpecified { get; set; }

        public UInt16 MaxSize { get; set; }
        public Boolean MaxSizeSpecified { get; set; }

        public UInt16 DefaultSize { get; set; }
        public Boolean DefaultSizeSpecified { get; set; }

        public UInt16 StartAddress { get; set; }
        public Boolean StartAddressSpecified { get; set; }

        /// <summary>
        /// Read through ReadContentAsEtherCatByte, the byte-sized counterpart of the size parsing.
        /// </summary>
        public byte ControlByte { get; set; }
        public Boolean ControlByteSpecified { get; set; }

        public Boolean Enable { get; set; }
        public Boolean EnableSpecified { get; set; }

        /// <summary>
        /// Parsed with XmlConvert.ToByte, which takes decimal text from 0 to 255; Watchdog="300"
        /// throws OverflowException.
        /// </summary>
        public byte Watchdog { get; set; }
        public Boolean WatchdogSpecified { get; set; }

        public Boolean Virtual { get; set; }
        public Boolean VirtualSpecified { get; set; }

        public Boolean OnlyInOperational { get; set; }
        public Boolean OnlyInOperationalSpecified { get; set; }

        /// <summary>
        /// Type has no Specified flag: ReadXml requires the text and WriteXml always emits it.
        /// </summary>
        public SyncManagerType Type { get; set; }

        public SyncManager() {

        }

        public void ReadXml(XmlReader reader) {
            // Stored before the reader moves onto attributes, where IsEmptyElement would report
            // false.
            bool isEmpty = reader.IsEmptyElement;
            // Resetting every flag first keeps a reused instance from writing attributes that only
            // an earlier element had.
            this.MinSizeSpecified = false;
            this.MaxSizeSpecified = false;
            this.DefaultSizeSpecified = false;
            this.StartAddressSpecified = false;
            this.ControlByteSpecified = false;
            this.WatchdogSpecified = false;
            this.VirtualSpecified = false;
            this.OnlyInOperationalSpecified = false;
            this.EnableSpecified = false;
            // Attributes are visited from last to first; the order does not matter, since each one
            // sets only its own value and flag. The xmlns attribute and xmlns-prefixed ones are
            // skipped, and any other name goes to UnexpectedAttribute.
            for (int i = reader.AttributeCount - 1; i >= 0; --i) {
                reader.MoveToAttribute(i);
                switch (reader.Name) {
                case "xmlns":
                    break;
                case "MinSize":
                    this.MinSize = EtherCatSerializerHelper.ReadContentAsEtherCatUShort(reader);
                    this.MinSizeSpecified = true;
                    break;
                case "MaxSize":
                    this.MaxSize = EtherCatSerializerHelper.ReadContentAsEtherCatUShort(reader);
                    this.MaxSizeSpecified = true;
                    break;
                case "DefaultSize":
                    this.DefaultSize = EtherCatSerializerHelper.ReadContentAsEtherCatUShort(reader);
                    this.DefaultSizeSpecified = true;
                    break;
                case "StartAddress":
                    this.StartAddress = EtherCatSerializerHelper.ReadContentAsEtherCatUShort(reader);
                    this.StartAddressSpecified = true;
                    break;
                case "ControlByte":
                    this.ControlByte = EtherCatSerializerHelper.ReadContentAsEtherCatByte(reader);
                    this.ControlByteSpecified = true;
                    break;
                case "Watchdog":
                    this.Watchdog = XmlConvert.ToByte(reader.Value);
                    this.WatchdogSpecified = true;
                    break;
                case "Virtual":
                    this.Virtual = XmlConvert.ToBoolean(reader.Value);
                    this.VirtualSpecified = true;
                    break;
                case "OpOnly":
                    this.OnlyInOperational = XmlConvert.ToBoolean(reader.Value);
                    this.OnlyInOperationalSpecified = true;
                    break;
                case "Enable":
                    this.Enable = XmlConvert.ToBoolean(reader.Value);
                    this.EnableSpecified = true;
                    break;
                default:
                    if (reader.Prefix != "xmlns") {
                        SerializerHelper.UnexpectedAttribute(reader);
                    }
                    break;
                }
            }
            // Marks whether any text node appeared, so an empty element, or one with only comments
            // or whitespace, fails the check after the loop.
            Boolean valueFound = false;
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
                            // If comments split the text, each text node is parsed and the last
                            // one sets Type.
                            Type = EnumHelper.ParseSyncManagerType(reader.Value);
                            valueFound = true;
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
            // Checked after the loop so that comments before or after the text do not affect it; a
            // missing value is reported through SerializerHelper.ExpectText.
            if (!valueFound) {
                SerializerHelper.ExpectText();
            }
        }

        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("Sm");
            // Each attribute is emitted only when its flag is set. A read followed by a write
            // keeps absent attributes absent even though their value properties hold 0 or false.
            if (this.MinSizeSpecified) {
                SerializerHelper.WriteAttribute(writer, "MinSize", this.MinSize);
            }
            if (this.MaxSizeSpecified) {
                SerializerHelper.WriteAttribute(writer, "MaxSize", this.MaxSize);
            }
            if (this.DefaultSizeSpecified) {
                SerializerHelper.WriteAttribute(writer, "DefaultSize", this.DefaultSize);
            }
            if (this.StartAddressSpecified) {
                SerializerHelper.WriteAttribute(writer, "StartAddress", this.StartAddress);
            }
            if (this.ControlByteSpecified) {
                SerializerHelper.WriteAttribute(writer, "ControlByte", this.ControlByte);
            }
            if (this.WatchdogSpecified) {
                SerializerHelper.WriteAttribute(writer, "Watchdog", this.Watchdog);
            }
            if (this.VirtualSpecified) {
                SerializerHelper.WriteAttribute(writer, "Virtual", this.Virtual);
            }
            if (this.OnlyInOperationalSpecified) {
                SerializerHelper.WriteAttribute(writer, "OpOnly", this.OnlyInOperational);
            }
            if (this.EnableSpecified) {
                SerializerHelper.WriteAttribute(writer, "Enable", this.Enable);
            }
            // Written after every attribute because text content closes the start tag; WriteRaw
            // puts the string from EnumHelper.ToXmlString out without escaping.
            writer.WriteRaw(EnumHelper.ToXmlString(Type));
            writer.WriteEndElement();
        }
    }
}
