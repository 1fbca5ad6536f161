/*
 * Reads a GuiEtherCatSettings element and builds settings objects for its DistributedClocks,
 * ProcessDataObjects and Modules children. Each child is handed to the matching object's own
 * ReadXml. A child that does not appear leaves its property unset, and a child that appears twice
 * replaces the earlier result.
 */
using System.Xml;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.EtherCat.Configuration
{
    /// <summary>
    /// This object represents the data of the "Gui Settings" section of the
    /// EtherCAT-DTM-DLL.
    /// </summary>
    class GuiEtherCatSettings : IXmlReadable
    {
        internal IReadOnlyElement DistributedClocks
        {
            get; set;
        }

        internal IReadOnlyElement ProcessDataObjects
        {
            get; set;
        }

        internal Modules Modules
        {
            get; set;
        }

        #region IXmlReadable-Implementierung

        public void ReadXml(XmlReader reader)
        {
            reader.Expect(XmlNodeType.Element, "GuiEtherCatSettings");
            // A self-closing element has no children and no end tag, so reading is skipped and all
            // three properties stay as they were.
            if (!reader.IsEmptyElement)
            {
                // Returns at the first EndElement, which must be this element's own end tag; for
                // that to hold, each child reader has to consume its whole subtree.
                while (reader.Read())
                {
                  switch (reader.NodeType)
                {
                            case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "DistributedClocks":
                                {
                                    // Parsed as UiElementSettings and stored through the read-only
                                    // element interface; ProcessDataObjects is handled the same
                                    // way.
                                    var el = new UiElementSettings();
                                    el.ReadXml(reader);
                                    this.DistributedClocks = el;
                                }
                                break;
                            case "ProcessDataObjects":
                                    {
                                        var el = new UiElementSettings();
                                        el.ReadXml(reader);
                                        this.ProcessDataObjects = el;
                                    }
                                    break;
                                    case "Modules":
                                {
                                    var el = new Modules();
                                    el.ReadXml(reader);
                                    this.Modules = el;
                                }
                                break;

                            default:
                            reader.UnexpectedAttribute();
                            break;
                            }
                        break;

                        case XmlNodeType.Whitespace:
                        case XmlNodeType.Comment:
                        break;

                        case XmlNodeType.EndElement:
                        return;

                        default:
                        // Text and other node kinds are reported here; only whitespace and
                        // comments are skipped.
                        reader.UnexpectedNodeType();
                        break;
                    }
                }
            }
        }

        #endregion
    }
}
