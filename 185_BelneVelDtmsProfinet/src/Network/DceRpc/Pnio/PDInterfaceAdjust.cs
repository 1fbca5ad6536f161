/*
 * Serializes an interface adjust block whose only setting is the multiple interface mode, chosen
 * from one flag.
 */
using System.Collections.Generic;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
	public sealed class PDInterfaceAdjust : PnioBlockHeader, IRecordDataWrite
	{
		private const ushort FixedMemorySize = 8;

		public PDInterfaceAdjust(bool isNameOfStationSupported) : base(PnioBlockType.PDInterfaceAdjust)
		{
			MultipleInterfaceMode = new MultipleInterfaceMode(ConvertToNameOfDevice(isNameOfStationSupported));
			// BlockLength counts the bytes after the type and length fields: 12 written bytes (6
			// header, 2 padding, 4 mode) minus 4 gives 8.
			BlockLength = FixedMemorySize;
		}

		public MultipleInterfaceMode MultipleInterfaceMode { get; }

		public byte[] Write()
		{
			var padding = new List<byte>(BlockLength);
			padding.AddRange(WriteHeader());
			padding.AddPadding(2);
			padding.AddRange(MultipleInterfaceMode.Write());
			// At 12 bytes the list is already a multiple of 4, so no padding is added.
			return padding.PaddingToDivisibleUnsigned32Block();
		}

		private static NameOfDevice ConvertToNameOfDevice(bool multipleInterfaceModeSupported)
		{
			return multipleInterfaceModeSupported ? NameOfDevice.NameOfPortPlusNameOfStation : NameOfDevice.NameOfPort;
		}
	}
}
