/*
 * Builds EtherNet/IP addresses by placing devices in ascending device-number order. All output
 * signals are laid out first, then all input signals, with one running bit offset shared by both
 * passes. For an output image, the devices are the communication DTM's children, keyed by the
 * device number from GetDeviceInfo. For an input image, the communication DTM alone is used, under
 * key 1. Only MemoryOffset is set on these addresses.
 */
namespace BelneVel.SignalConnection.XmlGeneration.Providers
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Syritia.Fdt.Container;
	using Syritia.SignalConnection;
	using BelneVel.Dtms.Common.Interfaces.EthernetIP;
	using BelneVel.SignalConnection.Common;
	using BelneVel.SignalConnection.Common.KrcSpecific;

	[System.CLSCompliant(false)]
	public class EthernetIpProvider : IBusAddressProvider
	{
		public IDictionary<IFdtSignal, IBusAddress> GetAddresses(IXmlGenerationService xmlGeneration, IBusInstance busInstance)
		{
			Dictionary<IFdtSignal, IBusAddress> result = new Dictionary<IFdtSignal, IBusAddress>();
			Dictionary<uint, IDtmProxy> deviceNumbers = new Dictionary<uint, IDtmProxy>();

			switch (busInstance.ProcessImageType)
			{
				case ProcessImageType.Outputs:
					foreach (IDtmProxy proxy in busInstance.CommunicationDtm.DtmChildren)
					{
						string displayText;
						uint deviceNumber;
						bool updateSupported, isScannerRegistered;
						uint outputSize;

						((IDeviceInfo)((IProjectNode)proxy).EncapsulatedObject).GetDeviceInfo(1, out displayText, out deviceNumber, out updateSupported, out isScannerRegistered, out outputSize);
						// Two children reporting the same device number make Dictionary.Add throw.
						deviceNumbers.Add(deviceNumber, proxy);
					}
					break;

				case ProcessImageType.Inputs:
					deviceNumbers.Add(1, busInstance.CommunicationDtm);
					break;

				default:
					throw new ArgumentException(@"busInstance.ProcessImageType");
			}

			List<uint> sortedKeys = deviceNumbers.Keys.ToList();
			sortedKeys.Sort();

			int offset = 0;
			// offset is passed by reference so the input pass continues where the output pass
			// ended. For example, if device 1 has 16 output bits and device 2 has 8, device 2's
			// outputs start at bit 16. Device 1's inputs then start at bit 24.
			CreateResult(xmlGeneration, busInstance, result, sortedKeys, deviceNumbers, IOType.Output, ref offset);
			CreateResult(xmlGeneration, busInstance, result, sortedKeys, deviceNumbers, IOType.Input, ref offset);

			return result;
		}

		/// <summary>
		/// Adds to result every signal of the given direction, visiting devices in the order of the
		/// deviceNumbers list. Each signal's own bit offset is added to the running offset. After
		/// each device, offset grows by the summed bit widths of that device's matching signals.
		/// </summary>
		private static void CreateResult(IXmlGenerationService xmlGeneration, IBusInstance busInstance, Dictionary<IFdtSignal, IBusAddress> result, List<uint> deviceNumbers, Dictionary<uint, IDtmProxy> dtms, IOType ioType, ref int offset)
		{
			foreach (uint deviceNumber in deviceNumbers)
			{
				IDtmProxy proxy = dtms[deviceNumber];
				IEnumerable<IFdtSignal> signals = xmlGeneration.GetSignals(proxy);
				int totalBitLength = 0;

				foreach (IFdtSignal signal in signals)
				{
					if (signal.IOType != ioType)
						continue;

					BusAddress addr = new BusAddress
					{
						Owner = busInstance,
						Direction = signal.IOType,
						BitLength = (ushort)ConnectionHelper.GetBitWidth(signal),
						MemoryOffset = (ulong)offset + (ulong)signal.Address.TotalBitOffset,
					};
					totalBitLength += addr.BitLength;
					result.Add(signal, addr);
				}

				offset += totalBitLength;
			}
		}
	}
}
