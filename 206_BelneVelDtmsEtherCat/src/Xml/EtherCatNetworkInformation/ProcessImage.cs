/*
 * Writes the ProcessImage element with the inputs block before the outputs block, both through
 * ProcessData under fixed names; both must be set.
 */
using System.Xml;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{
    internal class ProcessImage
    {
        public ProcessData Inputs { get; set; }

        public ProcessData Outputs { get; set; }

        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("ProcessImage");
            Inputs.WriteXml("Inputs", writer);
            Outputs.WriteXml("Outputs", writer);
            writer.WriteEndElement();
        }
    }
}
