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

        /// <summary>
        /// The user's folder of the container's application data (caches and logs of the DTMs).
        /// </summary>
        public static string ApplicationDataPath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Fdt"); }
        }

        /// <summary>
        /// The folder of the FDT XML schemas the container gives the DTMs.
        /// </summary>
        public static string XmlSchemaPath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Fdt", "XmlSchemas"); }
        }

        /// <summary>
        /// The same folder of FDT XML schemas, by the name the runtime tools' DOM generator uses.
        /// </summary>
        public static string FdtSchemasPath
        {
            get { return XmlSchemaPath; }
        }
    }
}
