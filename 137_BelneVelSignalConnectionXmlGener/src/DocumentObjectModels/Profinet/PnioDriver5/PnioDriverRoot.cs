/*
 * Builds and writes the Profinet driver configuration with Version 300. Initialize follows the
 * same steps as the other controller-based roots: fixed version values, then a local
 * DeviceInstance when the communication DTM uses its own device stack. A ControllerInstance then
 * holds one Device per remote device DTM, and Validate runs last, which leads to
 * XmlGenerationException on a missing local name or on repeated names or AR user IDs. WriteXml
 * differs in that DeviceInstance and ControllerInstance write their own elements through their
 * WriteXml methods.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Syritia.Fdt.Container;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver2;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver5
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
		/// The target must be an IDtmProxy; any other object fails at the cast below with
		/// InvalidCastException.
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
			Version = new Version(string.Empty, string.Empty, 300);

			IDtmProxy commDtm = (IDtmProxy)target;

			// Local device instance
			if (commDtm.UseDeviceStack())
			{
				// DeviceInstance resolves to the class in this namespace, because types in the
				// enclosing namespace take precedence over those imported by the using directive.
				// That class adds the bit offset and ProfinetVersion attributes.
				DeviceInstance = new DeviceInstance(commDtm);
			}

			// Remote device instances
			var devices = new List<Device>();

			if (commDtm.Children != null && commDtm.Children.Count > 0)
			{
				foreach (IDtmProxy deviceDtm in commDtm.Children[0].Children)
				{
					devices.Add(new Device(deviceDtm, context));
				}
			}

			// With no remote devices, ControllerInstance stays null, so its element is not written
			// and no remote devices are validated.
			if (devices.Count > 0)
			{
				ControllerInstance = new ControllerInstance(commDtm)
				{
					Devices = new System.Collections.ObjectModel.Collection<Device>(devices)
				};
			}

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
			// The xsi attribute comes before landaliaVersion here; attribute order carries no meaning
			// in XML, so either order is accepted.
			writer.WriteAttributeString("xsi", "noNamespaceSchemaLocation", System.Xml.Schema.XmlSchema.InstanceNamespace, "/Roboter/Config/System/Common/Schemes/PNIODriver.xsd");

			// WriteValue on the uint writes the same decimal text that ToString gives in the other
			// roots.
			writer.WriteStartAttribute("landaliaVersion");
			writer.WriteValue(LandaliaVersion);
			writer.WriteEndAttribute();

			if (Version != null)
			{
				Version.WriteXml(writer);
			}

			if (DeviceInstance != null)
			{
				DeviceInstance.WriteXml(writer);
			}

			// The ControllerInstance element, its Device children and their Swap entries all come
			// from ControllerInstance.WriteXml, called while Driver is still open.
			if (ControllerInstance != null)
			{
				ControllerInstance.WriteXml(writer);
			}

			writer.WriteEndElement();   // Driver
		}

		/// <summary>
		/// A null or empty local name is an error. Names are checked for repeats across the local
		/// and remote devices, while AR user IDs are checked only among remote devices. Each repeat
		/// is logged once per later occurrence before false is returned.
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
