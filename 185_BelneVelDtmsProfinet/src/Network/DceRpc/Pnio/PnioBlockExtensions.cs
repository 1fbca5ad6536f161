/*
 * Byte helpers for building blocks: zero padding to a 4-byte boundary, appending zero bytes, and
 * setting single bits in an octet array.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
	internal static class PnioBlockExtensions
	{
		internal const int DivisibleBlockSize = 4;
		private  const byte Padding = 0; //Octets have the Value 0

		internal static byte[] PaddingToDivisibleUnsigned32Block(this ICollection<byte> block)
		{
			// Example: 10 bytes leaves remainder 2, so 2 zero bytes are added for a total of 12; a
			// count already divisible by 4 is returned as a new array without additions.
			int missingBytes = block.Count % DivisibleBlockSize;
			if (missingBytes == 0)
				return block.ToArray();
			else
			{
				int padding = DivisibleBlockSize - missingBytes;
				return PaddingToDivisibleUnsigned32Block(block, padding);
			}
		}

		internal static byte[] PaddingToDivisibleUnsigned32Block(this ICollection<byte> block, int padding)
		{
			// Adds the bytes to the passed collection itself, so the caller's list grows as well.
			for (int i = 0; i < padding; i++)
			{
				block.Add(Padding);
			}
			return block.ToArray();
		}

		internal static void SetBit(this byte[] octets, int indexOfBit, bool value)
		{
			// Bits count from the least significant bit of byte 0: index 9 gives byte 1 with mask
			// 0x02.
			int byteNumber = indexOfBit / 8;
			int bitNumber = indexOfBit % 8;
			byte mask = (byte)(0x1 << bitNumber);
			octets[byteNumber] = (byte)(value ? octets[byteNumber] | mask : octets[byteNumber] & ~mask);
		}

		internal static void SetBit(this byte[] octets, int indexOfBit, int value)
		{
			octets.SetBit(indexOfBit, value > 0);
		}

		internal static void AddPadding(this List<byte> octets, int count)
		{
			octets.AddRange(Enumerable.Repeat(Padding, count));
		}
	}
}
