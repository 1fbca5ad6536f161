/*
 * Reads a substitute value block: subslot at 6, one IOCS byte at 8, and every remaining byte from
 * 9 as data.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio {
	public class SubstituteValue : PnioBlock
	{
		public ushort SubslotNumber
		{
			get { return Bytes.ReadUshort(6); }
		}

		public byte IoCs
		{
			get { return Bytes.ReadByte(8); }
		}

		public byte[] Data
		{
			get { return Bytes.ReadByteArray(9, Bytes.Length-9); }
		}

		internal SubstituteValue(byte[] data) : base(data)
		{
		}
	}
}
