/*
 * Reads a port's real data block: slot and subslot at 8 and 10, a port ID string from 12, then a
 * variable-length peer list. The fixed tail fields are read at offsets from the end of the array,
 * so they stay correct whatever the length of the strings and peer list.
 */
using System.Net.NetworkInformation;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio {
	public class PortDataReal : PnioBlock
	{
		public ushort SlotNumber
		{
			get { return Bytes.ReadUshort(8); }
		}

		public ushort SubslotNumber
		{
			get { return Bytes.ReadUshort(10); }
		}

		public string PortID
		{
			get { return Bytes.ReadString(12, false); }
		}

		public PortPeer[] Peers
		{
			get
			{
				// Skips the port ID, then reads a 1-byte peer count and padding. Each peer then
				// has two strings, padding, a 4-byte line delay and a MAC. Each get parses the
				// list again.
				int pos = 12;
				Bytes.SkipString(ref pos, false);
				int numberOfPeers = Bytes.ReadByte(ref pos);
				Padding(ref pos, false);
				var peers = new PortPeer[numberOfPeers];
				for (int i = 0; i < numberOfPeers; i++)
				{
					string portID = Bytes.ReadString(ref pos, false);
					string chassisID = Bytes.ReadString(ref pos, false);
					Padding(ref pos, false);
					uint lineDelay = Bytes.ReadUint(ref pos);
					PhysicalAddress mac = Bytes.ReadMacAddress(ref pos, true);

					peers[i] = new PortPeer() { PortID = portID, ChassisID = chassisID, LineDelay = lineDelay, Mac = mac };
				}

				return peers;
			}
		}

		public PnioPortState State
		{
			get { return (PnioPortState)Bytes.ReadUshort(Bytes.Length - 8); }
		}

		public PnioMediaType MediaType
		{
			get { return (PnioMediaType)Bytes.ReadUint(Bytes.Length - 4); }
		}

		public ushort MauType
		{
			get { return Bytes.ReadUshort(Bytes.Length - 20); }
		}

		public uint DomainBoundary
		{
			get { return Bytes.ReadUint(Bytes.Length - 16); }
		}

		public uint MulticastBoundary
		{
			get { return Bytes.ReadUint(Bytes.Length - 12); }
		}

		internal PortDataReal(byte[] data)
			: base(data)
		{ }
	}

	public class PortPeer
	{
		public string PortID { get; set; }
		public string ChassisID { get; set; }
		public uint LineDelay { get; set; }
		public PhysicalAddress Mac { get; set; }
	}
}
