/*
 * Base for writable blocks that produces the 6-byte header: 2-byte block type, 2-byte block
 * length, then version high 1 and version low 0.
 */
using System.Collections.Generic;
using BelneVel.Dtms.Profinet;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
	public abstract class PnioBlockHeader : IPnioBlockHeader
	{
		protected const ushort Size = 2;
		private const int FixedMemorySize = 6;

		protected PnioBlockHeader(PnioBlockType blockType)
		{
			BlockType = blockType;
		}
		
		/// <summary>
		/// Subclasses must set or override this before WriteHeader runs, because the header copies
		/// the current value.
		/// </summary>
		public virtual ushort BlockLength { get; protected set; }

		public PnioBlockType BlockType { get; }

		public byte VersionHigh => 1;

		public byte VersionLow => 0;

		public byte[] WriteHeader()
		{
			var headerData = new List<byte>(FixedMemorySize);
			headerData.AddRange(((ushort)BlockType).WriteToBigEndian());
			headerData.AddRange(BlockLength.WriteToBigEndian());
			headerData.Add(VersionHigh);
			headerData.Add(VersionLow);
			return headerData.ToArray();
		}
	}
}
