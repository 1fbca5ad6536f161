using System;
using BelneVel.Dtms.Common;
using System.Xml;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    /// <summary>
    /// This class holds information about data type of entry elements In ETherCAT ENI
    /// (definition paragraph 5.
    /// </summary>
    internal class EntryDataType : IXmlReadable
    {
        /// <summary>
        /// Gets or sets the DScale element value (optional attribute).
        /// </summary>
        public string DScale { get; set; }
        
        /// <summary>
        /// Gets or sets element value.
        /// Definition : xs:simpleType name="PObjectDataTypeType">
        /// <xs:restriction base="xs:string">
        ///     <xs:enumeration value="BOOL"/>
        ///     <xs:enumeration value="BITARR8"/>
        ///     <xs:enumeration value="BITARR16"/>
        ///     <xs:enumeration value="BITARR32"/>
        ///     <xs:enumeration value="BYTE"/>
        ///     <xs:enumeration value="WORD"/>
        ///     <xs:enumeration value="DWORD"/>
        ///     <xs:enumeration value="SINT"/>
        ///     <xs:enumeration value="USINT"/>
        ///     <xs:enumeration value="INT"/>
        ///     <xs:enumeration value="UINT"/>
        ///     <xs:enumeration value="DINT"/>
        ///     <xs:enumeration value="UDINT"/>
        ///     <xs:enumeration value="REAL"/>
        ///     <xs:enumeration value="STRING(2)"/>
        ///     <xs:enumeration value="ENUM"/>
        ///     <xs:enumeration value="DCOMPLEX"/>
        ///     <xs:enumeration value="INT24"/>
        ///     <xs:enumeration value="INT64"/>
        ///     <xs:enumeration value="UINT24"/>
        ///     <xs:enumeration value="UINT64"/>
        ///</xs:restriction>
        /// </summary>
        public String Value { get; set; }

        /// <summary>
        /// Default parameter less constructor.
        /// </summary>
        public EntryDataType()
        {
        }

        #region Methods: IXmlReadable Implementation

        /// <summary>
        /// Reads Entry DataType object state data data form specified XmlReader. The data (from the Xml file) are directly stored (through accessors) in the properties of this object. 
        /// </summary>
        /// <param name="reader">instance of Xml Tree Reader with  position initialized on start element node to start read content.</param>
        public void ReadXml(XmlReader reader)
        {
            // Captured before the attribute loop, because IsEmptyElement is only valid on the
            // element node.
            bool isEmptyElement = reader.IsEmptyElement;
                       
            // DScale is optional, so it is reset to null when the attribute is absent.
            this.DScale = null;
            // DScale is the only attribute allowed on DataType. Namespace declarations are
            // tolerated and others are reported.
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                if (reader.Name == "DScale")
                {
                    this.DScale = reader.ReadContentAsString();
                }
                else if (reader.Prefix != "xmlns")
                {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }

            // Value stays null for an empty element such as <DataType/>.
            this.Value = null;
            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    XmlNodeType nt = reader.NodeType;
                    if (nt == XmlNodeType.EndElement)
                        break;
                    switch (nt)
                    {
                        case XmlNodeType.Element:
                            // DataType has simple content, so every child element is unexpected.
                            // The switch contains only a default branch.
                            switch (reader.LocalName)
                            {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }   // switch element
                            break;
                        // If there are several text nodes, for example split by a comment, only
                        // the last one is kept.
                        case XmlNodeType.Text:
                            this.Value = reader.Value;
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    } //switch (node type)
                }   // while ( reader.Read() )
            }   // if (!isEmptyElement)
        }   // ReadXml

        /// <summary>
        /// Writes the content of the datatype element to the content of current XmlWriter element, 
        /// using methods (accessors) of this object to retrieve the data.
        /// </summary>
        /// <param name="writer">instance of xml writer to write xml element to</param>
        public void WriteXml(XmlWriter writer)
        {
            // The element name is fixed to "DataType", matching the name that Entry reads.
            writer.WriteStartElement("DataType");

            // DScale is passed through as is. Whether a null value is skipped is decided by
            // SerializerHelper.WriteAttribute.
            SerializerHelper.WriteAttribute(writer, "DScale", this.DScale);

            // enum
            writer.WriteString(Value);

            writer.WriteEndElement();
        }
        #endregion Methods: IXmlReadable Implementation
    }
}
