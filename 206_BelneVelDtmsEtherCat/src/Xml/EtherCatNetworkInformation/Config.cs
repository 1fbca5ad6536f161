/*
 * Writes the Config element in a fixed order: the master, then each slave, then the cyclic
 * entries, and the process image only when one is set. Master is written without a null check, so
 * it must be assigned before WriteXml is called.
 */
using BelneVel.Dtms.Common;
using System.Xml;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{
    internal class Config : IXmlWritable
    {
        public Master Master { get; set; }

        public EtherCatSlave[] Slave { get; set; }

        public Cyclic[] Cyclic { get; set; }

        public ProcessImage ProcessImage { get; set; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Config");

            Master.WriteXml(writer);
            SerializerHelper.WriteArray(writer, this.Slave);
            SerializerHelper.WriteArray(writer, this.Cyclic);
            if (ProcessImage != null)
            {
                ProcessImage.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
