/*
 * Reads a GSDML CertificationInfo element from an XmlReader. ReadXml first walks the attributes to
 * fill the conformance, netload and application-class values. Then, unless the element is
 * self-closing, it reads the children, where a ProfileList becomes the ProfileItems array through
 * SerializerHelper.ReadArray.
 */
#region Using Directives

using System.Xml;
using JetBrains.Annotations;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;
using BelneVel.Dtms.Profinet.Xml.Gsdml.MetadataAttributes;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Primitives;

#endregion

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    public class CertificationInfo : IXmlReadable
    {
        public CertificationInfo()
        {
            // Gives ApplicationClass a list so it is not null when the attribute is absent; a
            // present attribute replaces this instance.
            ApplicationClass = new TokenList<ApplicationClass>();
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "CertificationInfo", Constants.ProfinetNamespace);
            // Taken before moving to any attribute, because IsEmptyElement reports false while the
            // reader sits on an attribute node; it decides whether children are read.
            var isEmptyElement = reader.IsEmptyElement;
            // Attributes are walked from last to first. A matched case continues with the next
            // attribute, while an unknown name breaks to the prefix check, which ignores
            // xmlns-prefixed namespace declarations.
            for (var i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (reader.Name)
                {
                    case "xmlns":
                        continue;
                    case "ConformanceClass":
                        ConformanceClass = string.Intern(reader.ReadContentAsString());
                        continue;
                    case "ApplicationClass":
                        // Each token of the attribute text goes through EnumHelper.ParseEnum, with
                        // ApplicationClass.Unknown passed as the default.
                        ApplicationClass = TokenList<ApplicationClass>.Parse(x => EnumHelper.ParseEnum(x, Enumerations.ApplicationClass.Unknown), string.Intern(reader.ReadContentAsString()));
                        continue;
                    case "NetloadClass":
                        NetloadClass = string.Intern(reader.ReadContentAsString());
                        continue;
                    default: break;
                }

                if (reader.Prefix != "xmlns")
                {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }

            if (!isEmptyElement)
            {
                // The loop ends at the first EndElement it reads. Each nested reader must
                // therefore return with the reader placed where the next Read reaches a sibling or
                // this element's end tag.
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.EndElement:
                            break;
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "ProfileList":
                                    // A second ProfileList would replace the array read from the
                                    // first.
                                    ProfileItems = SerializerHelper.ReadArray<ProfileItem>(reader, "ProfileItem", Constants.ProfinetNamespace);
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
            }
        }

        [PublicAPI]
        [Mandatory, SupportedVersion(GSDML.V2_3)]
        public TokenList<ApplicationClass> ApplicationClass { get; internal set; }

        [PublicAPI]
        [Mandatory, SupportedVersion(GSDML.V2_3)]
        public string ConformanceClass { get; internal set; }

        [PublicAPI]
        [Conditional, SupportedVersion(GSDML.V2_3)]
        public string NetloadClass { get; internal set; }

        [PublicAPI]
        [Optional, SupportedVersion(GSDML.V2_3)]
        public ProfileItem[] ProfileItems { get; set; }
    }
}
