/*
 * Provides BinaryReader and BinaryWriter extensions that move 32-bit unsigned values in big-endian
 * byte order, and a header of two such values, Version then FilesCount. The extensions reverse the
 * 4 bytes that BitConverter produces or consumes, so they give the right result only on a
 * little-endian host and throw otherwise. SctlCrcImgRecord uses the same extensions for its sizes
 * and CRC lists.
 */
using System;
using System.IO;

namespace BelneVel.SafetyConfig.Common.SafFileSerializer.SctlCrcImg
{
    public static class BigEndianExtension
    {
        public static uint ReadBigEndianUint(this BinaryReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }
            if (!BitConverter.IsLittleEndian)
            {
                throw new NotSupportedException("Can't read, this is not an little endian environment!");
            }

            var bytes = reader.ReadBytes(4);
            // Example: the stream bytes 00 00 00 02 are reversed to 02 00 00 00, which
            // BitConverter on a little-endian host reads as 2.
            Array.Reverse(bytes);
            return BitConverter.ToUInt32(bytes, 0);
        }

        public static void WriteBigEndianUint(this BinaryWriter writer, uint value)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            if (!BitConverter.IsLittleEndian)
            {
                throw new NotSupportedException("Can't write, this is not an little endian environment!");
            }

            var bytes = BitConverter.GetBytes(value);
            Array.Reverse(bytes);
            writer.Write(bytes);
        }
    }

    /// <remarks>
    /// Note: sctl_crc_img uses all of its multi-byte values in big endian notation instead of the little endian name
    ///       i.e. reading 32 bits != with != without big endian magic! <br />
    /// </remarks>
    public class SctlCrcImgHeader : IBinaryReadable, IBinaryWritable
    {
        public void ReadBinary(BinaryReader reader)
        {
            Version = reader.ReadBigEndianUint();
            FilesCount = reader.ReadBigEndianUint();
        }

        public void WriteBinary(BinaryWriter writer)
        {
            writer.WriteBigEndianUint(Version);
            writer.WriteBigEndianUint(FilesCount);
        }

        public uint FilesCount { get; set; }

        public uint Version { get; set; }
    }
}
