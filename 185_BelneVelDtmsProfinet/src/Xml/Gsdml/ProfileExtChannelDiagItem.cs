/*
 * Reads a ProfileExtChannelDiagItem element, one entry of an ExtChannelDiagList. It takes the API,
 * ErrorType and MaintenanceAlarmState attributes, then the Name, Help and ExtChannelAddValue
 * children, each child read by a new object's ReadXml. ErrorType must be present, and Name is
 * checked whenever the element has content; the other parts are optional and keep their defaults
 * when missing. Each Specified flag is set only when its attribute was read, so callers can tell a
 * missing value from a zero one.
 */
using System;
using System.Xml;
using JetBrains.Annotations;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;
using BelneVel.Dtms.Profinet.Xml.Gsdml.MetadataAttributes;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Primitives;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    public class ProfileExtChannelDiagItem : IXmlReadable
    {
        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ProfileExtChannelDiagItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            // Read before the attribute loop moves the reader, since IsEmptyElement is false on
            // attribute nodes.
            var empty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount; i > 0; i--)
            {
                // Positions run from AttributeCount-1 down to 0, so with three attributes the
                // indexes visited are 2, 1 and 0.
                reader.MoveToAttribute(i - 1);
                switch (reader.Name)
                {
                    case "xmlns":
                        continue;
                    case "API":
                        this.API = SerializerHelper.ReadContentAsUInt(reader);
                        this.APISpecified = true;
                        continue;
                    case "ErrorType":
                        this.ErrorType = SerializerHelper.ReadContentAsUShort(reader);
                        this.ErrorTypeSpecified = true;
                        continue;
                    case "MaintenanceAlarmState":
                        // Each call builds a new token list and replaces any earlier one.
                        // EnumHelper.ParseEnum is given Unknown as the value to fall back on.
                        this.MaintenanceAlarmState = TokenList1<MaintenanceAlarmState>.Parse(x => EnumHelper.ParseEnum(x, Enumerations.MaintenanceAlarmState.Unknown), string.Intern(reader.ReadContentAsString()));
                        this.MaintenanceAlarmStateSpecified = true;
                        continue;
                }
                if (reader.Prefix != "xmlns")
                    SerializerHelper.UnexpectedAttribute(reader);
            }
            // Of the two properties marked Mandatory, only ErrorType is checked here; a missing
            // API just leaves APISpecified false.
            SerializerHelper.ExpectIf(reader, !ErrorTypeSpecified, XmlNodeType.Attribute, "ErrorType", null);
            if (!empty)
            {
                while (reader.Read())
                {
                    // The loop stops at this element's end tag. It relies on each child's ReadXml
                    // leaving the reader on that child's last node, so the next Read moves past
                    // it.
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "Name":
                                    this.Name = new Name();
                                    this.Name.ReadXml(reader);
                                    continue;
                                case "Help":
                                    this.Help = new Help();
                                    this.Help.ReadXml(reader);
                                    continue;
                                case "ExtChannelAddValue":
                                    this.ExtChannelAddValue = new ExtChannelAddValue();
                                    this.ExtChannelAddValue.ReadXml(reader);
                                    continue;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                            }
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            continue;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
                // Runs only for non-empty elements, so an element written as a single self-closing
                // tag is never checked for Name.
                SerializerHelper.ExpectIf(reader, Name == null, XmlNodeType.Element, "Name", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            }
        }

        #region Properties

        [PublicAPI]
        [Mandatory]
        [SupportedVersion(GSDML.V2_31)]
        public uint API { get; internal set; }

        public bool APISpecified { get; internal set; }

        [PublicAPI]
        [Mandatory]
        [SupportedVersion(GSDML.V2_1)]
        public ushort ErrorType { get; internal set; }

        [PublicAPI]
        public bool ErrorTypeSpecified { get; internal set; }

        /// <summary>
        /// Null unless an ExtChannelAddValue child was read.
        /// </summary>
        public ExtChannelAddValue ExtChannelAddValue { get; internal set; }

        public Help Help { get; set; }

        [PublicAPI]
        [Optional]
        [SupportedVersion(GSDML.V2_1)]
        public TokenList1<MaintenanceAlarmState> MaintenanceAlarmState { get; internal set; }

        [PublicAPI]
        public bool MaintenanceAlarmStateSpecified { get; internal set; }

        public Name Name { get; set; }

        #endregion

    }
}
