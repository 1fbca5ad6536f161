using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Landalia.ControllerFiles.Index;

namespace Landalia.ControllerFiles
{
    /// <summary>
    /// Maps controller drive paths onto archive paths and answers lookups for the newest indexed
    /// version not above the requested one.
    /// </summary>
    internal class ControllerFileProvider
        : IControllerFileProvider
    {
        private readonly IControllerFileReader reader;

        /// <summary>
        /// Loaded on first access to Index and kept for the provider's lifetime.
        /// </summary>
        private FilesIndex indexCache;

        public ControllerFileProvider(IControllerFileReader kssReader)
        {
            reader = kssReader ?? throw new ArgumentNullException(nameof(kssReader));
        }

        public IControllerDirectory GetDirectory(string path, string version) =>
            GetDirectory(path, Version.Parse(version));

        public IControllerDirectory GetDirectory(string path, Version version)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(path));
            }

            if (version == null)
            {
                throw new ArgumentNullException(nameof(version));
            }

            // Missing build or revision become int.MaxValue, so "8.5" matches the latest 8.5.x.y
            // release in the index.
            Version fullVersion = GetFullVersion(version);
            // Relies on the index listing versions in ascending order; LastOrDefault then picks
            // the highest release that is not newer.
            VersionIndex versionIndex = Index.Versions?.LastOrDefault(i => i.Version <= fullVersion);

            if (versionIndex == null)
            {
                // No files loaded.
                return null;
            }

            // Absolute path to the directory.
            string localPath = GetLocalPath(path, version);

            // Filter all files, contained within the specified directory ...
            List<IGrouping<string, FileIndex>> directories = versionIndex.Files
                .Where(file => file.RelativePath.StartsWith(localPath, StringComparison.OrdinalIgnoreCase))
                                                              // ... and create a unique list of their respective
                .GroupBy(file => PathUtil.GetDirectoryName(file.RelativePath)) // sub-directories.
                .ToList();

            // Any file below the path counts, so a directory with only nested files still exists.
            if (!directories.Any())
            {
                // There are no files in this directory (neither directly nor indirectly),
                // so the directory doesn't exists.
                return null;
            }

            // The original version is passed on, not fullVersion; GetFiles widens it again itself.
            List<IControllerFile> files = GetFiles(localPath, version).ToList();

            ControllerDirectory directory = new ControllerDirectory
            {
                FullName = GetControllerPath(localPath),
                Name = Path.GetFileName(localPath)
            };

            directory.AddFiles(files);

            // Each group key is a directory holding files; only direct children are recursed into
            // here, deeper levels come from the recursion.
            HashSet<string> addedDirectories = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (IGrouping<string, FileIndex> file in directories)
            {
                // Map directories of files in sub-sub-directories to their direct child of this directory,
                // their deeper levels will be added by a recursive call of this method.
                string childPath = file.Key;
                while (childPath != null && childPath.Length > localPath.Length
                    && !string.Equals(PathUtil.GetDirectoryName(childPath), localPath, StringComparison.OrdinalIgnoreCase))
                {
                    childPath = PathUtil.GetDirectoryName(childPath);
                }

                if (childPath != null
                    && string.Equals(PathUtil.GetDirectoryName(childPath), localPath, StringComparison.OrdinalIgnoreCase)
                    && addedDirectories.Add(childPath))
                {
                    // Directories that contain only sub-directories and no files of their own
                    // are reached through the group keys of their nested files.
                    directory.AddDirectory(GetDirectory(childPath, version));
                }
            }

            return directory;
        }

        public IControllerFile GetFile(string path, string version) => GetFile(path, Version.Parse(version));

        public IControllerFile GetFile(string path, Version version)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(path));
            }

            if (version == null)
            {
                throw new ArgumentNullException(nameof(version));
            }

            Version fullVersion = GetFullVersion(version);
            VersionIndex versionIndex = Index.Versions?.LastOrDefault(i => i.Version <= fullVersion);

            if (versionIndex != null)
            {
                // Absolute path to the file.
                string absolutePath = GetLocalPath(path, fullVersion);

                // There could be multiple versions of the same file, so limit it to the one of this version.
                FileIndex entry = versionIndex.Files.FirstOrDefault(
                    f => string.Equals(f.RelativePath, absolutePath, StringComparison.OrdinalIgnoreCase));

                // Check if the entry is actually existing inside of the archive
                // and return the actual file handler.
                if (entry != null && reader.FileExists(entry.AbsolutePath))
                {
                    // The lambda captures entry, so each later open reads the same archive entry.
                    return new ControllerFile(() => reader.GetFile(entry.AbsolutePath))
                    {
                        FullName = GetControllerPath(entry.RelativePath),
                        Name = entry.Name
                    };
                }
            }

            return null;
        }

        /// <summary>
        /// Not thread-safe; two first callers may each load the index.
        /// </summary>
        internal FilesIndex Index => indexCache ?? (indexCache = LoadIndex());

        /// <summary>
        /// Inverse of GetLocalPath: e.g. "INTERNAT/KRCSETUP/KRC/ROBOTER/KRC/R1/a.src" becomes
        /// "KRC:/R1/a.src". Paths under no known root are returned unchanged.
        /// </summary>
        internal static string GetControllerPath(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(path));
            }

            // Change path style to always use '/'.
            string alternatePath = path.Replace(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

            // Prefix tests have no separator check, so any name beginning with the root string
            // also matches.
            if (alternatePath.StartsWith("INTERNAT/KRCSETUP/KRC/ROBOTER/KRC", StringComparison.OrdinalIgnoreCase))
            {
                // Substitute the local storage path with a com-prehendible path.
                if (path.Length == "INTERNAT/KRCSETUP/KRC/ROBOTER/KRC".Length)
                {
                    return "KRC:";
                }

                return Path.Combine("KRC:", alternatePath.Substring("INTERNAT/KRCSETUP/KRC/ROBOTER/KRC".Length + 1))
                    .Replace(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            }

            if (alternatePath.StartsWith("INTERNAT/KRCSETUP/KRC/ROBOTER/Config", StringComparison.OrdinalIgnoreCase))
            {
                // Substitute the local storage path with a com-prehendible path.
                if (path.Length == "INTERNAT/KRCSETUP/KRC/ROBOTER/Config".Length)
                {
                    return "Config:";
                }

                return Path.Combine("Config:", alternatePath.Substring("INTERNAT/KRCSETUP/KRC/ROBOTER/Config".Length + 1))
                    .Replace(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            }

            if (alternatePath.StartsWith("INTERNAT/KRCSETUP/KRC/ROBOTER/TEMPLATE", StringComparison.OrdinalIgnoreCase))
            {
                // Substitute the local storage path with a com-prehendible path.
                if (path.Length == "INTERNAT/KRCSETUP/KRC/ROBOTER/TEMPLATE".Length)
                {
                    return "Template:";
                }

                return
                    Path.Combine(
                            "Template:",
                            alternatePath.Substring("INTERNAT/KRCSETUP/KRC/ROBOTER/TEMPLATE".Length + 1))
                        .Replace(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            }

            return path;
        }

        /// <summary>
        /// Maps a controller path to an archive path: e.g. "Config:/User/x.dat" becomes
        /// "INTERNAT/KRCSETUP/KRC/ROBOTER/Config/User/x.dat". Other paths come back with '/'
        /// separators only.
        /// </summary>
        internal static string GetLocalPath(string path, Version controllerVersion)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(path));
            }

            if (controllerVersion == null)
            {
                throw new ArgumentNullException(nameof(controllerVersion));
            }

            // Change path style to always use '/'.
            string alternatePath = path.Replace(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

            // ... potentially substitution path of $machine.dat due to incositency between the controller
            // versions.
            if (string.Equals(alternatePath, "KRC:/STEU/Mada/$machine.dat", StringComparison.OrdinalIgnoreCase))
            {
                // Versions prior to 8.5.0.0 had a different to storage path of $machine.dat.
                if (controllerVersion.Major != 8 || controllerVersion.Minor < 5)
                {
                    return "INTERNAT/MADA/KRC4/COMMON_FILES/Steu/$machine.dat";
                }

                return "INTERNAT/KRCSETUP/KRC/ROBOTER/KRC/Steu/Mada/$machine.dat";
            }

            // ... find the base of the local path.
            if (path.Equals("KRC:", StringComparison.OrdinalIgnoreCase)
                || path.StartsWith("KRC:", StringComparison.OrdinalIgnoreCase))
            {
                // Substitute the comprehendible path with something that inside the archive.
                if (path.Length == "KRC:".Length)
                {
                    return "INTERNAT/KRCSETUP/KRC/ROBOTER/KRC";
                }

                return Path.Combine("INTERNAT/KRCSETUP/KRC/ROBOTER/KRC", path.Substring("KRC:".Length + 1))
                    .Replace(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            }

            if (path.Equals("Config:", StringComparison.OrdinalIgnoreCase)
                || path.StartsWith("Config:", StringComparison.OrdinalIgnoreCase))
            {
                // Substitute the comprehendible path with something that inside the archive.
                if (path.Length == "Config:".Length)
                {
                    return "INTERNAT/KRCSETUP/KRC/ROBOTER/Config";
                }

                return Path.Combine(
                        "INTERNAT/KRCSETUP/KRC/ROBOTER/Config",
                        path.Substring("Config:".Length + 1))
                    .Replace(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            }

            if (path.Equals("Template:", StringComparison.OrdinalIgnoreCase)
                || path.StartsWith("Template:", StringComparison.OrdinalIgnoreCase))
            {
                // Substitute the comprehendible path with something that inside the archive.
                if (path.Length == "Template:".Length)
                {
                    return "INTERNAT/KRCSETUP/KRC/ROBOTER/TEMPLATE";
                }

                return
                    Path.Combine(
                            "INTERNAT/KRCSETUP/KRC/ROBOTER/TEMPLATE",
                            path.Substring("Template:".Length + 1))
                        .Replace(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            }

            return alternatePath;
        }

        /// <summary>
        /// Lazy iterator: argument checks only run when enumeration starts. Yields direct children
        /// of the directory only.
        /// </summary>
        internal IEnumerable<IControllerFile> GetFiles(string path, Version controllerVersion)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(path));
            }

            if (controllerVersion == null)
            {
                throw new ArgumentNullException(nameof(controllerVersion));
            }

            Version fullVersion = GetFullVersion(controllerVersion);
            VersionIndex versionIndex = Index.Versions?.LastOrDefault(version => version.Version <= fullVersion);

            if (versionIndex != null)
            {
                // Find child files of the specifed directory.
                string localPath = GetLocalPath(path, controllerVersion);

                foreach (FileIndex file in versionIndex.Files.Where(
                    file => file.RelativePath.StartsWith(localPath, StringComparison.OrdinalIgnoreCase)))
                {
                    if (string.Equals(
                        PathUtil.GetDirectoryName(file.RelativePath),
                        localPath,
                        StringComparison.OrdinalIgnoreCase))
                    {
                        // Each hit is looked up again through GetFile, which yields null if the
                        // archive lacks the entry.
                        yield return GetFile(file.RelativePath, controllerVersion);
                    }
                }
            }
        }

        private static Version GetFullVersion(Version version)
        {
            // The biggest revision number seems to be 65535, so we just use the max int32 for any missing component.
            if (version.Build < 0)
            {
                // This also leaves Revision unset, so the next step fills it too: "8.5" becomes
                // 8.5.2147483647.2147483647.
                version = new Version(version.Major, version.Minor, int.MaxValue);
            }

            if (version.Revision < 0)
            {
                version = new Version(version.Major, version.Minor, version.Build, int.MaxValue);
            }

            return version;
        }

        /// <summary>
        /// The index is read from "index.xml" inside the same archive.
        /// </summary>
        private FilesIndex LoadIndex() => reader.GetFile("index.xml").DeserializeXml();
    }
}
