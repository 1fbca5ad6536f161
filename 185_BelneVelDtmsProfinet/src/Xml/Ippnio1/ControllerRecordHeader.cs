namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    using BelneVel.Dtms.Common;

    /// <summary>
    /// Represents the ControllerRecordHeader element.
    /// </summary>
    public class ControllerRecordHeader : IXmlWritable
    {
        /// <summary>
        /// Gets or sets the CRPriority.
        /// </summary>
        public CRPriority CRPriority { get; set; }

        /// <summary>
        /// Gets or sets the VLanId.
        /// </summary>
        public VLanId VLanId { get; set; }

        /// <summary>
        /// Generates an Xml tag for writing in a Xml Serializing file stream.
        /// </summary>
        /// <param name="writer">The stream writer for the Xml file</param>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("CRHdr");
            // VLID is written before CRPrio. Each of the two enums has only a single valid value;
            // anything else throws.
            writer.WriteAttribute("VLID", this.VLanId.ToXmlString());
            writer.WriteAttribute("CRPrio", this.CRPriority.ToXmlString());
            writer.WriteEndElement();
        }
    }
}
