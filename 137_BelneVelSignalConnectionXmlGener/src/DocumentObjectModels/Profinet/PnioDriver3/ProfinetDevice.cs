/*
 * Holds one device of the instance-based driver layout: its DeviceInfo, read from the device DTM,
 * and the Swap list built for it.
 */
using Syritia.Fdt.Container;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver1;
using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver2;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver3
{
	internal class ProfinetDevice
	{
		internal ProfinetDevice(IXmlGenerationContext context, IDtmProxy deviceDtm)
		{
			this.DeviceInfo = new DeviceInfo(deviceDtm);
			// DeviceInfo must be built first, because its InputDataLength is passed to Swap.Create
			// along with 0 as the last argument.
			this.Swaps = Swap.Create(context, deviceDtm, this.DeviceInfo.InputDataLength, 0);
		}

		internal DeviceInfo DeviceInfo { get; set; }

		internal System.Collections.Generic.List<Swap> Swaps { get; set; }
	}
}
