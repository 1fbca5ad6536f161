namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    using System;
    using BelneVel.Dtms.Common;
    using BelneVel.Dtms.Profinet.Xml.Interfaces;

    /// <summary>
    /// Represents the Version element.
    /// </summary>
    public class IppnioVersion : IIppnioVersion
    {
        /// <summary>
        /// Gets the default instance.
        /// </summary>
        /// <returns>the default instance.</returns>
        public static IppnioVersion GetDefaultInstance()
        {
            // The default package version uses a fixed config broker version and a fixed CRC
            // value, marked as excluded from CRC.
            return new IppnioVersion
            {
                Uuid = Uuid.GetDefaultInstance(),
                ConfigBrokerVersion = new Version("14.2.3.6"),
                Crc = new Crc { ExCRC = ExCRC.Excclude, Value = 1324768559u }
            };
        }

        /// <summary>
        /// Gets or sets the Crc.
        /// </summary>
        public Crc Crc { get; set; }

        /// <summary>
        /// Gets or sets the Uuid.
        /// </summary>
        public Uuid Uuid { get; set; }

        /// <summary>
        /// Gets or sets the Version.
        /// </summary>
        public Version ConfigBrokerVersion { get; set; }

        /// <summary>
        /// Generates an Xml tag for writing in a Xml Serializing file stream.
        /// </summary>
        /// <param name="writer">The stream writer for the Xml file</param>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("Version");

            // the IPPNIOConfigBroker expects the version in order IPPNIO <- Uuid <- CrC
            this.Uuid.WriteXml(writer);
            // ToString(4) needs all four version fields. A version with fewer components, such as
            // new Version("14.2"), throws ArgumentException.
            writer.WriteElement("CfgBrokerVersion", this.ConfigBrokerVersion.ToString(4));
            this.Crc.WriteXml(writer);

            writer.WriteEndElement();
        }
    }
}
