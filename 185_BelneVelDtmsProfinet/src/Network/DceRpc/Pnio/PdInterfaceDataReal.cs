/*
 * Reads real interface data: a variable-length chassis ID string from offset 6, then the MAC
 * address after padding, with IP, subnet and gateway at 8, 12 and 16 bytes past the MAC offset.
 */
using System.Net;
using System.Net.NetworkInformation;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio {
	public class PdInterfaceDataReal : PnioBlock
	{
		/// <summary>
		/// Computed again on each get by skipping the string and the padding, because the string
		/// length varies.
		/// </summary>
		private int OffsetOfMacAddress
		{
			get
			{
				int pos = 6;
				Bytes.ReadString(ref pos, false);
				Padding(ref pos, false);
				return pos;
			}
		}

		public string ChassisID
		{
			get { return Bytes.ReadString(6, false); }
		}

		public PhysicalAddress MacAddress
		{
			get { return Bytes.ReadMacAddress(OffsetOfMacAddress); }
		}

		public IPAddress IP
		{
			get { return Bytes.ReadIpAddress(OffsetOfMacAddress + 8); }
		}

		public IPAddress Subnet
		{
			get { return Bytes.ReadIpAddress(OffsetOfMacAddress + 12); }
		}

		public IPAddress Gateway
		{
			get { return Bytes.ReadIpAddress(OffsetOfMacAddress + 16); }
		}

		internal PdInterfaceDataReal(byte[] data)
			: base(data)
		{ }
	}
}
