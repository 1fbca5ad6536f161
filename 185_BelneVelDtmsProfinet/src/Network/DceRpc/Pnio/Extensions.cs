using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    /// <summary>
    /// Reading and writing the fields of PNIO blocks: numbers and UUIDs big-endian (network order),
    /// strings ASCII with a one- or two-byte length in front or of fixed length; the text of a PNIO
    /// status.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// A PNIO status (error code, decode, code 1 and 2) as text, e.g. "0xDE 0x80 0xB0 0x00".
        /// </summary>
        public static string ErrorToString(byte errorCode, byte errorDecode, byte errorCode1, byte errorCode2)
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "ErrorCode 0x{0:X2}, ErrorDecode 0x{1:X2}, ErrorCode1 0x{2:X2}, ErrorCode2 0x{3:X2}",
                errorCode, errorDecode, errorCode1, errorCode2);
        }

        public static byte ReadByte(this byte[] data, int offset)
        {
            return data[offset];
        }

        public static byte ReadByte(this byte[] data, ref int offset)
        {
            return data[offset++];
        }

        public static char ReadChar(this byte[] data, int offset)
        {
            return (char)data[offset];
        }

        public static byte[] ReadByteArray(this byte[] data, int offset, int length)
        {
            var result = new byte[length];
            Buffer.BlockCopy(data, offset, result, 0, length);
            return result;
        }

        public static byte[] ReadByteArray(this byte[] data, ref int offset, int length)
        {
            var result = data.ReadByteArray(offset, length);
            offset += length;
            return result;
        }

        public static ushort ReadUshort(this byte[] data, int offset)
        {
            return (ushort)((data[offset] << 8) | data[offset + 1]);
        }

        public static ushort ReadUshort(this byte[] data, ref int offset)
        {
            var result = data.ReadUshort(offset);
            offset += 2;
            return result;
        }

        public static uint ReadUint(this byte[] data, int offset)
        {
            return ((uint)data.ReadUshort(offset) << 16) | data.ReadUshort(offset + 2);
        }

        public static uint ReadUint(this byte[] data, ref int offset)
        {
            var result = data.ReadUint(offset);
            offset += 4;
            return result;
        }

        public static ulong ReadUlong(this byte[] data, int offset)
        {
            return ((ulong)data.ReadUint(offset) << 32) | data.ReadUint(offset + 4);
        }

        /// <summary>
        /// A count (two bytes) at <paramref name="offset"/> followed by that many four-byte values.
        /// </summary>
        public static uint[] ReadUintArray(this byte[] data, int offset)
        {
            int count = data.ReadUshort(ref offset);
            var result = new uint[count];
            for (int i = 0; i < count; i++)
            {
                result[i] = data.ReadUint(ref offset);
            }

            return result;
        }

        /// <summary>
        /// A UUID as carried in PNIO blocks: its first three fields big-endian.
        /// </summary>
        public static Guid ReadUuid(this byte[] data, int offset)
        {
            var bytes = data.ReadByteArray(offset, 16);
            SwapUuidFields(bytes);
            return new Guid(bytes);
        }

        public static Guid ReadUuid(this byte[] data, ref int offset)
        {
            var result = data.ReadUuid(offset);
            offset += 16;
            return result;
        }

        public static IPAddress ReadIpAddress(this byte[] data, int offset)
        {
            return new IPAddress(data.ReadByteArray(offset, 4));
        }

        public static PhysicalAddress ReadMacAddress(this byte[] data, int offset)
        {
            return new PhysicalAddress(data.ReadByteArray(offset, 6));
        }

        /// <summary>
        /// Reads six bytes; with <paramref name="padding"/> the position then moves on to the next
        /// multiple of four.
        /// </summary>
        public static PhysicalAddress ReadMacAddress(this byte[] data, ref int offset, bool padding)
        {
            var result = data.ReadMacAddress(offset);
            offset += 6;
            if (padding)
            {
                offset = (offset + 3) & ~3;
            }

            return result;
        }

        /// <summary>
        /// A string of <paramref name="length"/> bytes; with <paramref name="stopAtStringTermination"/>
        /// it ends at the first zero byte.
        /// </summary>
        public static string ReadString(this byte[] data, int offset, int length, bool stopAtStringTermination)
        {
            if (stopAtStringTermination)
            {
                int end = Array.IndexOf(data, (byte)0, offset, length);
                if (end >= 0)
                {
                    length = end - offset;
                }
            }

            return Encoding.ASCII.GetString(data, offset, length);
        }

        /// <summary>
        /// A string with its length in front: two bytes with <paramref name="twoByteLength"/>, else one.
        /// </summary>
        public static string ReadString(this byte[] data, int offset, bool twoByteLength)
        {
            return data.ReadString(ref offset, twoByteLength);
        }

        public static string ReadString(this byte[] data, ref int offset, bool twoByteLength)
        {
            int length = twoByteLength ? data.ReadUshort(ref offset) : data.ReadByte(ref offset);
            var result = data.ReadString(offset, length, false);
            offset += length;
            return result;
        }

        public static void SkipString(this byte[] data, ref int offset, bool twoByteLength)
        {
            int length = twoByteLength ? data.ReadUshort(ref offset) : data.ReadByte(ref offset);
            offset += length;
        }

        public static void WriteByte(this byte[] data, ref int offset, byte value)
        {
            data[offset++] = value;
        }

        public static void WriteByte(this byte[] data, ref int offset, int value)
        {
            data.WriteByte(ref offset, (byte)value);
        }

        public static void WriteByteArray(this byte[] data, int offset, byte[] value)
        {
            Buffer.BlockCopy(value, 0, data, offset, value.Length);
        }

        public static void WriteByteArray(this byte[] data, ref int offset, byte[] value)
        {
            data.WriteByteArray(offset, value);
            offset += value.Length;
        }

        public static void WriteUshort(this byte[] data, int offset, ushort value)
        {
            data[offset] = (byte)(value >> 8);
            data[offset + 1] = (byte)value;
        }

        public static void WriteUshort(this byte[] data, ref int offset, ushort value)
        {
            data.WriteUshort(offset, value);
            offset += 2;
        }

        public static void WriteUshort(this byte[] data, ref int offset, int value)
        {
            data.WriteUshort(ref offset, (ushort)value);
        }

        public static void WriteUint(this byte[] data, int offset, uint value)
        {
            data.WriteUshort(offset, (ushort)(value >> 16));
            data.WriteUshort(offset + 2, (ushort)value);
        }

        public static void WriteUint(this byte[] data, ref int offset, uint value)
        {
            data.WriteUint(offset, value);
            offset += 4;
        }

        public static void WriteUint(this byte[] data, ref int offset, int value)
        {
            data.WriteUint(ref offset, (uint)value);
        }

        public static void WriteUlong(this byte[] data, int offset, ulong value)
        {
            data.WriteUint(offset, (uint)(value >> 32));
            data.WriteUint(offset + 4, (uint)value);
        }

        public static void WriteUuid(this byte[] data, int offset, Guid value)
        {
            var bytes = value.ToByteArray();
            SwapUuidFields(bytes);
            data.WriteByteArray(offset, bytes);
        }

        public static void WriteUuid(this byte[] data, ref int offset, Guid value)
        {
            data.WriteUuid(offset, value);
            offset += 16;
        }

        /// <summary>
        /// Writes six bytes; with <paramref name="padding"/> the position then moves on to the next
        /// multiple of four.
        /// </summary>
        public static void WriteMacAddress(this byte[] data, ref int offset, PhysicalAddress value, bool padding)
        {
            data.WriteByteArray(ref offset, value.GetAddressBytes());
            if (padding)
            {
                offset = (offset + 3) & ~3;
            }
        }

        /// <summary>
        /// Writes the length (two bytes with <paramref name="twoByteLength"/>, else one) and the ASCII text.
        /// </summary>
        public static void WriteString(this byte[] data, ref int offset, string value, bool twoByteLength)
        {
            var bytes = Encoding.ASCII.GetBytes(value ?? string.Empty);
            if (twoByteLength)
            {
                data.WriteUshort(ref offset, (ushort)bytes.Length);
            }
            else
            {
                data.WriteByte(ref offset, (byte)bytes.Length);
            }

            data.WriteByteArray(ref offset, bytes);
        }

        /// <summary>
        /// Guid keeps its first three fields little-endian; the wire carries them big-endian.
        /// </summary>
        private static void SwapUuidFields(byte[] bytes)
        {
            Array.Reverse(bytes, 0, 4);
            Array.Reverse(bytes, 4, 2);
            Array.Reverse(bytes, 6, 2);
        }
    }
}
