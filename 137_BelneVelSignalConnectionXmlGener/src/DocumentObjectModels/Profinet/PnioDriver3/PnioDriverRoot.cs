/*
 * Builds and writes the Profinet driver configuration in the layout with one DriverInstance
 * element per Profinet bus instance. Initialize reads the Profinet bus type from the context,
 * records its name, and creates a ProfinetInstance for each bus instance. Each ProfinetInstance
 * gathers and validates its devices while it is constructed, so a validation failure surfaces as
 * an exception from Initialize. WriteXml then emits Driver with those instances, their devices,
 * DeviceInfo and Swap children. Here the local device is not a separate element but one entry in
 * each device list.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver2;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver3
{
	internal class PnioDriverRoot : IConfigurationDom, IXmlSerializable
	{
		internal string BusName { get; set; }

		internal List<ProfinetInstance> DriverInstance { get; set; }

		internal int LandaliaVersion { get; set; }

		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// Only context is checked; target is never read, because every value comes from the
		/// context's Profinet bus type.
		/// </summary>
		public void Initialize(IXmlGenerationContext context, object target)
		{
			if (context == null)
			{
				throw new ArgumentNullException(nameof(context));
			}

			this.LandaliaVersion = 1;

			IBusType busType = context.Fieldbusses[Fieldbus.Profinet];
			this.BusName = busType.Name;

			// The list is replaced on each call, so running Initialize again rebuilds the
			// instances instead of appending to them.
			this.DriverInstance = new List<ProfinetInstance>();
			// Instances are added in the bus type's enumeration order, which becomes the order of
			// the DriverInstance elements.
			foreach (IBusInstance instance in busType.Instances)
			{
				this.DriverInstance.Add(new ProfinetInstance(context, instance));
			}
		}

		public void ReadXml(XmlReader reader)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Requires Initialize to have run first: DriverInstance and each instance's Devices are
		/// enumerated without null checks.
		/// </summary>
		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement("Driver");

			writer.WriteAttributeString("landaliaVersion", LandaliaVersion.ToString());

			writer.WriteAttributeString("busName", BusName);

			writer.WriteAttributeString("xsi", "noNamespaceSchemaLocation", System.Xml.Schema.XmlSchema.InstanceNamespace, "/Roboter/Config/System/Common/Schemes/PNIODriver.xsd");

			foreach (ProfinetInstance instance in DriverInstance)
			{
				writer.WriteStartElement("DriverInstance");

				writer.WriteAttributeString("busInstanceName", instance.BusInstanceName);

				writer.WriteStartAttribute("busCycleTime");
				writer.WriteValue(instance.BusCycleTime);
				writer.WriteEndAttribute();

				writer.WriteStartAttribute("busTimeout");
				writer.WriteValue(instance.BusTimeout);
				writer.WriteEndAttribute();

				// Devices is written even for an instance with no devices, giving an empty Devices
				// element.
				writer.WriteStartElement("Devices");

				foreach (ProfinetDevice device in instance.Devices)
				{
					writer.WriteStartElement("Device");

					// All identifying attributes of the device, from Name to IsActive, sit on this
					// DeviceInfo element rather than on Device itself.
					writer.WriteStartElement("DeviceInfo");

					writer.WriteAttributeString("Name", device.DeviceInfo.Name);

					writer.WriteStartAttribute("ARUserID");
					writer.WriteValue(device.DeviceInfo.Id);
					writer.WriteEndAttribute();

					writer.WriteStartAttribute("InputCRID");
					writer.WriteValue(device.DeviceInfo.InputId);
					writer.WriteEndAttribute();

					writer.WriteStartAttribute("OutputCRID");
					writer.WriteValue(device.DeviceInfo.OutputId);
					writer.WriteEndAttribute();

					writer.WriteStartAttribute("InputDataLength");
					writer.WriteValue(device.DeviceInfo.InputDataLength);
					writer.WriteEndAttribute();

					writer.WriteStartAttribute("OutputDataLength");
					writer.WriteValue(device.DeviceInfo.OutputDataLength);
					writer.WriteEndAttribute();

					writer.WriteStartAttribute("DiagnosticAlarmActive");
					writer.WriteValue(device.DeviceInfo.DiagnosticAlarmActive);
					writer.WriteEndAttribute();

					writer.WriteStartAttribute("IsActive");
					writer.WriteValue(device.DeviceInfo.IsActive);
					writer.WriteEndAttribute();

					// DeviceInfo is closed before the swaps are written, so Swap elements are
					// siblings of DeviceInfo inside Device.
					writer.WriteEndElement();

					if (device.Swaps != null)
					{
						foreach (Swap swap in device.Swaps)
						{
							writer.WriteStartElement("Swap");

							writer.WriteStartAttribute("Offset");
							writer.WriteValue(swap.Offset);
							writer.WriteEndAttribute();

							writer.WriteStartAttribute("Length");
							writer.WriteValue(swap.Length);
							writer.WriteEndAttribute();

							writer.WriteStartAttribute("IsInput");
							writer.WriteValue(swap.IsInput);
							writer.WriteEndAttribute();

							writer.WriteEndElement();   // Swap
						}
					}

					writer.WriteEndElement(); // Device
				}

				writer.WriteEndElement();   // Devices
				writer.WriteEndElement();   // DriverInstance
			}

			writer.WriteEndElement();// Driver
		}
	}
}
