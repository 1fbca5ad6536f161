/*
 * Views a block that wraps other blocks: API at offset 8, slot at 12, subslot at 14, and nested
 * blocks parsed from offset 16 anew on every Content get.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio {
	public class MultipleBlock : PnioBlock
	{
		public uint Api
		{
			get { return Bytes.ReadUint(8); }
		}

		public ushort SlotNumber
		{
			get { return Bytes.ReadUshort(12); }
		}

		public ushort SubslotNumber
		{
			get { return Bytes.ReadUshort(14); }
		}

		public PnioBlock[] Content
		{
			get { return Network.DceRpc.Pnio.PnioBlock.Parse(Bytes, 16); }
		}

		internal MultipleBlock(byte[] data) : base(data)
		{
		}
	}
}
