/*
 * Views a log data block in place: an 8-byte local timestamp at offset 6, then from offset 14 a
 * 2-byte entry count and fixed 32-byte entries. LogEntries parses again on every get and returns
 * new LogEntry objects. Each entry reads and writes its own 32-byte array: timestamp at 0, AR UUID
 * at 8, error bytes at 24 to 27 and detail at 28.
 */
using System;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
	public class LogDataBlock : PnioBlock
	{
		public ulong ActualLocalTimestamp
		{
			get { return Bytes.ReadUlong(6); }
			set { Bytes.WriteUlong(6, value); }
		}

		public LogEntry[] LogEntries
		{
			get { return Network.DceRpc.Pnio.LogDataBlock.LogEntry.Parse(Bytes, 14); }
		}

		internal LogDataBlock(byte[] data) : base(data)
		{
		}


		public class LogEntry
		{
			private readonly byte[] Bytes;

			public ulong LocalTimestamp
			{
				get { return Bytes.ReadUlong(0); }
				set { Bytes.WriteUlong(0, value); }
			}

			public Guid ArUuid
			{
				get { return Bytes.ReadUuid(8); }
				set { Bytes.WriteUuid(8, value); }
			}

			public byte ErrorCode
			{
				get { return Bytes[24]; }
				set { Bytes[24] = value; }
			}

			public byte ErrorDecode
			{
				get { return Bytes[25]; }
				set { Bytes[25] = value; }
			}

			public byte ErrorCode1
			{
				get { return Bytes[26]; }
				set { Bytes[26] = value; }
			}

			public byte ErrorCode2
			{
				get { return Bytes[27]; }
				set { Bytes[27] = value; }
			}

			public uint EntryDetail
			{
				get { return Bytes.ReadUint(28); }
				set { Bytes.WriteUint(28, value); }
			}


			private LogEntry(byte[] bytes)
			{
				Bytes = bytes;
			}

			public static LogEntry[] Parse(byte[] data, int pos)
			{
				// Example: a count of 2 read at offset 14 moves pos to 16, so entries start at 16
				// and 48; a count of 0 yields an empty array.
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
