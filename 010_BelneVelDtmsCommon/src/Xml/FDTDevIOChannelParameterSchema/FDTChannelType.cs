using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;

namespace BelneVel.Dtms.Common.Xml.FDTDevIOChannelParameterSchema
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics.Contracts;
    using System.Xml.Serialization;
    using System.Xml;
    using System.Xml.Schema;


    /// <summary>
    /// Represents element and complexType FDTChannelType.<para />
    /// A class of Channels.
    /// </summary>
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class FDTChannelType : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        /// <summary>
        /// Gets or sets the nodeId.<para />
        /// This attribute is defined in schema "FDTDataTypesSchema.xml".<para />
        /// The unique identifier identifying this instance within a 
        /// document.
        /// </summary>
        public string fdt_nodeId { get; set; }

        /// <summary>
        /// Container class for VersionInformation.<para />
        /// Provides the element's version.
        /// </summary>
        public VersionInformation fdt_VersionInformation { get; set; }

        public XmlSchema GetSchema ()
        {
            return null;
        }

        public void ReadXml (XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "FDTChannelType", "x-schema:FDTDevIOChannelParameterSchema.xml");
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
        }

        public void WriteXml (XmlWriter writer)
        {
            writer.WriteStartElement(@"FDTChannelType", @"x-schema:FDTDevIOChannelParameterSchema.xml");

            if (fdt_nodeId != null)
            {
                writer.WriteAttributeString(@"nodeId", @"x-schema:FDTDataTypesSchema.xml", fdt_nodeId);
            }

            if (fdt_VersionInformation != null)
            {
                fdt_VersionInformation.WriteXml(writer);
            }

            writer.WriteEndElement ();
        }
    }

}
