/*
 * Reads the ApplicationRelations element of a GSDML device description into communication counts,
 * block versions, a startup mode token list and two optional timing-property children. Each known
 * attribute is parsed into its property, and its paired Specified flag is then set. This lets a
 * caller tell an absent attribute from one whose value equals the type's default. Children are
 * created here and filled by their own ReadXml. The metadata attributes on the class and its
 * properties are not consulted by ReadXml.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using JetBrains.Annotations;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;
using BelneVel.Dtms.Profinet.Xml.Gsdml.MetadataAttributes;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Primitives;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    [PublicAPI]
    [Conditional]
    [SupportedVersion(GSDML.V1_0)]
    public class ApplicationRelations : IXmlReadable, IApplicationRelations
    {
        #region IXmlReadable Members

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ApplicationRelations", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            // Taken before MoveToAttribute, since IsEmptyElement reads false while the reader is
            // on an attribute.
            bool IsEmptyElement = reader.IsEmptyElement;
            // Read Attribut
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                // Attributes are matched by qualified Name, so a prefixed form of a known
                // attribute falls through to the default branch.
                switch (reader.Name)
                {
                    // Inside the switch, continue applies to the for loop and moves on to the next
                    // attribute index.
                    case "xmlns": continue;
                    case "StartupMode":
                        // The string is interned and handed to TokenList1.Parse with a converter
                        // that maps each token through EnumHelper.ParseEnum with
                        // StartupMode.Unknown as its fallback. The enum is written with the
                        // Enumerations prefix because the property named StartupMode hides the
                        // type name inside this class.
                        StartupMode = TokenList1<StartupMode>.Parse(x => EnumHelper.ParseEnum(x, Enumerations.StartupMode.Unknown), reader.ReadContentAsString().Intern());
                        StartupModeSpecified = true;
                        break;
                    case "NumberOfAdditionalInputCR":
                        // Each Specified flag is set only after its value has been read, so a read
                        // that throws leaves the flag false.
                        NumberOfAdditionalInputCR = reader.ReadContentAsUShort();
                        NumberOfAdditionalInputCRSpecified = true;
                        break;
                    case "NumberOfAdditionalOutputCR":
                        NumberOfAdditionalOutputCR = reader.ReadContentAsUShort();
                        NumberOfAdditionalOutputCRSpecified = true;
                        break;
                    case "NumberOfAdditionalMulticastProviderCR":
                        NumberOfAdditionalMulticastProviderCR = reader.ReadContentAsUShort();
                        NumberOfAdditionalMulticastProviderCRSpecified = true;
                        break;
                    case "NumberOfMulticastConsumerCR":
                        NumberOfMulticastConsumerCR = reader.ReadContentAsUShort();
                        NumberOfMulticastConsumerCRSpecified = true;
                        break;
                    case "PullModuleAlarmSupported":
                        PullModuleAlarmSupported = reader.ReadContentAsBoolean();
                        PullModuleAlarmSupportedSpecified = true;
                        break;
                    case "NumberOfAR":
                        NumberOfAR = reader.ReadContentAsUShort();
                        NumberOfARSpecified = true;
                        break;
                    case "AR_BlockVersion":
                        AR_BlockVersion = reader.ReadContentAsUShort();
                        AR_BlockVersionSpecified = true;
                        break;
                    case "IOCR_BlockVersion":
                        IOCR_BlockVersion = reader.ReadContentAsUShort();
                        IOCR_BlockVersionSpecified = true;
                        break;
                    case "AlarmCR_BlockVersion":
                        AlarmCR_BlockVersion = reader.ReadContentAsUShort();
                        AlarmCR_BlockVersionSpecified = true;
                        break;
                    case "SubmoduleDataBlockVersion":
                        SubmoduleDataBlockVersion = reader.ReadContentAsUShort();
                        SubmoduleDataBlockVersionSpecified = true;
                        break;
                    default:
                        // Prefixed namespace declarations such as xmlns:xsi are skipped; every
                        // other unlisted attribute goes to SerializerHelper.UnexpectedAttribute.
                        if (reader.Prefix == "xmlns") continue;
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            if (!IsEmptyElement)
            {
                // Whitespace and comments are skipped, and the first end tag ends this element.
                // Any child element other than the two timing-property kinds goes to
                // UnexpectedElement.
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Whitespace) continue;
                    if (reader.NodeType == XmlNodeType.Comment) continue;
                    if (reader.NodeType == XmlNodeType.EndElement) break;
                    if (reader.NodeType != XmlNodeType.Element) { SerializerHelper.UnexpectedNodeType(reader); continue; }
                    switch (reader.LocalName)
                    {
                        case "TimingProperties":
                            // A fresh instance is created for each occurrence, so a repeated child
                            // replaces the earlier one.
                            TimingProperties = new TimingProperties();
                            TimingProperties.ReadXml(reader);
                            break;
                        case "RT_Class3TimingProperties":
                            RT_Class3TimingProperties = new RT_Class3TimingProperties();
                            RT_Class3TimingProperties.ReadXml(reader);
                            break;
                        default:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                    }
                }
            }
        }

        #endregion

        #region IApplicationRelations Members
        /// <summary>
        /// Holds the parsed StartupMode tokens; the value means something only when
        /// StartupModeSpecified is true.
        /// </summary>
        [PublicAPI]
        [Conditional]
        [SupportedVersion(GSDML.V2_3)]
        public TokenList1<StartupMode> StartupMode { get; set; }
        [PublicAPI]
        public bool StartupModeSpecified { get; private set; }
        [PublicAPI]
        [Optional]
        [SupportedVersion(GSDML.V2_0)]
        public ushort NumberOfAdditionalInputCR { get; internal set; }
        [PublicAPI]
        public bool NumberOfAdditionalInputCRSpecified { get; internal set; }
        /// <summary>
        /// Declared uint but filled from a ushort read, so values taken from XML lie in 0 to 65535;
        /// the same holds for the two multicast counts below.
        /// </summary>
        [PublicAPI]
        [Optional]
        [SupportedVersion(GSDML.V2_0)]
        public uint NumberOfAdditionalOutputCR { get; set; }
        [PublicAPI]
        public bool NumberOfAdditionalOutputCRSpecified { get; internal set; }
        [PublicAPI]
        [Optional]
        [SupportedVersion(GSDML.V2_0)]
        public uint NumberOfAdditionalMulticastProviderCR { get; internal set; }
        [PublicAPI]
        public bool NumberOfAdditionalMulticastProviderCRSpecified { get; internal set; }
        [PublicAPI]
        [Optional]
        [SupportedVersion(GSDML.V2_0)]
        public uint NumberOfMulticastConsumerCR { get; set; }
        [PublicAPI]
        public bool NumberOfMulticastConsumerCRSpecified { get; set; }
        [PublicAPI]
        [Optional]
        [SupportedVersion(GSDML.V2_2)]
        public bool PullModuleAlarmSupported { get; internal set; }
        [PublicAPI]
        public bool PullModuleAlarmSupportedSpecified { get; internal set; }
        /// <summary>
        /// Unlike its neighbours, NumberOfAR carries no version or optionality attribute, yet it is
        /// read and flagged in the same way.
        /// </summary>
        [PublicAPI]
        public ushort NumberOfAR { get; set; }
        [PublicAPI]
        public bool NumberOfARSpecified { get; internal set; }
        /// <summary>
        /// ReadXml sets each block version only when its attribute is present; a value of 0 with
        /// the Specified flag false means the attribute was missing.
        /// </summary>
        [PublicAPI]
        [Mandatory]
        [SupportedVersion(GSDML.V1_0)]
        public ushort AR_BlockVersion { get; private set; }
        [PublicAPI]
        public bool AR_BlockVersionSpecified { get; private set; }
        [PublicAPI]
        [Mandatory]
        [SupportedVersion(GSDML.V1_0)]
        public ushort IOCR_BlockVersion { get; private set; }
        [PublicAPI]
        public bool IOCR_BlockVersionSpecified { get; private set; }
        [PublicAPI]
        [Mandatory]
        [SupportedVersion(GSDML.V1_0)]
        public ushort AlarmCR_BlockVersion { get; private set; }
        [PublicAPI]
        public bool AlarmCR_BlockVersionSpecified { get; private set; }
        [PublicAPI]
        [Mandatory]
        [SupportedVersion(GSDML.V1_0)]
        public ushort SubmoduleDataBlockVersion { get; private set; }
        [PublicAPI]
        public bool SubmoduleDataBlockVersionSpecified { get; private set; }

        /// <summary>
        /// Set only when an RT_Class3TimingProperties child is read; otherwise it is null.
        /// </summary>
        [PublicAPI]
        [Conditional]
        public RT_Class3TimingProperties RT_Class3TimingProperties { get; internal set; }
        /// <summary>
        /// Exposed through the interface type, while ReadXml builds a concrete TimingProperties; it
        /// is null when no such child appears.
        /// </summary>
        [PublicAPI]
        [Conditional]
        public ITimingProperties TimingProperties { get; private set; }
        #endregion
    }
}
