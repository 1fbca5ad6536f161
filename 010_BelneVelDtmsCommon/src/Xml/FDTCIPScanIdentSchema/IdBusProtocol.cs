/*
 * Maps an IdBusProtocol element of the scan identification schema: an optional busProtocol
 * attribute from the CIP identification namespace and any number of RegExpr children. ReadXml
 * parses the attribute through the CIP identification EnumerationHelper. It collects the RegExpr
 * children in document order into a list that becomes the cipident_RegExpr array. WriteXml writes
 * the attribute only when cipident_busProtocolSpecified is true, and then hands the array to
 * SerializerHelper.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using System;
using System.Collections.Generic;

namespace BelneVel.Dtms.Common.Xml.FDTCIPScanIdentSchema
{
    [Serializable, GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class IdBusProtocol : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public BelneVel.Dtms.Common.Xml.FDTCIPIdentSchema.busProtocol cipident_busProtocol { get; set; }

        /// <summary>
        /// Set by ReadXml when the attribute is present. A caller that sets cipident_busProtocol
        /// must set this too, or WriteXml omits the attribute.
        /// </summary>
        public bool cipident_busProtocolSpecified { get; set; }

        public BelneVel.Dtms.Common.Xml.FDTCIPIdentSchema.RegExpr[] cipident_RegExpr { get; set; }

        public XmlSchema GetSchema() => 
            null;

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "IdBusProtocol", "x-schema:FDTCIPScanIdentSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                string attributeName = string.Intern(reader.Name);
                // An xmlns attribute continues, cipident:busProtocol is parsed, and any other name
                // falls through to the prefix check below. The match is on the qualified name, so
                // the protocol attribute is recognized only with the literal prefix cipident.
                if (attributeName != null)
                {
                    if (!(attributeName == "xmlns"))
                    {
                        if (attributeName == "cipident:busProtocol")
                        {
                            // An unknown protocol text makes ParsebusProtocol throw
                            // InvalidOperationException, which ends the read.
                            this.cipident_busProtocol = BelneVel.Dtms.Common.Xml.FDTCIPIdentSchema.EnumerationHelper.ParsebusProtocol(string.Intern(reader.Value));
                            this.cipident_busProtocolSpecified = true;
                            continue;
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
                if (!(reader.Prefix == "xmlns"))
                {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            // Created before the empty-element check, so an element with no RegExpr children still
            // ends with an empty array, not null.
            List<BelneVel.Dtms.Common.Xml.FDTCIPIdentSchema.RegExpr> regExprs = new List<BelneVel.Dtms.Common.Xml.FDTCIPIdentSchema.RegExpr>();
            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    XmlNodeType nodeType = reader.NodeType;
                    if (nodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (nodeType)
                    {
                        case XmlNodeType.Element:
                            if (reader.LocalName != "RegExpr")
                            {
                                SerializerHelper.UnexpectedElement(reader);
                                break;
                            }
                            // Children are matched by local name only. RegExpr.ReadXml itself
                            // expects the element in the identification schema namespace.
                            SerializerHelper.ReadNew<BelneVel.Dtms.Common.Xml.FDTCIPIdentSchema.RegExpr>(regExprs, reader);
                            break;
                        case XmlNodeType.Comment:
                            continue;
                        case XmlNodeType.Whitespace:
                            continue;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            this.cipident_RegExpr = regExprs.ToArray();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("IdBusProtocol", "x-schema:FDTCIPScanIdentSchema.xml");
            if (this.cipident_busProtocolSpecified)
            {
                // Written by namespace URI, so under the root's xmlns:cipident declaration it
                // comes out as cipident:busProtocol, the name ReadXml expects. The attribute is
                // written before the RegExpr children because XmlWriter accepts no attributes
                // after child content.
                writer.WriteAttributeString("busProtocol", "x-schema:FDTCIPIdentSchema.xml", BelneVel.Dtms.Common.Xml.FDTCIPIdentSchema.EnumerationHelper.ToString(this.cipident_busProtocol));
            }
            SerializerHelper.WriteXml<BelneVel.Dtms.Common.Xml.FDTCIPIdentSchema.RegExpr>(this.cipident_RegExpr, writer, null, null);
            writer.WriteEndElement();
        }
    }
}
