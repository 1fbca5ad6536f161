/*
 * Diagnosis user structure whose Data returns the same array reference as Bytes.
 */
using System;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
	public class UnitTypeDiagnosis : UserStructure
	{
		public Byte[] Data => Bytes;
	
		internal UnitTypeDiagnosis(byte[] data, int offset): base(data, offset)
		{
			
		}
	}
}
