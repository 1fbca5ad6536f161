/*
 * Represents the FDT root element of an Interbus channel parameter document and serves as its
 * entry point. Parse, Load, Save and ToString go through SerializerHelper, which calls ReadXml and
 * WriteXml. Unlike the scan identification root, this FDT element lives in its schema's namespace.
 * ReadXml takes an optional schemaVersion and nodeId and requires both FDTChannelType and
 * FDTChannel children, each read by its own class. WriteXml declares the dt, appId and fdt
 * prefixes on the element, then writes the optional attributes and whichever children are set.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using System;
using System.Globalization;

namespace BelneVel.Dtms.Common.Xml.FDTInterbusChannelParameterSchema
{
    [Serializable, GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class FDTInterbusChannelParameterRoot : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        /// <summary>
        /// Gives schemaVersion a default of 1.21 but leaves schemaVersionSpecified false. A new
        /// root therefore writes no schemaVersion until a caller sets the flag.
        /// </summary>
        public FDTInterbusChannelParameterRoot()
        {
            this.schemaVersion = 1.21M;
        }

        /// <summary>
        /// Held as decimal, which keeps the scale of the parsed text. For example, "1.210" reads as
        /// 1.210 and is written back as "1.210", not "1.21".
        /// </summary>
        public decimal schemaVersion { get; set; }

        public bool schemaVersionSpecified { get; set; }

        public string fdt_nodeId { get; set; }

        public FDTChannelType FDTChannelType { get; set; }

        public FDTChannel FDTChannel { get; set; }

        public static FDTInterbusChannelParameterRoot Parse(string value) => 
            SerializerHelper.Parse<FDTInterbusChannelParameterRoot>(value);

        public static FDTInterbusChannelParameterRoot Load(string filename) => 
            SerializerHelper.LoadFromFile<FDTInterbusChannelParameterRoot>(filename);

        public void Save(string filename)
        {
            SerializerHelper.WriteToFile(this, filename);
        }

        public override string ToString() => 
            SerializerHelper.ToString((IXmlSerializable)this);

        public XmlSchema GetSchema() => 
            null;

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "FDT", "x-schema:FDTInterbusChannelParameterSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            // Names are matched as qualified names, so nodeId is recognized only as fdt:nodeId.
            // Any other unmatched attribute not prefixed xmlns is reported.
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                    case "schemaVersion":
                        // The invariant culture fixes the decimal separator as a dot, so "1.21"
                        // parses the same on every machine. When the attribute is absent, the
                        // constructor's 1.21 remains.
                        this.schemaVersion = decimal.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        this.schemaVersionSpecified = true;
                        continue;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        continue;
                }
                if (!(reader.Prefix == "xmlns"))
                {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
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
                            // Either child may come first, and a repeated one replaces the earlier
                            // object. Other element names go to UnexpectedElement. Non-element
                            // nodes other than comments and whitespace reach UnexpectedNodeType
                            // after the switch.
                            switch (reader.LocalName)
                            {
                                case "FDTChannelType":
                                    this.FDTChannelType = new FDTChannelType();
                                    this.FDTChannelType.ReadXml(reader);
                                    break;
                                case "FDTChannel":
                                    this.FDTChannel = new FDTChannel();
                                    this.FDTChannel.ReadXml(reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            continue;
                        case XmlNodeType.Comment:
                            continue;
                        case XmlNodeType.Whitespace:
                            continue;
                    }
                    SerializerHelper.UnexpectedNodeType(reader);
                }
            }
            // Each call receives true when that required child never appeared, which includes an
            // empty FDT element.
            SerializerHelper.ExpectElement(this.FDTChannelType == null, "FDTChannelType");
            SerializerHelper.ExpectElement(this.FDTChannel == null, "FDTChannel");
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("FDT", "x-schema:FDTInterbusChannelParameterSchema.xml");
            // These are declared before the attributes that follow, so the nodeId attribute,
            // written by namespace URI, takes the fdt prefix that ReadXml matches.
            writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString("xmlns", "appId", null, "x-schema:FDTApplicationIdSchema.xml");
            writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
            if (this.schemaVersionSpecified)
            {
                writer.WriteAttributeString("schemaVersion", null, this.schemaVersion.ToString(CultureInfo.InvariantCulture));
            }
            if (this.fdt_nodeId != null)
            {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            // Children are written in the order FDTChannelType, then FDTChannel, and a null child
            // is left out.
            if (this.FDTChannelType != null)
            {
                this.FDTChannelType.WriteXml(writer);
            }
            if (this.FDTChannel != null)
            {
                this.FDTChannel.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
