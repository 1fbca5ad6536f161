/*
 * Selects input signals for the shared byte-window calculation and wraps the resulting offset and
 * size attributes in an Inputs element.
 */
using System.Xml;
using BelneVel.SignalConnection.Common;
using Syritia.Fdt.Container;
using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.DevIo.DevIoDriver1
{
    internal class Inputs : AInputOutput
    {
        internal Inputs(IXmlGenerationContext context, IDtmProxy communicationDtm)
            : base(context, communicationDtm, IOType.Input)
        {
        }

        public override void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Inputs"); // Inputs
            // Must follow WriteStartElement so that the attributes land on the Inputs element.
            base.WriteXml(writer);

            writer.WriteEndElement(); // /Inputs
        }
    }
}
