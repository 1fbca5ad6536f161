/*
 * Assigns PROFIBUS addresses behind an EtherCAT gateway. Each device gets a fixed 6144-bit block
 * (256 * 8 * 3) in order of ascending device number. Input signals are shifted 2048 bits into
 * their block. For an output image, the key is the DeviceId found in the gateway DTM's
 * DeviceSettings under the child's SystemTag. For an input image, it is the communication DTM's
 * SlaveNumber.
 */
namespace BelneVel.SignalConnection.XmlGeneration.Providers
{
	using System;
	using System.Collections.Generic;
	using Syritia.SignalConnection;
	using BelneVel.SignalConnection.Common;
	using BelneVel.SignalConnection.Common.KrcSpecific;

	[System.CLSCompliant(false)]
	public class ProfibusCP5614A2Provider : IBusAddressProvider
	{
		public IDictionary<IFdtSignal, IBusAddress> GetAddresses(IXmlGenerationService xmlGeneration, IBusInstance busInstance)
		{
			IDictionary<IFdtSignal, IBusAddress> result = new Dictionary<IFdtSignal, IBusAddress>();

			Dictionary<uint, Syritia.Fdt.Container.IDtmProxy> deviceNumbers = new Dictionary<uint, Syritia.Fdt.Container.IDtmProxy>();
			switch (busInstance.ProcessImageType)
			{
				case ProcessImageType.Outputs:
					foreach (Syritia.Fdt.Container.IDtmProxy proxy in busInstance.CommunicationDtm.DtmChildren)
						deviceNumbers.Add(((BelneVel.Dtms.Common.Interfaces.Profibus.IEtherCatProfibusMasterGatewayDtm)((Syritia.Fdt.Container.IProjectNode)busInstance.CommunicationDtm).EncapsulatedObject).DeviceSettings[((Syritia.Fdt.Container.IProjectNode)proxy).SystemTag].DeviceId, proxy);
					break;
				case ProcessImageType.Inputs:
					deviceNumbers.Add(this.GetSlaveNumber(busInstance.CommunicationDtm), busInstance.CommunicationDtm);
					break;
				default:
					throw new ArgumentException(@"busInstance.ProcessImageType");
			}

			List<uint> sortedKeys = new List<uint>(deviceNumbers.Keys);
			sortedKeys.Sort();

			// deviceIndex counts positions in sorted order, not device ids. With ids 3 and 7,
			// device 7 gets index 1 and its block starts at bit 6144.
			uint deviceIndex = 0;
			foreach (uint sortedKey in sortedKeys)
			{
				Syritia.Fdt.Container.IDtmProxy proxy = deviceNumbers[sortedKey];
				IEnumerable<IFdtSignal> signals = xmlGeneration.GetSignals(proxy);

				foreach (IFdtSignal sign in signals)
				{
					// Example: deviceIndex 1 and an input signal at bit 5 give 6144 + 5 + 2048 =
					// 8197. An output signal at bit 5 gives 6149.
					ulong offset = deviceIndex * 256 * 8 * 3 + (ulong)sign.Address.TotalBitOffset;
					if (sign.IOType == IOType.Input)
						offset += 2048;

					result.Add(
						sign,
						new BusAddress
						{
							BusOffset = offset,
							MemoryOffset = offset,
							BitLength = (ushort)ConnectionHelper.GetBitWidth(sign),
							Direction = sign.IOType,
							Owner = busInstance,
						});
				}
				deviceIndex += 1;
			}

			return result;
		}

		/// <summary>
		/// A missing SlaveNumber gives 0. A value that uint.Parse cannot read throws.
		/// </summary>
		private uint GetSlaveNumber(Syritia.Fdt.Container.IDtmProxy proxy)
		{
			string val = proxy.GetValue("SlaveNumber");
			if (val == null)
				return 0;
			return uint.Parse(val);
		}
	}
}
