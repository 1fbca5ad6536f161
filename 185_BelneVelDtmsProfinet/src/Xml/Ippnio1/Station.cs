namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    using BelneVel.Dtms.Common;

    /// <summary>
    /// Represents the Station element.
    /// </summary>
    public class Station : IXmlWritable
    {
        /// <summary>
        /// Gets or sets the ExCRC.
        /// </summary>
        public ExCRC ExCRC { get; set; }

        /// <summary>
        /// Generates an Xml tag for writing in a Xml Serializing file stream.
        /// </summary>
        /// <param name="writer">The stream writer for the Xml file</param>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("Station");
            // Only the ExCRC marker is written; the element has no content.
            writer.WriteAttribute("ExCRC", this.ExCRC.ToXmlString());
            writer.WriteEndElement();
        }
    }
}
