using System.IO;

namespace Landalia.MachineConfig.Io
{
    internal static class StreamExtensions
    {
        /// <summary>
        /// Reads the rest of the stream and closes it.
        /// </summary>
        public static byte[] ReadAllBytes(this Stream stream)
        {
            using (stream)
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }

        /// <summary>
        /// Reads the whole file.
        /// </summary>
        public static byte[] ReadAllBytes(this IFileInfo fileInfo)
        {
            return fileInfo.OpenRead().ReadAllBytes();
        }
    }
}
