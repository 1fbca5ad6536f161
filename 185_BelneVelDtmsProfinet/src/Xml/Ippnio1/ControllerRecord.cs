namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    using System.Net.NetworkInformation;
    using BelneVel.Dtms.Common;

    /// <summary>
    /// Represents the ControllerRecord element.
    /// </summary>
    public class ControllerRecord : IXmlWritable
    {
        /// <summary>
        /// Gets or sets the ApiParameters.
        /// </summary>
        public ApiParameter[] ApiParameters { get; set; }

        /// <summary>
        /// Gets or sets the BlockVersion.
        /// </summary>
        public ushort BlockVersion { get; set; }

        /// <summary>
        /// Gets or sets the ControllerRecordDirection.
        /// </summary>
        public ControllerRecordDirection ControllerRecordDirection { get; set; }

        /// <summary>
        /// Gets or sets the CrId.
        /// </summary>
        public ushort CrId { get; set; }

        /// <summary>
        /// Gets or sets the DataHold.
        /// </summary>
        public ushort DataHold { get; set; }

        /// <summary>
        /// Gets or sets the DataLength.
        /// </summary>
        public ushort DataLength { get; set; }

        /// <summary>
        /// Gets or sets the FrameID.
        /// </summary>
        public ushort FrameID { get; set; }

        /// <summary>
        /// Gets or sets the FrameOffset.
        /// </summary>
        public FrameOffset FrameOffset { get; set; }

        /// <summary>
        /// Gets or sets the Header.
        /// </summary>
        public ControllerRecordHeader Header { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether media redundancy is supported.
        /// </summary>
        public bool MediaRedundancy { get; set; }

        /// <summary>
        /// Gets or sets the multicast address.
        /// </summary>
        public PhysicalAddress MulticastAddress { get; set; }

        /// <summary>
        /// Gets or sets the phase.
        /// </summary>
        public ushort Phase { get; set; }

        /// <summary>
        /// Gets or sets the reductionratio.
        /// </summary>
        public ushort Reductionratio { get; set; }

        /// <summary>
        /// Gets or sets the RealTimeClass.
        /// </summary>
        public RealTimeClass RtClass { get; set; }

        /// <summary>
        /// Gets or sets the SendClock.
        /// </summary>
        public ushort SendClock { get; set; }

        /// <summary>
        /// Gets or sets the Sequenze.
        /// </summary>
        public ushort Sequenze { get; set; }

        /// <summary>
        /// Gets or sets the Watchdog.
        /// </summary>
        public ushort Watchdog { get; set; }

        /// <summary>
        /// Generates an Xml tag for writing in a Xml Serializing file stream.
        /// </summary>
        /// <param name="writer">The stream writer for the Xml file</param>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // All attributes have to be written before Header, because XmlWriter does not allow
            // attributes after the first child element.
            writer.WriteStartElement("CRPara");
            writer.WriteAttribute("BlVers", this.BlockVersion);
            writer.WriteAttribute("CRID", this.CrId);
            // Each enum value must have a mapping in EnumHelper. An unmapped value throws and
            // stops writing partway through the element.
            writer.WriteAttribute("RTCls", this.RtClass.ToXmlString());
            writer.WriteBoolAttribute("MdRedn", this.MediaRedundancy);
            writer.WriteAttribute("CRTyp", this.ControllerRecordDirection.ToXmlString());
            writer.WriteAttribute("DatLn", this.DataLength);
            writer.WriteAttribute("FrID", this.FrameID);
            writer.WriteAttribute("SndClc", this.SendClock);
            writer.WriteAttribute("RedRat", this.Reductionratio);
            writer.WriteAttribute("Phs", this.Phase);
            writer.WriteAttribute("Seq", this.Sequenze);
            // FrameOffset only supports BestEffort. Any other value throws a plain Exception
            // instead of an ArgumentException.
            writer.WriteAttribute("FrOffst", this.FrameOffset.ToXmlString());
            writer.WriteAttribute("WtchD", this.Watchdog);
            writer.WriteAttribute("DatHld", this.DataHold);
            this.Header.WriteXml(writer);
            // The multicast address is written as six decimal byte attributes, d1 to d6. It must
            // be at least 6 bytes long, and a null address throws.
            writer.WriteElement("MCAddr", this.MulticastAddress);
            // The APICnt attribute holds the array length. A null ApiParameters array throws,
            // while an empty array writes APICnt 0 with no children.
            writer.WriteArray("RelAPICRs", this.ApiParameters, "APICnt");
            writer.WriteEndElement();
        }
    }
}
