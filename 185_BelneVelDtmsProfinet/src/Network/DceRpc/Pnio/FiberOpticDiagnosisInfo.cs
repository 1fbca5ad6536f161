namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
	/// <summary>
	/// Fiber optic diagnosis of a port: the measured power budget.
	/// </summary>
	public class FiberOpticDiagnosisInfo : PnioBlock
	{
		/// <summary>
		/// Power budget in tenths of dB, after the block header and two padding bytes.
		/// </summary>
		public uint FiberOpticPowerBudget => Bytes.ReadUint(8);

		internal FiberOpticDiagnosisInfo(byte[] data) : base(data)
		{
		}
	}
}
