/*
 * Reads an output data record: a substitute flag at 6, lengths at 8, 9 and 10, then IOCS, data and
 * IOPS from offset 12 in that order, followed by a nested block.
 */
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio {
	public class RecordOutputDataObjectElement : PnioBlock
	{
		public bool SubstituteActive => Bytes.ReadUshort(6) != 0;

		private ushort LengthIoCs => Bytes.ReadByte(8);

		private ushort LengthIoPs => Bytes.ReadByte(9);

		private ushort LengthData => Bytes.ReadUshort(10);

		public byte[] IoCs => Bytes.ReadByteArray(12, LengthIoCs);

		public byte[] IoPs => Bytes.ReadByteArray(12 + LengthIoCs + LengthData, LengthIoPs);

		public byte[] Data => Bytes.ReadByteArray(12 + LengthIoCs, LengthData);

		/// <summary>
		/// Example: lengths 1, 1 and 4 put the block at 18. Only the first parsed block is used,
		/// and the result is null if that block is not a SubstituteValue.
		/// </summary>
		public SubstituteValue SubstituteValue => Parse(Bytes, 12 + LengthIoCs + LengthIoPs + LengthData)[0] as SubstituteValue;

		internal RecordOutputDataObjectElement(byte[] data) : base(data)
		{
		}
	}
}
