/*
 * Reads one ConfigurationFile XML element into a file name and the list of product versions it
 * targets. ReadXml must be called with the reader on the element's start tag. It reads the
 * attributes first and then walks the child nodes, handing each TargetVersion child to
 * Product.ReadXml. EtherCatSegment.GetConfigurationFile later checks TargetVersions against a
 * firmware version to pick this file's Name.
 */
using System.Collections.Generic;
using System.Xml;
using BelneVel.Dtms.Base.Configuration;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.EtherCatEni.Configuration
{
    internal class ConfigurationFile : IXmlReadable
    {
        public string Name { get; set; }
        public List<Product> TargetVersions { get; set; }
        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ConfigurationFile");
            // This is captured before the attribute loop because, once MoveToAttribute has moved
            // the reader onto an attribute, IsEmptyElement no longer describes the element.
            bool IsEmpty = reader.IsEmptyElement;
            // The list is created before any content is read, so an empty element still yields an
            // empty list rather than null, and GetConfigurationFile can iterate it without a
            // check.
            TargetVersions = new List<Product>();
            // Attributes are visited from last to first; xmlns declarations are skipped, "name" is
            // stored, and every other attribute goes to SerializerHelper.UnexpectedAttribute.
            for (int i = (reader.AttributeCount - 1); (0 <= i); i += -1)
            {
                reader.MoveToAttribute(i);
                if ((reader.Name == "xmlns"))
                {
                }
                else
                {
                    if ((reader.Name == "name"))
                    {
                        this.Name = reader.ReadContentAsString();
                    }
                    else
                    {
                        if ((reader.Prefix == "xmlns"))
                        {
                        }
                        else
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                    }
                }
            }
            if (!(IsEmpty))
            {
                // Reading from the attribute position moves on to the element's content; the loop
                // stops at the first EndElement at this level and skips whitespace and comments.
                while (reader.Read())
                {
                    XmlNodeType nt = reader.NodeType;
                    if ((nt == XmlNodeType.EndElement))
                    {
                        break;
                    }
                    if ((nt == XmlNodeType.Element))
                    {
                        if ((reader.LocalName == "TargetVersion"))
                        {
                            Product targetVersion = new Product();
                            targetVersion.ReadXml(reader);
                            TargetVersions.Add(targetVersion);
                            continue;
                        }
                        SerializerHelper.UnexpectedElement(reader);
                        continue;
                    }
                    if ((nt == XmlNodeType.Whitespace))
                    {
                        continue;
                    }
                    if ((nt == XmlNodeType.Comment))
                    {
                        continue;
                    }
                    SerializerHelper.UnexpectedNodeType(reader);
                }
            }
        }
    }
}
