/*
 * Builds and writes a Profinet driver configuration by the same steps and with the same element
 * and attribute layout as the root in the PnioDriver2 namespace, including Version arguments of
 * 200. Initialize records the fixed versions and adds a DeviceInstance when the communication DTM
 * uses its own device stack. It groups the remote device DTMs under a ControllerInstance and
 * throws XmlGenerationException if Validate reports problems. WriteXml then writes Driver with its
 * Version, DeviceInstance and ControllerInstance children, spelling out every attribute inline.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Syritia.Fdt.Container;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver2;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver4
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
		/// Requires a non-null context and a target that is an IDtmProxy; the cast below throws
		/// InvalidCastException for any other object.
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

			LandaliaVersion = 1;
			Version = new Version(string.Empty, string.Empty, 200);

			IDtmProxy commDtm = (IDtmProxy)target;

			if (commDtm.UseDeviceStack())
			{
				DeviceInstance = new DeviceInstance(commDtm);
			}

			// Remote devices are collected first so that ControllerInstance is created only when
			// there is at least one; with none, its element is left out entirely.
			var devices = new List<Device>();

			// Only the grandchildren reached through the first child are read as device DTMs. A
			// null or empty Children list means no remote devices.
			if (commDtm.Children != null && commDtm.Children.Count > 0)
			{
				foreach (IDtmProxy deviceDtm in commDtm.Children[0].Children)
				{
					devices.Add(new Device(deviceDtm, context));
				}
			}

			if (devices.Count > 0)
			{
				ControllerInstance = new ControllerInstance(commDtm)
				{
					Devices = new System.Collections.ObjectModel.Collection<Device>(devices)
				};
			}

			// Validate logs each problem before returning, so every repeated name or AR user ID is
			// reported ahead of this single exception.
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

			writer.WriteAttributeString("landaliaVersion", LandaliaVersion.ToString());

			// Because this overload supplies the schema instance namespace, XmlWriter declares the
			// xsi prefix on Driver.
			writer.WriteAttributeString("xsi", "noNamespaceSchemaLocation", System.Xml.Schema.XmlSchema.InstanceNamespace, "/Roboter/Config/System/Common/Schemes/PNIODriver.xsd");

			if (Version != null)
			{
				Version.WriteXml(writer);
			}

			// The local device's attributes are written from its properties here. WriteValue gives
			// bools as true or false and numbers in decimal.
			if (DeviceInstance != null)
			{
				writer.WriteStartElement("DeviceInstance");

				writer.WriteStartAttribute("Name");
				writer.WriteValue(DeviceInstance.InstanceName);
				writer.WriteEndAttribute();

				writer.WriteStartAttribute("PNIODeviceName");
				writer.WriteValue(DeviceInstance.DeviceName);
				writer.WriteEndAttribute();

				writer.WriteStartAttribute("busCycleTime");
				writer.WriteValue(DeviceInstance.BusCycleTime);
				writer.WriteEndAttribute();

				writer.WriteStartAttribute("busTimeout");
				writer.WriteValue(DeviceInstance.BusTimeout);
				writer.WriteEndAttribute();

				writer.WriteStartAttribute("DiagnosticAlarmActive");
				writer.WriteValue(DeviceInstance.DiagnosticAlarmActive);
				writer.WriteEndAttribute();

				writer.WriteEndElement();
			}

			if (ControllerInstance != null)
			{
				writer.WriteStartElement("ControllerInstance");

				writer.WriteStartAttribute("Name");
				writer.WriteValue(ControllerInstance.InstanceName);
				writer.WriteEndAttribute();

				writer.WriteStartAttribute("busCycleTime");
				writer.WriteValue(ControllerInstance.BusCycleTime);
				writer.WriteEndAttribute();

				writer.WriteStartAttribute("busTimeout");
				writer.WriteValue(ControllerInstance.BusTimeout);
				writer.WriteEndAttribute();

				// Devices is a settable collection, hence the null check, though Initialize always
				// assigns it with the remote devices in DTM order.
				if (ControllerInstance.Devices != null)
				{
					foreach (var device in ControllerInstance.Devices)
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

						// Swaps are written as direct children of Device, one element per entry,
						// in list order.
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

								writer.WriteEndElement();
							}
						}

						writer.WriteEndElement();
					}
				}

				writer.WriteEndElement();
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Returns false if the local device name is null or empty, if any name repeats across the
		/// local and remote devices, or if an AR user ID repeats among the remote devices. The
		/// local device's ID is not part of the ID check. Example: remote devices ("a", 1), ("b",
		/// 1), ("a", 2) log MultipleDeviceId for 1 at the second device and MultipleDeviceName for
		/// "a" at the third.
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
				// An empty or null local name is still recorded, so a remote device with the same
				// value is reported as a repeat as well.
				deviceNames.Add(driverRoot.DeviceInstance.DeviceName);
			}

			if (driverRoot.ControllerInstance != null)
			{
				foreach (Device device in driverRoot.ControllerInstance.Devices)
				{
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
