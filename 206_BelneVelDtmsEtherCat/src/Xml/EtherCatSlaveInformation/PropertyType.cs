using BelneVel.Dtms.Common;
using System;
using System.Xml;


namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation {
    /// <remarks/>
    /// <xs:complexType name="PropertyType">
    ///   <xs:sequence>
    ///     <xs:element name="Name" type="xsd:token">
    ///       <xs:annotation>
    ///         <xs:documentation>
    ///Propertyname "DStype" contains the defintion file like "hilscher-dss-iolink.xml". Propertyname "PNIO:SubBlockType" contains the submodule type for PROFINET. See also the chapter "Submodule Identity" above. Propertyname "PNIO:DAPCfg" contains the module type for PROFINET. See also the chapter "Slot Number Mapping" above.
    ///         </xs:documentation>
    ///       </xs:annotation>
    ///     </xs:element>
    ///     <xs:element name="Value" type="xsd:token">
    ///       <xs:annotation>
    ///         <xs:documentation>
    ///The propertyvalue which can be a space-separated list like: "bit word_len" or a PNIO:SubBlockType value.
    ///         </xs:documentation>
    ///       </xs:annotation>
    ///     </xs:element>
    ///     <xs:element name="Desc" type="xsd:token">
    ///       <xs:annotation>
    ///         <xs:documentation>
    ///Propertydescription, e.g. the meaning of the Propertyname
    ///         </xs:documentation>
    ///       </xs:annotation>
    ///     </xs:element>
    ///   </xs:sequence>
    /// </xs:complexType>
    /// </remarks>
    internal class PropertyType : IXmlReadable, IXmlWritable {
        /// <summary>
        /// Propertyname
        /// </summary>
        public String Name { get; set; }
        /// <summary>
        /// The propertyvalue
        /// </summary>
        public String Value { get; set; }
        /// <summary>
        /// Propertydescription
        /// </summary>
        public String Desc { get; set; }

        /// <summary>
        /// Reads a Property element. Children may come in any order, and a repeated child keeps its
        /// last value. Nothing is reset or checked for absence, so a missing child leaves that
        /// property as it was.
        /// </summary>
        public void ReadXml(XmlReader reader) {
            bool isEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; --i) {
                reader.MoveToAttribute(i);
                if (reader.Name != "xmlns" && reader.Prefix != "xmlns") {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            if (!isEmpty) {
                while (reader.Read()) {
                    var nodeType = reader.NodeType;
                    if (nodeType != XmlNodeType.EndElement) {
                        switch (nodeType) {
                        case XmlNodeType.Element:
                            switch (reader.LocalName) {
                            case "Name":
                                // ReadString returns the element's text content as read.
                                // Whitespace is not collapsed to xsd:token form here.
                                Name = reader.ReadString();
                                break;
                            case "Value":
                                Value = reader.ReadString();
                                break;
                            case "Desc":
                                Desc = reader.ReadString();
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

        /// <summary>
        /// Writes Name, Value and Desc in this fixed order.
        /// </summary>
        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement("Property");
            SerializerHelper.WriteElement(writer, "Name", this.Name);
            SerializerHelper.WriteElement(writer, "Value", this.Value);
            SerializerHelper.WriteElement(writer, "Desc", this.Desc);
            writer.WriteEndElement();
        }
    }
}
