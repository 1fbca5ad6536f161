using System;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
	/// <summary>
	/// Read-only views over the received block bytes; each property re-reads its offset on every
	/// access.
	/// </summary>
	public class LogDataBlock : PnioBlock
	{
		public ulong ActualLocalTimestamp
		{
			get { return Bytes.ReadUlong(6); }
			set { Bytes.WriteUlong(6, value); }
		}

		public LogEntry[] LogEntries
		{
			// The entry list starts at offset 14, directly after the 8-byte timestamp at offset 6.
			get { return Network.DceRpc.Pnio.LogDataBlock.LogEntry.Parse(Bytes, 14); }
		}

		internal LogDataBlock(byte[] data) : base(data)
		{
		}


		/// <summary>
		/// Each entry is a view over its own copied 32-byte slice, so the setters change that slice
		/// and not the block's bytes.
		/// </summary>
		public class LogEntry
		{
			private readonly byte[] Bytes;

			public ulong LocalTimestamp
			{
				get { return Bytes.ReadUlong(6); }
				set { Bytes.WriteUlong(6, value); }
			}

			public Guid ArUuid
			{
				get { return Bytes.ReadUuid(14); }
				set { Bytes.WriteUuid(14, value); }
			}

			public byte ErrorCode
			{
				get { return Bytes[30]; }
				set { Bytes[30] = value; }
			}

			public byte ErrorDecode
			{
				get { return Bytes[31]; }
				set { Bytes[31] = value; }
			}

			public byte ErrorCode1
			{
				get { return Bytes[32]; }
				set { Bytes[32] = value; }
			}

			public byte ErrorCode2
			{
				get { return Bytes[33]; }
				set { Bytes[33] = value; }
			}

			public uint EntryDetail
			{
				get { return Bytes.ReadUint(34); }
				set { Bytes.WriteUint(34, value); }
			}


			private LogEntry(byte[] bytes)
			{
				Bytes = bytes;
			}

			public static LogEntry[] Parse(byte[] data, int pos)
			{
				// Entries follow a 16-bit count at the given position and are taken as 32 bytes
				// each, so the array length always equals that count; a count of zero yields an
				// empty array.
				ushort n = data.ReadUshort(ref pos);
				var entries = new LogEntry[n];
				for (var i = 0; i < n; i++)
				{
					entries[i] = new LogEntry(data.ReadByteArray(ref pos, 32));
				}
				return entries;
			}

			public override string ToString()
			{
				return BelneVel.Dtms.Profinet.Network.DceRpc.Pnio.Extensions.ErrorToString(ErrorCode, ErrorDecode, ErrorCode1, ErrorCode2);
			}
		}
	}
}
