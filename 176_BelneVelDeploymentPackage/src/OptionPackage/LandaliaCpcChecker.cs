using System;
using System.IO;
using Microsoft.Win32;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    /// <summary>
    /// Reads the CPC installation folder from the machine registry; without an installation the
    /// files go to the Windows system directory.
    /// </summary>
    internal class LandaliaCpcChecker : ILandaliaCpcChecker
    {
        private const string CpcRegistryKey = @"SOFTWARE\LANDALIA\CPC";
        private const string InstallationFolderValue = "InstallDir";

        public string AlternativeCpcDirectory => Environment.SystemDirectory;

        public string GetLandaliaCpcInstallationFolder()
        {
            using (var key = Registry.LocalMachine.OpenSubKey(CpcRegistryKey))
            {
                return key?.GetValue(InstallationFolderValue) as string;
            }
        }

        public bool IsLandaliaCpcInstalled()
        {
            var folder = this.GetLandaliaCpcInstallationFolder();
            return !string.IsNullOrEmpty(folder) && Directory.Exists(folder);
        }
    }
}
