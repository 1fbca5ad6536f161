/*
 * Writes one InitCmd element for the slave's EoE list: an optional Fixed attribute, then each
 * transition, a comment, the timeout and the data bytes through the bin-hex writer.
 */
using BelneVel.Dtms.Common;
using BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation;
using System.Xml;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{
    internal class EoEInitCommand : IXmlWritable
    {
        public bool Fixed { get; set; }

        public bool FixedSpecified { get; set; }

        public Transition[] Transition { get; set; }

        public string Comment { get; set; }

        public uint Timeout { get; set; }

        public byte[] Data { get; set; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("InitCmd");
            
            // An attribute has to be written before any child element, so this check comes right
            // after the start tag; the flag, not the Fixed value, decides whether the attribute
            // appears.
            if (FixedSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "Fixed", this.Fixed);
            }

            if (Transition != null)
            {
                foreach (var transition in Transition)
                {
                    SerializerHelper.WriteElement(writer, "Transition", transition.ToXmlString());
                }
            }
            SerializerHelper.WriteElementCData(writer, "Comment", Comment);
            SerializerHelper.WriteElement(writer, "Timeout", this.Timeout);
            SerializerHelper.WriteElementBinHex(writer, "Data", this.Data);

            writer.WriteEndElement();
        }
    }
}
