namespace BelneVel.CoreUtil.IO
{
    using System.IO;

    public static class StreamCopy
    {
        /// <summary>
        /// Copies the rest of the source stream to the target stream.
        /// </summary>
        public static void CopyStream(this Stream source, Stream target)
        {
            source.CopyTo(target);
            target.Flush();
        }

        /// <summary>
        /// Writes the rest of the stream to a file (replacing it), creating its directory.
        /// </summary>
        public static void SaveStreamToFile(this Stream stream, string fileName)
        {
            var directory = Path.GetDirectoryName(Path.GetFullPath(fileName));
            Directory.CreateDirectory(directory);
            using (var file = File.Create(fileName))
            {
                CopyStream(stream, file);
            }
        }
    }
}
