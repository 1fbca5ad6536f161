/*
 * Stores system modules as plain files in folders laid out as RootPath/controllerType/version,
 * where the version has three parts, e.g. RootPath/KR C/8.3.0. AddModules copies each module's
 * stream into that folder. GetSystemModules returns the files of the exact version folder. If that
 * folder is missing, it returns the controller type's highest parseable version folder, or null
 * when there is none. The returned modules open their files only when they are read.
 */
namespace BelneVel.Krl2.Parsing {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Interfaces;

    /// <summary>
    /// Implements a system module cache using a directory on the drive
    /// </summary>
    public class DirectorySystemModulesCache : ISystemModulesCache {
        /// <summary>
        /// Substituted only for a null controller type. An empty string is kept, and
        /// Path.Combine(RootPath, "") yields RootPath itself.
        /// </summary>
        private const string DefaultControllerType = "KR C";

        /// <summary>
        /// Constructs a new DirectorySystemModulesCache
        /// </summary>
        /// <remarks>Uses the "SystemModules" folder below the application's common data path as default storage path</remarks>
        public DirectorySystemModulesCache()
            : this(GetDefaultRootPath()) {
        }

        /// <summary>
        /// Constructs a new DirectorySystemModulesCache
        /// </summary>
        /// <param name="rootPath">The path where the files are stored</param>
        public DirectorySystemModulesCache(string rootPath) {
            RootPath = rootPath;
        }

        /// <summary>
        /// A null or empty controller type, or a null version, makes this a silent no-op.
        /// FileMode.Create overwrites a same-named file and leaves other files in the folder
        /// untouched.
        /// </summary>
        public void AddModules(string controllerType, Version version, IEnumerable<SystemModule> modules) {
            if (string.IsNullOrEmpty(controllerType) || version == null) {
                return;
            }

            DirectoryInfo directory = GetVersionDirectory(controllerType, version);
            if (!directory.Exists) {
                directory.Create();
            }

            foreach (SystemModule module in modules) {
                // Both streams are disposed before the next module is copied. If a copy throws,
                // the files already written stay in place.
                using (var fileStream = new FileStream(Path.Combine(directory.FullName, module.ModuleName), FileMode.Create))
                using (Stream inputStream = module.OpenRead()) {
                    CopyStream(inputStream, fileStream);
                }
            }
        }

        /// <summary>
        /// Unlike AddModules, null arguments are accepted here: a null version reads folder "0.0.0"
        /// and a null controller type reads "KR C". The fallback may return a version that is lower
        /// or higher than the one requested.
        /// </summary>
        public IList<SystemModule> GetSystemModules(string controllerType, Version version) {
            // Try get file, otherwise return highest available version
            DirectoryInfo directory = GetVersionDirectory(controllerType, version);
            if (directory.Exists) {
                return GetSystemModules(directory);
            }

            return GetHighestVersion(controllerType);            
        }

        public bool HasSystemModulesVersion(string controllerType, Version version) {
            if (string.IsNullOrEmpty(controllerType) || version == null) {
                return false;
            }

            return GetVersionDirectory(controllerType, version).Exists;
        }

        /// <summary>
        /// Gets the root path where the system modules are stored
        /// </summary>
        public string RootPath { get; }

        private static string GetDefaultRootPath() {
            return Path.Combine(Application.CommonAppDataPath, "SystemModules");
        }

        private static IList<SystemModule> GetSystemModules(DirectoryInfo directory) {
            // Lists every file in the folder but not its subfolders. f.OpenRead runs only when a
            // module is read, so a file deleted after listing fails at that point.
            return directory.GetFiles().Select(f => new SystemModule(f.Name, f.OpenRead)).ToList();
        }

        private static void CopyStream(Stream inputStream, Stream outputStream) {
            // Read may return fewer bytes than the buffer holds, so only `read` bytes are written.
            // A return of 0 ends the copy.
            var buffer = new byte[16384];
            int read;
            while ((read = inputStream.Read(buffer, 0, buffer.Length)) > 0) {
                outputStream.Write(buffer, 0, read);
            }
        }

        /// <summary>
        /// Gets the directory of the controller type
        /// </summary>
        /// <param name="controllerType">The controller type to look up</param>
        /// <returns>The directory information for the controller type</returns>
        private DirectoryInfo GetControllerTypeDirectory(string controllerType) {
            string controller = controllerType ?? DefaultControllerType;

            return new DirectoryInfo(Path.Combine(RootPath, controller));
        }

        private IList<SystemModule> GetHighestVersion(string controllerType) {
            DirectoryInfo controllerDirectory = GetControllerTypeDirectory(controllerType);
            if (!controllerDirectory.Exists) {
                return null;
            }

            // Find highest version
            DirectoryInfo highestVersionDirectory = null;
            // Because the comparison is strict, folders "0.0.0" and "0.0" are never chosen.
            // Version("0.0") has build -1, which compares below 0.
            var highestVersion = new Version(0, 0, 0, 0);
            // Versions are compared numerically: of "8.2.0", "8.10.0" and "notes", "8.10.0" wins,
            // and "notes" throws and is skipped.
            foreach (DirectoryInfo versionDirectory in controllerDirectory.GetDirectories()) {
                try {
                    var version = new Version(versionDirectory.Name);
                    if (version > highestVersion) {
                        highestVersion = version;
                        highestVersionDirectory = versionDirectory;
                    }
                }
                catch {
                    // Ignored
                }
            }

            if (highestVersionDirectory == null) {
                return null;
            }

            return GetSystemModules(highestVersionDirectory);
        }
        
        private DirectoryInfo GetVersionDirectory(string controllerType, Version version) {
            if (version == null) {
                version = new Version(0, 0, 0, 0);
            }

            if (version.Build < 0) {
                version = new Version(version.Major, version.Minor, 0);
            }

            return new DirectoryInfo(Path.Combine(Path.Combine(RootPath, controllerType ?? DefaultControllerType), version.ToString(3)));
        }
    }
}
