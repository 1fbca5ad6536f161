/*
 * Selects output signals for the shared byte-window calculation and wraps the resulting offset and
 * size attributes in an Outputs element.
 */
using System.Xml;
using BelneVel.SignalConnection.Common;
using Syritia.Fdt.Container;
using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.DevIo.DevIoDriver1
{
    internal class Outputs : AInputOutput
    {
        internal Outputs(IXmlGenerationContext context, IDtmProxy communicationDtm)
            : base(context, communicationDtm, IOType.Output)
        {
        }

        public override void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Outputs"); // Outputs
            // Must follow WriteStartElement so that the attributes land on the Outputs element.
            base.WriteXml(writer);

            writer.WriteEndElement(); // /Outputs
        }
    }
}
