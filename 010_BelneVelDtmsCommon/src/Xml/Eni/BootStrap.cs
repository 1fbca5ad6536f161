/*
 * Reads and writes a BootStrap XML element that holds an optional Send child and an optional Recv
 * child, each handled by its own type's ReadXml and WriteXml. ReadXml must be called with the
 * reader on the BootStrap start tag. It checks the attributes, then walks child nodes until the
 * first end tag it meets, giving each known child to a new object. WriteXml writes only the
 * children that are non-null, Send before Recv.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace BelneVel.Dtms.Common.Xml.Eni
{
    public class BootStrap: IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public MailboxSend Send {get; set;}

        public MailboxRecv Recv {get; set;}

        public XmlSchema GetSchema(){return null;}

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"BootStrap");
            // IsEmptyElement is taken before MoveToAttribute moves the reader onto an attribute
            // node, where it would report false; for <BootStrap/> the child loop is skipped and
            // Send and Recv keep whatever they held before.
            bool empty = reader.IsEmptyElement;
    
            for (int n = reader.AttributeCount - 1; n >= 0; n--)
            {
                reader.MoveToAttribute(n);
                String attributeName = String.Intern(reader.Name);
    
                switch (attributeName)
                {
                    case "xmlns":
                        continue;
                    case "xsi:schemaLocation":
                        continue;
                    case "xsi:noNamespaceSchemaLocation":
                        continue;
                    default:
                        // Prefixed namespace declarations such as xmlns:xsi have the prefix xmlns
                        // and pass silently; any other attribute not named in the cases above goes
                        // to UnexpectedAttribute.
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
    
            if (!empty)
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.EndElement:
                            // The first EndElement met is taken as BootStrap's own, so each
                            // child's ReadXml has to consume its own end tag; the reader is left
                            // on the BootStrap end tag for the caller's next Read.
                            goto exit;
    
                        case XmlNodeType.Element:
                            {
                                string elementName = reader.LocalName;
                                switch (elementName)
                                {
                                    case "Send" :
                                        Send = new MailboxSend();
                                        Send.ReadXml(reader);
                                        break;
                                    case "Recv" :
                                        Recv = new MailboxRecv();
                                        Recv.ReadXml(reader);
                                        break;
                                    default:
                                        SerializerHelper.UnexpectedElement(reader);
                                        break;
                                }
                                break;
                            }
    
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            continue;
    
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                    }
                }
    
                exit:;
            }
        }
    
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(@"BootStrap");
            if (Send != null)
                Send.WriteXml(writer);
            if (Recv != null)
                Recv.WriteXml(writer);
            writer.WriteEndElement();
        }
    }
}
