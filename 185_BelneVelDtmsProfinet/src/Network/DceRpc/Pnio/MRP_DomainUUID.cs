/*
 * Holds one of three fixed domain UUIDs picked by enum and writes it as 16 bytes, which matches
 * Size.
 */
using System;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
	public class MRP_DomainUUID : IRecordDataWrite
	{
		public const ushort Size = 16;

		public MRP_DomainUUID(MRP_DomainUUIDType typeUuid)
		{
			switch(typeUuid)
			{
				case MRP_DomainUUIDType.ReservedUUID :
					Value = new Guid("00000000-0000-0000-0000-000000000000");
					break;
				case MRP_DomainUUIDType.OptionalUUID :
					Value = new Guid("00000000-0000-0000-0000-000000000001");
					break;
				case MRP_DomainUUIDType.DefaultUUID :
					Value = new Guid("FFFFFFFF-FFFF-FFFF-FFFF-FFFFFFFFFFFF");
					break;
				// Any other enum value, including an undefined cast, throws, so Value is set
				// whenever construction returns.
				default:
					throw new InvalidOperationException("MRP_DomainUUID");
			}
		}

		public byte[] Write()
		{
			return Value.ToByteArray();
		}

		public Guid Value { get; }
	}
}
