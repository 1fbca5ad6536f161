/*
 * Writes a bit range, BitStart then BitLength, under whatever element name the caller passes, so
 * one type serves any element of this shape.
 */
using BelneVel.Dtms.Common;
using System.Xml;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{
    internal class PdoElement
    {
        public uint BitStart { get; set; }

        public uint BitLength { get; set; }

        public void WriteXml(string name, XmlWriter writer)
        {
            writer.WriteStartElement(name);
            SerializerHelper.WriteElement(writer, "BitStart", BitStart);
            SerializerHelper.WriteElement(writer, "BitLength", BitLength);
            writer.WriteEndElement();
        }
    }
}
