namespace Landalia.MachineConfig.Catalogs.Machines
{
    /// <summary>
    /// Names of the machine data files in a machine's base folder.
    /// </summary>
    internal static class MADAFilenames
    {
        /// <summary>
        /// The common properties of an external kinematic (KM).
        /// </summary>
        public const string CommonPropertiesKMFileName = "CommonPropertiesKM.xml";
    }
}
