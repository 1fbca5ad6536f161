namespace Landalia.MachineConfig.Catalogs.Machines
{
    using System.IO;

    /// <summary>
    /// Access to the XML files of the machine folders.
    /// </summary>
    internal static class XmlFiles
    {
        /// <summary>
        /// True when the XML file exists at <paramref name="path"/>.
        /// </summary>
        public static bool FileExists(string path)
        {
            return !string.IsNullOrEmpty(path) && File.Exists(path);
        }
    }
}
