/*
 * Start address of a signal: wraps the AAddress content, built from a total bit offset, in a Start
 * element.
 */
using System.Xml;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.KrcIo.KrcIo1
{
    public class Start : AAddress
    {
        public Start(int totalBitOffset)
            : base(totalBitOffset)
        {
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Start");
            base.WriteXml(writer);
            writer.WriteEndElement();
        }
    }
}
