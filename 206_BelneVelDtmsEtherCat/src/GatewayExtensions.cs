/*
 * Extension helpers for PDO arrays and raw byte buffers. They find a PDO or its position by index,
 * read and write 16-bit values, copy and swap byte ranges, and turn dotted net ids into bytes.
 */
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml;

namespace BelneVel.Dtms.EtherCat
{
	public static class GatewayExtensions
	{
		public static void UpdateSms(this DTMParameterSchema.UserDefinedBus userDefinedBus)
		{
		}

		public static void UpdateFmmus(this DTMParameterSchema.UserDefinedBus userDefinedBus)
		{
		}

		public static byte GetPdoIndex(this FDTEtherCATParameterSchema.Pdo[] pdos, ushort odIndex)
		{
			if (pdos != null)
			{
				byte pdoIndex = 0;
				foreach (var pdoCandidate in pdos)
				{
					if (pdoCandidate.odIndex == odIndex)
					{
						return pdoIndex;
					}
					pdoIndex++;
				}
			}
			return 0;
		}

		/// <summary>
		/// Unlike the instance GetPdo, a miss here returns a new PDO that is not added to the
		/// array.
		/// </summary>
		public static FDTEtherCATParameterSchema.Pdo GetPdo(this FDTEtherCATParameterSchema.Pdo[] pdos, ushort odIndex)
		{
			if (pdos != null)
			{
				foreach (var pdoCandidate in pdos)
				{
					if (pdoCandidate.odIndex == odIndex)
					{
						return pdoCandidate;
					}
				}
			}
			return new FDTEtherCATParameterSchema.Pdo { odIndex = odIndex };
		}

		/// <summary>
		/// Big-endian: bytes 0x12 then 0x34 at offset give 0x1234, and only two bytes are read.
		/// </summary>
		public static uint ReadUint(this byte[] bytes, int offset)
		{
			var value = (uint)(bytes[offset] << 8 | bytes[offset + 1]);
			return value;
		}

		public static byte[] ReadBytes(this byte[] bytes, int offset, int length)
		{
			var value = new byte[length];
			System.Array.Copy(bytes, offset, value, 0, length);
			return value;
		}

		/// <summary>
		/// Low byte first: 0x1234 goes out as 0x34 then 0x12, the reverse of ReadUint's order.
		/// </summary>
		public static void Write(this System.IO.MemoryStream memoryStream, ushort value)
		{
			memoryStream.WriteBytes((byte)value, (byte)(value >> 8));
		}

		public static byte[] NetIdToBytes(this string netId)
		{
			var numbers = netId.Split('.');
			var bytes = new byte[numbers.Length];
			for (var i = 0; i < bytes.Length; i++)
			{
				bytes[i] = byte.Parse(numbers[i]);
			}
			return bytes;
		}

		public static void Write(this byte[] target, uint offset, params byte[] bytes)
		{
			for (var i = 0; i < bytes.Length; i++)
			{
				target[i + offset] = bytes[i];
			}
		}

		public static void Write(this byte[] target, uint offset, ushort value)
		{
			target.Write(offset, (byte)value, (byte)(value >> 8));
		}

		/// <summary>
		/// Swaps two ranges of length bytes through a temporary copy of the first range.
		/// </summary>
		public static void Switch(this byte[] bytes, uint offset1, uint offset2, uint length)
		{
			var tmp = new byte[length];
			System.Array.Copy(bytes, offset1, tmp, 0, length);
			System.Array.Copy(bytes, offset2, bytes, offset1, length);
			System.Array.Copy(tmp, 0, bytes, offset2, length);
		}
	}
}
