/*
 * Collects the device-stack settings of the communication DTM and writes them as one
 * DeviceInstance element. The constructor does all the reading: slave bus cycle time and timeout,
 * plus an enable flag, an invert flag and a zero-based offset for each of four bits (bus error,
 * maintenance request, maintenance demand and diagnostic alarm). It also reads ProfinetVersion
 * only for older firmware and the PROFIenergy modes only when they are enabled. WriteXml only
 * serializes these values, adds the inherited DiagnosticAlarmActive, and skips the ProfinetVersion
 * attribute and the PROFIenergy child when they are null. No device name is written here.
 * PnioDriverRoot builds this object only when the DTM uses the device stack.
 */
namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver7
{
    using Syritia.Components;
    using Syritia.Fdt.Container;
    using System;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using DeviceBase8 = XmlGeneration.DocumentObjectModels.Profinet.PnioDriver2.DeviceBase;

    /// <summary>
    /// Contains the necessary data for creating an Profinet device instance.
    /// </summary>
    internal class DeviceInstance : DeviceBase8, IXmlSerializable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceInstance" /> class.
        /// </summary>
        /// <param name="communicationDtm">The communication DTM.</param>
        internal DeviceInstance(IDtmProxy communicationDtm) : base(communicationDtm)
        {
            // The instance name is fixed, not read from the DTM, and is written as the Name
            // attribute.
            InstanceName = "PNIO-DEV";
            // Uses the slave timing values of the DTM, while ControllerInstance reads the master
            // values for its own element.
            BusCycleTime = Extension.SlaveBusCycleTime(communicationDtm);
            BusTimeout = Extension.SlaveBusTimeout(communicationDtm);
            EnableBusErrorBit = Extension.EnableBusErrorBit(communicationDtm);
            // Each bit has an enable, an invert and an offset value. WriteXml writes them as three
            // adjacent attributes in that same order.
            InvertBusErrorBit = Extension.InvertBusErrorBit(communicationDtm);
            // Each offset is the DTM's one-based index minus one, cast to ushort. Index 1 gives
            // offset 0 and index 16 gives 15. Index 0 wraps to 65535 unless checked arithmetic is
            // enabled.
            BusErrorBitOffset = ((ushort)(Extension.IndexBusError(communicationDtm) - 1));
            EnableMaintenanceRequestBit = Extension.EnableMaintenanceRequestBit(communicationDtm);
            InvertMaintenanceRequestBit = Extension.InvertMaintenanceRequestBit(communicationDtm);
            MaintenanceRequestBitOffset = ((ushort)(Extension.IndexMaintenanceRequest(communicationDtm) - 1));
            EnableMaintenanceDemandBit = Extension.EnableMaintenanceDemandBit(communicationDtm);
            InvertMaintenanceDemandBit = Extension.InvertMaintenanceDemandBit(communicationDtm);
            MaintenanceDemandBitOffset = ((ushort)(Extension.IndexMaintenanceDemand(communicationDtm) - 1));
            EnableDiagnosticAlarmBit = Extension.EnableDiagnosticAlarmBit(communicationDtm);
            InvertDiagnosticAlarmBit = Extension.InvertDiagnosticAlarmBit(communicationDtm);
            // The diagnostic alarm offset follows the same index-minus-one rule as the other three
            // bits.
            DiagnosticAlarmBitOffset = ((ushort)(Extension.IndexDiagnosticAlram(communicationDtm) - 1));

            // ProfinetVersion is only written for firmware versions below 8.5.0
            var firmwareVersion = Extension.FirmwareVersion(communicationDtm);
            // A null or empty firmware version counts as older than 8.5.0 and keeps the attribute.
            // A malformed string makes the Version constructor throw here. Version 8.5 or later
            // leaves ProfinetVersion null, so WriteXml drops it.
            if (string.IsNullOrWhiteSpace(firmwareVersion) || new System.Version(firmwareVersion) < new System.Version("8.5.0"))
            {
                ProfinetVersion = Extension.ProfinetVersion(communicationDtm);
            }

            // When this flag is not true, ProfiEnergy stays null and WriteXml omits the
            // PROFIenergy element entirely.
            if (Extension.EnableProfiEnergy(communicationDtm) == true)
            {
                // PnioDriver6.ProfiEnergy fills two modes through PeMode.Create, DriveBusOff (1)
                // then Hibernate (254). Each mode has pause, minimum-stay and operate times taken
                // from the DTM.
                this.ProfiEnergy = new PnioDriver6.ProfiEnergy(communicationDtm);
            }
        }

        internal uint BusCycleTime { get; set; }

        internal ushort BusErrorBitOffset { get; set; }

        internal uint BusTimeout { get; set; }

        internal bool EnableBusErrorBit { get; set; }

        internal bool InvertBusErrorBit { get; set; }

        internal bool EnableMaintenanceDemandBit { get; set; }

        internal bool InvertMaintenanceDemandBit { get; set; }

        internal bool EnableMaintenanceRequestBit { get; set; }

        internal bool InvertMaintenanceRequestBit { get; set; }

        internal bool EnableDiagnosticAlarmBit { get; set; }

        internal bool InvertDiagnosticAlarmBit { get; set; }

        internal string InstanceName { get; set; }

        internal ushort MaintenanceDemandBitOffset { get; set; }

        internal ushort MaintenanceRequestBitOffset { get; set; }

        internal ushort DiagnosticAlarmBitOffset { get; set; }

        /// <summary>
        /// Gets or sets the Profi energy parameters.
        /// </summary>
        internal PnioDriver6.ProfiEnergy ProfiEnergy { get; set; }

        /// <summary>
        /// Gets or sets the profinet version supported by DTM.
        /// </summary>
        internal string ProfinetVersion { get; set; }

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
        /// <exception cref="NotSupportedException">DeviceInstance.ReadXml() is not supported</exception>
        public void ReadXml(XmlReader reader) => throw new NotSupportedException();

        /// <summary>
        /// Writes the XML.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void WriteXml(XmlWriter writer)
        {
            // The order of the calls below is the attribute order in the output. All attributes
            // must come before the PROFIenergy child, because XmlWriter closes the start tag once
            // content is written.
            writer.WriteStartElement("DeviceInstance");
            writer.WriteStartAttribute("Name");
            writer.WriteValue(InstanceName);
            writer.WriteEndAttribute();

            // XML attribute names are case-sensitive, so busCycleTime and busTimeout must keep
            // their lower-case first letter.
            writer.WriteStartAttribute("busCycleTime");
            writer.WriteValue(BusCycleTime);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("busTimeout");
            writer.WriteValue(BusTimeout);
            writer.WriteEndAttribute();

            // Inherited from the base class, and never set by this class.
            writer.WriteStartAttribute("DiagnosticAlarmActive");
            writer.WriteValue(DiagnosticAlarmActive);
            writer.WriteEndAttribute();

            // Only null omits the attribute. An empty string still writes an empty ProfinetVersion
            // attribute.
            if (ProfinetVersion != null)
            {
                writer.WriteStartAttribute("ProfinetVersion");
                writer.WriteValue(ProfinetVersion);
                writer.WriteEndAttribute();
            }

            writer.WriteStartAttribute("EnableBusErrorBit");
            writer.WriteValue(EnableBusErrorBit);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("InvertBusErrorBit");
            writer.WriteValue(InvertBusErrorBit);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("BusErrorBitOffset");
            // Written as a decimal number, for example 0 when the DTM index is 1.
            writer.WriteValue(BusErrorBitOffset);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("EnableMaintenanceRequestBit");
            writer.WriteValue(EnableMaintenanceRequestBit);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("InvertMaintenanceRequestBit");
            writer.WriteValue(InvertMaintenanceRequestBit);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("MaintenanceRequestBitOffset");
            writer.WriteValue(MaintenanceRequestBitOffset);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("EnableMaintenanceDemandBit");
            writer.WriteValue(EnableMaintenanceDemandBit);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("InvertMaintenanceDemandBit");
            writer.WriteValue(InvertMaintenanceDemandBit);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("MaintenanceDemandBitOffset");
            writer.WriteValue(MaintenanceDemandBitOffset);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("EnableDiagnosticAlarmBit");
            writer.WriteValue(EnableDiagnosticAlarmBit);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("InvertDiagnosticAlarmBit");
            writer.WriteValue(InvertDiagnosticAlarmBit);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("DiagnosticAlarmBitOffset");
            writer.WriteValue(DiagnosticAlarmBitOffset);
            writer.WriteEndAttribute();

            // The PROFIenergy child is written last inside DeviceInstance and holds one PEMode
            // element per mode.
            if (this.ProfiEnergy != null)
            {
                this.ProfiEnergy.WriteXml(writer);
            }

            writer.WriteEndElement();
        }
    }
}
