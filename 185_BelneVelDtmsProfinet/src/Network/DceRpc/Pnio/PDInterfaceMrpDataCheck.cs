/*
 * Serializes an MRP check block with both checks off and the default domain UUID.
 */
using System.Collections.Generic;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio {
	public sealed class PDInterfaceMrpDataCheck : PnioBlockHeader, IRecordDataWrite
	{
		private const int paddingCount = 2;
		public PDInterfaceMrpDataCheck () : base(PnioBlockType.PDInterfaceMrpDataCheck)
		{
			MRP_Check = new MRP_Check(MediaRedundancyManagerCheckType.Off, MRP_DomainUUIDCheckType.Off);
			MRP_DomainUUID = new MRP_DomainUUID(MRP_DomainUUIDType.DefaultUUID);
			// 24 is the 28 written bytes (6 header, 2 padding, 16 UUID, 4 check flags) minus the 4
			// type and length bytes.
			BlockLength = 24;
		}
		
		public MRP_Check MRP_Check { get; }

		public MRP_DomainUUID MRP_DomainUUID { get; }

		public byte[] Write()
		{
			var mrpData = new List<byte>(BlockLength);
			mrpData.AddRange(WriteHeader());
			mrpData.AddPadding(paddingCount);
			mrpData.AddRange(MRP_DomainUUID.Write()); //byte[16]
			mrpData.AddRange(MRP_Check.Write()); //Packed15<MRA_Check>
			return mrpData.ToArray();
		}
	}
}
