/*
 * Reads and writes a Profile element holding any number of ChannelInfo children, each with an
 * optional OverwrittenByModule attribute and optional ProfileNo, AddInfo and DisplayName text
 * elements. Profile.ReadXml gives each ChannelInfo start tag to a new ChannelInfo, whose ReadXml
 * reads up to its end tag, and appends the result in document order. Profile.WriteXml writes the
 * list back in list order. OverwrittenByModule is parsed with ReadContentAsBoolean and written
 * with WriteValue(bool), so it round-trips as true or false rather than as 1 or 0.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Collections.Generic;

namespace BelneVel.Dtms.Common.Xml.Eni
{
    public class Profile: IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public List<ChannelInfo> ChannelInfos {get; set;}

        public XmlSchema GetSchema(){return null;}

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"Profile");
            // ChannelInfos is set to a new list before the empty check, so <Profile/> yields an
            // empty list and a later WriteXml writes an empty Profile element.
            this.ChannelInfos = new List<ChannelInfo>();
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
                            goto exit;

                        case XmlNodeType.Element:
                            {
                                // Each ChannelInfo is appended rather than assigned, so repeated
                                // children all survive; any other element name goes to
                                // UnexpectedElement and the loop reads on.
                                if (reader.LocalName == @"ChannelInfo")
                                {
                                    var ci = new ChannelInfo();
                                    ci.ReadXml(reader);
                                    ChannelInfos.Add(ci);
                                }
                                else 
                                {
                                    SerializerHelper.UnexpectedElement(reader);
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
            writer.WriteStartElement(@"Profile");
            // ChannelInfos is iterated without a null check, so it must hold a list, as ReadXml
            // leaves it.
            foreach (var ci in ChannelInfos)
                ci.WriteXml(writer);
            writer.WriteEndElement();
        }
    }

    public class ChannelInfo: IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public bool OverwrittenByModule {get; set;}

        public bool OverwrittenByModuleSpecified {get; set;}

        public string ProfileNo {get; set;}

        public string AddInfo {get; set;}

        public string DisplayName {get; set;}

        public XmlSchema GetSchema(){return null;}

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"ChannelInfo");
            // Taken before MoveToAttribute, because on an attribute node IsEmptyElement reports
            // false; for <ChannelInfo/> the three text properties keep their earlier values.
            bool empty = reader.IsEmptyElement;

            for (int n = reader.AttributeCount - 1; n >= 0; n--)
            {
                reader.MoveToAttribute(n);
                string attributeName = string.Intern(reader.Name);

                switch (attributeName)
                {
                    case "xmlns":
                        continue;
                    case "xsi:schemaLocation":
                        continue;
                    case "xsi:noNamespaceSchemaLocation":
                        continue;
                    case "OverwrittenByModule":
                        // ReadContentAsBoolean accepts "true", "false", "1" and "0", with
                        // surrounding whitespace, and throws FormatException on anything else such
                        // as "yes".
                        OverwrittenByModule = reader.ReadContentAsBoolean();
                        OverwrittenByModuleSpecified = true;
                        continue;
                    default:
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
                            goto exit;

                        case XmlNodeType.Element:
                            {
                                string elementName = reader.LocalName;
                                switch (elementName)
                                {
                                    // Each text element overwrites its property, so with two
                                    // ProfileNo children the last one wins.
                                    case "ProfileNo":
                                        ProfileNo = reader.ReadString();
                                        break;
                                    case "AddInfo":
                                        AddInfo = reader.ReadString();
                                        break;
                                    case "DisplayName":
                                        DisplayName = reader.ReadString();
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
            writer.WriteStartElement(@"ChannelInfo");
            if (OverwrittenByModuleSpecified)
            {
                writer.WriteStartAttribute(@"OverwrittenByModule");
                // WriteValue(bool) writes "true" or "false", so an attribute read as "1" is
                // written back as "true".
                writer.WriteValue(this.OverwrittenByModule);
                writer.WriteEndAttribute();
            }
            // Null properties are omitted, but an empty string still writes an empty element, and
            // reading that back gives an empty string rather than null.
            if (ProfileNo != null)
                SerializerHelper.WriteElement(writer, @"ProfileNo", this.ProfileNo);
            if (AddInfo != null)
                SerializerHelper.WriteElement(writer, @"AddInfo", this.AddInfo);
            if (DisplayName != null)
                SerializerHelper.WriteElement(writer, @"DisplayName", this.DisplayName);
            writer.WriteEndElement();
        }
    }
}
