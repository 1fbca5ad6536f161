/*
 * Captures the device controller's transfer-I/O cycle time and automatic flag at construction and
 * writes them as attributes of an empty Properties element. The values are read only once, so an
 * existing instance does not see later changes to the controller's properties.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;

using BelneVel.Atoms;

using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.TransferIo.TransferAppIo1
{
    public class Properties : IXmlSerializable
    {
        public Properties(IXmlGenerationContext context)
        {
            this.CycleTime = context.DeviceController.GetCycleTime();
            this.CycleTimeAutomatic = context.DeviceController.GetCycleTimeAutomatic();
        }

        public uint CycleTime { get; set; }

        public bool CycleTimeAutomatic { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            throw new NotSupportedException();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("Properties");

            writer.WriteStartAttribute("CycleTime");
            writer.WriteValue(this.CycleTime);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("CycleTimeAutomatic");
            // WriteValue on a bool writes the XML form, lower-case true or false.
            writer.WriteValue(this.CycleTimeAutomatic);
            writer.WriteEndAttribute();

            writer.WriteEndElement();
        }
    }
}
