namespace Landalia.MachineConfig.Io
{
    internal static class FileInfoExtensions
    {
        /// <summary>
        /// True when the file has no content. A missing file counts as empty.
        /// </summary>
        public static bool IsEmpty(this IFileInfo fileInfo)
        {
            if (!fileInfo.Exists)
            {
                return true;
            }

            using (var stream = fileInfo.OpenRead())
            {
                return stream.ReadByte() < 0;
            }
        }
    }
}
