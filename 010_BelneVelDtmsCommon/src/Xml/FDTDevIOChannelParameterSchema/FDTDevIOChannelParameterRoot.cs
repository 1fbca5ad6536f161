using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;

namespace BelneVel.Dtms.Common.Xml.FDTDevIOChannelParameterSchema
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics.Contracts;
    using System.Xml.Serialization;
    using System.Xml;
    using System.Xml.Schema;
    using System.Globalization;


    /// <summary>
    /// Represents element and complexType FDTDevIOChannelParameterRoot.<para />
    /// The base of a valid FDT FDTDevIOChannelParameter Document. The root contains 
    /// all the IODD class definitions (FDTChannelType) and 
    /// instance definitions (FDTChannel) of a Device.
    /// </summary>
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class FDTDevIOChannelParameterRoot : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        /// <summary>
        /// Initializes a new instance of <see cref="FDTDevIOChannelParameterRoot"/>.
        /// </summary>
        public FDTDevIOChannelParameterRoot()
        {
            this.schemaVersion = 1.0M;
        }

        /// <summary>
        /// Gets or sets the schemaVersion.<para />
        /// This attribute is defined in schema "FDTDevIOChannelParameterSchema.xml".<para />
        /// Specifies the version of this schema. This member should 
        /// not be changed
        /// </summary>
        public decimal schemaVersion { get; set; }

        /// <summary>
        /// Indicates whether <see cref="schemaVersion" /> is specified.
        /// </summary>
        public bool schemaVersionSpecified { get; set; }

        /// <summary>
        /// Container class for FDTChannelType.<para />
        /// A collection of FDTChannelType's applicable to this IODD. There will 
        /// always be a minimum of two channels types for a Device.
        /// </summary>
        public FDTChannelType FDTChannelType { get; set; }

        /// <summary>
        /// Container class for FDTChannel.<para />
        /// An instantiation of a Channel of a Device. There will always be a 
        /// minimum of two channels for a Device.
        /// </summary>
        public FDTChannel FDTChannel { get; set; }

        /// <summary>
        /// Tries to parse a string and create an instance of <see cref="FDTDevIOChannelParameterRoot" />.
        /// </summary>
        public static FDTDevIOChannelParameterRoot Parse(string value)
        {
            return SerializerHelper.Parse<FDTDevIOChannelParameterRoot> (value);
        }

        /// <summary>
        /// Loads a new instance of <see cref="FDTDevIOChannelParameterRoot" /> from the specified file.
        /// </summary>
        public static FDTDevIOChannelParameterRoot Load (string filename)
        {
            return SerializerHelper.LoadFromFile<FDTDevIOChannelParameterRoot> (filename);
        }

        /// <summary>
        /// Saves this instance to the given file.
        /// </summary>
        public void Save (string filename)
        {
            SerializerHelper.WriteToFile (this, filename);
        }

        /// <summary>
        /// Returns an XML representation of this instance.
        /// </summary>
        public override string ToString ()
        {
            return SerializerHelper.ToString ((IXmlSerializable)this);
        }

        public XmlSchema GetSchema ()
        {
            return null;
        }

        public void ReadXml (XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "FDT", "x-schema:FDTDevIOChannelParameterSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case @"xmlns": continue;
                    case @"schemaVersion":
                        this.schemaVersion= decimal.Parse (string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        this.schemaVersionSpecified = true;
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
                                    case @"FDTChannelType":
                                        this.FDTChannelType = new FDTChannelType();
                                        this.FDTChannelType.ReadXml(reader);
                                        continue;
                                    case @"FDTChannel":
                                        this.FDTChannel = new FDTChannel();
                                        this.FDTChannel.ReadXml(reader);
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

                SerializerHelper.ExpectElement(this.FDTChannelType == null, "FDTChannelType");
            SerializerHelper.ExpectElement(this.FDTChannel == null, "FDTChannel");
        }

        public void WriteXml (XmlWriter writer)
        {
            writer.WriteStartElement(@"FDT", @"x-schema:FDTDevIOChannelParameterSchema.xml");

            writer.WriteAttributeString(@"xmlns", @"dt", null, @"urn:schemas-microsoft-com:datatypes");

            writer.WriteAttributeString(@"xmlns", @"fdt", null, @"x-schema:FDTDataTypesSchema.xml");

            if (this.schemaVersionSpecified)
            {
                writer.WriteAttributeString(@"schemaVersion", null, schemaVersion.ToString(CultureInfo.InvariantCulture));
            }

            if (this.FDTChannelType != null)
            {
                this.FDTChannelType.WriteXml(writer);
            }

            if (this.FDTChannel != null)
            {
                this.FDTChannel.WriteXml(writer);
            }

            writer.WriteEndElement ();
        }
    }

}
