/*
 * Root of the generated device I/O driver document for one communication DTM. Initialize must run
 * first: it reads the port number, then builds the bus with its device and input and output
 * windows. It then checks that the inputs and outputs byte ranges do not overlap, and if they do
 * it logs an error and throws XmlGenerationException. WriteXml then emits the root element with a
 * schema location attribute, followed by the port number and the bus.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using BelneVel.SignalConnection.Common;
using Syritia.Fdt.Container;
using Syritia.SignalConnection;
using Syritia.Components;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.DevIo.DevIoDriver1
{
    public class DevIoDriverRoot : IConfigurationDom, IXmlSerializable
    {
        internal BusInstance BusInstance { get; set; }

        internal PortNumber PortNumber { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void Initialize(IXmlGenerationContext context, object target)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            // A target that is null or not an IDtmProxy is reported as ArgumentNullException on
            // target.
            IDtmProxy dtmProxy = target as IDtmProxy;
            if (dtmProxy == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            this.PortNumber = new PortNumber(dtmProxy);

            this.BusInstance = new BusInstance(context, dtmProxy);
            // Validation reads the windows computed while BusInstance was built, so it has to come
            // after that step.
            if (!this.Validate(this, context))
            {
                // result message is created within Validate().
                throw new XmlGenerationException("DevIoDriver.xml");
            }
        }

        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("DevIODriver"); // DevIODriver
            writer.WriteAttributeString(
                "xsi",
                "noNamespaceSchemaLocation",
                "http://www.w3.org/2001/XMLSchema-instance",
                @"/ROBOTER/Config/System/Common/Schemes/DevIODriver.xsd");

            this.PortNumber.WriteXml(writer);
            this.BusInstance.WriteXml(writer);

            writer.WriteEndElement(); // /DevIODriver
        }

        /// <summary>
        /// Treats each window as the half-open byte range [Offset, Offset + Size); the two are
        /// separate when one ends at or before the other starts. Example: inputs at offset 0 with
        /// size 4 and outputs at offset 4 with size 2 pass, but outputs at offset 2 with size 1
        /// fail. A window with no signals keeps Offset and Size at 0 and so always passes.
        /// </summary>
        private bool Validate(DevIoDriverRoot devIoDriverRoot, IXmlGenerationContext context)
        {
            // Inputs and outputs must be separated.
            Inputs inputs = devIoDriverRoot.BusInstance.Device.Inputs;
            Outputs outputs = devIoDriverRoot.BusInstance.Device.Outputs;

            uint inStart = inputs.Offset;
            uint inEnd = inputs.Offset + inputs.Size;
            uint outStart = outputs.Offset;
            uint outEnd = outputs.Offset + outputs.Size;

            if (inEnd <= outStart)
            {
                return true;
            }

            if (outEnd <= inStart)
            {
                return true;
            }

            context.Log("XmlGeneration.InputsAndOutputsOverlap", MessageSeverity.Error);
            return false;
        }
    }
}
