/*
 * Maps the AoE element of a slave description to three boolean flags and back. Each flag has a
 * ...Specified partner. ReadXml sets the partner when the attribute is present, and WriteXml emits
 * the attribute only when the partner is true, so an absent attribute stays absent after a round
 * trip. ReadXml reads the attributes first and then walks the child nodes, where only comments and
 * whitespace are accepted.
 */
using BelneVel.Dtms.Common;
using System.Xml;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    internal partial class Ads : IXmlReadable
    {
        #region Public Properties

        public bool AdsRouter { get; set; }

        public bool AdsRouterSpecified { get; set; }

        public bool GenerateOwnNetId { get; set; }

        public bool GenerateOwnNetIdSpecified { get; set; }

        public bool InitializeOwnNetId { get; set; }

        public bool InitializeOwnNetIdSpecified { get; set; }

        #endregion Public Properties

        #region Read & Write

        public void ReadXml(System.Xml.XmlReader reader)
        {
            // This is read before the attribute loop because, once the reader sits on an
            // attribute, IsEmptyElement reports false. For <AoE/> it is true and the child loop is
            // skipped.
            bool isEmpty = reader.IsEmptyElement;

            // Attributes are visited from the last index to the first. The order has no effect
            // because each case sets only its own property.
            for (int i = reader.AttributeCount - 1; i >= 0; i -= 1)
            {
                reader.MoveToAttribute(i);
                switch (reader.Name)
                {
                    // A default namespace declaration carries no data. Prefixed declarations such
                    // as xmlns:xsi pass through the prefix test in the default case instead.
                    case "xmlns":
                        break;
                    case "AdsRouter":
                        // ReadContentAsBoolean parses the attribute value as an XML boolean, so
                        // "true", "false", "1" and "0" are all accepted.
                        AdsRouter = reader.ReadContentAsBoolean();
                        AdsRouterSpecified = true;
                        break;
                    case "GenerateOwnNetId":
                        GenerateOwnNetId = reader.ReadContentAsBoolean();
                        GenerateOwnNetIdSpecified = true;
                        break;
                    case "InitializeOwnNetId":
                        InitializeOwnNetId = reader.ReadContentAsBoolean();
                        InitializeOwnNetIdSpecified = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }

            // A self-closing element has no end tag, so reading on would run into the sibling
            // nodes.
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    XmlNodeType nodeType = reader.NodeType;
                    switch (nodeType)
                    {
                        case XmlNodeType.EndElement:
                            // goto is used because a break here would only leave the switch. The
                            // loop also ends if Read returns false at the end of input.
                            goto exitWhileLoop;
                        case XmlNodeType.Element:
                            string name = reader.LocalName;
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case XmlNodeType.Comment:
                            break;
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }

            exitWhileLoop: ;
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("AoE");

            if (AdsRouterSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "AdsRouter", AdsRouter);
            }

            if (GenerateOwnNetIdSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "GenerateOwnNetId", GenerateOwnNetId);
            }

            if (InitializeOwnNetIdSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "InitializeOwnNetId", InitializeOwnNetId);
            }

            writer.WriteEndElement();
        }

        #endregion Read & Write
    }
}
