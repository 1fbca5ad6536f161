/*
 * Builds the 4-byte MRP check value from two check settings fixed at construction; Size matches
 * the length of the array Write returns.
 */
using BelneVel.Dtms.Profinet;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
	public class MRP_Check : IRecordDataWrite
	{
		public const ushort Size = 4;
		
		private readonly MRP_DomainUUIDCheckType mrpDomainCheckType;
		private readonly MediaRedundancyManagerCheckType mrpManagerCheck;

		public MRP_Check(MediaRedundancyManagerCheckType managerCheckType, MRP_DomainUUIDCheckType domainCheckType)
		{
			mrpManagerCheck = managerCheckType;
			mrpDomainCheckType = domainCheckType;
		}

		/// <summary>
		///Packed15<MRA_Check> MRP_Check (each flag one bit)  
		///Packed15<MRA_DomainUUIDCheck> MRP_DomainUUIDCheck 
		/// </summary>
		public byte[] Write()
		{
			const int numberOfOctets = 4;
			// Both flags go into byte 0, bit 0 for the manager check and bit 1 for the domain UUID
			// check; an enum value above zero sets its bit, and bytes 1 to 3 stay zero.
			var value = new byte[numberOfOctets];
			value.SetBit(0, (int) mrpManagerCheck);
			value.SetBit(1, (int) mrpDomainCheckType);
			return value;
		}
	}
}
