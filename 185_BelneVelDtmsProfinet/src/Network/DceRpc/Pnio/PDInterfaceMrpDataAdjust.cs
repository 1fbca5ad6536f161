/*
 * Serializes an MRP adjust block with fixed defaults: the default domain UUID, a disabled role and
 * an 11-character domain name.
 */
using System.Collections.Generic;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
	public sealed class PDInterfaceMrpDataAdjust : PnioBlockHeader, IRecordDataWrite
	{
		private const string DefaultMrpDomainName = "mrpdomain-1";

		public PDInterfaceMrpDataAdjust() : base(PnioBlockType.PDInterfaceMrpDataAdjust)
		{
			MRP_DomainUUID = new MRP_DomainUUID(MRP_DomainUUIDType.DefaultUUID); //byte[16]
			MRP_Role = MRP_Role.Disabled; // specifies role device upon MRP domain
			MRP_DomainName = DefaultMrpDomainName;
			MRP_LengthDomainName = (byte) MRP_DomainName.Length;
			// 36 is the 40 written bytes (6 header, 2 padding, 16 UUID, 2 role, 2 padding, 1
			// length, 11 name) minus the 4 type and length bytes; it matches only an 11-character
			// name.
			BlockLength = 36;
		}

		public string MRP_DomainName { get; }

		public MRP_DomainUUID MRP_DomainUUID { get; }

		public byte MRP_LengthDomainName { get; }

		public MRP_Role MRP_Role { get; }

		public byte[] Write()
		{
			var mrpData = new List<byte>(BlockLength);
			mrpData.AddRange(WriteHeader());
			mrpData.AddPadding(2);
			byte[] mrpDomainUuid = MRP_DomainUUID.Write();
			mrpData.AddRange(mrpDomainUuid);
			byte[] mrpRole = ((ushort) MRP_Role).WriteToBigEndian();
			mrpData.AddRange(mrpRole);
			mrpData.AddPadding(2);
			mrpData.Add(MRP_LengthDomainName);
			var encoding = new System.Text.ASCIIEncoding();
			// ASCII encoding writes one byte per character, so the length byte equals the number
			// of name bytes.
			mrpData.AddRange(encoding.GetBytes(MRP_DomainName));
			return mrpData.ToArray();
		}
	}
}
