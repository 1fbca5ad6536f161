namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver6
{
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
            // Device stack settings for this driver generation, without invert flags and the
            // diagnostic-alarm bit.
            InstanceName = "PNIO-DEV";
            BusCycleTime = Extension.SlaveBusCycleTime(communicationDtm);
            BusTimeout = Extension.SlaveBusTimeout(communicationDtm);
            EnableBusErrorBit = Extension.EnableBusErrorBit(communicationDtm);
            // The DTM index is one-based and the offset zero-based: index 1 gives 0. An index of 0
            // wraps to 65535.
            BusErrorBitOffset = ((ushort)(Extension.IndexBusError(communicationDtm) - 1));
            EnableMaintenanceRequestBit = Extension.EnableMaintenanceRequestBit(communicationDtm);
            // Same one-based to zero-based conversion as the bus error bit.
            MaintenanceRequestBitOffset = ((ushort)(Extension.IndexMaintenanceRequest(communicationDtm) - 1));
            EnableMaintenanceDemandBit = Extension.EnableMaintenanceDemandBit(communicationDtm);
            // Same one-based to zero-based conversion as the bus error bit.
            MaintenanceDemandBitOffset = ((ushort)(Extension.IndexMaintenanceDemand(communicationDtm) - 1));
            // In this generation the version is always set and written, whatever the firmware.
            ProfinetVersion = Extension.ProfinetVersion(communicationDtm);

            if (Extension.EnableProfiEnergy(communicationDtm) == true)
            {
                this.ProfiEnergy = new ProfiEnergy(communicationDtm);
            }
        }

        internal uint BusCycleTime { get; set; }

        internal ushort BusErrorBitOffset { get; set; }

        internal uint BusTimeout { get; set; }

        internal bool EnableBusErrorBit { get; set; }

        internal bool EnableMaintenanceDemandBit { get; set; }

        internal bool EnableMaintenanceRequestBit { get; set; }

        internal string InstanceName { get; set; }

        internal ushort MaintenanceDemandBitOffset { get; set; }

        internal ushort MaintenanceRequestBitOffset { get; set; }

        /// <summary>
        /// Gets or sets the Profi energy parameters.
        /// </summary>
        internal ProfiEnergy ProfiEnergy { get; set; }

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
            writer.WriteStartElement("DeviceInstance");

            // Write out the Name attribute
            writer.WriteStartAttribute("Name");
            writer.WriteValue(InstanceName);
            writer.WriteEndAttribute();

            // Here the station name sits on DeviceInstance, whereas generation 7 writes it on a
            // separate PROFINET element.
            writer.WriteStartAttribute("PNIODeviceName");
            writer.WriteValue(DeviceName);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("busCycleTime");
            writer.WriteValue(BusCycleTime);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("busTimeout");
            writer.WriteValue(BusTimeout);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("DiagnosticAlarmActive");
            writer.WriteValue(DiagnosticAlarmActive);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("ProfinetVersion");
            writer.WriteValue(ProfinetVersion);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("EnableBusErrorBit");
            writer.WriteValue(EnableBusErrorBit);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("BusErrorBitOffset");
            writer.WriteValue(BusErrorBitOffset);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("EnableMaintenanceRequestBit");
            writer.WriteValue(EnableMaintenanceRequestBit);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("MaintenanceRequestBitOffset");
            writer.WriteValue(MaintenanceRequestBitOffset);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("EnableMaintenanceDemandBit");
            writer.WriteValue(EnableMaintenanceDemandBit);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("MaintenanceDemandBitOffset");
            writer.WriteValue(MaintenanceDemandBitOffset);
            writer.WriteEndAttribute();

            // PROFIenergy child comes after every attribute, as XML requires.
            if (this.ProfiEnergy != null)
            {
                this.ProfiEnergy.WriteXml(writer);
            }
            
            writer.WriteEndElement();
        }
    }
}
