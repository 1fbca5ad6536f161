using System;
using System.Collections.Generic;
using System.Xml;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    /// <summary>
    /// Object of this class represent the Pdo - structure element, and is used as definition of Rx and Tx Pdos in EtherCat slave (definition paragraph 5.4.3)
    ///     <xs:element name="Pdo">
    ///     <xs:complexType>
    ///         <xs:sequence>
    ///             <xs:element name="Index" type="ChannelSpecificIndex" minOccurs="0"/>
    ///             <xs:element name="Name" type="Localized" maxOccurs="unbounded"/>
    ///             <xs:element name="Exclude" type="EtherCATUShort" minOccurs="0" maxOccurs="unbounded"/>
    ///             <xs:element name="Entry" maxOccurs="unbounded">
    ///                 <xs:complexType>
    ///                     <xs:sequence>
    ///                         <xs:element name="Index" type="ChannelSpecificIndex" minOccurs="0"/>
    ///                         <xs:element name="SubIndex" type="ChannelSpecificIndex" minOccurs="0"/>
    ///                         <xs:element name="BitLen" type="xs:unsignedShort"/>
    ///                         <xs:element name="Name" type="Localized" minOccurs="0" maxOccurs="unbounded"/>
    ///                         <xs:element name="DataType" minOccurs="0">
    ///                             <xs:complexType>
    ///                                 <xs:simpleContent>
    ///                                     <xs:extension base="PObjectDataTypeType">
    ///                                         <xs:attribute name="DScale" type="xs:string"/>
    ///                                     </xs:extension>
    ///                                 </xs:simpleContent>
    ///                             </xs:complexType>
    ///                         </xs:element>
    ///                         <xs:element name="Comment" type="xs:string" minOccurs="0"/>
    ///                     </xs:sequence>
    ///                     <xs:attribute name="Fixed" type="xs:boolean"/>
    ///                 </xs:complexType>
    ///             </xs:element>
    ///         </xs:sequence>
    ///         <xs:attribute name="Ref" type="xs:NCName" use="required"/>
    ///         <!--
    ///         The attribute 'Chn' has no meaning within any element which is asigned to a 
    ///         SyncManager. Therefore this attribute shall be omitetd within all [Tx|Rx]Pdos.
    ///         'Chn' will be replaced with 'OverwrittenByModule' which is used to indicate
    ///         that the PDO's contain predefined assignments (and mapping) which are however
    ///         overwritten by the corresponding modules.
    ///         -->
    ///         <xs:attribute name="OverwrittenByModule" type="xs:boolean" use="optional" default="false"/>
    ///         <xs:attribute name="Virtual" type="xs:boolean"/>
    ///         <xs:attribute name="Fixed" type="xs:boolean"/>
    ///         <xs:attribute name="Sm" type="xs:unsignedByte"/>
    ///         <xs:attribute name="Su" type="xs:unsignedByte"/>
    ///         <xs:attribute name="Mandatory" type="xs:boolean"/>
    ///         <xs:attribute name="OSFac" type="xs:unsignedByte"/>
    ///         <xs:attribute name="OSMin" type="xs:unsignedByte"/>
    ///         <xs:attribute name="OSMax" type="xs:unsignedByte"/>
    ///         <xs:attribute name="OSIndexInc" type="xs:unsignedByte"/>
    ///     </xs:complexType>
    ///     </xs:element>
    /// </summary>
    internal class PdoDescription : IXmlReadable
    {
        /// <summary>
        /// Gets or Sets Ref attribute.
        /// </summary>
        public string Reference { get; set; }

        /// <summary>
        /// Gets or sets Channel (Chn) attribute.
        /// </summary>
        public byte Channel { get; set; }

        /// <summary>
        /// Gets or sets specified flag for Channel (Chn) attribute.
        /// </summary>
        public bool ChannelSpecified { get; set; }

        /// <summary>
        /// Gets or sets Overwritten by module (OverwrittenByModule) attribute.
        /// </summary>
        public bool OverwrittenByModule { get; set; }

        /// <summary>
        /// Gts or sets specified flag for Overwritten by module (OverwrittenByModule) attribute.
        /// </summary>
        public bool OverwrittenByModuleSpecified { get; set; }

        /// <summary>
        /// Gets or sets Virtual attribute.
        /// </summary>
        public bool Virtual { get; set; }

        /// <summary>
        /// Gets or sets specified flag for Virtual attribute.
        /// </summary>
        public bool VirtualSpecified { get; set; }

        /// <summary>
        /// Gets or sets Fixed attribute.
        /// </summary>
        public bool Fixed { get; set; }

        /// <summary>
        /// Gets or sets specified flag for Fixed attribute.
        /// </summary>
        public bool FixedSpecified { get; set; }

        /// <summary>
        /// Gets or sets Sm attribute.
        /// </summary>
        public byte SyncManager { get; set; }

        /// <summary>
        /// Gets or sets specified flag for Sm attribute.
        /// </summary>
        public bool SyncManagerSpecified { get; set; }

        /// <summary>
        /// Gets or sets Su attribute.
        /// </summary>
        public byte SyncUnit { get; set; }

        /// <summary>
        /// Gets or sets specified flag for Su attribure.
        /// </summary>
        public bool SyncUnitSpecified { get; set; }

        /// <summary>
        /// Gets or sets Index element. Optional, if specified stores the index of the object.
        /// </summary>
        public ChannelSpecificIndex Index { get; set; }

        /// <summary>
        /// Gets or sets Name element. This element is collection of names.
        /// </summary>
        public Localized[] Name { get; set; }

        /// <summary>
        /// Gets or sets Exclude element Unsigned element of EtherCat object which stores conflicts with other objects.
        /// </summary>
        public UInt16[] Exclude { get; set; }

        /// <summary>
        /// Gets or sets Entry element. Represent collection of entries - addresses of memory segments.
        /// </summary>
        public Entry[] Entry { get; set; }

        /// <summary>
        /// Gets or sets Mandatory attribute.
        /// </summary>
        public bool Mandatory { get; set; }

        /// <summary>
        /// Gets or sets specified flag for Mandatory attribute.
        /// </summary>
        public bool MandatorySpecified { get; set; }

        /// <summary>
        /// Gets or sets OSFactor attribute.
        /// </summary>
        public byte OSFactor { get; set; }

        /// <summary>
        /// Gets or sets specified flag for OSFactor attribute.
        /// </summary>
        public bool OSFactorSpecified { get; set; }

        /// <summary>
        /// Gets or sets OSMinimum (OSMin) attribute.
        /// </summary>
        public byte OSMin { get; set; }

        /// <summary>
        /// Gets or sets specified flag for OSMinimum (OSMin) attribute.
        /// </summary>
        public bool OSMinSpecified { get; set; }

        /// <summary>
        /// Gets or sets OSMaximum attribute.
        /// </summary>
        public byte OSMax { get; set; }

        /// <summary>
        /// Gets or sets specified flag for OSMaximum attribute.
        /// </summary>
        public bool OSMaxSpecified { get; set; }

        /// <summary>
        /// Get or sets OSIndexInc attribute.
        /// </summary>
        public byte OSIndexInc { get; set; }

        /// <summary>
        /// Gets or sets specified flag for OSIndexInc attribute.
        /// </summary>
        public bool OSIndexIncSpecified { get; set; }

        #region constructors

        /// <summary>
        /// Parameterless constructor for SerializerHelper.Read and ReadNewEx, which create the
        /// object and then call ReadXml to fill it.
        /// </summary>
        public PdoDescription()
        {
        }

        #endregion constructors

        #region Methods: IXmlReadable implementation

        /// <summary>
        /// Read object state data form specified Xml file.Values from the Xml file are directly stored (through accessors) in the properties of this object.
        /// </summary>
        /// <param name="reader">instance of Xml Tree Reader with  position initialized on start element node to start read content.</param>
        public void ReadXml(XmlReader reader)
        {
            // Must be read before the attribute loop, because MoveToAttribute moves the reader
            // onto an attribute node. IsEmptyElement is only meaningful on the element node
            // itself.
            bool isEmptyElement = reader.IsEmptyElement;
            //atributes
            this.ChannelSpecified = false;
            // Every Specified flag is cleared first, so an instance reused for a second read does
            // not keep flags from the earlier element. WriteXml only emits attributes whose flag
            // is set.
            this.OverwrittenByModuleSpecified = false;
            this.VirtualSpecified = false;
            this.FixedSpecified = false;
            this.SyncManagerSpecified = false;
            this.SyncUnitSpecified = false;
            this.MandatorySpecified = false;
            this.OSFactorSpecified = false;
            this.OSIndexIncSpecified = false;
            this.OSMaxSpecified = false;
            this.OSMinSpecified = false;
            // Attributes are visited by position from last to first. Order does not matter because
            // each case sets an independent property.
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (reader.Name)
                {
                    // A plain default namespace declaration is accepted and ignored. Prefixed
                    // declarations are let through by the default branch.
                    case "xmlns":
                        break;
                    // Ref is required by the schema but is not checked here. If it is absent,
                    // Reference keeps its previous value, or null on a new object.
                    case "Ref":
                        this.Reference = reader.Value;
                        break;
                    // Chn is still read although the schema comment replaces it with
                    // OverwrittenByModule. Files that carry it therefore load and keep it on
                    // write.
                    case "Chn":
                        // XmlConvert.ToByte accepts only 0 to 255. A larger or non-numeric value
                        // throws, so the whole read fails.
                        this.Channel = XmlConvert.ToByte(reader.Value);
                        this.ChannelSpecified = true;
                        break;
                    case "OverwrittenByModule":
                        // XmlConvert.ToBoolean accepts "true", "false", "1" and "0", and throws on
                        // anything else.
                        this.OverwrittenByModule = XmlConvert.ToBoolean(reader.Value);
                        this.OverwrittenByModuleSpecified = true;
                        break;
                    case "Virtual":
                        this.Virtual = XmlConvert.ToBoolean(reader.Value);
                        this.VirtualSpecified = true;
                        break;
                    case "Fixed":
                        this.Fixed = XmlConvert.ToBoolean(reader.Value);
                        this.FixedSpecified = true;
                        break;
                    case "Sm":
                        this.SyncManager = XmlConvert.ToByte(reader.Value);
                        this.SyncManagerSpecified = true;
                        break;
                    case "Su":
                        this.SyncUnit = XmlConvert.ToByte(reader.Value);
                        this.SyncUnitSpecified = true;
                        break;
                    case "Mandatory":
                        this.Mandatory = XmlConvert.ToBoolean(reader.Value);
                        this.MandatorySpecified = true;
                        break;
                    case "OSFac":
                        this.OSFactor = XmlConvert.ToByte(reader.Value);
                        this.OSFactorSpecified = true;
                        break;
                    case "OSMin":
                        this.OSMin = XmlConvert.ToByte(reader.Value);
                        this.OSMinSpecified = true;
                        break;
                    case "OSMax":
                        this.OSMax = XmlConvert.ToByte(reader.Value);
                        this.OSMaxSpecified = true;
                        break;
                    case "OSIndexInc":
                        this.OSIndexInc = XmlConvert.ToByte(reader.Value);
                        this.OSIndexIncSpecified = true;
                        break;
                    default:
                        // Any other attribute is reported through UnexpectedAttribute unless it is
                        // a namespace declaration with the xmlns prefix.
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }

            }

            // Index is cleared because the element is optional and a reused instance must not
            // carry an old Index forward.
            this.Index = null;
            // Repeated children are collected in lists and turned into arrays at the end. The
            // arrays are then non-null, and empty when no child appears, which WriteXml's foreach
            // loops rely on.
            List<UInt16> exludeList = new List<ushort>();
            List<Entry> entryList = new List<Entry>();
            List<Localized> nameList = new List<Localized>();

            // elements
            if (!isEmptyElement)
            {
                // Reads child nodes until the first EndElement at this level. Each child reader is
                // expected to leave the reader on its own end tag, so the next Read moves past it.
                while (reader.Read())
                {
                    XmlNodeType nt = reader.NodeType;
                    // This EndElement closes the Pdo element. Breaking here leaves the reader on
                    // it for the caller.
                    if (nt == XmlNodeType.EndElement)
                        break;

                    switch( nt )
                    {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                // Children are matched by local name in any order and any number,
                                // so the sequence order in the schema is not enforced. A repeated
                                // Index keeps the last one.
                                case "Index":
                                    this.Index = SerializerHelper.Read<ChannelSpecificIndex>(reader);
                                    break;
                                case "Name":
                                    SerializerHelper.ReadNewEx<Localized>(nameList, reader);
                                    break;
                                case "Exclude":
                                    // Exclude values are EtherCATUShort, read by the EtherCat
                                    // helper and not as a plain xs:unsignedShort.
                                    exludeList.Add(EtherCatSerializerHelper.ReadElementContentAsEtherCatUShort(reader));
                                    break;
                                case "Entry":
                                    SerializerHelper.ReadNewEx<Entry>(entryList, reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;

                            }// switch( element name )
                            break;
                        case XmlNodeType.Comment:
                        // Text and other node types between children are reported as unexpected.
                        // Only comments and whitespace are skipped.
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;

                    }// switch (node type)
                }// while ( reader.Read() )
            }// if (!isEmptyElement)

            // Arrays are assigned even for an empty element, so the three collections are never
            // null after a successful read.
            this.Exclude = exludeList.ToArray();
            this.Entry = entryList.ToArray();
            this.Name = nameList.ToArray();
        }   //ReadXml

        /// <summary>
        /// Write state data of this object in specified Xml file.
        /// </summary>
        /// <param name="name">name of start xml element</param>
        /// <param name="writer">XmlWriter instance to write Xml content to</param>
        public void WriteXml(string name, XmlWriter writer)
        {
            // The element name is passed in by the caller, so the same class writes both RxPdo and
            // TxPdo elements.
            writer.WriteStartElement(name);
            // Ref is always written. It comes before the optional attributes because attributes
            // must be written before any child element.
            SerializerHelper.WriteAttribute(writer, "Ref", this.Reference);

            // Each optional attribute is written only when its Specified flag is set, so a read
            // and write round trip does not add defaults the source did not have.
            if ( this.ChannelSpecified )
                SerializerHelper.WriteAttribute(writer, "Chn", this.Channel);
            if( this.OverwrittenByModuleSpecified )
                SerializerHelper.WriteAttribute(writer, "OverwrittenByModule", this.OverwrittenByModule );
            if( this.VirtualSpecified )
                SerializerHelper.WriteAttribute(writer, "Virtual", this.Virtual);
            if ( this.FixedSpecified )
                SerializerHelper.WriteAttribute(writer, "Fixed", this.Fixed); 
            if( this.SyncManagerSpecified )
                SerializerHelper.WriteAttribute(writer, "Sm", this.SyncManager); 
            if( this.SyncUnitSpecified )
                SerializerHelper.WriteAttribute(writer, "Su", this.SyncUnit);
            if( this.MandatorySpecified )
                SerializerHelper.WriteAttribute(writer, "Mandatory", this.Mandatory); 
            if( this.OSFactorSpecified )
                SerializerHelper.WriteAttribute(writer, "OSFac", this.OSFactor); 
            if( this.OSMinSpecified )
                SerializerHelper.WriteAttribute(writer, "OSMin", this.OSMin); 
            if( this.OSMaxSpecified )
                SerializerHelper.WriteAttribute(writer, "OSMax", this.OSMax);
            if( this.OSIndexIncSpecified )
                SerializerHelper.WriteAttribute(writer, "OSIndexInc", this.OSIndexInc); 

            // Children are written in schema sequence order (Index, Name, Exclude, Entry) whatever
            // order they were read in.
            if (this.Index != null)
                this.Index.WriteXml( "Index", writer );

            // Name and Exclude must be non-null here. ReadXml guarantees this, but an object built
            // in code must set them before writing.
            foreach( Localized localized in this.Name )
                localized.WriteXml( "Name", writer );

            foreach( UInt16 value in this.Exclude )
                EtherCatSerializerHelper.WriteEtherCatElement(writer, "Exclude", value);

            // Each Entry writes its own element named "Entry".
            SerializerHelper.WriteArray( writer, this.Entry );

            writer.WriteEndElement();
        }   // WriteXml

        #endregion Methods: IXmlReadable Implementation
    }   // class PdoDescription
}   // namespace EtherCatSlaveInformation
