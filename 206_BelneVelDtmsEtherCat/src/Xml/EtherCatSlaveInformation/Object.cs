/*
 * Converts an Object entry, with its index, names, comments, data type, bit size, info blocks,
 * flags and properties, between XML and an object. ReadXml accepts the child elements in any
 * order. It gathers the repeatable Name, Comment and Info children into lists and turns them into
 * arrays at the end, then checks that Index, Type and BitSize were seen. WriteXml emits the
 * children in the schema's sequence and hands nested parts to their own WriteXml or to
 * SerializerHelper.
 */
using BelneVel.Dtms.Common;
using System;
using System.Collections.Generic;
using System.Xml;


namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation {

    /// <remarks/>
    /// <xs:complexType name="ObjectType">
    ///   <xs:sequence>
    ///     <xs:element name="Index" type="ChannelSpecificIndexType" />
    ///     <xs:element name="Name" type="Core:LocalizedString" maxOccurs="unbounded" />
    ///     <xs:element name="Comment" type="Core:LocalizedString" minOccurs="0" maxOccurs="unbounded" />
    ///     <xs:element name="Type" type="xsd:string" />
    ///     <xs:element name="BitSize" type="xsd:unsignedShort" />
    ///     <xs:element name="Info" type="ObjectInfoType" minOccurs="0" maxOccurs="unbounded" />
    ///     <xs:element minOccurs="0" name="Flags" type="MemberFlagsType" />
    ///     <xs:element minOccurs="0" name="Properties" type="PropertiesType" />
    ///   </xs:sequence>
    /// </xs:complexType>
    /// <xs:complexType name="PropertiesType">
    ///   <xs:sequence>
    ///     <xs:element name="Property" type="PropertyType" maxOccurs="unbounded" />
    ///   </xs:sequence>
    /// </xs:complexType>
    /// </remarks>
    internal class Object : IXmlReadable, IXmlWritable {

        public ChannelSpecificIndex Index { get; set; }

        public Localized[] Name { get; set; }

        public Localized[] Comment { get; set; }

        public PropertyType[] Properties { get; set; }

        public String Type { get; set; }

        public UInt16 BitSize { get; set; }

        public ObjectInfo[] Info { get; set; }

        public MemberFlags Flags { get; set; }

        public Object() {

        }

        public void ReadXml(XmlReader reader) {
            bool isEmpty = reader.IsEmptyElement;
            // Only namespace declarations are accepted on this element; any other attribute is
            // passed to UnexpectedAttribute.
            for (int i = reader.AttributeCount - 1; i >= 0; --i) {
                reader.MoveToAttribute(i);
                if (reader.Name != "xmlns" && reader.Prefix != "xmlns") {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            // BitSize is a value type, so a separate flag records whether the element appeared; 0
            // is a valid size and cannot serve as a marker.
            Boolean isBitSizeSet = false;
            // Required references are cleared so the checks after the loop reflect this element
            // only, not an earlier read into the same instance.
            Type = null;
            Info = null;
            Flags = null;
            Index = null;
            // The lists keep document order: a second Name element is appended, not substituted
            // for the first.
            List<ObjectInfo> value = new List<ObjectInfo>();
            List<Localized> value2 = new List<Localized>();
            List<Localized> value3 = new List<Localized>();
            if (!isEmpty) {
                while (reader.Read()) {
                    var nodeType = reader.NodeType;
                    if (nodeType != XmlNodeType.EndElement) {
                        switch (nodeType) {
                        case XmlNodeType.Element:
                            switch (reader.LocalName) {
                            case "Index":
                                Index = SerializerHelper.Read<ChannelSpecificIndex>(reader);
                                break;
                            case "Name":
                                SerializerHelper.ReadNewEx(value2, reader);
                                break;
                            case "Type":
                                // ReadString yields an empty string for an empty element, so
                                // <Type/> still passes the later null check.
                                Type = reader.ReadString();
                                break;
                            case "BitSize":
                                BitSize = SerializerHelper.ReadElementContentAsUShort(reader);
                                isBitSizeSet = true;
                                break;
                            case "Info":
                                SerializerHelper.ReadNewEx(value, reader);
                                break;
                            case "Flags":
                                Flags = SerializerHelper.Read<MemberFlags>(reader);
                                break;
                            case "Comment":
                                SerializerHelper.ReadNewEx(value3, reader);
                                break;
                            case "Properties":
                                // Properties holds the Property children of one Properties
                                // element; a second Properties element replaces the first.
                                Properties = SerializerHelper.ReadArray<PropertyType>(reader, "Property");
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

            // Required elements are checked only after the whole element is consumed, since the
            // loop takes children in any order.
            if (Index is null) {
                SerializerHelper.ExpectElement("Index");
            }

            if (Type is null) {
                SerializerHelper.ExpectElement("Type");
            }

            if (!isBitSizeSet) {
                SerializerHelper.ExpectElement("BitSize");
            }

            // The arrays are always assigned, and are empty when no such child appeared, which
            // lets WriteXml enumerate Name and Comment without a null check.
            this.Info = value.ToArray();
            this.Name = value2.ToArray();
            this.Comment = value3.ToArray();
        }

        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("Object");
            // Index, Name and Comment are used without null checks, so an instance built in code
            // needs them set before writing.
            this.Index.WriteXml("Index", writer);
            foreach(var name in this.Name) {
                name.WriteXml("Name", writer);
            }
            foreach (var comment in this.Comment) {
                comment.WriteXml("Comment", writer);
            }
            SerializerHelper.WriteElement(writer, "Type", this.Type);
            SerializerHelper.WriteElement(writer, "BitSize", this.BitSize);
            SerializerHelper.WriteArray(writer, this.Info);
            // Flags and Properties are optional and omitted when null.
            Flags?.WriteXml(writer);
            if (this.Properties != null) {
                SerializerHelper.WriteArray(writer, "Properties", this.Properties);
            }
            writer.WriteEndElement();
        }
    }
}
