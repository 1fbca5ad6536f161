/*
 * Writes a bus size as an empty Bus element whose Size attribute is the number's ToString form;
 * the root that owns the bus sets the value.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.VirtualBusDriver.VioUserBus1
{
    internal class VioBus : IXmlSerializable
    {
        public UInt32 Size { get; set; }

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
            writer.WriteStartElement("Bus");
            writer.WriteAttributeString("Size", this.Size.ToString());
            writer.WriteEndElement();
        }
    }
}
