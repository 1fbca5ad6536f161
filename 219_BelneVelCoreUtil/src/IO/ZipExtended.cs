namespace BelneVel.CoreUtil.IO
{
    using System.IO;

    using BelneVel.CoreUtil.IO.Compression.Zip;

    /// <summary>
    /// Reads single entries of a zip archive; entry names are matched without regard to case.
    /// </summary>
    public static class ZipExtended
    {
        /// <summary>
        /// The content of the entry, or null when the archive holds no such entry.
        /// </summary>
        public static Stream ReadZipEntry(string zipFileName, string entryName)
        {
            using (var zipFile = ZipFile.Read(zipFileName))
            {
                var entry = zipFile[entryName];
                if (entry == null)
                {
                    return null;
                }

                var content = new MemoryStream();
                entry.Extract(content);
                content.Position = 0;
                return content;
            }
        }

        /// <summary>
        /// The text of the entry, or null when the archive holds no such entry.
        /// </summary>
        public static string ReadZipEntryAsString(string zipFileName, string entryName)
        {
            using (var stream = ReadZipEntry(zipFileName, entryName))
            {
                if (stream == null)
                {
                    return null;
                }

                using (var reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
