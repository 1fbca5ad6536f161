using System.IO;

namespace BelneVel.RuntimeTools.Common
{
    /// <summary>
    /// Writing whole byte arrays to streams.
    /// </summary>
    public static class StreamExtensions
    {
        /// <summary>
        /// Writes all bytes at the stream's position.
        /// </summary>
        public static void WriteBytes(this Stream stream, byte[] bytes)
        {
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
