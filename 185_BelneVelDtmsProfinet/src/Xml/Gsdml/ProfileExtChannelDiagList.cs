/*
 * Collects the ProfileExtChannelDiagItem children of an ExtChannelDiagList element into an array
 * in document order, reading each one through its own ReadXml. The element takes no attributes
 * other than namespace declarations and no other child elements. ProfileChannelDiagItem stores the
 * result for its ExtChannelDiagList child.
 */
using System.Collections.Generic;
using System.Xml;
using JetBrains.Annotations;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    public class ProfileExtChannelDiagList : IXmlReadable
    {
        public void ReadXml(XmlReader reader)
        {
            // The expected tag is ExtChannelDiagList, not the class name, which matches the child
            // name ProfileChannelDiagItem looks for.
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ExtChannelDiagList", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            var empty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount; i > 0; i--)
            {
                reader.MoveToAttribute(i - 1);
                // Only the plain xmlns declaration is matched by name; prefixed declarations pass
                // through the Prefix test below.
                if (reader.Name == "xmlns") continue;
                if (reader.Prefix != "xmlns")
                    SerializerHelper.UnexpectedAttribute(reader);
            }
            // Built fresh on every call, so a second ReadXml replaces the earlier items instead of
            // adding to them.
            var profileExtChannelDiagItems = new List<ProfileExtChannelDiagItem>();
            if (!empty)
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "ProfileExtChannelDiagItem":
                                    {
                                        var profileExtChannelDiagItem = new ProfileExtChannelDiagItem();
                                        profileExtChannelDiagItem.ReadXml(reader);
                                        profileExtChannelDiagItems.Add(profileExtChannelDiagItem);
                                        break;
                                    }
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            // Assigned even for an empty element, giving a zero-length array instead of null.
            this.ProfileExtChannelDiagItems = profileExtChannelDiagItems.ToArray();
        }

        #region Properties

        public ProfileExtChannelDiagItem[] ProfileExtChannelDiagItems { get; set; }

        #endregion

    }
}
