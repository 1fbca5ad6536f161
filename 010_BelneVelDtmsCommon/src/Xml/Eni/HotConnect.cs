/*
 * Reads and writes a HotConnect element, which holds an optional GroupMemberCnt integer tracked by
 * its Specified flag and any number of IdentifyCmd children. Each IdentifyCmd child is parsed and
 * written by its own IdentifyCommand object. ReadXml expects the reader on the HotConnect start
 * tag and ends on its end tag. If the element is empty, the reader is left on the element or on an
 * attribute. WriteXml writes the whole element with its children in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
namespace BelneVel.Dtms.Common.Xml.Eni
{
    public class HotConnect : IXmlSerializable, IXmlWritable, IXmlReadable   
    {            
        public int GroupMemberCnt { get; set; }
        public bool GroupMemberCntSpecified { get; set; }
        public List<IdentifyCommand> IdentifyCmds { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "HotConnect");
            // Read before MoveToAttribute moves the reader off the element node, where
            // IsEmptyElement would no longer hold.
            var isEmptyElement = reader.IsEmptyElement;
            // A new list on each read, so reading twice does not merge commands. An empty element
            // leaves the list empty rather than null.
            this.IdentifyCmds = new List<IdentifyCommand>();

            //  attributes
            for (var index = reader.AttributeCount - 1; index >= 0; index--)
            {
                reader.MoveToAttribute(index);

                switch (String.Intern(reader.Name))
                {
                    case "xmlns": break;
                    case "xsi:schemaLocation": break;
                    case "xsi:noNamespaceSchemaLocation": break;
                    default: 
                        if (reader.Prefix == "xmlns")
                            break;

                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }

            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;

                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:

                            // Children are matched by local name, so a namespace prefix on a child
                            // does not change which branch it takes.
                            switch (reader.LocalName)
                            {
                                case "GroupMemberCnt":
                                    this.GroupMemberCnt = Int32.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture);
                                    this.GroupMemberCntSpecified = true;
                                    continue;

                                // IdentifyCmd children are kept in document order and duplicates
                                // are all added. The nested ReadXml must end on the child's last
                                // node so that the next Read moves past it.
                                case "IdentifyCmd":
                                    var identifyCmd = new IdentifyCommand();
                                    identifyCmd.ReadXml(reader);
                                    this.IdentifyCmds.Add(identifyCmd);
                                    continue;

                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                            }


                        case XmlNodeType.Comment: continue;
                        case XmlNodeType.Whitespace: continue;

                        default: SerializerHelper.UnexpectedNodeType(reader); continue;
                    }
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("HotConnect");


            // Written only when flagged, so 0 with the flag set is written but 0 without the flag
            // is not.
            if (this.GroupMemberCntSpecified)
                SerializerHelper.WriteElement(writer, "GroupMemberCnt", this.GroupMemberCnt);

            // No identify commands are written if IdentifyCmds is null, as on an instance that was never read.
            if (this.IdentifyCmds != null)
                foreach (var item in this.IdentifyCmds)
                {
                    // Each IdentifyCommand writes its own element tags.
                    item.WriteXml(writer);
                }


            writer.WriteEndElement();
        }
    }
}
