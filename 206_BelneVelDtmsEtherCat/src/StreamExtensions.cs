namespace BelneVel.Dtms.EtherCat
{
    using System.IO;

    /// <summary>
    /// Writing of raw bytes to streams.
    /// </summary>
    public static class StreamExtensions
    {
        /// <summary>
        /// Writes the bytes at the stream's position, in the order given.
        /// </summary>
        /// <param name="stream">The stream written to.</param>
        /// <param name="bytes">The bytes.</param>
        public static void WriteBytes(this Stream stream, params byte[] bytes)
        {
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
