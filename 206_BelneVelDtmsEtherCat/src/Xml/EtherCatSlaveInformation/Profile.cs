using System;
using System.Collections.Generic;
using System.Xml;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    /// <summary>
    /// Object of this class represent the Profile - structure element, and is used as Profile element in EtherCat ENI
    /// (definition paragraph 5.4.2)
    /// <xs:element name="ProfileNo" type="xs:unsignedInt" minOccurs="0"/>
    /// <xs:element name="AddInfo" type="xs:int" minOccurs="0"/>
    /// <xs:element name="ChannelCount" type="xs:unsignedByte" minOccurs="0"/>
    /// <xs:element name="ChannelInfo" maxOccurs="unbounded">
    ///     <xs:complexType>
    ///         <xs:sequence>
    ///             <xs:element name="ProfileNo" type="xs:unsignedInt" />
    ///             <xs:element name="AddInfo" type="xs:unsignedInt" minOccurs="0"/>
    ///             <xs:element name="DisplayName" type="xs:string"/>
    ///         </xs:sequence>
    ///     </xs:complexType>
    /// </xs:element>
    /// <xs:element name="Dictionary" type="Dictionary" minOccurs="0"/>
    /// <xs:element name="DiagMessages" type="DiagMessages" minOccurs="0"/>
    /// <xs:element name="DictionaryFile" type="xs:string" minOccurs="0"/>
    /// <xs:element name="DiagFile" type="xs:string" minOccurs="0" />
    /// </summary>
    internal class Profile : IXmlReadable
    {
        /// <summary>
        /// Gets or sets Profile number. 
        /// </summary>
        public Int32 ProfileNumber { get; set; }

        /// <summary>
        /// Gets or sets specified flag for Profile number.
        /// </summary>
        public bool ProfileNumberSpecified { get; set; }

        /// <summary>
        /// Gets or sets additional profile informations.
        /// </summary>
        public Int32 AddInfo { get; set; }

        /// <summary>
        /// Gets or sets specified flag for additional profile informations.
        /// </summary>
        public bool AddInfoSpecified { get; set; }

        /// <summary>
        /// Gets or sets number of output/input pairs.
        /// </summary>
        public byte ChannelCount { get; set; }

        /// <summary>
        /// Gets or sets specified flag for number of output/input pairs.
        /// </summary>
        public bool ChannelCountSpecified { get; set; }

        /// <summary>
        /// Gets or sets Dictionary element. Stores dictionary basic informations of current EtherCat profile as Dictionary element object.
        /// </summary>
        public Dictionary Dictionary { get; set; }

        /// <summary>
        /// Gets or sets list of channel informations as ChannelInfo element object.
        /// </summary>
        public ChannelInfo[] ChannelInfo { get; set; }

        /// <summary>
        /// Gets or sets diagnostic message elements as DiagMessages object.
        /// </summary>
        public DiagMessage[] DiagMessages { get; set; }

        /// <summary>
        /// Gets or sets name of dictionary file.
        /// </summary>
        public String DictionaryFile { get; set; }

        /// <summary>
        /// Gets or sets name of diagnostics messages repository file.
        /// </summary>
        public String DiagFile { get; set; }

        #region Methods: IXmlReadable Implementation

        /// <summary>
        /// Read EtherCat slave profile object state data form specified XmlReader. 
        /// The data from the Xml file are directly stored (through accessors) in the properties of this object. 
        /// </summary>
        /// <param name="reader">instance of Xml Tree Reader with  position initialized on start element node to start read content.</param>
        public void ReadXml(XmlReader reader)
        {
            // Read before the attribute loop moves the reader away from the element node.
            bool isEmptyElement = reader.IsEmptyElement;

            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                // Profile takes no attributes of its own. Only namespace declarations pass without
                // a report.
                if (reader.Name != "xmlns" && reader.Prefix != "xmlns")
                    SerializerHelper.UnexpectedAttribute(reader);
            }

            // Flags and optional children are reset so that a reused instance does not keep data
            // from an earlier Profile.
            this.AddInfoSpecified = false;
            this.ChannelCountSpecified = false;
            this.DiagMessages = null;
            this.Dictionary = null;
            this.ProfileNumberSpecified = false;

            List<ChannelInfo> channelInfoList = new List<ChannelInfo>();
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
                                case "AddInfo":
                                    // AddInfo here is xs:int and is parsed as signed Int32.
                                    // ChannelInfo's AddInfo is unsigned.
                                    this.AddInfo = XmlConvert.ToInt32(reader.ReadString());
                                    this.AddInfoSpecified = true;
                                    break;
                                case "ChannelCount":
                                    this.ChannelCount = XmlConvert.ToByte(reader.ReadString());
                                    this.ChannelCountSpecified = true;
                                    break;
                                case "ChannelInfo":
                                    SerializerHelper.ReadNewEx<ChannelInfo>(channelInfoList, reader);
                                    break;
                                case "DiagMessages":
                                    // DiagMessages is a wrapper element whose DiagMessage children
                                    // are read into an array.
                                    this.DiagMessages = SerializerHelper.ReadArray<DiagMessage>(reader, "DiagMessage", string.Empty);
                                    break;
                                case "Dictionary":
                                    this.Dictionary = SerializerHelper.Read<Dictionary>(reader);
                                    break;
                                case "ProfileNo":
                                    // ProfileNo is xs:unsignedInt in the schema but is parsed with
                                    // ToInt32. Values above 2147483647 throw.
                                    this.ProfileNumber = XmlConvert.ToInt32(reader.ReadString());
                                    this.ProfileNumberSpecified = true;
                                    break;
                                case "DictionaryFile":
                                    this.DictionaryFile = reader.ReadString();
                                    break;
                                case "DiagFile":
                                    this.DiagFile = reader.ReadString();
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
            // ChannelInfo is always a non-null array after reading, and empty when no ChannelInfo
            // elements appear.
            this.ChannelInfo = channelInfoList.ToArray();
        }   //ReadXml

        /// <summary>
        /// Write EtherCat slave profile object state data to specified XmlWriter.
        /// </summary>
        /// <param name="writer">instance of xml writer to write xml element to</param>
        public void WriteXml(XmlWriter writer)
        {
            // Children are written in the order this method lists them, which differs from the
            // order in the schema comment.
            writer.WriteStartElement("Profile");

            if (this.AddInfoSpecified)
                SerializerHelper.WriteElement(writer, "AddInfo", this.AddInfo);

            if (this.ChannelCountSpecified)
                SerializerHelper.WriteElement(writer, "ChannelCount", this.ChannelCount);

            // ChannelInfo is written without a wrapper. DiagMessages is written inside a
            // "DiagMessages" wrapper, matching how each was read.
            SerializerHelper.WriteArray(writer, this.ChannelInfo);
            SerializerHelper.WriteArray(writer, "DiagMessages", DiagMessages);

            if ( this.Dictionary != null )
                this.Dictionary.WriteXml( writer );

            // Only the specified flags and the objects written here survive a write.
            // DictionaryFile and DiagFile are written when they are set.
            if (this.ProfileNumberSpecified)
                SerializerHelper.WriteElement(writer, "ProfileNo", this.ProfileNumber);

            if (this.DictionaryFile != null)
                writer.WriteElementString("DictionaryFile", this.DictionaryFile);

            if (this.DiagFile != null)
                writer.WriteElementString("DiagFile", this.DiagFile);
            
            writer.WriteEndElement();
        }   //WriteXml

        #endregion Methods: IXmlReadable Implementation
    }   // class Profile
}   // namespace EtherCatSlaveInformation
