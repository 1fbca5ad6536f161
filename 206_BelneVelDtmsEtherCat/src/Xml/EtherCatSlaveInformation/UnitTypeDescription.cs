/*
 * Reads and writes a unit type entry as four text fields: index, notation index, name and symbol.
 * ReadXml takes each from the child element of the same name with ReadString, accepts the children
 * in any order and keeps the last value when a child repeats. After the loop it requires Name and
 * Symbol. WriteXml emits a UnitType element with the four children in schema order.
 */
using BelneVel.Dtms.Common;
using System;
using System.Xml;


namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation {
    /// <remarks/>
    /// <xs:complexType name="UnitTypeDescriptionType">
    ///   <xs:sequence>
    ///     <xs:element name="Index" type="xsd:hexBinary" />
    ///     <xs:element name="NotationIndex" type="xsd:token">
    ///       <xs:annotation>
    ///         <xs:documentation>The content shall conform to the pattern "fstu", where individual characters shall have the following meanings, see 6.2.1:f is metre (m)'s' denotes a second (s)'t' denotes a kilogram (kg)'u' denotes an ampere (A).The value shall symbolize the exponents of the base units according to UNECE-REC-20.</xs:documentation>
    ///       </xs:annotation>
    ///     </xs:element>
    ///     <xs:element maxOccurs="unbounded" name="Name" type="Core:LocalizedString" />
    ///     <xs:element maxOccurs="unbounded" name="Symbol" type="Core:LocalizedString" />
    ///   </xs:sequence>
    /// </xs:complexType>
    /// </remarks>
    internal class UnitTypeDescription : IXmlReadable, IXmlWritable {

        /// <summary>
        /// Kept as the element's text; the hex content is not decoded here.
        /// </summary>
        public String Index { get; set; }

        public String NotationIndex { get; set; }

        public String Name { get; set; }

        public String Symbol { get; set; }

        public void ReadXml(XmlReader reader) {
            // Read while the reader is on the element itself, before the attribute loop
            // repositions it.
            bool isEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; --i) {
                reader.MoveToAttribute(i);
                // Only namespace declarations may appear as attributes; others are reported
                // through UnexpectedAttribute.
                if (reader.Name != "xmlns" && reader.Prefix != "xmlns") {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            // The loop reads until the first EndElement, treating it as the end of this element;
            // comments and whitespace are skipped.
            if (!isEmpty) {
                while (reader.Read()) {
                    var nodeType = reader.NodeType;
                    if (nodeType != XmlNodeType.EndElement) {
                        switch (nodeType) {
                        case XmlNodeType.Element:
                            switch (reader.LocalName) {
                            case "Index":
                                this.Index = reader.ReadString();
                                break;
                            case "NotationIndex":
                                this.NotationIndex = reader.ReadString();
                                break;
                            case "Name":
                                // A second Name element replaces the first, so only the last one
                                // read is kept; Symbol behaves the same way.
                                Name = reader.ReadString();
                                break;
                            case "Symbol":
                                Symbol = reader.ReadString();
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
            // Index and NotationIndex are not checked, but Name and Symbol are, once the whole
            // element is consumed. ReadString returns an empty string for an empty child, so only
            // a missing child reaches ExpectElement.
            if (Name is null) {
                SerializerHelper.ExpectElement("Name");
            }
            if (Symbol is null) {
                SerializerHelper.ExpectElement("Symbol");
            }
        }

        public void WriteXml(XmlWriter writer) {
            // The element name is UnitType, and the four children follow the schema's sequence.
            writer.WriteStartElement("UnitType");
            SerializerHelper.WriteElement(writer, "Index", this.Index);
            SerializerHelper.WriteElement(writer, "NotationIndex", this.NotationIndex);
            SerializerHelper.WriteElement(writer, "Name", this.Name);
            SerializerHelper.WriteElement(writer, "Symbol", this.Symbol);
            writer.WriteEndElement();
        }
    }
}
