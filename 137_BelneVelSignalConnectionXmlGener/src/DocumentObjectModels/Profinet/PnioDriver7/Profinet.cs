namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver7
{
    using Syritia.Fdt.Container;
    using BelneVel.AtomsServices.FeatureAccess;
    using BelneVel.SignalConnection.Common;
    using System;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    /// Contains the Profinet device definition.
    /// </summary>
    internal class Profinet : IXmlSerializable
    {
        /// <summary>
        /// Stays null below firmware 8.5.0, so the DeviceID attribute is omitted there.
        /// </summary>
        internal string DeviceId;

        internal string DeviceName;

        internal string SnmpPassword;

        internal System.Version ProfinetVersion;

        internal Profinet(IDtmProxy communicationDtm)
        {
            DeviceName = Extension.StationName(communicationDtm);
            SnmpPassword = Extension.SnmpPassword(communicationDtm);
            var profinetInformationService = communicationDtm?.SyritiaFdtContainer?.Site?.GetService(typeof(IProfinetInformationService)) as IProfinetInformationService;
            // Without the information service the version is 0.0, which is below 4.1.0, so no SNMP
            // password is written.
            ProfinetVersion = profinetInformationService != null ? profinetInformationService.GetVersion() : new System.Version();

            // DeviceId is mandatory from firmware version 8.5.0
            var firmwareVersion = Extension.FirmwareVersion(communicationDtm);
            // Unlike DeviceInstance, an empty or null firmware string is treated as old here and
            // never parsed.
            if (!string.IsNullOrEmpty(firmwareVersion) && new System.Version(firmwareVersion) >= new System.Version("8.5.0"))
            {
                DeviceId = "768";
            }
        }

        /// <summary>
        /// Gets the schema.
        /// </summary>
        /// <returns>
        /// An XmlSchema that describes the XML representation of the object
        /// that is produced by the WriteXml method and consumed by the
        /// ReadXml method or null.
        /// </returns>
        public XmlSchema GetSchema() => null;

        /// <summary>
        /// Reads the XML.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <exception cref="NotSupportedException">Profinet.ReadXml() is not supported</exception>
        public void ReadXml(XmlReader reader) => throw new NotSupportedException();

        /// <summary>
        /// Writes the XML.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("PROFINET");

            // Write out the PNIODeviceName attribute
            writer.WriteStartAttribute("PNIODeviceName");
            writer.WriteValue(DeviceName);
            writer.WriteEndAttribute();

            // Write out the DeviceID attribute, if it exist
            if (!string.IsNullOrEmpty(DeviceId))
            {
                writer.WriteStartAttribute("DeviceID");
                writer.WriteValue(DeviceId);
                writer.WriteEndAttribute();
            }

            // Write out SNMP_Password attribute if Profinet stack version is 4.1.0 or higher
            if (ProfinetVersion >= new System.Version(4, 1, 0))
            {
                if ((ProfinetVersion < new System.Version(4, 1, 1)) || string.IsNullOrEmpty(SnmpPassword))
                {
                    // This overwrites the field, so the default persists after the first write.
                    SnmpPassword = "LANDALIA";
                }

                writer.WriteStartAttribute("SNMP_Password");
                writer.WriteValue(SnmpPassword);
                writer.WriteEndAttribute();
            }

            writer.WriteEndElement();
        }
    }
}
