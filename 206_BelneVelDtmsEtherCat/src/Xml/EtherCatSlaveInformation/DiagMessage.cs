using System;
using System.Collections.Generic;
using System.Xml;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    /// <summary>
    /// Object of this class represent the DiagMessage - structure element, and is used for definition of diagnostic messages of EtherCat slave Profile
    /// (definition paragraph 5.4.2
    /// <xs:element name="DiagMessage">
    /// <xs:complexType>
    ///     <xs:sequence>
    ///         <xs:element name="TextId" type="EtherCATUShort"/>
    ///         <xs:element name="MessageText" type="Localized" maxOccurs="unbounded"/>
    ///     </xs:sequence>
    /// </xs:complexType>
    /// </xs:element>
    /// </summary>
    internal class DiagMessage : IXmlReadable, IXmlWritable
    {
        /// <summary>
        /// Gets or sets TextId for this DiagMessage definition. This element is unsigned number but can be expressed in decimal and hexadecimal mode.
        /// </summary>
        public UInt16 TextId { get; set; }

        /// <summary>
        /// Gets or sets MessageText collection. Each element of the collection stores text message in different language.
        /// </summary>
        public Localized[] MessageText { get; set; }

        #region constructors

        /// <summary>
        /// Parameterless constructor used by the generic readers to create the instance before
        /// ReadXml fills it.
        /// </summary>
        public DiagMessage()
        {
        }
        #endregion constructors

        #region Methods: IXmlReadable Implementation

        /// <summary>
        /// Read EtherCat slave DiagMessage object state data form specified XmlReader. 
        /// The data from the Xml file are directly stored (through accessors) in the properties of this object. 
        /// </summary>
        /// <param name="reader">instance of Xml Tree Reader with  position initialized on start element node to start read content.</param>
        public void ReadXml(XmlReader reader)
        {
            // Read before the attribute loop moves the reader off the element node.
            bool isEmptyElement = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                // DiagMessage takes no attributes of its own. Only namespace declarations pass
                // without a report.
                if (reader.Name != "xmlns" && reader.Prefix != "xmlns")
                    SerializerHelper.UnexpectedAttribute(reader);
            }

            // TextId is required. This flag records whether it was seen so its absence can be
            // reported after the loop.
            bool found_TextIdSpecified = false;

            List<Localized> localizedList = new List<Localized>();
            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    XmlNodeType nt = reader.NodeType;
                    if (nt == XmlNodeType.EndElement)
                        break;

                    switch( nt ) {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "TextId":
                                    // TextId may be written in decimal or hexadecimal, so it is
                                    // read with the EtherCatUShort helper instead of a plain
                                    // ushort parse.
                                    this.TextId = EtherCatSerializerHelper.ReadElementContentAsEtherCatUShort(reader);
                                    found_TextIdSpecified = true;
                                    break;
                                case "MessageText":
                                    SerializerHelper.ReadNewEx<Localized>(localizedList, reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            } // switch( element name )
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }   // switch (node type)
                }   // while ( reader.Read() )
            }   //  if (!isEmptyElement)

            // MessageText is assigned before the TextId check, so it is already set if
            // ExpectElement reports the missing TextId.
            this.MessageText  = localizedList.ToArray();
            if (!found_TextIdSpecified)
                SerializerHelper.ExpectElement("TextId");
        }   //ReadXml

        /// <summary>
        /// Write EtherCat slave DiagMessage object state data to specified XmlWriter.
        /// </summary>
        /// <param name="writer">instance of xml writer to write xml element to</param>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("DiagMessage");

            // TextId is written back through the generic WriteElement, so a value read from
            // hexadecimal text is written in that method's format.
            SerializerHelper.WriteElement(writer, "TextId", this.TextId);

            // MessageText must be non-null. ReadXml always assigns an array, possibly empty.
            foreach (Localized localized in this.MessageText)
                localized.WriteXml("MessageText", writer);
            writer.WriteEndElement();
        }   //WriteXml

        #endregion Methods: IXmlReadable Implementation
    }   // class DiagMessage
}   // namespace EtherCatSlaveInformation
