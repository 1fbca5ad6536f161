/*
 * Models one device description file with the files it references, all kept relative to the core
 * file's folder, and works out how installing it affects packages already installed. An installed
 * package conflicts when one of its files would be overwritten with different content or one of
 * its devices matches a device of this package. Install deletes the conflicting packages' files,
 * except those about to be overwritten, and then copies this package's files to the provider's
 * target path, skipping identical ones. Devices, files to copy and the conflict lists are computed
 * on first use and cached for the life of the object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Linq;

namespace BelneVel.SignalConnection.ImportExportWizards.DeviceDescriptionImport
{
    internal class DeviceDescriptionPackage
    {
        private List<DeviceDescriptionPackage> allInstalledPackages;
        private List<DeviceDescriptionPackage> allPackagesToUnstall;
        private IList<Device> devices;
        private List<Device> devicesToUninstall;
        private Dictionary<string, string> filesToCopy;

        /// <summary>
        /// Creates a new DeviceDescriptionPackage and declares it as installed device description.
        /// </summary>
        /// <param name="owner">The corresponding IDeviceDescriptionImportFilter.</param>
        /// <param name="provider">The IDeviceDescriptionProvider</param>
        /// <param name="deviceDescription">The corresponding device DeviceDescription.</param>
        /// <param name="filePath">The device description file.</param>
        /// <param name="allInstalledPackages">All packages which are installed.</param>
        public DeviceDescriptionPackage(IDeviceDescriptionImportFilter owner, IDeviceDescriptionProvider provider, Configuration.DeviceDescription deviceDescription, string filePath, List<DeviceDescriptionPackage> allInstalledPackages)
            : this(owner, provider, deviceDescription, filePath, false)
        {
            // Chained with existence checking off, so referenced files are kept even when absent;
            // if null is passed, the AllInstalledPackages getter later fetches the list through
            // DeviceDescriptionPackagesHelper.
            AllInstalledPackages = allInstalledPackages;
        }

        /// <summary>
        /// Creates a new DeviceDescriptionPackage.
        /// </summary>
        /// <param name="owner">The corresponding IDeviceDescriptionImportFilter.</param>
        /// <param name="provider">The IDeviceDescriptionProvider</param>
        /// <param name="deviceDescription">The corresponding device DeviceDescription.</param>
        /// <param name="file">The device description file.</param>
        /// <param name="checkFileForExisten">True to check for missing import files.</param>
        public DeviceDescriptionPackage(IDeviceDescriptionImportFilter owner, IDeviceDescriptionProvider provider, Configuration.DeviceDescription deviceDescription, string file, bool checkFileForExisten = true)
        {
            Owner = owner;
            // FilePaths entries are relative to this folder, so it must be set before GetFiles
            // runs below.
            BasePath = Path.GetDirectoryName(file);
            Provider = provider;
            Description = deviceDescription;
            FilePaths = GetFiles(file, checkFileForExisten);
        }

        #region Public Properties

        /// <summary>
        /// Gets the base path
        /// </summary>
        public string BasePath { get; private set; }

        /// <summary>
        /// Gets the corresponding DeviceDescription.
        /// </summary>
        public Configuration.DeviceDescription Description { get; internal set; }

        /// <summary>
        /// Gets the list of all device description files including all files they reference.
        /// </summary>
        public List<ReferencedFile> FilePaths { get; private set; }

        /// <summary>
        /// Gets the owner.
        /// </summary>
        public IDeviceDescriptionImportFilter Owner { get; private set; }

        /// <summary>
        /// Gets the DeviceDescriptionProvider to use.
        /// </summary>
        public IDeviceDescriptionProvider Provider { get; private set; }
        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Flattens the devices of every conflicting installed package into one list, built on the
        /// first call and returned as the same cached instance afterwards.
        /// </summary>
        public List<Device> GetDevicesToUninstall()
        {
            if (devicesToUninstall == null)
            {
                devicesToUninstall = new List<Device>();
                foreach (DeviceDescriptionPackage deviceDescription in AllPackagesToUninstall)
                {
                    foreach (Device device in deviceDescription.GetDevices())
                    {
                        devicesToUninstall.Add(device);
                    }
                }
            }

            return devicesToUninstall;
        }
        #endregion Public Methods

        #region Internal Methods

        internal static void Copy(string from, string to)
        {
            // A missing source is skipped without error.
            if (File.Exists(from))
            {
                CreateDirectoryIfNecessary(Path.GetDirectoryName(to));
                FileInfo info = new FileInfo(to);
                // The read-only flag is cleared because File.Copy with overwrite fails on a
                // read-only target.
                if (info.Exists && info.IsReadOnly)
                {
                    info.IsReadOnly = false;
                }
                File.Copy(from, to, true);
                // The three timestamps are taken from the source, each through Try, so a failing
                // timestamp call leaves the already copied file in place.
                Try(File.SetCreationTime, to, File.GetCreationTime, from);
                Try(File.SetLastAccessTime, to, File.GetLastAccessTime, from);
                Try(File.SetLastWriteTime, to, File.GetLastWriteTime, from);
            }
        }

        /// <summary>
        /// Reads a timestamp from fromFile and writes it to toFile; any exception from either call
        /// is swallowed.
        /// </summary>
        internal static void Try(Action<string, DateTime> setTimeDelegate, string toFile, Func<string, DateTime> getTimeDelegate, string fromFile)
        {
            try
            {
                DateTime time = getTimeDelegate.Invoke(fromFile);
                setTimeDelegate.Invoke(toFile, time);
            }
            catch
            {
            }
        }

        internal IList<Device> GetDevices()
        {
            if (devices == null)
            {
                // With no file paths there is nothing to parse and the package has no devices.
                if (FilePaths.Count == 0)
                {
                    devices = new List<Device>();
                }
                else
                {
                    // FilePaths[0] is always the core file, put first by GetFiles, so only that
                    // file is handed to the provider.
                    string resolvedName = Path.Combine(BasePath, FilePaths[0].File);
                    devices = Provider.GetDevices(resolvedName);
                }
            }

            return devices;
        }

        internal IList<ReferencedFile> GetMissingFiles()
        {
            // Paths are normalized with ResolvePath before the existence check, and each returned
            // entry carries that resolved path instead of the relative one, keeping its Required
            // flag.
            List<ReferencedFile> missingFiles = new List<ReferencedFile>();
            foreach (ReferencedFile referencedFile in FilePaths)
            {
                string resolvedName = ResolvePath(Path.Combine(BasePath, referencedFile.File));
                if (!File.Exists(resolvedName))
                {
                    missingFiles.Add(new ReferencedFile(resolvedName, referencedFile.Required));
                }
            }
            return missingFiles;
        }

        internal void Install()
        {
            foreach (DeviceDescriptionPackage package in AllPackagesToUninstall)
            {
                foreach (ReferencedFile referencedFile in package.FilePaths)
                {
                    // Files whose relative path leads outside the package folder, for example
                    // through "..", are never deleted.
                    if (!IsInsideFolder(package.BasePath, referencedFile.File))
                    {
                        continue;
                    }

                    string resolvedName = ResolvePath(Path.Combine(package.BasePath, referencedFile.File));
                    bool deleteFile = true;
                    // A file that is also a copy target is left in place; the copy step below
                    // overwrites it if the content differs.
                    foreach(var refFile in GetFilesToCopy())
                    {
                        if (refFile.Value == resolvedName)
                        {
                            deleteFile = false;
                            break;
                        }
                    }
                    if (deleteFile) 
                    { 
                        FileInfo info = new FileInfo(resolvedName);
                        if (info.Exists && info.IsReadOnly)
                        {
                            info.IsReadOnly = false;
                        }
                        File.Delete(resolvedName);
                    }
                }
            }

            foreach (KeyValuePair<string,string> fileToCopy in GetFilesToCopy())
            {
                // Copying is skipped only when both files exist and have equal bytes; with a
                // missing source Copy does nothing.
                if (!File.Exists(fileToCopy.Value) || !File.Exists(fileToCopy.Key) || !CompareFile(fileToCopy.Value, fileToCopy.Key))
                {
                    Copy(fileToCopy.Key, fileToCopy.Value);
                }
            }
        }

        #endregion Internal Methods

        #region Private Properties

        private List<DeviceDescriptionPackage> AllInstalledPackages
        {
            get
            {
                if (allInstalledPackages == null)
                {
                    // Installed packages are looked up under the provider's base path for this
                    // package's description.
                    allInstalledPackages = DeviceDescriptionPackagesHelper.GetAllInstalledPackages(Provider.BasePath, Owner, Provider, Description);
                }
                return allInstalledPackages;
            }
            set
            {
                allInstalledPackages = value;
            }
        }

        private List<DeviceDescriptionPackage> AllPackagesToUninstall
        {
            get
            {
                if (allPackagesToUnstall == null)
                {
                    allPackagesToUnstall = GetPackagesToUninstall();
                }
                return allPackagesToUnstall;
            }
        }
        #endregion Private Properties

        #region Private Methods

        private static bool CompareFile(string file1, string file2)
        {
            // Opening throws if either file is missing; callers check File.Exists before calling.
            using (Stream s1 = File.OpenRead(file1), s2 = File.OpenRead(file2))
            {
                long endPosition = s1.Length;
                // Files of different length are rejected without reading any data.
                if (endPosition != s2.Length)
                {
                    return false;
                }

                byte[] b1 = new byte[4096];
                byte[] b2 = new byte[b1.Length];
                while (s1.Position < endPosition)
                {
                    int c = s1.Read(b1, 0, b1.Length);
                    // Both streams are read in 4096 byte chunks; if one read returns a different
                    // count than the other, the files count as different.
                    if (c != s2.Read(b2, 0, b2.Length))
                    {
                        return false;
                    }

                    for (int i = 0; i < c; i++)
                    {
                        if (b1[i] != b2[i])
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
        }

        private static bool IsInsideFolder(string folder, string relativeFile)
        {
            // A trailing separator is forced onto the base so that a sibling such as "C:\dd2\x" is
            // not taken as inside "C:\dd". Example: folder "C:\dd" with "..\x.xml" gives
            // "C:\x.xml", which does not start with "C:\dd\", so the result is false. An empty
            // folder stands for the current directory, and case is ignored.
            string baseFolder = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(string.IsNullOrEmpty(folder) ? "." : folder, relativeFile));
            return fullPath.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase);
        }

        private static void CreateDirectoryIfNecessary(string name)
        {
            // Recurses up to the first existing ancestor and creates folders on the way back down;
            // a name with no parent, such as a drive root, is left as is.
            string parentDirectory = Path.GetDirectoryName(name);
            if (string.IsNullOrEmpty(parentDirectory))
            {
                return;
            }
            if (!Directory.Exists(parentDirectory))
            {
                CreateDirectoryIfNecessary(parentDirectory);
            }
            if (!Directory.Exists(name))
            {
                Directory.CreateDirectory(name);
            }
        }

        /// <summary>
        /// Walks basePath up one folder at a time until it is a case-insensitive prefix of
        /// fullPath, then returns the rest of fullPath in fullPath's own casing. Example:
        /// "C:\Dev\A\x.xml" with base "C:\Dev\A" matches at once and gives "x.xml" after the
        /// leading backslash is removed. Returns null when no ancestor matches.
        /// </summary>
        private static string GetRelativePath(string fullPath, string basePath)
        {
            basePath = basePath.ToUpperInvariant();
            while (basePath != null && !fullPath.ToUpperInvariant().StartsWith(basePath))
            {
                basePath = Path.GetDirectoryName(basePath);
            }

            if (string.IsNullOrEmpty(basePath))
            {
                return null;
            }

            string relativePath = fullPath.Substring(basePath.Length);
            if (relativePath.StartsWith("\\"))
            {
                relativePath = relativePath.Substring(1);
            }

            return relativePath;
        }

        /// <summary>
        /// Normalizes a path as text only, without touching the file system: "." segments are
        /// dropped, a segment followed by ".." is removed together with it, and empty segments are
        /// dropped except a trailing one. Example: "C:\a\.\b\..\c.xml" becomes "C:\a\c.xml".
        /// </summary>
        private static string ResolvePath(string path)
        {
            List<string> splittedPath = new List<string>(path.Split(Path.DirectorySeparatorChar));

            // Leading backslashes produce empty segments that the loop below removes, so they are
            // counted here and put back at the end; "\\srv\x" keeps its two leading backslashes.
            int startSeparatorCount = 0;
            foreach (var c in path)
            {
                if (c != '\\')
                {
                    break;
                }
                startSeparatorCount++;
            }

            //normalize
            for (int i = 0; i < splittedPath.Count; i++)
            {
                switch (splittedPath[i])
                {
                    case ".":
                        splittedPath.RemoveAt(i--);
                        break;
                    case "..":
                        // A ".." with nothing before it, or after another "..", cannot be
                        // collapsed and stays, so "..\..\a" is unchanged.
                        if (i > 0 && splittedPath[i - 1] != "..")
                        {
                            splittedPath.RemoveAt(i--);
                            splittedPath.RemoveAt(i--);
                        }
                        break;
                    case "":
                        // An empty last segment comes from a trailing separator and is kept so the
                        // result still ends with one.
                        if (i != splittedPath.Count - 1)
                        {
                            splittedPath.RemoveAt(i--);
                        }
                        break;
                }
            }

            StringBuilder newPath = new StringBuilder();
            foreach (var item in splittedPath)
            {
                if (newPath.Length != 0)
                {
                    newPath.Append(Path.DirectorySeparatorChar);
                }
                newPath.Append(item);
            }
            for (int i = 0; i < startSeparatorCount; i++ )
            {
                newPath.Insert(0, '\\');
            }
            return newPath.ToString();
        }

        /// <summary>
        /// The core file always comes first, with Required false, which GetDevices and
        /// GetFilesToCopy rely on. Referenced files with empty names or already in the list are
        /// skipped, and with checking on, those not found under BasePath are dropped.
        /// </summary>
        private List<ReferencedFile> GetFiles(string coreFile, bool checkFilesForExistence)
        {
            List<ReferencedFile> files = new List<ReferencedFile>();
            files.Add(new ReferencedFile(GetRelativePath(coreFile, BasePath), false));

            foreach (ReferencedFile referencedFile in Provider.GetReferencedFiles(coreFile))
            {
                if (string.IsNullOrEmpty(referencedFile.File) || files.Any(x => x.File == referencedFile.File))
                {
                    continue;
                }

                if (!checkFilesForExistence || File.Exists(Path.Combine(BasePath, referencedFile.File)))
                {
                    files.Add(referencedFile);
                }
            }

            return files;
        }

        private Dictionary<string, string> GetFilesToCopy()
        {
            if (filesToCopy != null)
            {
                return filesToCopy;
            }

            filesToCopy = new Dictionary<string, string>();

            // The provider maps the resolved core file path to the folder the package's files are
            // copied to.
            string targetPath = Provider.GetTargetPath(ResolvePath(Path.Combine(BasePath, FilePaths[0].File)));
            foreach (ReferencedFile referencedFile in FilePaths)
            {
                // Only files that stay inside both the source folder and the target folder are
                // copied, so relative paths with ".." cannot write outside the target.
                if (!IsInsideFolder(BasePath, referencedFile.File) || !IsInsideFolder(targetPath, referencedFile.File))
                {
                    continue;
                }

                // Keys are source paths and values target paths; a source reached twice keeps the
                // last target.
                filesToCopy[ResolvePath(Path.Combine(BasePath, referencedFile.File))] =
                                    ResolvePath(Path.Combine(targetPath, referencedFile.File));
            }

            return filesToCopy;
        }
        
        /// <summary>
        /// An installed package is marked for uninstall when any of its files is a copy target
        /// whose existing content differs from the new source, or when any of its devices matches a
        /// device of this package through Device.Matches.
        /// </summary>
        private List<DeviceDescriptionPackage> GetPackagesToUninstall()
        {
            List<DeviceDescriptionPackage> uninstall = new List<DeviceDescriptionPackage>();

            foreach (DeviceDescriptionPackage deviceDescription in AllInstalledPackages)
            {
                bool modificationFound = false;

                foreach (ReferencedFile referencedFile in deviceDescription.FilePaths)
                {
                    string resolvedName = ResolvePath(Path.Combine(deviceDescription.BasePath, referencedFile.File));
                    foreach (KeyValuePair<string, string> fileToCopy in GetFilesToCopy())
                    {
                        // An identical existing file is no conflict; the byte comparison runs only
                        // when both files exist.
                        if (fileToCopy.Value == resolvedName && File.Exists(fileToCopy.Key) && File.Exists(resolvedName) && !CompareFile(resolvedName, fileToCopy.Key))
                        {
                            modificationFound = true;
                            break;
                        }
                    }
                }

                // The device check runs only when no file conflict was found.
                if (!modificationFound)
                {
                    foreach (Device device in deviceDescription.GetDevices())
                    {
                        foreach (Device existingDevice in GetDevices())
                        {
                            if (existingDevice.Matches(device))
                            {
                                modificationFound = true;
                                break;
                            }
                        }
                    }
                }

                if (modificationFound)
                {
                    uninstall.Add(deviceDescription);
                }
            }

            return uninstall;
        }
        #endregion Private Methods
    }
}
