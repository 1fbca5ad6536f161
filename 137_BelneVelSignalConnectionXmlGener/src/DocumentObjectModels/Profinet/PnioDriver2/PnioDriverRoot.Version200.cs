/*
 * Builds and writes the version-200 Profinet driver configuration from a communication DTM.
 * Initialize must run before WriteXml. It sets the fixed version values and creates a
 * DeviceInstance when the DTM uses its own device stack. It wraps each remote device DTM in a
 * Device inside a ControllerInstance, then runs Validate and throws XmlGenerationException if a
 * name or AR user ID check fails. WriteXml turns that state into a Driver element with optional
 * Version, DeviceInstance and ControllerInstance children, and each Device carries its Swap
 * entries.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using BelneVel.SignalConnection.Common;
using Syritia.Fdt.Container;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver2
{
	internal class PnioDriverRoot : IConfigurationDom, IXmlSerializable
	{
		internal ControllerInstance ControllerInstance { get; set; }

		internal DeviceInstance DeviceInstance { get; set; }

		internal uint LandaliaVersion { get; set; }

		internal Version Version { get; set; }

		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// Both arguments are required. The target must be an IDtmProxy, or the cast below throws
		/// InvalidCastException before any device is built.
		/// </summary>
		public void Initialize(IXmlGenerationContext context, object target)
		{
			if (context == null)
			{
				throw new ArgumentNullException(nameof(context));
			}
			if (target == null)
			{
				throw new ArgumentNullException(nameof(target));
			}

			this.LandaliaVersion = 1;
			this.Version = new Version(string.Empty, string.Empty, 200);
			IDtmProxy commDtm = (IDtmProxy)target;

			// Local device instance
			if (commDtm.UseDeviceStack())
			{
				this.DeviceInstance = new DeviceInstance(commDtm);
			}

			// Remote device instances
			var devices = new List<Device>();

			// A null or empty Children list yields no remote devices. Only the children of the
			// first child are read as device DTMs; further children of commDtm are not read.
			if (commDtm.Children != null && commDtm.Children.Count > 0)
			{
				foreach (IDtmProxy deviceDtm in commDtm.Children[0].Children)
				{
					devices.Add(new Device(deviceDtm, context));
				}
			}

			// Without remote devices, ControllerInstance stays null, so WriteXml leaves out its
			// element and Validate skips its checks.
			if (devices.Count > 0)
			{
				this.ControllerInstance = new ControllerInstance(commDtm)
				{
					Devices = new System.Collections.ObjectModel.Collection<Device>(devices)
				};
			}

			// Validate logs every problem before this throws, so one run reports all repeated
			// names and IDs, not just the first. Properties assigned above keep their values after
			// the exception.
			if (!Validate(this, context))
			{
				throw new XmlGenerationException("PNIODriver.xml");
			}
		}

		public void ReadXml(XmlReader reader)
		{
			throw new NotSupportedException();
		}

		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement("Driver");

			// ToString turns the uint 1 into the attribute text "1".
			writer.WriteAttributeString("landaliaVersion", this.LandaliaVersion.ToString());

			// This overload puts noNamespaceSchemaLocation in the XML Schema instance namespace,
			// and XmlWriter adds the matching xmlns:xsi declaration on Driver.
			writer.WriteAttributeString("xsi", "noNamespaceSchemaLocation", System.Xml.Schema.XmlSchema.InstanceNamespace, "/Roboter/Config/System/Common/Schemes/PNIODriver.xsd");

			if (this.Version != null)
			{
				this.Version.WriteXml(writer);
			}

			// The local device's attributes are copied here from its properties rather than by a
			// call into that object. Bool values such as DiagnosticAlarmActive are written as
			// lowercase true or false.
			if (this.DeviceInstance != null)
			{
				writer.WriteStartElement("DeviceInstance");

				writer.WriteStartAttribute("Name");
				writer.WriteValue(this.DeviceInstance.InstanceName);
				writer.WriteEndAttribute();

				writer.WriteStartAttribute("PNIODeviceName");
				writer.WriteValue(this.DeviceInstance.DeviceName);
				writer.WriteEndAttribute();

				writer.WriteStartAttribute("busCycleTime");
				writer.WriteValue(this.DeviceInstance.BusCycleTime);
				writer.WriteEndAttribute();

				writer.WriteStartAttribute("busTimeout");
				writer.WriteValue(this.DeviceInstance.BusTimeout);
				writer.WriteEndAttribute();

				writer.WriteStartAttribute("DiagnosticAlarmActive");
				writer.WriteValue(this.DeviceInstance.DiagnosticAlarmActive);
				writer.WriteEndAttribute();

				writer.WriteEndElement();
			}

			if (this.ControllerInstance != null)
			{
				writer.WriteStartElement("ControllerInstance");

				writer.WriteStartAttribute("Name");
				writer.WriteValue(this.ControllerInstance.InstanceName);
				writer.WriteEndAttribute();

				writer.WriteStartAttribute("busCycleTime");
				writer.WriteValue(this.ControllerInstance.BusCycleTime);
				writer.WriteEndAttribute();

				writer.WriteStartAttribute("busTimeout");
				writer.WriteValue(this.ControllerInstance.BusTimeout);
				writer.WriteEndAttribute();

				// Devices is a settable property, hence the null check; Initialize always assigns
				// it with the remote devices in DTM order.
				if (this.ControllerInstance.Devices != null)
				{
					foreach (var device in this.ControllerInstance.Devices)
					{
						writer.WriteStartElement("Device");

						writer.WriteStartAttribute("Name");
						writer.WriteValue(device.DeviceName);
						writer.WriteEndAttribute();

						writer.WriteStartAttribute("ARUserID");
						writer.WriteValue(device.ArUserId);
						writer.WriteEndAttribute();

						writer.WriteStartAttribute("InputDataLength");
						writer.WriteValue(device.InputDataLength);
						writer.WriteEndAttribute();

						writer.WriteStartAttribute("OutputDataLength");
						writer.WriteValue(device.OutputDataLength);
						writer.WriteStartAttribute("DiagnosticAlarmActive");
						writer.WriteValue(device.DiagnosticAlarmActive);
						writer.WriteEndAttribute();

						writer.WriteStartAttribute("IsActive");
						writer.WriteValue(device.IsActive);
						writer.WriteEndAttribute();

						// Swap elements sit directly inside their Device element, one per entry in
						// list order, with no wrapping element.
						if (device.Swaps != null)
						{
							foreach (var swap in device.Swaps)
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

						writer.WriteEndElement();   // Device
					}
				}

				writer.WriteEndElement();   // ControllerInstance
			}

			writer.WriteEndElement();   // Driver
		}

		/// <summary>
		/// Returns false if the local device name is null or empty, if any name repeats across the
		/// local and remote devices, or if an AR user ID repeats among the remote devices. The
		/// local device's ID takes no part in the ID check. Example: local name "a" with remote
		/// devices ("a", 5) and ("b", 5) logs MultipleDeviceName for "a" and MultipleDeviceId for
		/// 5.
		/// </summary>
		private static bool Validate(PnioDriverRoot driverRoot, IXmlGenerationContext context)
		{
			bool result = true;

			List<string> deviceNames = new List<string>();
			List<uint> arUserIds = new List<uint>();

			if (driverRoot.DeviceInstance != null)
			{
				if (string.IsNullOrEmpty(driverRoot.DeviceInstance.DeviceName))
				{
					context.Log("XmlGeneration.EmptyProfinetDeviceName", Syritia.Components.MessageSeverity.Error);
					result = false;
				}
				// The local name is recorded even when it is empty or null, so a remote device
				// with the same value is also reported as a repeat.
				deviceNames.Add(driverRoot.DeviceInstance.DeviceName);
			}

			if (driverRoot.ControllerInstance != null)
			{
				foreach (var device in driverRoot.ControllerInstance.Devices)
				{
					// A repeat is logged once for each later occurrence: three devices named "x"
					// give two MultipleDeviceName entries.
					if (deviceNames.Contains(device.DeviceName))
					{
						context.Log("XmlGeneration.MultipleDeviceName", Syritia.Components.MessageSeverity.Error, device.DeviceName);
						result = false;
					}
					deviceNames.Add(device.DeviceName);

					if (arUserIds.Contains(device.ArUserId))
					{
						context.Log("XmlGeneration.MultipleDeviceId", Syritia.Components.MessageSeverity.Error, device.ArUserId);
						result = false;
					}
					arUserIds.Add(device.ArUserId);
				}
			}

			return result;
		}
	}
}
