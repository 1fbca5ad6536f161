namespace BelneVel.CoreUtil.IO
{
    using System.IO;

    /// <summary>
    /// File system operations on whole folders.
    /// </summary>
    public static class FileSystem
    {
        /// <summary>
        /// Copies the folder with all its files and subfolders to the destination path.
        /// </summary>
        public static void CopyTo(DirectoryInfo sourceDirectory, string destinationPath)
        {
            sourceDirectory.CopyTo(destinationPath);
        }

        /// <summary>
        /// Copies the folder with all its files and subfolders to the target folder, overwriting
        /// files that are there already.
        /// </summary>
        public static void CopyDirectory(string sourceDirectory, string targetDirectory)
        {
            DirectoryExtended.Copy(sourceDirectory, targetDirectory);
        }
    }
}
