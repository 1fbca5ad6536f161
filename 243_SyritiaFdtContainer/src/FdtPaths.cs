using System;
using System.IO;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Folders the FDT container keeps its data in.
    /// </summary>
    public static class FdtPaths
    {
        public static string DeviceDescriptionPath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Fdt", "DeviceDescriptions"); }
        }
    }
}
