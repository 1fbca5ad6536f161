namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
	public class MultipleInterfaceMode : IRecordDataWrite
	{
		private const int NumberOfOctets = 4;
		private readonly NameOfDevice nameDevice;

		public MultipleInterfaceMode(NameOfDevice nameOfDevice)
		{
			nameDevice = nameOfDevice;
		}

		/// <summary>
		///Packed4<MultipleInterfaceMode>
		///Byte0 : reserved
		///Byte1 : reserved
		///Byte2 : reserved
		///Byte3 : Name of IO device
		/// </summary>
		public byte[] Write()
		{
			// The first three octets are reserved and stay zero; only the last one carries the
			// value.
			var result = new byte[NumberOfOctets] { 0, 0, 0, (byte)nameDevice };
			return result;
		}
	}
}
