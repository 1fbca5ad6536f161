/*
 * Serializes a port data check block for one slot and subslot, with the check peer bytes appended
 * after the slot fields.
 */
using System.Collections.Generic;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
	public class PortDataCheck : PnioBlockHeader, IRecordDataWrite
	{
		private const int FixedMemorySize = 8; //size is calculated in BlockLength
		private List<byte> checkPeerBytes;

		public PortDataCheck(ushort slotNumber, ushort subSlotNumber, CheckPeer checkPeer) : base(PnioBlockType.PDPortDataCheck)
		{
			SlotNumber = slotNumber;
			SubslotNumber = subSlotNumber;
			CheckPeer = checkPeer;
		}

		/// <summary>
		/// Check peer bytes plus 8. Example: 20 peer bytes give 28, while Write emits 32; the extra
		/// 4 are the type and length fields.
		/// </summary>
		public override ushort BlockLength => (ushort)(CheckPeersBytes.Count + FixedMemorySize);

		/// <summary>
		///Slot number
		/// </summary>
		public ushort SlotNumber { get; }

		/// <summary>
		///Subslot number
		/// </summary>
		public ushort SubslotNumber { get; }

		private CheckPeer CheckPeer { get; }

		private List<byte> CheckPeersBytes
		{
			get
			{
				// Built from CheckPeer.Write on first use and then cached, so BlockLength and
				// Write see the same bytes.
				if (checkPeerBytes != null)
					return checkPeerBytes;
				checkPeerBytes = new List<byte>();
				checkPeerBytes.AddRange(CheckPeer.Write());
				return checkPeerBytes;
			}
		}

		public byte[] Write()
		{
			var data = new List<byte>(BlockLength);
			data.AddRange(WriteHeader());
			data.AddPadding(2);
			data.AddRange(SlotNumber.WriteToBigEndian());
			data.AddRange(SubslotNumber.WriteToBigEndian());
			data.AddRange(CheckPeersBytes);
			return data.ToArray();
		}
	}
}
