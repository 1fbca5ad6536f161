namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    using BelneVel.Dtms.Common;

    /// <summary>
    /// Represents the ModPara element.
    /// </summary>
    public class ModuleParameter : IXmlWritable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleParameter"/> class.
        /// </summary>
        public ModuleParameter()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleParameter"/> class.
        /// </summary>
        /// <param name="slotNumber">The slot number.</param>
        public ModuleParameter(ushort slotNumber)
        {
            // Modules built with this constructor get the fixed CEId "ceModule", and their name
            // and equipment id markers are excluded from the CRC. The parameterless constructor
            // leaves all of these null, which makes WriteXml throw.
            this.CeId = "ceModule";
            this.FdcmlFile = string.Empty;
            this.ModEquId = new ModEquId { ExCRC = ExCRC.Excclude };
            this.ModuleName = new ModName { ExCRC = ExCRC.Excclude };
            this.SlotNumber = slotNumber;
        }

        /// <summary>
        /// Gets or sets the CEID.
        /// </summary>
        public string CeId { get; set; }

        /// <summary>
        /// Gets or sets the filename of the FDCML file.
        /// </summary>
        public string FdcmlFile { get; set; }

        /// <summary>
        /// Gets or sets the ModEquId.
        /// </summary>
        public ModEquId ModEquId { get; set; }

        /// <summary>
        /// Gets or sets the ModuleName.
        /// </summary>
        public ModName ModuleName { get; set; }

        /// <summary>
        /// Gets or sets the slot number.
        /// </summary>
        public ushort SlotNumber { get; set; }

        /// <summary>
        /// Generates an Xml tag for writing in a Xml Serializing file stream.
        /// </summary>
        /// <param name="writer">The stream writer for the Xml file</param>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("ModPara");
            // SlNr has to be written before the child elements, because XmlWriter does not allow
            // attributes after a child has been started.
            writer.WriteAttribute("SlNr", this.SlotNumber);
            this.ModuleName.WriteXml(writer);
            this.ModEquId.WriteXml(writer);
            writer.WriteElement("FDCMLFile", this.FdcmlFile);
            writer.WriteElement("CEId", this.CeId);
            writer.WriteEndElement();
        }
    }
}
