namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    using BelneVel.Dtms.Common;

    /// <summary>
    /// Represents the Crc element.
    /// </summary>
    public class Crc : IXmlWritable
    {
        /// <summary>
        /// Gets or sets the ExCRC.
        /// </summary>
        public ExCRC ExCRC { get; set; }

        /// <summary>
        /// Gets or sets the Value.
        /// </summary>
        public uint Value { get; set; }

        /// <summary>
        /// Generates an Xml tag for writing in a Xml Serializing file stream.
        /// </summary>
        /// <param name="writer">The stream writer for the Xml file</param>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("CRC");
            // ExCRC is written as "0" for Include and "1" for Excclude, and the value follows as
            // CRCVal.
            writer.WriteAttribute("ExCRC", this.ExCRC.ToXmlString());
            writer.WriteAttribute("CRCVal", this.Value);
            writer.WriteEndElement();
        }
    }
}
