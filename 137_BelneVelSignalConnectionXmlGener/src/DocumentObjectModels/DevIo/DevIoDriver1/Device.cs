/*
 * Models the single device inside the bus, with a fixed name and the inputs and outputs windows
 * computed from the signals of the communication DTM. WriteXml emits a Device element with a name
 * attribute, then the Inputs element, then the Outputs element.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using BelneVel.SignalConnection.Common;
using Syritia.Fdt.Container;
using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.DevIo.DevIoDriver1
{
    internal class Device : IXmlSerializable
    {
        internal Device(IXmlGenerationContext context, IDtmProxy communicationDtm)
        {
            this.Name = "DEMO_DEVICE1"; // static
            // Inputs and Outputs each rescan all child DTM signals on their own, each filtering by
            // its own IO type.
            this.Inputs = new Inputs(context, communicationDtm);
            this.Outputs = new Outputs(context, communicationDtm);
        }

        internal Inputs Inputs { get; set; }

        internal string Name { get; set; }

        internal Outputs Outputs { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Device"); // Device
            writer.WriteStartAttribute("name");
            writer.WriteValue(this.Name);
            writer.WriteEndAttribute();

            this.Inputs.WriteXml(writer);
            this.Outputs.WriteXml(writer);

            writer.WriteEndElement(); // /Device
        }
    }
}
