/*
 * Maps each signal of the communication DTM itself to a bus address. Child DTMs are not visited.
 * The signal's total bit offset is used unchanged for both memory and bus offset, with no base
 * offset added.
 */
namespace BelneVel.SignalConnection.XmlGeneration.Providers
{
	using System.Collections.Generic;
	using Syritia.SignalConnection;
	using BelneVel.SignalConnection.Common;
	using BelneVel.SignalConnection.Common.KrcSpecific;

	[System.CLSCompliant(false)]
	public class EL6695SecondaryProvider : IBusAddressProvider
	{
		public IDictionary<IFdtSignal, IBusAddress> GetAddresses(IXmlGenerationService xmlGeneration, IBusInstance busInstance)
		{
			IDictionary<IFdtSignal, IBusAddress> rlt = new Dictionary<IFdtSignal, IBusAddress>();

			Syritia.Fdt.Container.IDtmProxy dtmProxy = busInstance.CommunicationDtm;
			IEnumerable<IFdtSignal> signals = xmlGeneration.GetSignals(dtmProxy);

			foreach (IFdtSignal sign in signals)
			{
				BusAddress addr = new BusAddress
				{
					MemoryOffset = (ulong)sign.Address.TotalBitOffset,
					BitLength = (ushort)ConnectionHelper.GetBitWidth(sign),
					Direction = sign.IOType,
					Owner = busInstance,
				};
				addr.BusOffset = addr.MemoryOffset;
				// Dictionary.Add throws if GetSignals yields the same signal object twice.
				rlt.Add(sign, addr);
			}
			return rlt;
		}
	}
}
