namespace BelneVel.DeploymentPackage.OptionPackage
{
    using System.IO;

    /// <summary>
    ///     Provides helper methodes for temporary path
    /// </summary>
    public static class TempPathHelper
    {
        /// <summary>
        ///     Gets the get new temporary folder path.
        /// </summary>
        /// <param name="prefix">The prefix.</param>
        /// <returns>new temporary folder path</returns>
        public static string GetNewTempFolderPath(string prefix)
        {
            string fileName;
            do
            {
                // Dropping the extension leaves the 8 random characters. Repeats until no folder
                // by that name exists; the folder itself is not created, so another process could
                // still take the name.
                fileName = Path.Combine(Path.GetTempPath(), prefix + Path.GetFileNameWithoutExtension(Path.GetRandomFileName()));
            }
            while (Directory.Exists(fileName));

            return fileName;
        }
    }
}
