using System;
using System.Collections.Generic;
using System.Xml;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    /// <summary>
    /// Object of this class represent the Entry - structure element, and is used in PdoDescription 
    /// to define information about index entry and its location in a memory of an ethercat slave
    /// (definition paragraph 5.4.4)
    /// <xs:element name="Entry" maxOccurs="unbounded">
    ///     <xs:complexType>
    ///         <xs:sequence>
    ///         <xs:element name="Index" type="ChannelSpecificIndex" minOccurs="0"/>
    ///         <xs:element name="SubIndex" type="ChannelSpecificIndex" minOccurs="0"/>
    ///         <xs:element name="BitLen" type="xs:unsignedShort"/>
    ///         <xs:element name="Name" type="Localized" minOccurs="0" maxOccurs="unbounded"/>
    ///         <xs:element name="DataType" minOccurs="0">
    ///             <xs:complexType>
    ///                 <xs:simpleContent>
    ///                     <xs:extension base="PObjectDataTypeType">
    ///                         <xs:attribute name="DScale" type="xs:string"/>
    ///                     </xs:extension>
    ///                 </xs:simpleContent>
    ///             </xs:complexType>
    ///         </xs:element>
    ///         <xs:element name="Comment" type="xs:string" minOccurs="0"/>
    ///     </xs:sequence>
    ///     <xs:attribute name="Fixed" type="xs:boolean"/>
    /// </xs:complexType>
    /// </xs:element>
    /// </summary>
    internal class Entry : IXmlReadable, IXmlWritable
    {
        /// <summary>
        /// Gets or sets Fixed attribute flag state.
        /// </summary>
        public bool Fixed { get; set; }

        /// <summary>
        /// Get or sets specified flag for Fixed attribute flag. 
        /// </summary>
        public bool FixedSpecifed { get; set; }

        /// <summary>
        /// Gets or sets Index element. 
        /// </summary>
        public ChannelSpecificIndex Index { get; set; }

        /// <summary>
        /// Gets or sets SubIndex element. Stores informations about optional subindex of the index element.
        /// </summary>
        public ChannelSpecificIndex SubIndex { get; set; }

        /// <summary>
        /// Gets or sets BitLen element Length of object/entry in bits.
        /// </summary>
        public UInt16 BitSize { get; set; }

        /// <summary>
        /// Gets or sets Name elements. This elements represents collection of name entries.
        /// </summary>
        public Localized[] Name { get; set; }

        /// <summary>
        /// Gets or sets DataType element. This element stores informations about type of entry data - IEC-61131 based definition
        /// </summary>
        public EntryDataType DataType { get; set; }

        /// <summary>
        /// Gets or sets Comment element. This optional element stores comments from Eni generator.
        /// </summary>
        public String Comment { get; set; }

        /// <summary>
        /// Default parameter less constructor.
        /// </summary>
        public Entry()
        {
        }

        #region Methods: IXmlReadable Implementation

        /// <summary>
        /// Read Entry object state data form specified XmlReader. Values from the Xml file are set through their accessors. 
        /// </summary>
        /// <param name="reader">instance of Xml Tree Reader with  position initialized on start element node to start read content.</param>
        public void ReadXml(XmlReader reader)
        {
            // Must be read before MoveToAttribute moves the reader onto an attribute node.
            bool isEmptyElement = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                // Fixed is the only attribute accepted. Namespace declarations are tolerated and
                // everything else is reported.
                if (reader.Name == "Fixed")
                {
                    this.Fixed = SerializerHelper.ReadContentAsBool(reader);
                    // FixedSpecifed is set here but never cleared before the loop, so a reused
                    // instance can keep the flag from an earlier read.
                    this.FixedSpecifed = true;
                }
                else if (reader.Prefix != "xmlns")
                {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }

            // BitLen is the only required child. This flag records whether it was seen so its
            // absence can be reported after the loop.
            bool found_BitSizeSpecified = false;
            // The optional children are cleared so that a reused instance does not keep values
            // from a previous element.
            this.Index = null;
            this.SubIndex = null;
            this.DataType = null;
            this.Comment = null;
            List<Localized> nameList = new List<Localized>();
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
                            switch (reader.LocalName)
                            {
                                case "Index":
                                    this.Index = SerializerHelper.Read<ChannelSpecificIndex>(reader);
                                    break;
                                case "SubIndex":
                                    this.SubIndex = SerializerHelper.Read<ChannelSpecificIndex>(reader);
                                    break;
                                case "BitLen":
                                    // BitLen is xs:unsignedShort, 0 to 65535, and is stored as
                                    // UInt16.
                                    this.BitSize = SerializerHelper.ReadElementContentAsUShort(reader);
                                    found_BitSizeSpecified = true;
                                    break;
                                case "Name":
                                    SerializerHelper.ReadNewEx<Localized>(nameList, reader);
                                    break;
                                case "DataType":
                                    this.DataType = SerializerHelper.Read<EntryDataType>(reader);
                                    break;
                                case "Comment":
                                    // ReadString returns the text content of Comment. An empty
                                    // Comment element gives an empty string, not null.
                                    this.Comment = reader.ReadString();
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }// switch element name
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    } // switch (node type)
                }   // while ( reader.Read() )
            }   //  if (!isEmptyElement)
            // The missing-BitLen check runs after all children are read, because BitLen may appear
            // anywhere among them.
            if (!found_BitSizeSpecified)
                SerializerHelper.ExpectElement("BitLen");

            this.Name = nameList.ToArray();
        }   // ReadXml

        /// <summary>
        /// Writes Entry object to xml writer.
        /// </summary>
        /// <param name="writer">instance of xml writer to write xml element to</param>
        public void WriteXml(XmlWriter writer)
        {
            // The element name is fixed to "Entry", which matches the name that PdoDescription
            // reads.
            writer.WriteStartElement("Entry");
            if ( this.FixedSpecifed )
                SerializerHelper.WriteAttribute(writer, "Fixed", this.Fixed );
            if (this.Index != null)
                this.Index.WriteXml( "Index", writer );
            if (this.SubIndex != null)
                this.SubIndex.WriteXml( "SubIndex", writer );
            // BitLen is always written, even when it is 0, because the schema requires it. It is
            // cast to int to choose that WriteElement overload.
            SerializerHelper.WriteElement(writer, "BitLen", this.BitSize);
            // Name must be non-null. ReadXml always sets at least an empty array.
            foreach (Localized localized in this.Name)
                localized.WriteXml("Name", writer);
            if ( this.DataType != null )
                this.DataType.WriteXml( writer );

            // Comment is passed as is. Whether a null Comment produces an element depends on
            // SerializerHelper.WriteElement.
            SerializerHelper.WriteElement(writer, "Comment", this.Comment);
               
            writer.WriteEndElement();
        }   //WriteXml

        #endregion Methods: IXmlReadable Implementation

    }   // class Entry
}   // namespace EtherCatSlaveInformation
