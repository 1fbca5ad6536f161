/*
 * Stores a byte array as an Int32 length followed by the raw bytes, so the reader knows where it
 * ends; {1, 2} becomes 2, 0x01, 0x02.
 */
using System.IO;

namespace BelneVel.Dtms.Base.Persistency
{
    /// <summary>
    /// Byte arrays with a length prefix.
    /// </summary>
    public static class StreamHelper
    {
        public static void WriteByteArray(BinaryWriter writer, byte[] data)
        {
            writer.Write(data.Length);
            writer.Write(data);
        }

        public static byte[] ReadByteArray(BinaryReader reader)
        {
            int length = reader.ReadInt32();
            byte[] data = reader.ReadBytes(length);
            // ReadBytes returns fewer bytes at the end of the stream instead of throwing, so this
            // check turns truncation into an error.
            if (data.Length != length)
                throw new EndOfStreamException();
            return data;
        }
    }
}
