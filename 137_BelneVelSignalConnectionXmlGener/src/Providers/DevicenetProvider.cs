/*
 * Assigns bus addresses to the signals of the slaves under the first device of the communication
 * DTM. Output and input base offsets are read from the PDO lists in the DTM's XML parameters. The
 * slaves are then laid out one after another. Each slave's signals add its running output or input
 * base to their own bit offset. That base then advances by the slave's total bit length, rounded
 * up to 16 bits. GetBitOffset does the XML lookup. GetAddresses owns the two running offsets.
 */
namespace BelneVel.SignalConnection.XmlGeneration.Providers
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using System.Xml.Linq;
	using Syritia.Fdt.Container;
	using Syritia.SignalConnection;
	using BelneVel.SignalConnection.Common;

	[System.CLSCompliant(false)]
	public class DevicenetProvider : IBusAddressProvider
	{
		/// <summary>
		/// XML namespaces for the DTM, EtherCAT and FDT data-type schemas, used to navigate the
		/// parameter document in GetBitOffset.
		/// </summary>
		private static readonly XNamespace DtmParameterSchema = @"x-schema:DTMParameterSchema.xml";
		private static readonly XNamespace EcatParameterSchema = @"x-schema:FDTEtherCATParameterSchema.xml";
		private static readonly XNamespace FdtParameterSchema = @"x-schema:FDTDataTypesSchema.xml";

		public IDictionary<BelneVel.SignalConnection.Common.KrcSpecific.IFdtSignal, IBusAddress> GetAddresses(IXmlGenerationService xmlGeneration, IBusInstance busInstance)
		{
			IDictionary<BelneVel.SignalConnection.Common.KrcSpecific.IFdtSignal, IBusAddress> rlt = new Dictionary<BelneVel.SignalConnection.Common.KrcSpecific.IFdtSignal, IBusAddress>();

			string dtmParameters = busInstance.CommunicationDtm.GetParametersAsString();
			ReadOnlyCollection<Syritia.Fdt.Container.IProjectNode> devices = busInstance.CommunicationDtm.Children;
			// With no devices, or a null collection, an empty dictionary is returned. Only
			// devices[0] is used; any further devices are not visited.
			if (devices != null && devices.Count > 0)
			{
				// Outputs start at the bit position of the first matching PDO in TxPdoList,
				// searched from odIndex 0x1A00. Inputs start from RxPdoList, searched from 0x1600.
				int outputItemOffset = GetBitOffset(dtmParameters, @"TxPdoList", 0x1A00, devices[0].Children.Count);
				int inputItemOffset = GetBitOffset(dtmParameters, @"RxPdoList", 0x1600, devices[0].Children.Count);
				foreach (IDtmProxy node in devices[0].Children)
				{
					int outputDeviceBitLength = 0;
					int inputDeviceBitLength = 0;

					foreach (BelneVel.SignalConnection.Common.KrcSpecific.IFdtSignal sign in xmlGeneration.GetSignals(node))
					{
						BusAddress addr = new BusAddress
						{
							Owner = busInstance,
							Direction = sign.IOType,
							BitLength = (ushort)ConnectionHelper.GetBitWidth(sign),
						};
						// A signal affects only the running offset of its own direction. Any
						// direction other than Output or Input aborts the whole call.
						switch (sign.IOType)
						{
							case IOType.Output:
								addr.MemoryOffset = (ulong)outputItemOffset + (ulong)sign.Address.TotalBitOffset;
								outputDeviceBitLength += addr.BitLength;
								break;
							case IOType.Input:
								addr.MemoryOffset = (ulong)inputItemOffset + (ulong)sign.Address.TotalBitOffset;
								inputDeviceBitLength += addr.BitLength;
								break;
							default:
								throw new ArgumentException("signal.IOType");
						}
						addr.BusOffset = addr.MemoryOffset;
						rlt.Add(sign, addr);
					}

					// Rounds each slave's length up to a multiple of 16 bits. For example, 17 bits
					// become (17 + 15) & 0xFFFFF0 = 32, 16 stays 16, and 0 stays 0.
					outputDeviceBitLength = (outputDeviceBitLength + 0x0F) & 0xFFFFF0;
					inputDeviceBitLength = (inputDeviceBitLength + 0x0F) & 0xFFFFF0;

					// The next slave starts right after this slave's padded block in each
					// direction.
					outputItemOffset += outputDeviceBitLength;
					inputItemOffset += inputDeviceBitLength;
				}
			}

			return rlt;
		}

		/// <summary>
		/// Tries odIndex values index, index + 1, and so on up to index + childrenNum - 1. It stops
		/// at the first PDO that has an FDT bitPosition attribute. If childrenNum is 0, the loop
		/// never runs and 0 is returned.
		/// </summary>
		private static int GetBitOffset(string parameters, string pdoList, int index, int childrenNum)
		{
			XAttribute bitPositionAttribute = null;
			for (int i = 0; i < childrenNum && bitPositionAttribute == null; ++i)
			{
				// The document is parsed again on every iteration. odIndex is compared with the
				// decimal text of index + i, so 0x1A00 is matched as "6656". If an element on the
				// path is missing, the chain dereferences null and throws. A Pdo without an
				// odIndex attribute also throws.
				XElement pdoElement = XDocument.Parse(parameters).Root.Element(DtmParameterSchema + @"DtmDevice")
					.Element(DtmParameterSchema + @"BusInformation")
					.Element(DtmParameterSchema + @"UserDefinedBus")
					.Element(EcatParameterSchema + @"EtherCAT")
					.Element(EcatParameterSchema + pdoList)
					.Elements(EcatParameterSchema + @"Pdo")
					.Where(x => x.Attribute("odIndex").Value == (index + i).ToString())
					.FirstOrDefault();

				// If the PDO for an odIndex is absent, the search stops at once with 0 instead of
				// trying the following indexes.
				if (pdoElement == null)
					return 0;

				bitPositionAttribute = pdoElement.Attribute(FdtParameterSchema + @"bitPosition");
			}

			if (bitPositionAttribute == null)
				return 0;

			int rlt;
			// A bitPosition that is not a valid int yields 0, as does a missing one.
			if (!int.TryParse(bitPositionAttribute.Value, out rlt))
				return 0;

			return rlt;
		}
	}
}
