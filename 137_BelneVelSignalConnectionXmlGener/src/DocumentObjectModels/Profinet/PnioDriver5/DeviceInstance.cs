/*
 * Describes the local device for the PnioDriver5 driver root and writes it as one DeviceInstance
 * element. The constructor passes the communication DTM to DeviceBase and then copies values from
 * DTM calls: the bus timing, the enable flags, the 1-based indexes of the bus error and
 * maintenance bits, and the Profinet version. Each index becomes the 0-based offset used in the
 * output. WriteXml writes these values as attributes, together with DeviceName and
 * DiagnosticAlarmActive from DeviceBase.
 */
using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver2;
using System.Xml.Schema;
using System.Xml;
using System.Xml.Serialization;
using Syritia.Fdt.Container;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver5
{
	internal class DeviceInstance : DeviceBase, IXmlSerializable
	{
		internal DeviceInstance(IDtmProxy communicationDtm)
			: base(communicationDtm)
		{
			// The instance name is fixed, so every local device is written with Name PNIO-DEV.
			this.InstanceName = "PNIO-DEV";
			this.BusCycleTime = communicationDtm.SlaveBusCycleTime();
			this.BusTimeout = communicationDtm.SlaveBusTimeout();
			this.EnableBusErrorBit = communicationDtm.EnableBusErrorBit();
			// Each index from the DTM is lowered by one before narrowing to ushort: an index of 1
			// gives offset 0, and an index of 8 gives offset 7.
			this.BusErrorBitOffset = (ushort)(communicationDtm.IndexBusError() - 1);		// Profinet implementation uses 0-based index for bit offsets
			this.EnableMaintenanceRequestBit = communicationDtm.EnableMaintenanceRequestBit();
			this.MaintenanceRequestBitOffset = (ushort)(communicationDtm.IndexMaintenanceRequest() - 1);	// Profinet implementation uses 0-based index for bit offsets
			this.EnableMaintenanceDemandBit = communicationDtm.EnableMaintenanceDemandBit();
			this.MaintenanceDemandBitOffset = (ushort)(communicationDtm.IndexMaintenanceDemand() - 1);		// Profinet implementation uses 0-based index for bit offsets
			// ProfinetVersion is kept as a string and written unchanged as the ProfinetVersion
			// attribute.
			this.ProfinetVersion = communicationDtm.ProfinetVersion();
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

		internal string ProfinetVersion { get; set; }

		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Attribute order is fixed: name and timing first, then ProfinetVersion, then each enable
		/// flag followed by its 0-based offset.
		/// </summary>
		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement("DeviceInstance");

			writer.WriteStartAttribute("Name");
			writer.WriteValue(this.InstanceName);
			writer.WriteEndAttribute();

			// DeviceName and DiagnosticAlarmActive are not declared here; they come from
			// DeviceBase, whose constructor receives the same DTM.
			writer.WriteStartAttribute("PNIODeviceName");
			writer.WriteValue(this.DeviceName);
			writer.WriteEndAttribute();

			writer.WriteStartAttribute("busCycleTime");
			writer.WriteValue(this.BusCycleTime);
			writer.WriteEndAttribute();

			writer.WriteStartAttribute("busTimeout");
			writer.WriteValue(this.BusTimeout);
			writer.WriteEndAttribute();

			writer.WriteStartAttribute("DiagnosticAlarmActive");
			writer.WriteValue(this.DiagnosticAlarmActive);
			writer.WriteEndAttribute();

			writer.WriteStartAttribute("ProfinetVersion");
			writer.WriteValue(this.ProfinetVersion);
			writer.WriteEndAttribute();

			// Each offset is written whether or not its enable flag is set, so the offset
			// attribute is always present.
			writer.WriteStartAttribute("EnableBusErrorBit");
			writer.WriteValue(this.EnableBusErrorBit);
			writer.WriteEndAttribute();

			writer.WriteStartAttribute("BusErrorBitOffset");
			writer.WriteValue(this.BusErrorBitOffset);
			writer.WriteEndAttribute();

			writer.WriteStartAttribute("EnableMaintenanceRequestBit");
			writer.WriteValue(this.EnableMaintenanceRequestBit);
			writer.WriteEndAttribute();

			writer.WriteStartAttribute("MaintenanceRequestBitOffset");
			writer.WriteValue(this.MaintenanceRequestBitOffset);
			writer.WriteEndAttribute();

			writer.WriteStartAttribute("EnableMaintenanceDemandBit");
			writer.WriteValue(this.EnableMaintenanceDemandBit);
			writer.WriteEndAttribute();

			writer.WriteStartAttribute("MaintenanceDemandBitOffset");
			writer.WriteValue(this.MaintenanceDemandBitOffset);
			writer.WriteEndAttribute();

			writer.WriteEndElement();   // DeviceInstance
		}
	}
}
