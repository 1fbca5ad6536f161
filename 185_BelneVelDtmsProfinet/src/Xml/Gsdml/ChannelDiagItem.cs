/*
 * Reads a GSDML ChannelDiagItem element, the concrete ChannelDiagItemBase carrying an error type,
 * optional maintenance alarm states and nested name, help and extended channel diagnosis elements.
 * ReadXml takes the attributes first and requires ErrorType. It then reads the Name, Help and
 * ExtChannelDiagList children by creating each object and handing it the reader, and finally
 * requires a Name child.
 */
#region Using Directives

using System;
using System.Xml;
using JetBrains.Annotations;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;
using BelneVel.Dtms.Profinet.Xml.Gsdml.MetadataAttributes;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Primitives;

#endregion

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    public class ChannelDiagItem : ChannelDiagItemBase
    {
        /// <summary>
        /// ErrorType is a value type, so ErrorTypeSpecified is what tells an attribute value of 0
        /// apart from an absent attribute.
        /// </summary>
        public ushort ErrorType { get; set; }
        public bool ErrorTypeSpecified { get; set; }
        public ExtChannelDiagList ExtChannelDiagList { get; set; }
        public Help Help { get; set; }

        [PublicAPI]
        [Optional, SupportedVersion(GSDML.V2_1)]
        public TokenList1<MaintenanceAlarmState> MaintenanceAlarmState { get; internal set; }

        /// <summary>
        /// Set only when the MaintenanceAlarmState attribute was read; on a new instance the list
        /// otherwise stays null.
        /// </summary>
        [PublicAPI]
        public bool MaintenanceAlarmStateSpecified { get; internal set; }

        public Name Name { get; set; }

        public override void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ChannelDiagItem", Constants.ProfinetNamespace);
            var isEmptyElement = reader.IsEmptyElement;
            for (var i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (reader.Name)
                {
                    case "xmlns":
                        continue;
                    case "ErrorType":
                        ErrorType = SerializerHelper.ReadContentAsUShort(reader);
                        ErrorTypeSpecified = true;
                        continue;
                    case "MaintenanceAlarmState":
                        // Each token of the attribute text is parsed by EnumHelper.ParseEnum, with
                        // MaintenanceAlarmState.Unknown passed as the default.
                        MaintenanceAlarmState = TokenList1<MaintenanceAlarmState>.Parse(x => EnumHelper.ParseEnum(x, Enumerations.MaintenanceAlarmState.Unknown), string.Intern(reader.ReadContentAsString()));
                        MaintenanceAlarmStateSpecified = true;
                        continue;
                    default: break;
                }

                if (reader.Prefix != "xmlns")
                {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }

            // ErrorType is mandatory. The check runs after all attributes, so its position among
            // them does not matter.
            SerializerHelper.ExpectIf(reader, !ErrorTypeSpecified, XmlNodeType.Attribute, "ErrorType");
            if (!isEmptyElement)
            {
                // Stops at the first EndElement. Comments and whitespace are skipped, and other
                // node types go to UnexpectedNodeType while reading continues.
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.EndElement:
                            break;
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "Name":
                                    // Each child is built fresh and reads itself from the current
                                    // position; a repeated Name, Help or ExtChannelDiagList
                                    // replaces the earlier one.
                                    Name = new Name();
                                    Name.ReadXml(reader);
                                    continue;
                                case "Help":
                                    Help = new Help();
                                    Help.ReadXml(reader);
                                    continue;
                                case "ExtChannelDiagList":
                                    ExtChannelDiagList = new ExtChannelDiagList();
                                    ExtChannelDiagList.ReadXml(reader);
                                    continue;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }

                            continue;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            continue;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                    }

                    break;
                }

                // Name is required, but this check runs only for a non-empty element, after its
                // children were read.
                SerializerHelper.ExpectIf(reader, Name == null, XmlNodeType.Element, "Name", Constants.ProfinetNamespace);
            }
        }
    }
}
