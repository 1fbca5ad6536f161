/*
 * Holds one Entry element: an optional DScale attribute and the children Index, SubIndex, BitLen,
 * repeated Name, Comment and DataType, all kept as strings except BitLen. Unlike ASm, ReadXml and
 * WriteXml handle the element's own tags. A parent can therefore create an Entry, hand it the
 * reader positioned on the start tag, and get control back on the matching end tag. PdoBase reads
 * its Entries this way.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.Eni
{
    public class Entry : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        /// <remarks/>
        public string DScale { get; set; }

        /// <remarks/>
        public string Index { get; set; }

        /// <remarks/>
        public string SubIndex { get; set; }

        /// <remarks/>
        public int BitLen { get; set; }

        /// <remarks/>
        public bool BitLenSpecified { get; set; }

        /// <remarks/>
        public List<string> Names { get; set; }

        /// <remarks/>
        public string Comment { get; set; }

        /// <remarks/>
        public string DataType { get; set; }
        #region IXmlSerializable Members
        public XmlSchema GetSchema() { return null; }

        /// <remarks/>
        public void ReadXml(XmlReader reader)
        {
            // Called first, while the reader still sits on the start tag; the attribute loop below
            // moves it off that node.
            SerializerHelper.Expect(reader, XmlNodeType.Element, "Entry");
            Names = new List<string>();
            // Read while still on the element node, because after MoveToAttribute it would
            // describe an attribute instead.
            bool isEmptyElement = reader.IsEmptyElement;

            // read the attributes
            for (int attribCount = reader.AttributeCount - 1; attribCount >= 0; attribCount--)
            {
                reader.MoveToAttribute(attribCount);
                string attrName = String.Intern(reader.Name);

                switch (attrName)
                {
                    case "xmlns":
                        continue;
                    case "xsi:schemaLocation":
                        continue;
                    case "xsi:noNamespaceSchemaLocation":
                        continue;
                    case "DScale":
                        // DScale is the only attribute kept, and it is read as raw text with no
                        // parsing.
                        DScale = reader.ReadContentAsString();
                        continue;
                }

                // Namespace declarations with a prefix, such as xmlns:xsi, fall through the switch
                // and are skipped here.
                if (reader.Prefix == "xmlns")
                    continue;

                SerializerHelper.UnexpectedAttribute(reader);
            }
            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            {
                                string elemName = reader.LocalName;
                                switch (elemName)
                                {
                                    case "Index":
                                    {
                                        Index = reader.ReadString();
                                        continue;
                                    }
                                    case "SubIndex":
                                    {
                                        SubIndex = reader.ReadString();
                                        continue;
                                    }
                                    case "BitLen":
                                        {
                                        // BitLen is the only child parsed as a number, and a
                                        // non-integer value makes Int32.Parse throw. Index and
                                        // SubIndex stay as the text given.
                                        BitLen = Int32.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                                        BitLenSpecified = true;
                                        continue;
                                    }
                                    case "Name":
                                        {
                                        // Each Name child adds to the list in document order.
                                        // Names was reset above, so nothing from a previous read
                                        // remains.
                                        Names.Add(reader.ReadString());
                                        continue;
                                    }
                                    case "Comment":
                                    {
                                        Comment = reader.ReadString();
                                        continue;
                                    }
                                    case "DataType":
                                    {
                                        DataType = reader.ReadString();
                                        continue;
                                    }
                                    default:

                                        SerializerHelper.UnexpectedElement(reader);
                                        continue;
                                }
                                // break not needed as all cases either continue, or error out.
                            }

                        case System.Xml.XmlNodeType.EndElement:
                            // Ends on this Entry's end tag; the caller's next Read steps past it.
                            return;

                        case System.Xml.XmlNodeType.Comment:
                            continue;

                        case System.Xml.XmlNodeType.Whitespace:
                            continue;

                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                    }
                }
            }
        }

        /// <remarks/>
        public void WriteXml(XmlWriter writer)
        {
            // Attributes must follow the start tag directly, because XmlWriter refuses an
            // attribute once child content has been written. That is why DScale is emitted before
            // any element.
            writer.WriteStartElement("Entry");
            if (DScale != null) {
                writer.WriteStartAttribute("DScale");
                writer.WriteValue(DScale);
                writer.WriteEndAttribute();
            }
            if (Index != null)
                SerializerHelper.WriteElement(writer, "Index", Index);
            if (SubIndex != null)
                SerializerHelper.WriteElement(writer, "SubIndex", SubIndex);
            if(BitLenSpecified)
                SerializerHelper.WriteElement(writer, "BitLen", BitLen);
            // Names is null-tested here, so an Entry built in code without a list still writes.
            // ReadXml never leaves it null.
            if (Names != null)
                foreach(var n in Names)
                    SerializerHelper.WriteElement(writer, "Name", n);
            // Comment alone is written through WriteElementCData. ReadXml reads it with
            // ReadString, which joins text and CDATA alike, so it reads back either way.
            if(Comment != null)
                SerializerHelper.WriteElementCData(writer, "Comment", Comment);
            if (DataType != null)
                SerializerHelper.WriteElement(writer, "DataType", DataType);
            writer.WriteEndElement();
        }
        #endregion
    }
}
