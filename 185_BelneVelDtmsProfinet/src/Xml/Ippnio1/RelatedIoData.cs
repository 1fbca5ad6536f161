namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    using BelneVel.Dtms.Common;

    /// <summary>
    /// Represents the RelDat element.
    /// </summary>
    public class RelatedIoData : IXmlWritable
    {
        /// <summary>
        /// Gets or sets the SlotNumber.
        /// </summary>
        public ushort SlotNumber { get; set; }

        /// <summary>
        /// Gets or sets the SubSlotNumber.
        /// </summary>
        public ushort SubSlotNumber { get; set; }

        /// <summary>
        /// Generates an Xml tag for writing in a Xml Serializing file stream.
        /// </summary>
        /// <param name="writer">The stream writer for the Xml file</param>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("RelDat");
            // The element holds only slot and subslot numbers, which identify the related data.
            writer.WriteAttribute("SlNr", this.SlotNumber);
            writer.WriteAttribute("SSlNr", this.SubSlotNumber);
            writer.WriteEndElement();
        }
    }
}
