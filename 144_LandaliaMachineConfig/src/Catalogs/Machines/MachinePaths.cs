namespace Landalia.MachineConfig.Catalogs.Machines
{
    /// <summary>
    /// The base folder of a machine's data and its head folder, the one named after the machine's variant.
    /// </summary>
    internal class MachinePaths
    {
        public MachinePaths(string basePath, string headPath = null)
        {
            this.Base = basePath;
            this.Head = headPath ?? basePath;
        }

        /// <summary>
        /// The folder holding the machine's data files.
        /// </summary>
        public string Base { get; }

        /// <summary>
        /// The folder named after the machine's variant.
        /// </summary>
        public string Head { get; }
    }
}
