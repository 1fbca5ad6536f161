/*
 * Maps the Mailbox element to a DataLinkLayer flag and up to five protocol children: CoE, FoE,
 * AoE, EoE and SoE, each read by SerializerHelper.Read into its own type. A VoE child is accepted
 * and skipped. ReadXml handles the attribute first and then dispatches child elements by local
 * name. WriteXml writes the flag when present and then the CoE, FoE, AoE and EoE children in that
 * fixed order, leaving out any that are null.
 */
using BelneVel.Dtms.Common;
using System.Xml;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    internal partial class MailboxDescription : IXmlReadable
    {
        #region Public Properties

        public CanOpen CanOpen { get; set; }

        public FileAccess FileAccess { get; set; }

        public Ads Ads { get; set; }

        public Ethernet Ethernet { get; set; }

        public SoE SoE { get; set; }

        public System.Xml.XmlElement ServoDrive { get; set; }

        public bool DataLinkLayer { get; set; }

        public bool DataLinkLayerSpecified { get; set; }

        #endregion Public Properties

        #region Read & Write

        public void ReadXml(System.Xml.XmlReader reader)
        {
            // This must be read before the attribute loop, because the reader reports false for
            // IsEmptyElement while on an attribute.
            bool isEmpty = reader.IsEmptyElement;

            DataLinkLayerSpecified = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i -= 1)
            {
                reader.MoveToAttribute(i);
                switch (reader.Name)
                {
                    case "xmlns":
                        break;
                    case "DataLinkLayer":
                        DataLinkLayer = XmlConvert.ToBoolean(reader.Value);
                        DataLinkLayerSpecified = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }

            // These children are cleared so that an element missing from this input leaves null
            // rather than a value from an earlier read.
            CanOpen = null;
            FileAccess = null;
            Ads = null;
            Ethernet = null;

            if (!isEmpty)
            {
                while (reader.Read())
                {
                    XmlNodeType nodeType = reader.NodeType;
                    switch (nodeType)
                    {
                        case XmlNodeType.EndElement:
                            goto exitWhileLoop;
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                // A VoE element is accepted and passed over whole, up to its end tag.
                                case "VoE":
                                    // A self-closing VoE has no end tag, so without this check the
                                    // scan would run on through its siblings.
                                    if (!reader.IsEmptyElement)
                                    {
                                        // Nested elements are deeper than the VoE, so only the end
                                        // tag at this same depth stops the scan. For
                                        // <VoE><A><B/></A></VoE>, the end tag of A is skipped.
                                        int voeDepth = reader.Depth;
                                        while (reader.Read() && !(reader.NodeType == XmlNodeType.EndElement && reader.Depth == voeDepth))
                                        {
                                        }
                                    }
                                    break;
                                case "CoE":
                                    // If the same child appears twice, the later one replaces the
                                    // earlier, since each case simply assigns.
                                    CanOpen = SerializerHelper.Read<CanOpen>(reader);
                                    break;
                                case "FoE":
                                    FileAccess = SerializerHelper.Read<FileAccess>(reader);
                                    break;
                                case "AoE":
                                    Ads = SerializerHelper.Read<Ads>(reader);
                                    break;
                                case "EoE":
                                    Ethernet = SerializerHelper.Read<Ethernet>(reader);
                                    break;
                                case "SoE":
                                    SoE = SerializerHelper.Read<SoE>(reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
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
            writer.WriteStartElement("Mailbox");

            // The attribute goes out before any child element, since an XmlWriter rejects
            // attributes after content.
            if (DataLinkLayerSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "DataLinkLayer", DataLinkLayer);
            }

            // Each child writes its own start and end tags, so null children are left out rather
            // than written empty.
            if (CanOpen != null)
            {
                CanOpen.WriteXml(writer);
            }

            if (FileAccess != null)
            {
                FileAccess.WriteXml(writer);
            }

            if (Ads != null)
            {
                Ads.WriteXml(writer);
            }

            if (Ethernet != null)
            {
                Ethernet.WriteXml(writer);
            }

            writer.WriteEndElement();
        }

        #endregion Read & Write
    }
}
