/*
 * Exposes six read-only 2-byte manager parameters packed back to back at offsets 6 through 16 of
 * the block bytes. Each get reads the bytes again, and nothing is cached or writable.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio {
	public class MediaRedundancyManagerParameters : PnioBlock
	{
		public ushort Priority
		{
			get { return Bytes.ReadUshort(6); }
		}
		
		public ushort TopChgT
		{
			get { return Bytes.ReadUshort(8);}
		}
		
		public ushort TopNrMax
		{
			get { return Bytes.ReadUshort(10);}
		}
		
		public ushort TstShortT
		{
			get { return Bytes.ReadUshort(12);}
		}
		
		public ushort TstDefaultT
		{
			get { return Bytes.ReadUshort(14); }
		}
		
		public ushort TstNrMax
		{
			get { return Bytes.ReadUshort(16); }
		}
		
		internal MediaRedundancyManagerParameters(byte[] data):base(data)
		{
		}
	}
}
