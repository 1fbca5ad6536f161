/*
 * Assigns PROFIBUS addresses from SlaveNumber values. For an output image, each child of the
 * communication DTM is keyed by its own slave number. For an input image, the communication DTM is
 * used alone. The devices are placed in ascending key order, and each gets a 6144-bit block (256 *
 * 8 * 3). Input signals sit 2048 bits into their block.
 */
namespace BelneVel.SignalConnection.XmlGeneration.Providers
{
	using System;
	using System.Collections.Generic;
	using Syritia.Fdt.Container;
	using Syritia.SignalConnection;
	using BelneVel.SignalConnection.Common;
	using BelneVel.SignalConnection.Common.KrcSpecific;

	[System.CLSCompliant(false)]
	public class ProfibusCP5614Provider : IBusAddressProvider
	{
		public IDictionary<IFdtSignal, IBusAddress> GetAddresses(IXmlGenerationService xmlGeneration, IBusInstance busInstance)
		{
			IDictionary<IFdtSignal, IBusAddress> result = new Dictionary<IFdtSignal, IBusAddress>();

			Dictionary<uint, IDtmProxy> deviceNumbers = new Dictionary<uint, IDtmProxy>();
			switch (busInstance.ProcessImageType)
			{
				case ProcessImageType.Outputs:
					foreach (IDtmProxy proxy in busInstance.CommunicationDtm.DtmChildren)
						deviceNumbers.Add(this.GetSlaveNumber(proxy), proxy);
					break;
				case ProcessImageType.Inputs:
					deviceNumbers.Add(this.GetSlaveNumber(busInstance.CommunicationDtm), busInstance.CommunicationDtm);
					break;
				default:
					throw new ArgumentException(@"busInstance.ProcessImageType");
			}

			List<uint> sortedKeys = new List<uint>(deviceNumbers.Keys);
			sortedKeys.Sort();

			uint deviceIndex = 0;
			foreach (uint sortedKey in sortedKeys)
			{
				IDtmProxy proxy = deviceNumbers[sortedKey];
				IEnumerable<IFdtSignal> signals = xmlGeneration.GetSignals(proxy);

				foreach (IFdtSignal sign in signals)
				{
					// Example: the second device in sorted order (deviceIndex 1) with an output
					// signal at bit 10 gets offset 6154; an input signal at bit 10 would get 8202.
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
							Owner = busInstance
						});
				}
				deviceIndex += 1;
			}

			return result;
		}

		/// <summary>
		/// A missing SlaveNumber gives 0. A value that uint.Parse cannot read throws.
		/// </summary>
		private uint GetSlaveNumber(IDtmProxy proxy)
		{
			string val = proxy.GetValue("SlaveNumber");
			if (val == null)
				return 0;
			return uint.Parse(val);
		}
	}
}
