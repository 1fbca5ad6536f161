namespace Landalia.MachineConfig.Catalogs.Machines
{
    using System;
    using System.IO;

    /// <summary>
    /// The program's local folders that the machine data mappings read besides the machine data tree.
    /// </summary>
    internal static class LocalAppPaths
    {
        /// <summary>
        /// The folders of the machine being read: by default the <c>Machine</c> folder beside the program
        /// (the controller's C:/Machine), with its head folder the same folder.
        /// </summary>
        public static MachinePaths PathMachine { get; set; } =
            new MachinePaths(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Machine"));
    }
}
