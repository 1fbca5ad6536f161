/*
 * Writes a process-data block under the given name: its byte size, then each variable in array
 * order. ProcessImage uses it for both Inputs and Outputs.
 */
using BelneVel.Dtms.Common;
using System.Xml;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{
    internal class ProcessData
    {
        public ushort ByteSize { get; set; }

        public Variable[] Variables { get; set; }

        internal void WriteXml(string name, XmlWriter writer)
        {
            writer.WriteStartElement(name);
            SerializerHelper.WriteElement(writer, "ByteSize", ByteSize);
            SerializerHelper.WriteArray(writer, Variables);
            writer.WriteEndElement();
        }
    }
}
