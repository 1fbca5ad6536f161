/*
 * Maps every signal of every direct child DTM of the bus's communication DTM to a bus address. The
 * signal's own total bit offset is used unchanged as both memory offset and bus offset. No base
 * offset is added per device, so each child's signal offsets are taken as already absolute.
 */
namespace BelneVel.SignalConnection.XmlGeneration.Providers
{
	using System.Collections.Generic;
	using Syritia.Fdt.Container;
	using Syritia.SignalConnection;
	using BelneVel.SignalConnection.Common;
	using BelneVel.SignalConnection.Common.KrcSpecific;

	public class DevIoProvider : IBusAddressProvider
	{
		public IDictionary<IFdtSignal, IBusAddress> GetAddresses(IXmlGenerationService xmlGeneration, IBusInstance busInstance)
		{
			IDictionary<IFdtSignal, IBusAddress> rlt = new Dictionary<IFdtSignal, IBusAddress>();

			
			foreach (IDtmProxy busSlave in busInstance.CommunicationDtm.DtmChildren)
			{
				foreach (IFdtSignal sign in xmlGeneration.GetSignals(busSlave))
				{
					BusAddress addr = new BusAddress
					{
						MemoryOffset = (ulong)sign.Address.TotalBitOffset,
						BitLength = (ushort)ConnectionHelper.GetBitWidth(sign),
						Direction = sign.IOType,
						Owner = busInstance,
					};
					// Bus and memory offsets are kept identical for this bus type.
					addr.BusOffset = addr.MemoryOffset;
					// Dictionary.Add throws if the same signal object is returned twice, whether
					// by one child or by two.
					rlt.Add(sign, addr);
				}
			}

			return rlt;
		}
	}
}
