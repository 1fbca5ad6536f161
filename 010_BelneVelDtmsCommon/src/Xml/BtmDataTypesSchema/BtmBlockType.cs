using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;

namespace BelneVel.Dtms.Common.Xml.BtmDataTypesSchema
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics.Contracts;
    using System.Xml.Serialization;
    using System.Xml;
    using System.Xml.Schema;
    using System.Globalization;


    /// <summary>
    /// Attributes common to BlockType and ComplexBlockType.
    /// </summary>
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class BtmBlockType : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        /// <summary>
        /// Initializes a new instance of <see cref="BtmBlockType"/>.
        /// </summary>
        public BtmBlockType()
        {
            this.fdt_readAccess = true;
        }

        /// <summary>
        /// Gets or sets the BlockType's unique identification.
        /// </summary>
        public string fdt_nodeId { get; set; }

        /// <summary>
        /// Gets or sets whether the BlockType may be read.
        /// </summary>
        public bool fdt_readAccess { get; set; }

        /// <summary>
        /// Indicates whether <see cref="fdt_readAccess" /> is specified.
        /// </summary>
        public bool fdt_readAccessSpecified { get; set; }

        /// <summary>
        /// Gets or sets whether the BlockType may be written.
        /// </summary>
        public bool fdt_writeAccess { get; set; }

        /// <summary>
        /// Indicates whether <see cref="fdt_writeAccess" /> is specified.
        /// </summary>
        public bool fdt_writeAccessSpecified { get; set; }

        /// <summary>
        /// Gets or sets the manufacturer identification.
        /// </summary>
        public uint fdt_manufacturerId { get; set; }

        /// <summary>
        /// Indicates whether <see cref="fdt_manufacturerId" /> is specified.
        /// </summary>
        public bool fdt_manufacturerIdSpecified { get; set; }

        /// <summary>
        /// The FDT profile system to which this element belongs.
        /// </summary>
        public ushort profile { get; set; }

        /// <summary>
        /// Indicates whether <see cref="profile" /> is specified.
        /// </summary>
        public bool profileSpecified { get; set; }

        /// <summary>
        /// The version number of the FDT profile system.
        /// </summary>
        public ushort profileRevision { get; set; }

        /// <summary>
        /// Indicates whether <see cref="profileRevision" /> is specified.
        /// </summary>
        public bool profileRevisionSpecified { get; set; }

        /// <summary>
        /// Provides the element's version.
        /// </summary>
        public VersionInformation fdt_VersionInformation { get; set; }

        /// <summary>
        /// Provides information on all languages supported by the element.
        /// </summary>
        public SupportedLanguages fdt_SupportedLanguages { get; set; }

        /// <summary>
        /// Categorization of the BlockType.
        /// </summary>
        public BlockTypeCategory BlockTypeCategory { get; set; }

        /// <summary>
        /// Provides the element's applicable bus categories for the BlockType.
        /// </summary>
        public BusCategories fdt_BusCategories { get; set; }

        /// <summary>
        /// Graphic symbol of the Block.
        /// </summary>
        public BlockIcon BlockIcon { get; set; }

        public XmlSchema GetSchema ()
        {
            return null;
        }

        public void ReadXml (XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "BtmBlockType", "x-schema:BtmDataTypesSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case @"xmlns": continue;
                    case @"fdt:nodeId":
                        fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    case @"fdt:readAccess":
                        fdt_readAccess= XmlConvert.ToBoolean (string.Intern(reader.Value));
                        fdt_readAccessSpecified = true;
                        continue;
                    case @"fdt:writeAccess":
                        fdt_writeAccess= XmlConvert.ToBoolean (string.Intern(reader.Value));
                        fdt_writeAccessSpecified = true;
                        continue;
                    case @"fdt:manufacturerId":
                        fdt_manufacturerId= uint.Parse (string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        fdt_manufacturerIdSpecified = true;
                        continue;
                    case @"profile":
                        profile = ushort.Parse (string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        profileSpecified = true;
                        continue;
                    case @"profileRevision":
                        profileRevision = ushort.Parse (string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        profileRevisionSpecified = true;
                        continue;
                }

                if (reader.Prefix != @"xmlns")
                {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }

            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    XmlNodeType nodeType = reader.NodeType;
                    if (nodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }

                    switch (nodeType)
                    {
                        case XmlNodeType.Element:
                            {
                                switch (reader.LocalName)
                                {
                                    case @"VersionInformation":
                                        fdt_VersionInformation = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.VersionInformation();
                                        fdt_VersionInformation.ReadXml(reader);
                                        continue;
                                    case @"SupportedLanguages":
                                        fdt_SupportedLanguages = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.SupportedLanguages();
                                        fdt_SupportedLanguages.ReadXml(reader);
                                        continue;
                                    case @"BlockTypeCategory":
                                        BlockTypeCategory = new BlockTypeCategory();
                                        BlockTypeCategory.ReadXml(reader);
                                        continue;
                                    case @"BusCategories":
                                        fdt_BusCategories = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.BusCategories();
                                        fdt_BusCategories.ReadXml(reader);
                                        continue;
                                    case @"BlockIcon":
                                        BlockIcon = new BlockIcon();
                                        BlockIcon.ReadXml(reader);
                                        continue;
                                }

                                SerializerHelper.UnexpectedElement(reader);
                                break;
                            }

                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            continue;

                        default:
                            {
                                SerializerHelper.UnexpectedNodeType(reader);
                                break;
                            }
                    }
                }
            }

                SerializerHelper.ExpectElement(fdt_VersionInformation == null, "VersionInformation");
            SerializerHelper.ExpectElement(fdt_BusCategories == null, "BusCategories");
        }

        public void WriteXml (XmlWriter writer)
        {
            writer.WriteStartElement(@"BtmBlockType", @"x-schema:BtmDataTypesSchema.xml");

            if (fdt_nodeId != null)
            {
                writer.WriteAttributeString(@"nodeId", @"x-schema:FDTDataTypesSchema.xml", fdt_nodeId);
            }

            if (fdt_readAccessSpecified)
            {
                writer.WriteAttributeString(@"readAccess", @"x-schema:FDTDataTypesSchema.xml", SerializerHelper.ToString(fdt_readAccess));
            }

            if (fdt_writeAccessSpecified)
            {
                writer.WriteAttributeString(@"writeAccess", @"x-schema:FDTDataTypesSchema.xml", SerializerHelper.ToString(fdt_writeAccess));
            }

            if (fdt_manufacturerIdSpecified)
            {
                writer.WriteAttributeString(@"manufacturerId", @"x-schema:FDTDataTypesSchema.xml", fdt_manufacturerId.ToString(CultureInfo.InvariantCulture));
            }

            if (profileSpecified)
            {
                writer.WriteAttributeString(@"profile", null, profile.ToString(CultureInfo.InvariantCulture));
            }

            if (profileRevisionSpecified)
            {
                writer.WriteAttributeString(@"profileRevision", null, profileRevision.ToString(CultureInfo.InvariantCulture));
            }

            if (fdt_VersionInformation != null)
            {
                fdt_VersionInformation.WriteXml(writer);
            }

            if (fdt_SupportedLanguages != null)
            {
                fdt_SupportedLanguages.WriteXml(writer);
            }

            if (BlockTypeCategory != null)
            {
                BlockTypeCategory.WriteXml(writer);
            }

            if (fdt_BusCategories != null)
            {
                fdt_BusCategories.WriteXml(writer);
            }

            if (BlockIcon != null)
            {
                BlockIcon.WriteXml(writer);
            }

            writer.WriteEndElement ();
        }
    }

}
