/*
 * Reads a ProfileChannelDiagItem element: the API, ErrorType and MaintenanceAlarmState attributes,
 * then the Name, Help and ExtChannelDiagList children, with the last parsed by
 * ProfileExtChannelDiagList into its item array. ErrorType is checked on every element, and Name
 * on every non-empty one. API and MaintenanceAlarmState are optional and carry Specified flags, so
 * a missing value can be told from a zero or default one. ReadXml overrides the one declared by
 * ChannelDiagItemBase.
 */
using System;
using System.Xml;
using JetBrains.Annotations;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Primitives;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    ///<summary>
    ///Ein fuer den PLC sichtbarer Diagnoseeintrag
    ///</summary>
    public class ProfileChannelDiagItem : ChannelDiagItemBase
    {
        public override void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ProfileChannelDiagItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            // Taken before MoveToAttribute, since IsEmptyElement is false on an attribute node.
            var empty = reader.IsEmptyElement;
            // Attributes are visited last to first: for attributes API and ErrorType in that
            // order, i=2 reads index 1 (ErrorType) and i=1 reads index 0 (API). Each name sets its
            // own property, so the order does not change the result.
            for (int i = reader.AttributeCount; i > 0; i--)
            {
                reader.MoveToAttribute(i - 1);
                switch (reader.Name)
                {
                    case "xmlns":
                        continue;
                    case "API":
                        this.Api = SerializerHelper.ReadContentAsUInt(reader);
                        this.ApiSpecified = true;
                        continue;
                    case "ErrorType":
                        this.ErrorType = SerializerHelper.ReadContentAsUShort(reader);
                        this.ErrorTypeSpecified = true;
                        continue;
                    case "MaintenanceAlarmState":
                        // The delegate given to TokenList1.Parse converts a string to
                        // MaintenanceAlarmState through EnumHelper.ParseEnum, with Unknown as the
                        // fallback value. The whole attribute text is interned first.
                        this.MaintenanceAlarmState = TokenList1<MaintenanceAlarmState>.Parse(x => EnumHelper.ParseEnum(x, Enumerations.MaintenanceAlarmState.Unknown), string.Intern(reader.ReadContentAsString()));
                        this.MaintenanceAlarmStateSpecified = true;
                        continue;
                }
                if (reader.Prefix != "xmlns")
                    SerializerHelper.UnexpectedAttribute(reader);
            }
            // Checked right after the attributes and before any child is read, with a null
            // namespace to match the unprefixed attribute.
            SerializerHelper.ExpectIf(reader, !ErrorTypeSpecified, XmlNodeType.Attribute, "ErrorType", null);
            if (!empty)
            {
                while (reader.Read())
                {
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
                                // The ExtChannelDiagList child is parsed by
                                // ProfileExtChannelDiagList, which expects the same tag name.
                                case "ExtChannelDiagList":
                                    this.ProfileExtChannelDiagList = new ProfileExtChannelDiagList();
                                    this.ProfileExtChannelDiagList.ReadXml(reader);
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
                // This sits inside the non-empty branch, so an empty element is never checked for
                // Name.
                SerializerHelper.ExpectIf(reader, Name == null, XmlNodeType.Element, "Name", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            }
        }

        #region Properties
        /// <summary>
        /// Without ApiSpecified, the default 0 cannot be told apart from an API attribute of 0.
        /// </summary>
        public uint Api { get; set; }

        public bool ApiSpecified { get; set; }

        public ushort ErrorType { get; set; }

        public bool ErrorTypeSpecified { get; set; }

        public Help Help { get; set; }

        public TokenList1<MaintenanceAlarmState> MaintenanceAlarmState { get; internal set; }

        public bool MaintenanceAlarmStateSpecified { get; internal set; }

        public Name Name { get; set; }

        public ProfileExtChannelDiagList ProfileExtChannelDiagList { get; set; }

        #endregion

    }
}
