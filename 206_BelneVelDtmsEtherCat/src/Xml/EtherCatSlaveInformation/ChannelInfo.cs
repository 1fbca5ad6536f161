using System;
using System.Xml;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    /// <summary>
    /// Object of this class represent the ChannelInfo - structure element, and is used as Profile element in EtherCat ENI
    /// (definition paragraph 5.4.2)
    /// </summary>
    internal class ChannelInfo : IXmlReadable, IXmlWritable
    {
        /// <summary>
        /// Gets or sets profile number ProfileNo.
        /// </summary>
        public UInt32 ProfileNumber { get; set; }

        /// <summary>
        /// Gets or sets additional profile informations AddInfo. 
        /// </summary>
        public UInt32 AddInfo { get; set; }

        /// <summary>
        /// Gets or sets specified flag for AddInfo element.
        /// </summary>
        public bool AddInfoSpecified { get; set; }

        /// <summary>
        /// Gets or sets DisplayName element (displayed name of a object).
        /// </summary>
        public String DisplayName { get; set; }

        #region constructors

        /// <summary>
        /// Parameterless constructor for SerializerHelper.ReadNewEx, which creates the instance
        /// before calling ReadXml.
        /// </summary>
        public ChannelInfo()
        {
        }

        #endregion constructors

        #region Methods: IXmlReadable

        /// <summary>
        /// Reads one ChannelInfo element. ProfileNo is required, while AddInfo and DisplayName are
        /// optional here even though the schema requires DisplayName.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            bool isEmptyElement = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                if (reader.Name != "xmlns" && reader.Prefix != "xmlns")
                    SerializerHelper.UnexpectedAttribute(reader);
            }

            // The optional values are reset. ProfileNumber is not, because the required-element
            // check reports a missing ProfileNo anyway.
            this.AddInfoSpecified = false;
            this.DisplayName = null;
            bool found_ProfileNumber = false;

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
                                case "ProfileNo":
                                    // ProfileNo and AddInfo are both xs:unsignedInt and are stored
                                    // as UInt32, 0 to 4294967295.
                                    this.ProfileNumber = SerializerHelper.ReadElementContentAsUInt(reader);
                                    found_ProfileNumber = true;
                                    break;
                                case "AddInfo":
                                    this.AddInfo = SerializerHelper.ReadElementContentAsUInt(reader);
                                    this.AddInfoSpecified = true;
                                    break;
                                case "DisplayName":
                                    this.DisplayName =reader.ReadString();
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
                    } // switch( node type )                        
                }   // while (reader.Read())
            }   //  if (!isEmptyElement)
            // Runs after the loop because ProfileNo may appear anywhere among the children.
            if (!found_ProfileNumber)
                SerializerHelper.ExpectElement("ProfileNo");
        }   //ReadXml

        #endregion Methods: IXmlReadable

        #region Methods: IXmlWritable

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("ChannelInfo");
            // ProfileNo is always written because it is required. AddInfo is written only when it
            // was specified.
            SerializerHelper.WriteElement(writer, "ProfileNo", this.ProfileNumber );
            
            if (this.AddInfoSpecified )
                SerializerHelper.WriteElement(writer, "AddInfo", this.AddInfo);

            // DisplayName is required by the schema and is always passed. A null value is left to
            // WriteElement to handle.
            SerializerHelper.WriteElement(writer, "DisplayName", this.DisplayName);
            writer.WriteEndElement();
        }   //WriteXml

        #endregion Methods: IXmlWritable
    }   // class ChannelInfo
}   // namespace EtherCatSlaveInformation
