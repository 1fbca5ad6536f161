namespace BelneVel.SignalConnection.ImportExportWizards.DeviceDescriptionImport
{
    using System;
    using System.IO;
    using System.Collections.Generic;

    using CoreUtil.Logging;

    using ImportExportWizards.DeviceDescriptionImport.Configuration;


    /// <summary>
    /// Static class for collecting all device description file packages.
    /// This class works recursively across all folders and returns only files which correspond naming used for this provider.
    /// </summary>
    public static class DeviceDescriptionPackagesHelper
    {
        /// <summary>
        /// Results are depth first: packages from subfolders come before files of this folder. A
        /// missing or empty path gives an empty list.
        /// </summary>
        internal static List<DeviceDescriptionPackage> GetAllInstalledPackages(string path, IDeviceDescriptionImportFilter owner, IDeviceDescriptionProvider provider, DeviceDescription deviceDescription)
        {
            List<DeviceDescriptionPackage> result = new List<DeviceDescriptionPackage>();

            // exit if path isn't valid (doesn't exist)
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
            {
                return result;
            }

            //go through all subfolders
            foreach (string folder in Directory.GetDirectories(path))
            {
                // Every subdirectory is followed, with no depth limit.
                result.AddRange(GetAllInstalledPackages(folder, owner, provider, deviceDescription));
            }

            // Several patterns may match the same file. This list keeps a file from being turned
            // into two packages.
            List<string> searchedFiles = new List<string>();
            
            //prepare buffer for finding all file paths which corresponds to file name
            foreach (string name in deviceDescription.FilePattern)
            {
                // Only this folder is searched; subfolders are covered by the recursion above.
                foreach (string file in Directory.GetFiles(path, name))
                {
                    if (!searchedFiles.Contains(file))
                    {
                        searchedFiles.Add(file);
                    }
                }
            }

            //parse all found files which correspond to naming
            foreach (string filePath in searchedFiles)
            {
                DeviceDescriptionPackage ddp = null;
                try
                {
                    ddp = new DeviceDescriptionPackage(owner, provider, deviceDescription, filePath, true);
                }
                catch (Exception e)
                {
                    // A file that fails to load is logged and skipped, so one bad file does not
                    // abort the scan.
                    DebugLogger.WriteError(e);
                }

                // exception / problem happend
                if (ddp != null)
                {
                    result.Add(ddp);
                }
            }

            return result;
        }
    }
}
