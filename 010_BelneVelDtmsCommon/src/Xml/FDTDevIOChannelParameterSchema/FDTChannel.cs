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
    /// Represents element and complexType FDTChannel.<para />
    /// A digital or analog input or output signal of a Device instance.
    /// </summary>
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class FDTChannel : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        /// <summary>
        /// Represents attribute iecDataType.<para />
        /// This attribute is defined in schema "FDTDevIOChannelParameterSchema.xml".<para />
        /// "The data type to be used within the Function Block process 
        /// data."
        /// </summary>
        public iecDataType iecDataType { get; set; }

        /// <summary>
        /// Gets or sets the bitLength.<para />
        /// This attribute is defined in schema "FDTDataTypesSchema.xml".<para />
        /// "The length of a specified bit array measured in bits."
        /// </summary>
        public uint fdt_bitLength { get; set; }

        /// <summary>
        /// Indicates whether <see cref="fdt_bitLength" /> is specified.
        /// </summary>
        public bool fdt_bitLengthSpecified { get; set; }

        /// <summary>
        /// Gets or sets the signalType.<para />
        /// This attribute is defined in schema "FDTDataTypesSchema.xml".<para />
        /// "Permanent identification of a signal width a specific 
        /// information content, where a signal is a "carrier" for an information 
        /// content."
        /// </summary>
        public signalType fdt_signalType { get; set; }

        /// <summary>
        /// Gets or sets the identification.<para />
        /// This attribute is defined in schema "FDTDataTypesSchema.xml".<para />
        /// "Unique identification of an object instance within a given namespace."
        /// </summary>
        public string fdt_id { get; set; }

        /// <summary>
        /// Gets or sets the applicationTag.<para />
        /// "The application flag (frame tag)."
        /// </summary>
        public string frameApplicationTag { get; set; }

        /// <summary>
        /// Gets or sets the channelAssignmentProtected.<para />
        /// "Whether the channel is protected for changes to the channel bit 
        /// position so changes to the DCI do not occur."
        /// </summary>
        public bool protectedByChannelAssignment { get; set; }

        /// <summary>
        /// Gets or sets the bitOffset.<para />
        /// "The location of the associated data value within the process 
        /// data."
        /// </summary>
        public uint bitPosition { get; set; }

        /// <summary>
        /// Gets or sets the calibrationFactor.<para />
        /// "The calibration factor for a FDTChannel within a Device. A value 
        /// of 0 for this property is the same as a factor of 1."
        /// </summary>
        public ulong calibrationFactor { get; set; }

        /// <summary>
        /// Indicates whether <see cref="calibrationFactor" /> is specified.
        /// </summary>
        public bool calibrationFactorSpecified { get; set; }

        public XmlSchema GetSchema ()
        {
            return null;
        }

        public void ReadXml (XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "FDTChannel", "x-schema:FDTDevIOChannelParameterSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            bool __iecDataType = false;
            bool __fdt_signalType = false;
            bool __protectedByChannelAssignment = false;
            bool __bitPosition = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case @"xmlns": continue;
                    case @"iecDataType":
                        iecDataType = EnumerationHelper.ParseiecDataType (string.Intern(reader.Value));
                        __iecDataType = true;
                        continue;
                    case @"fdt:bitLength":
                        fdt_bitLength= uint.Parse (string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        fdt_bitLengthSpecified = true;
                        continue;
                    case @"fdt:signalType":
                        fdt_signalType = BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ParsesignalType (string.Intern(reader.Value));
                        __fdt_signalType = true;
                        continue;
                    case @"fdt:id":
                        fdt_id = string.Intern(reader.Value);
                        continue;
                    case @"frameApplicationTag":
                        frameApplicationTag = string.Intern(reader.Value);
                        continue;
                    case @"protectedByChannelAssignment":
                        protectedByChannelAssignment= XmlConvert.ToBoolean (string.Intern(reader.Value));
                        __protectedByChannelAssignment = true;
                        continue;
                    case @"bitPosition":
                        bitPosition= uint.Parse (string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        __bitPosition = true;
                        continue;
                    case @"calibrationFactor":
                        calibrationFactor= ulong.Parse (string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        calibrationFactorSpecified = true;
                        continue;
                }

                if (reader.Prefix != @"xmlns")
                {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }

                SerializerHelper.ExpectAttribute(!__iecDataType, "iecDataType");
                SerializerHelper.ExpectAttribute(!__fdt_signalType, "signalType");
                SerializerHelper.ExpectAttribute(fdt_id == null, "id");
                SerializerHelper.ExpectAttribute(frameApplicationTag == null, "frameApplicationTag");
                SerializerHelper.ExpectAttribute(!__protectedByChannelAssignment, "protectedByChannelAssignment");
                SerializerHelper.ExpectAttribute(!__bitPosition, "bitPosition");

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

        }

        public void WriteXml (XmlWriter writer)
        {
            writer.WriteStartElement(@"FDTChannel", @"x-schema:FDTDevIOChannelParameterSchema.xml");

            writer.WriteAttributeString(@"iecDataType", null, EnumerationHelper.ToString(iecDataType));

            if (fdt_bitLengthSpecified)
            {
                writer.WriteAttributeString(@"bitLength", @"x-schema:FDTDataTypesSchema.xml", fdt_bitLength.ToString(CultureInfo.InvariantCulture));
            }

            writer.WriteAttributeString(@"signalType", @"x-schema:FDTDataTypesSchema.xml", BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ToString(fdt_signalType));

            writer.WriteAttributeString(@"id", @"x-schema:FDTDataTypesSchema.xml", fdt_id);

            writer.WriteAttributeString(@"frameApplicationTag", null, frameApplicationTag);

            writer.WriteAttributeString(@"protectedByChannelAssignment", null, SerializerHelper.ToString(protectedByChannelAssignment));

            writer.WriteAttributeString(@"bitPosition", null, bitPosition.ToString(CultureInfo.InvariantCulture));

            if (calibrationFactorSpecified)
            {
                writer.WriteAttributeString(@"calibrationFactor", null, calibrationFactor.ToString(CultureInfo.InvariantCulture));
            }

            writer.WriteEndElement ();
        }
    }

}
