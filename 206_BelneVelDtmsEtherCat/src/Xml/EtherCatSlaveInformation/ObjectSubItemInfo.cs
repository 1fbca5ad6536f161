/*
 * Holds the optional Info block of a subitem: minimum, maximum and default values as text, the
 * same three as decoded bytes, and a unit. ReadXml accepts the children in any order and keeps the
 * last value of each. WriteXml writes an Info element with the children in the schema's sequence,
 * leaving the handling of null values to SerializerHelper. ObjectSubItem reads and writes this
 * block through these two methods.
 */
using BelneVel.Dtms.Common;
using System;
using System.Xml;


namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation {
    /// <remarks/>
    /// <xs:complexType name="ObjectSubItemInfoType">
    ///   <xs:sequence>
    ///     <xs:element minOccurs="0" name="MinValue" type="xsd:string" />
    ///     <xs:element minOccurs="0" name="MaxValue" type="xsd:string" />
    ///     <xs:element minOccurs="0" name="DefaultValue" type="xsd:string" />
    ///     <xs:element minOccurs="0" name="DefaultString" type="xsd:string" />
    ///     <xs:element minOccurs="0" name="DefaultData" type="xsd:hexBinary" />
    ///     <xs:element minOccurs="0" name="MinData" type="xsd:hexBinary" />
    ///     <xs:element minOccurs="0" name="MaxData" type="xsd:hexBinary" />
    ///     <xs:element minOccurs="0" name="Unit" type="xsd:string" />
    ///   </xs:sequence>
    /// </xs:complexType>
    /// </remarks>
    internal class ObjectSubItemInfo : IXmlReadable {
        /// <summary>
        /// DefaultData, MinData and MaxData are filled by
        /// SerializerHelper.ReadElementContentAsBinHex, so they hold bytes, not the element's text.
        /// </summary>
        public byte[] DefaultData { get; set; }

        public byte[] MinData { get; set; }

        public byte[] MaxData { get; set; }

        public String MinValue { get; set; }

        public String MaxValue { get; set; }

        public String Unit { get; set; }

        public String DefaultValue { get; set; }

        public String DefaultString { get; set; }

        public ObjectSubItemInfo() {

        }

        public void ReadXml(XmlReader reader) {
            // Checked while the reader is still on the element node, before MoveToAttribute shifts
            // it.
            bool isEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; --i) {
                reader.MoveToAttribute(i);
                // Namespace declarations are ignored; any other attribute goes to
                // UnexpectedAttribute.
                if (reader.Name != "xmlns" && reader.Prefix != "xmlns") {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            // Cleared so that a text child absent from this element does not keep a value from an
            // earlier read into the same instance.
            MinValue = null;
            MaxValue = null;
            DefaultData = null;
            DefaultString = null;
            DefaultValue = null;
            if (!isEmpty) {
                // Child nodes are read until the first EndElement, which ends this element;
                // comments and whitespace are passed over.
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
                            // DefaultValue and DefaultString are separate fields although both are
                            // text; each is set only from its own child element.
                            case "DefaultValue":
                                DefaultValue = reader.ReadString();
                                break;
                            case "DefaultString":
                                DefaultString = reader.ReadString();
                                break;
                            case "DefaultData":
                                DefaultData = SerializerHelper.ReadElementContentAsBinHex(reader);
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
                            // An element with any other name goes to UnexpectedElement.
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
            // The element name is Info, the same name ObjectSubItem dispatches on when reading, so
            // a written block reads back through ReadXml.
            writer.WriteStartElement("Info");
            SerializerHelper.WriteElement(writer, "MinValue", this.MinValue);
            SerializerHelper.WriteElement(writer, "MaxValue", this.MaxValue);
            SerializerHelper.WriteElement(writer, "DefaultValue", this.DefaultValue);
            SerializerHelper.WriteElement(writer, "DefaultString", this.DefaultString);
            SerializerHelper.WriteElementBinHex(writer, "DefaultData", this.DefaultData);
            SerializerHelper.WriteElementBinHex(writer, "MinData", this.MinData);
            SerializerHelper.WriteElementBinHex(writer, "MaxData", this.MaxData);
            SerializerHelper.WriteElement(writer, "Unit", this.Unit);
            writer.WriteEndElement();
        }
    }
}
