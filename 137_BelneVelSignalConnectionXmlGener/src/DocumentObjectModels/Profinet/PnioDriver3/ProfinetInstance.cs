/*
 * Gathers the devices written under one DriverInstance element. The constructor takes the first
 * Profinet communication DTM from the context and adds that DTM itself as a device when it uses
 * its own device stack. It then adds each device DTM below its first child, checks every pair for
 * a repeated name or ID, and throws XmlGenerationException after logging all repeats. The bus
 * instance supplies only the name; cycle time and timeout are fixed.
 */
using System.Collections.Generic;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver1;
using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver2;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver3
{
	internal class ProfinetInstance
	{
		internal ProfinetInstance(IXmlGenerationContext context, IBusInstance instance)
		{
			// These values are set before the null check and never taken from the bus instance;
			// they appear as busCycleTime 8 and busTimeout 20000.
			BusCycleTime = 8;
			BusTimeout = 20000;
			if (instance == null)
			{
				throw new System.ArgumentNullException(nameof(instance));
			}

			this.BusInstanceName = instance.Name;

			var devices = new List<ProfinetDevice>();

			// The device list comes from the first Profinet communication DTM in the context, so
			// every ProfinetInstance built from the same context collects the same devices.
			Syritia.Fdt.Container.IDtmProxy commDtm = context.CommunicationDtms[Fieldbus.Profinet][0];
			// When the DTM runs its own device stack, it is listed first, ahead of the remote
			// devices, and goes through the same duplicate checks.
			if (commDtm.UseDeviceStack())
			{
				devices.Add(new ProfinetDevice(context, commDtm));
			}

			if (commDtm.Children.Count > 0)
			{
				foreach (Syritia.Fdt.Container.IDtmProxy deviceDtm in commDtm.Children[0].Children)
				{
					devices.Add(new ProfinetDevice(context, deviceDtm));
				}
			}

			Devices = devices;
			if (!Validate(this, context))
			{
				throw new XmlGenerationException("PNIODriver.xml");
			}
		}

		internal int BusCycleTime { get; set; }

		internal string BusInstanceName { get; set; }

		internal int BusTimeout { get; set; }

		internal List<ProfinetDevice> Devices { get; set; }

		/// <summary>
		/// Compares each pair once, each index against every later one, and with 0 or 1 devices the
		/// outer loop does not run. Example: three devices all named "x" are compared as pairs
		/// (0,1), (0,2) and (1,2), so MultipleDeviceName is logged three times. Names and IDs are
		/// checked independently, so one pair can log both.
		/// </summary>
		private static bool Validate(ProfinetInstance instance, IXmlGenerationContext context)
		{
			bool result = true;

			int length = instance.Devices.Count;
			for (int doneCount = 0; doneCount < length - 1; ++doneCount)
			{
				DeviceInfo info1 = instance.Devices[doneCount].DeviceInfo;
				for (int count = doneCount + 1; count < length; ++count)
				{
					DeviceInfo info2 = instance.Devices[count].DeviceInfo;
					if (info1.Name == info2.Name)
					{
						context.Log("XmlGeneration.MultipleDeviceName", Syritia.Components.MessageSeverity.Error, info1.Name);
						result = false;
					}

					if (info1.Id == info2.Id)
					{
						context.Log("XmlGeneration.MultipleDeviceId", Syritia.Components.MessageSeverity.Error, info1.Id);
						result = false;
					}
				}
			}

			return result;
		}
	}
}
