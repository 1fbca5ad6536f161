/*
 * Writes one Cyclic element holding an optional comment and task id, followed by its frames in
 * array order.
 */
using BelneVel.Dtms.Common;
using System.Xml;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{
    internal class Cyclic : IXmlWritable
    {
        public string Comment { get; set; }

        public string TaskId { get; set; }

        public CyclicFrame[] Frames { get; set; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Cyclic");
            // Null and empty strings are treated the same, so an empty Comment or TaskId produces
            // no child element at all.
            if (!string.IsNullOrEmpty(Comment))
            {
                SerializerHelper.WriteElementCData(writer, "Comment", Comment);
            }

            if (!string.IsNullOrEmpty(this.TaskId))
            {
                SerializerHelper.WriteElement(writer, "TaskId", this.TaskId);
            }

            SerializerHelper.WriteArray(writer, this.Frames);

            writer.WriteEndElement();
        }
    }
}
