/*
 * Reads a fiber optic port block: two 4-byte type fields at 8 and 12, and nested blocks from
 * offset 16, which Blocks parses once and caches.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
	public class PortFoData : PnioBlock
	{
		private PnioBlock[] blocks;
		private bool fiberOpticDiagnosisInfoTested;
		private FiberOpticDiagnosisInfo fiberOpticDiagnosisInfo;

		public uint FiberOpticType => Bytes.ReadUint(8);

		public uint FiberOpticCableType => Bytes.ReadUint(12);

		public PnioBlock[] Blocks
		{
			get
			{
				if (blocks == null)
				{
					blocks = PnioBlock.Parse(Bytes, 16);
				}
				return blocks;
			}
		}

		public FiberOpticDiagnosisInfo FiberOpticDiagnosisInfo
		{
			get
			{
				// The tested flag records that the search ran, so a block without diagnosis info
				// is not searched again; the first match wins.
				if (fiberOpticDiagnosisInfo == null && !fiberOpticDiagnosisInfoTested)
				{
					foreach (var b in Blocks)
					{
						var foDiagInfo = b as FiberOpticDiagnosisInfo;
						if (foDiagInfo != null)
						{
							this.fiberOpticDiagnosisInfo = foDiagInfo;
							break;
						}
					}
					fiberOpticDiagnosisInfoTested = true;
				}
				return fiberOpticDiagnosisInfo;
			}
		}

		internal PortFoData(byte[] data) : base(data)
		{
		}
	}
}
