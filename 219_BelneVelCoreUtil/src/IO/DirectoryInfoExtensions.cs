namespace BelneVel.CoreUtil.IO
{
    using System.IO;

    public static class DirectoryInfoExtensions
    {
        /// <summary>
        /// Copies the directory tree into the destination folder; existing files are overwritten.
        /// </summary>
        public static void CopyTo(this DirectoryInfo directory, string destinationPath)
        {
            DirectoryExtended.Copy(directory.FullName, destinationPath);
        }
    }
}
