namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    using BelneVel.Dtms.Common;
    using BelneVel.Dtms.Profinet.Xml.Interfaces;

    /// <summary>
    /// Represents the ApiSubModule element.
    /// </summary>
    public class RelatedApiSubModule : IXmlWritable
    {
        /// <summary>
        /// Gets or sets the Api.
        /// </summary>
        public uint Api { get; set; }

        /// <summary>
        /// Gets or sets the ModuleId.
        /// </summary>
        public uint ModuleId { get; set; }

        /// <summary>
        /// Gets or sets the ModuleProperties.
        /// </summary>
        public ushort ModuleProperties { get; set; }

        /// <summary>
        /// Gets or sets the SlotNumber.
        /// </summary>
        public ushort SlotNumber { get; set; }

        /// <summary>
        /// Gets or sets the SubModules associated to this ApiSubModule.
        /// </summary>
        public ISubmodule[] Submodules { get; set; }

        /// <summary>
        /// Generates an Xml tag for writing in a Xml Serializing file stream.
        /// </summary>
        /// <param name="writer">The stream writer for the Xml file</param>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("APISM");
            writer.WriteAttribute("API", this.Api);
            writer.WriteAttribute("SlNr", this.SlotNumber);
            writer.WriteAttribute("ModID", this.ModuleId);
            writer.WriteAttribute("ModProp", this.ModuleProperties);
            // SMCnt equals the array length. A null Submodules array throws.
            writer.WriteArray("SMs", this.Submodules, "SMCnt");
            writer.WriteEndElement();
        }
    }
}
