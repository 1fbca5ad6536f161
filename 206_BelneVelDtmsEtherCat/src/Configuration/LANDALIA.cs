/*
 * Parses small configuration elements: the LandaliaEtherCatDevices section with its settings and
 * ignore list, a per-element read-only flag, and the SeparateCycle element with its sync unit.
 * LandaliaEtherCatDevices passes the reader to GuiEtherCatSettings, or to
 * SerializerHelper.ReadArray for its ignore list. UiElementSettings and SeparateCycle each read
 * one element and leave the reader where the caller's loop can go on. IReadOnlyElement gives
 * elements a shared read-only flag property.
 */
using BelneVel.Common.Configuration;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Configuration;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Interfaces.Common;

namespace BelneVel.Dtms.EtherCat.Configuration
{
    internal interface IReadOnlyElement
    {
        bool ReadOnly { get; set; }
    }

    internal class LandaliaEtherCatDevices : IXmlReadable
    {
        #region IXmlReadable Members

        /// <summary>
        /// Attributes are not visited here, so the reader stays on the element and the
        /// IsEmptyElement check below is reliable.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            // The reader must be positioned on the LandaliaEtherCatDevices start element.
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "LandaliaEtherCatDevices");
            bool isEmptyElement = reader.IsEmptyElement;
            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }

                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "GuiEtherCatSettings":
                                    GuiEtherCatSettings = new GuiEtherCatSettings();
                                    GuiEtherCatSettings.ReadXml(reader);
                                    break;
                                // The ignore list is built by SerializerHelper.ReadArray from
                                // LandaliaEtherCatDevice items and replaces any earlier list.
                                case "IgnoreList":
                                    IgnoreList = SerializerHelper.ReadArray<LandaliaEtherCatDevice>(reader, "LandaliaEtherCatDevice", null);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedNodeType(reader);
                                    break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Comment:
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Both stay null when their child element is missing.
        /// </summary>
        internal GuiEtherCatSettings GuiEtherCatSettings { get; set; }

        internal LandaliaEtherCatDevice[] IgnoreList { get; set; }
    }

    /// <summary>
    /// Reads only a read-only flag. There is no Expect call, so it accepts any element name and
    /// skips the element's content.
    /// </summary>
    internal class UiElementSettings : IXmlReadable, IReadOnlyElement
    {
        #region IXmlReadable Members

        public void ReadXml(System.Xml.XmlReader reader)
        {
            // The flag must be the first attribute. Its name is not checked; without attributes
            // the flag stays false.
            if (reader.AttributeCount > 0)
            {
                reader.MoveToAttribute(0);
                ReadOnly = reader.ReadContentAsBoolean();
            }
            // With more than one attribute, the report is made while the reader is still on the
            // first attribute.
            if (reader.AttributeCount > 1)
            {
                SerializerHelper.UnexpectedAttribute(reader);
            }

            // With an explicit end tag, the reader is left on that end tag.
            reader.MoveToElement();
            // Checked after MoveToElement, because on an attribute node IsEmptyElement is false.
            // An empty element would then enter the loop and consume the nodes that follow it.
            if (!reader.IsEmptyElement)
            {
                // Content is skipped unchecked up to the first end tag met.
                while (reader.Read() && reader.NodeType != System.Xml.XmlNodeType.EndElement)
                {
                }
            }
        }

        public bool ReadOnly { get; set; }

        #endregion
    }

    /// <summary>
    /// Reads the SeparateCycle element. Its only setting is the su attribute, stored as text in
    /// SyncUnit, and any child element is reported.
    /// </summary>
    internal class SeparateCycle : IXmlReadable
    {
        /// <summary>
        /// Null when the su attribute is absent.
        /// </summary>
        public string SyncUnit { get; set; }

        #region IXmlReadable Members

        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "SeparateCycle");

            // Captured before the attributes are visited, since the reader leaves the element node
            // in that loop.
            bool isEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (reader.Name)
                {
                    case "xmlns":
                        continue;

                    case "su":
                        SyncUnit = reader.ReadContentAsString();
                        break;

                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }

            if (!isEmpty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }

                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            string name = reader.LocalName;
                            SerializerHelper.UnexpectedElement(reader);
                            break;

                        case System.Xml.XmlNodeType.Comment:
                        case System.Xml.XmlNodeType.Whitespace:
                            break;

                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }

        #endregion
    }
}
