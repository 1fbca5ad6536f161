/*
 * Holds a cycle-time value given as element text, with an optional Factor attribute. ReadXml takes
 * Factor from the attributes, then reads the first text node as an unsigned integer and stops
 * there. WriteXml takes the element name from its caller, so one type can serve differently named
 * elements.
 */
using BelneVel.Dtms.Common;
using System.Xml;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    internal partial class CycleTime : IXmlReadable
    {
        #region Public Properties

        public short Factor { get; set; }

        public bool FactorSpecified { get; set; }

        public uint Value { get; set; }

        #endregion Public Properties

        #region Read & Write

        public void ReadXml(System.Xml.XmlReader reader)
        {
            // This must be taken before MoveToAttribute, because an attribute node never reports
            // itself as empty.
            bool isEmpty = reader.IsEmptyElement;

            FactorSpecified = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i -= 1)
            {
                reader.MoveToAttribute(i);
                switch (reader.Name)
                {
                    case "xmlns":
                        break;
                    case "Factor":
                        Factor = SerializerHelper.ReadContentAsShort(reader);
                        FactorSpecified = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }

            // This becomes true once a text node has been parsed. It is the only thing that counts
            // as success.
            bool handled = false;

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
                            string name = reader.LocalName;
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case XmlNodeType.Text:
                            // Only the first text node is used. For <X Factor="2">250</X>, Value
                            // becomes 250 and FactorSpecified is true.
                            Value = SerializerHelper.ReadContentAsUInt(reader);
                            handled = true;
                            break;
                        case XmlNodeType.Comment:
                            break;
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }

                    // The loop leaves right after the value, without waiting for the end tag that
                    // the other branch uses to exit.
                    if (handled)
                    {
                        break;
                    }
                }

            exitWhileLoop: ;
            }

            // A self-closing element, or one holding only comments and whitespace, reaches here
            // with handled still false.
            if (!handled)
            {
                SerializerHelper.ExpectText();
            }
        }

        public void WriteXml(string localName, XmlWriter writer)
        {
            writer.WriteStartElement(localName);

            if (FactorSpecified)
            {
                // Factor is written before the text, because an XmlWriter does not accept an
                // attribute after content has been written.
                SerializerHelper.WriteAttribute(writer, "Factor", Factor);
            }

            // WriteRaw skips escaping, which is enough here because XmlConvert.ToString of a uint
            // gives only digits, for example "1000".
            writer.WriteRaw(XmlConvert.ToString(Value));

            writer.WriteEndElement();
        }

        #endregion Read & Write
    }
}
