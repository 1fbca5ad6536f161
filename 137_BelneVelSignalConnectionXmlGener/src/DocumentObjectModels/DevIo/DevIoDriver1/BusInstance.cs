/*
 * Builds the bus element that holds the single device of a communication DTM. It sizes the bus to
 * reach the end of whichever window ends last, inputs or outputs. WriteXml emits the bus with name
 * and size attributes and then the device's element inside it.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using BelneVel.SignalConnection.Common;
using Syritia.Fdt.Container;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.DevIo.DevIoDriver1
{
    public class BusInstance : IXmlSerializable
    {
        /// <summary>
        /// Leaves Device null and Size 0, so Device must be assigned before WriteXml is called.
        /// </summary>
        internal BusInstance()
        {
            this.Name = "X-BUS";
        }

        internal BusInstance(IXmlGenerationContext context, IDtmProxy communicationDtm)
        {
            this.Name = "X-BUS";
            this.Device = new Device(context, communicationDtm);
            // The KRC wants "X-BUS" size to be ">= max(outputs-end-address, inputs-end-address)",
            // so we cannot just say 'this.Size = this.Device.Inputs.Size + this.Device.Outputs.Size;'
            this.Size = Math.Max(
                this.Device.Inputs.Offset + this.Device.Inputs.Size,
                this.Device.Outputs.Offset + this.Device.Outputs.Size);
        }

        internal Device Device { get; set; }

        internal string Name { get; set; }

        internal uint Size { get; set; }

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
            writer.WriteStartElement("BusInstance"); // BusInstance
            writer.WriteStartAttribute("name");
            writer.WriteValue(this.Name);
            writer.WriteEndAttribute();
            writer.WriteStartAttribute("size");
            writer.WriteValue(this.Size);
            writer.WriteEndAttribute();

            this.Device.WriteXml(writer);

            writer.WriteEndElement(); // /BusInstance
        }
    }
}
