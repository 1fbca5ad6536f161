/*
 * Computes a CRC-16 over a slice of a byte array and returns the checksum as bytes in the
 * machine's native byte order.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.RoboTeam.CodeGeneration
{
    public static class BinaryHelper
    {
        internal static IEnumerable<byte> GetCrc16Bytes(this byte[] block, int offset, int length)
        {
            var crc = Crc16Builder.BuildCrc16(block, offset, length);
            return BitConverter.GetBytes(crc);
        }
    }
}
