/*
 * Writes a DataType element whose DScale attribute comes from Scale and whose content is Value
 * written raw, so Value is emitted without escaping and must already be valid XML text.
 */
using BelneVel.Dtms.Common;
using System.Xml;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{
    internal class PdoDataType : IXmlWritable
    {
        public string Scale { get; set; }

        public string Value { get; set; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("DataType");
            SerializerHelper.WriteAttribute(writer, "DScale", Scale);
            writer.WriteRaw(Value);
            writer.WriteEndElement();
        }
    }
}
