namespace BelneVel.CoreUtil.IO
{
    using System.IO;

    public static class FilePathExtensions
    {
        /// <summary>
        /// Clears the read-only attribute of the file, so it can be written; other attributes stay.
        /// A missing file is left alone.
        /// </summary>
        public static void MakeWriteable(this string filePath)
        {
            if (!File.Exists(filePath))
            {
                return;
            }

            FileAttributes attributes = File.GetAttributes(filePath);
            if ((attributes & FileAttributes.ReadOnly) != 0)
            {
                File.SetAttributes(filePath, attributes & ~FileAttributes.ReadOnly);
            }
        }
    }
}
