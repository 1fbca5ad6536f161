/*
 * Holds the port number taken from the communication DTM's configuration and writes it as the text
 * content of a PortNumber element. The value is read once, in the constructor, so a later
 * configuration change needs a new instance.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Syritia.Fdt.Container;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.DevIo.DevIoDriver1
{
    public class PortNumber : IXmlSerializable
    {
        internal PortNumber(IDtmProxy communicationDtm)
        {
            this.Number = communicationDtm.GetPort();
        }

        internal ushort Number { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("PortNumber");
            writer.WriteString(this.Number.ToString());
            writer.WriteEndElement();
        }
    }
}
