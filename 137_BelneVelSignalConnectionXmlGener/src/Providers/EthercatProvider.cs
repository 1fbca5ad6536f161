/*
 * Collects EtherCAT device DTMs from the communication DTM's tree and turns their signals into bus
 * addresses. Each signal's total bit offset is used as both memory and bus offset. The tree walk
 * decides which DTMs contribute signals. GetAddresses then converts the collected DTMs in the
 * order the walk added them.
 */
namespace BelneVel.SignalConnection.XmlGeneration.Providers
{
	using System;
	using System.Collections.Generic;
	using Syritia.Fdt.Container;
	using Syritia.SignalConnection;
	using BelneVel.Dtms.Common.Interfaces.EtherCat;
	using BelneVel.Dtms.Common.Interfaces.Varan;
	using BelneVel.SignalConnection.Common;
	using BelneVel.SignalConnection.Common.KrcSpecific;

	[System.CLSCompliant(false)]
	public class EthercatProvider : IBusAddressProvider
	{
		private static readonly Guid EtherCatGuid = new Guid(@"F3D5F96F-BB67-4210-9A8A-0D98B4C426DA");

		public IDictionary<IFdtSignal, IBusAddress> GetAddresses(IXmlGenerationService xmlGeneration, IBusInstance busInstance)
		{
			// The bus must carry inputs and outputs together; any other process-image type is
			// rejected before anything is collected.
			if (busInstance.ProcessImageType != ProcessImageType.Both)
				throw new ArgumentException(@"processImageType != ProcessImageType.Both");

			List<IDtmProxy> foundDtms = new List<IDtmProxy>();
			RecursivelyAddEtherCatDeviceDtms(busInstance.CommunicationDtm, foundDtms);

			Dictionary<IFdtSignal, IBusAddress> result = new Dictionary<IFdtSignal, IBusAddress>();

			foreach (IDtmProxy dtmProxy in foundDtms)
			{
				IEnumerable<IFdtSignal> signals = xmlGeneration.GetSignals(dtmProxy);

				foreach (IFdtSignal sign in signals)
				{
					BusAddress addr = new BusAddress
					{
						BitLength = (ushort)ConnectionHelper.GetBitWidth(sign),
						MemoryOffset = (ulong)sign.Address.TotalBitOffset,
						Direction = sign.IOType,
						Owner = busInstance,
					};
					addr.BusOffset = addr.MemoryOffset;
					result.Add(sign, addr);
				}
			}

			return result;
		}

		/// <summary>
		/// Walks the DTM tree depth-first. Varan nodes, EL6692 primary and secondary terminals, and
		/// EL6695 terminals that are not Landalia devices are skipped with their whole subtree. A
		/// node is added only if one of its EtherCAT bus categories is marked required. Its
		/// children are visited only if one is marked supported. So a node can be added without its
		/// children, or its children can be visited without the node itself being added.
		/// </summary>
		private static void RecursivelyAddEtherCatDeviceDtms(IDtmProxy dtm, IList<IDtmProxy> result)
		{
			if (((IProjectNode)dtm).EncapsulatedObject is IVaranConfig)
				return;

			if (((IProjectNode)dtm).EncapsulatedObject is IEtherCatDeviceConfig deviceDtm)
			{
				// EL6692 terminals and EL6695 terminals that are not Landalia devices stop the
				// walk here, subtree included.
				if (deviceDtm.IsEL6692Primary() || deviceDtm.IsEL6692Secondary())
					return;

				if (deviceDtm.IsEL6695Primary() || deviceDtm.IsEL6695Secondary())
				{
					if (!deviceDtm.IsLandaliaDevice)
						return;
				}
			}

			bool required = false;
			bool supported = false;
			// Several bus-category entries may carry the EtherCAT GUID; their Required and
			// Supported flags are OR-ed together.
			foreach (Syritia.Fdt.Container.XmlWrapper.IBusCategory bc in ((IProjectNode)dtm).BusCategories)
			{
				if (bc.BusCategoryValue.Equals(EtherCatGuid))
				{
					required |= bc.Required;
					supported |= bc.Supported;
				}
			}

			if (required)
				result.Add(dtm);

			if (supported)
				foreach (IDtmProxy child in dtm.DtmChildren)
					RecursivelyAddEtherCatDeviceDtms(child, result);
		}
	}
}
