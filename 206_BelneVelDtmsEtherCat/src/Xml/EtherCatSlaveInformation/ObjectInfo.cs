using BelneVel.Dtms.Common;
using System;
using System.Xml;
using System.Collections.Generic;


namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation {
    /// <remarks/>
    /// <xs:complexType name="ObjectInfoType">
    /// 	<xs:sequence>
    /// 		<!-- MinValue and MinData have the same content model, so the Min Data element is ignored. -->
    /// 		<!-- The same holds for MaxValue and MaxData. -->
    /// 		<xs:element minOccurs="0" name="MinValue" type="xsd:string" />
    /// 		<xs:element minOccurs="0" name="MaxValue" type="xsd:string" />
    /// 		<xs:element minOccurs="0" name="DefaultValue" type="xsd:string">
    /// 			<xs:annotation>
    /// 				<xs:documentation>In case of a STRING, HEXDATA, or BOOLEAN data type the contents of the attribute "Type" shall be evaluated by the configuration tool to decide by which data type the value has to be interpreted.</xs:documentation>
    /// 			</xs:annotation>
    /// 		</xs:element>
    /// 		<!-- DefaultString and DefaultValue have the same content model, so the Default String element is ignored. -->
    /// 		<xs:element minOccurs="0" name="DefaultString" type="xsd:string" />
    /// 		<xs:element minOccurs="0" name="DefaultData" type="xsd:hexBinary" />
    /// 		<xs:element minOccurs="0" name="MinData" type="xsd:hexBinary" />
    /// 		<xs:element minOccurs="0" name="MaxData" type="xsd:hexBinary">
    /// 			<xs:annotation>
    /// 				<xs:documentation>Data types STRING or HEXDATA are not allowed to have a Min, Max, and Default value (Min = Max = Default).</xs:documentation>
    /// 			</xs:annotation>
    /// 		</xs:element>
    /// 		<xs:element minOccurs="0" name="Unit" type="xsd:string" />
    /// 		<xs:element maxOccurs="unbounded" minOccurs="0" name="SubItem" type="ObjectSubItemType" />
    /// 		<xs:element name="Flags" type="MemberFlagsType" minOccurs="0" />
    /// 	</xs:sequence>
    /// </xs:complexType>
    /// </remarks>
    internal class ObjectInfo : IXmlReadable, IXmlWritable {

        public ObjectSubItem[] SubItem { get; set; }

        public byte[] DefaultData { get; set; }

        public byte[] MinData { get; set; }

        /// <summary>
        /// Data types STRING or HEXDATA are not allowed to have a Min, Max, and Default value (Min = Max = Default).
        /// </summary>
        public byte[] MaxData { get; set; }

        public String MinValue { get; set; }

        public String MaxValue { get; set; }

        /// <summary>
        /// In case of a STRING, HEXDATA, or BOOLEAN data type the contents of the attribute "Type" shall be evaluated by the configuration tool to decide by which data type the value has to be interpreted.
        /// </summary>
        public String DefaultValue { get; set; }

        public String DefaultString { get; set; }

        public String Unit { get; set; }

        public MemberFlags Flags { get; set; }

        public ObjectInfo() {

        }

        /// <summary>
        /// Reads an Info element. All children are optional and may come in any order. A repeated
        /// child keeps its last value, except SubItem, which is accumulated.
        /// </summary>
        public void ReadXml(XmlReader reader) {
            bool isEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; --i) {
                reader.MoveToAttribute(i);
                if (reader.Name != "xmlns" && reader.Prefix != "xmlns") {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            // Reset so that a reused instance does not keep values from an earlier element.
            MinValue = null;
            MaxValue = null;
            DefaultData = null;
            DefaultString = null;
            DefaultValue = null;
            SubItem = null;
            Flags = null;
            Unit = null;
            // Collects SubItem children in document order.
            List<ObjectSubItem> value = new List<ObjectSubItem>();
            if (!isEmpty) {
                while (reader.Read()) {
                    var nodeType = reader.NodeType;
                    if (nodeType != XmlNodeType.EndElement) {
                        switch (nodeType) {
                        case XmlNodeType.Element:
                            switch (reader.LocalName) {
                            case "MinValue":
                                MinValue = reader.ReadString();
                                break;
                            case "MaxValue":
                                MaxValue = reader.ReadString();
                                break;
                            case "DefaultValue":
                                DefaultValue = reader.ReadString();
                                break;
                            case "DefaultString":
                                DefaultString = reader.ReadString();
                                break;
                            case "DefaultData":
                                // hexBinary text is decoded to bytes; for example "0A1B" becomes {
                                // 0x0A, 0x1B }.
                                DefaultData = SerializerHelper.ReadElementContentAsBinHex(reader);
                                break;
                            case "SubItem":
                                SerializerHelper.ReadNewEx(value, reader);
                                break;
                            case "Flags":
                                Flags = SerializerHelper.Read<MemberFlags>(reader);
                                break;
                            case "MinData":
                                MinData = SerializerHelper.ReadElementContentAsBinHex(reader);
                                break;
                            case "MaxData":
                                MaxData = SerializerHelper.ReadElementContentAsBinHex(reader);
                                break;
                            case "Unit":
                                Unit = reader.ReadString();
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
            // SubItem is never null after reading; it is empty when no SubItem child was present.
            this.SubItem = value.ToArray();
        }

        /// <summary>
        /// Children are written in this fixed order, whatever order they were read in.
        /// </summary>
        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("Info");
            SerializerHelper.WriteElement(writer, "MinValue", this.MinValue);
            SerializerHelper.WriteElement(writer, "MaxValue", this.MaxValue);
            SerializerHelper.WriteElement(writer, "DefaultValue", this.DefaultValue);
            SerializerHelper.WriteElement(writer, "DefaultString", this.DefaultString);
            SerializerHelper.WriteElementBinHex(writer, "DefaultData", this.DefaultData);
            SerializerHelper.WriteElementBinHex(writer, "MinData", this.MinData);
            SerializerHelper.WriteElementBinHex(writer, "MaxData", this.MaxData);
            SerializerHelper.WriteElement(writer, "Unit", this.Unit);
            if (this.Flags != null) {
                this.Flags.WriteXml(writer);
            }
            SerializerHelper.WriteArray(writer, this.SubItem);
            writer.WriteEndElement();
        }
    }
}
