/*
 * Reads the port's MRP domain UUID from offset 8 of the block bytes.
 */
using System;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
	public class PdPortMrpData : PnioBlock
	{
		public Guid Uuid  => Bytes.ReadUuid(8);

		internal PdPortMrpData(byte[] data) : base(data) { } 
	}
}
