/*
 * Writes one Frame element that wraps its commands in array order; CyclicCommand supplies each Cmd
 * element, and Cyclic groups the frames.
 */
using BelneVel.Dtms.Common;
using System.Xml;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{
    internal class CyclicFrame : IXmlWritable
    {
        public CyclicCommand[] Commands { get; set; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Frame");
            SerializerHelper.WriteArray(writer, this.Commands);
            writer.WriteEndElement();
        }
    }
}
