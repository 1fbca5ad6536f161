using System.IO;

namespace BelneVel.BrisaLio.OptionPackages.Logic.InstallationActions
{
    internal partial class DeviceDescriptionInstaller
    {
        /// <summary>
        /// Imports each device description file of the package through the silent import wizard,
        /// then has the FDT container look for the DTMs again, so devices of the new descriptions
        /// can be chosen at once.
        /// </summary>
        private void InstallCore(FileInfo[] descriptions)
        {
            foreach (var description in descriptions)
            {
                this.ImportDeviceDescription(description.FullName);
            }

            if (descriptions.Length > 0)
            {
                this.syritiaFdtContainer?.StartUpdateCatalog();
            }
        }
    }
}
