namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    using BelneVel.Dtms.Common;

    /// <summary>
    /// Represents the ModEquId element.
    /// </summary>
    public class ModEquId : IXmlWritable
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
            // Only the ExCRC marker is written; the element has no content.
            writer.WriteStartElement("ModEquId");
            writer.WriteAttribute("ExCRC", this.ExCRC.ToXmlString());
            writer.WriteEndElement();
        }
    }
}
