/*
 * Reads the ring state as a 2-byte value at offset 6, cast to PnioRingState.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio {
	public class MediaRedundancyRingState : PnioBlock
	{
		public PnioRingState State
		{
			get { return (PnioRingState)Bytes.ReadUshort(6); }
		}

		internal MediaRedundancyRingState(byte[] data) : base(data)
		{
		}
	}
}
