/*
 * Reads an input data record in which each part follows its own length field, so later offsets
 * shift by earlier lengths: with one-byte IOCS and IOPS, the data length sits at 10 and the data
 * at 12.
 */
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio {

	public class RecordInputDataObjectElement : PnioBlock
	{
		private byte IoCsLength => Bytes.ReadByte(6);

		private byte IoPsLength => Bytes.ReadByte(7 + IoCsLength);

		private ushort IoDataLength => Bytes.ReadUshort(8 + IoCsLength + IoPsLength);

		public byte[] IoCs => Bytes.ReadByteArray(7, IoCsLength);

		public byte[] IoPs => Bytes.ReadByteArray(8 + IoCsLength, IoPsLength);

		public byte[] Data => Bytes.ReadByteArray(10 + IoCsLength + IoPsLength, IoDataLength);

		internal RecordInputDataObjectElement(byte[] data) : base(data)
		{
		}
	}
}
