using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using BelneVel.CoreUtil.IO.Compression.Zip;
using BelneVel.Common.OptionPackage.Contracts;

namespace BelneVel.BrisaLio.OptionPackages.Logic.InstallationActions
{
    /// <summary>
    /// Defines an interface for single installers in optionPackages.
    /// </summary>
    public abstract class InstallationBase
    {
        private bool applicationRestartNeeded;
        private bool rebootNeeded;

        public event EventHandler<EventArgs> StatusMessageChanged;

        /// <summary>
        /// Gets the installer's status message.
        /// </summary>
        public abstract string StatusMessage { get; }

        /// <summary>
        /// Installs the option.
        /// </summary>
        /// <param name="zipFile">Path to kop file.</param>
        /// <param name="destinationPath">Installion directory.</param>
        /// <param name="kopInfoToInstall">Reference to the kopfile.</param>
        public abstract void Install(ZipFile zipFile, string destinationPath, IKopFileInfo kopInfoToInstall);

        /// <summary>
        /// Uninstalls the option.
        /// </summary>
        /// <param name="kopPath">Path to the kop file.</param>
        /// <param name="kopFileInfo">Reference to the kop file.</param>
        public abstract void Uninstall(string kopPath, IKopFileInfo kopFileInfo);

        /// <summary>
        /// Determines wether an application restart is needed.
        /// </summary>
        /// <returns>True, if a restart is needed, otherwise false.</returns>
        public bool IsApplicationRestartNeeded()
        {
            return this.applicationRestartNeeded;
        }

        /// <summary>
        /// Determines wether a reboot is needed.
        /// </summary>
        /// <returns>True, if a reboot is needed, otherwise false.</returns>
        public bool IsRebootNeeded()
        {
            return this.rebootNeeded;
        }

        /// <summary>
        /// Extracts a directory or file from a kop (zip file).
        /// </summary>
        /// <param name="path">Directories or files that should be extracted.</param>
        /// <param name="destinationDirectory">The target directory for the extraction.</param>
        /// <param name="zipFile">The source file for the extraction.</param>
        /// <param name="includePath">Determines wether the extracted files mirror the source folder structure.</param>
        /// <param name="pathPrefix">If specified extracted files are placed in this directory.</param>
        /// <param name="extractRecursive">Extracts all files in the directory and all its sub directorys</param>
        protected ICollection<string> ExtractFromKop(string path, string destinationDirectory, ZipFile zipFile, bool includePath = true, string pathPrefix = null, bool extractRecursive = true)
        {
            var extractedPaths = new Collection<string>();
            // Matching is case-insensitive and uses forward slashes, the separator used in the zip
            // entry names.
            string modPath = path.ToLowerInvariant().Replace(@"\", @"/");
            // Recursive mode is a plain prefix match, so "Help" also matches "HelpExtra/...".
            // Non-recursive mode takes only direct children, compared with the unnormalised path.
            IEnumerable<ZipEntry> result = extractRecursive ? zipFile.Entries.Where(zE => zE.FileName.ToLowerInvariant().StartsWith(modPath)) : zipFile.Entries.Where(zE => Path.GetDirectoryName(zE.FileName.ToLowerInvariant()) == path.ToLowerInvariant());
            // Without the path, the entry naming the matched path itself is dropped.
            result = includePath ? result : result.Where(zE => zE.FileName.ToLowerInvariant().TrimEnd('/') != modPath.TrimEnd('/'));
            foreach (ZipEntry entry in result)
            {
                if (!entry.IsDirectory)
                {
                    // Example: entry "trace/a.xml" with path "Trace" and includePath false gives
                    // "a.xml".
                    var file = new FileInfo(Path.Combine(destinationDirectory, DestinationFileName(entry.FileName, modPath.Length, includePath, pathPrefix)));
                    EnsureInsideDirectory(destinationDirectory, file.FullName, entry.FileName);
                    if (!Directory.Exists(file.DirectoryName))
                    {
                        Directory.CreateDirectory(file.DirectoryName);
                    }

                    // Read-only targets are cleared so that FileMode.Create can overwrite files
                    // from an earlier install.
                    if (file.Exists && file.IsReadOnly)
                    {
                        file.IsReadOnly = false;
                    }

                    using (var fileStream = new FileStream(file.FullName, FileMode.Create))
                    {
                        entry.Extract(fileStream);
                    }

                    extractedPaths.Add(file.FullName);
                }
                else
                {
                    string dirPath = Path.Combine(destinationDirectory, DestinationFileName(entry.FileName, modPath.Length, includePath, pathPrefix)).Replace("/", @"\");
                    EnsureInsideDirectory(destinationDirectory, dirPath, entry.FileName);
                    Directory.CreateDirectory(dirPath);
                    extractedPaths.Add(dirPath);
                }
            }

            return extractedPaths;
        }

        /// <summary>
        /// Invokes the StatusMessageChanged event.
        /// </summary>
        protected void OnStatusMessageChanged()
        {
            var handler = this.StatusMessageChanged;
            handler?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Sets a flag that an application restart is needed.
        /// </summary>
        protected void SetApplicationRestartNeeded()
        {
            this.applicationRestartNeeded = true;
        }

        /// <summary>
        /// Sets a flag that a reboot is needed.
        /// </summary>
        protected void SetRebootNeeded()
        {
            this.rebootNeeded = true;
        }

        private static void EnsureInsideDirectory(string directory, string path, string entryName)
        {
            string baseDir = Path.GetFullPath(string.IsNullOrEmpty(directory) ? "." : directory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // A separator is appended to both paths, so the target directory itself counts as
            // inside.
            string fullPath = Path.GetFullPath(path) + Path.DirectorySeparatorChar;
            if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidDataException(string.Format("Entry '{0}' lies outside of the target directory.", entryName));
            }
        }

        private static string DestinationFileName(string fileName, int modPahtLength, bool includePath, string pathPrefix)
        {
            // modPahtLength is the length of the matched prefix; the remainder's leading slash is
            // trimmed so Path.Combine does not treat it as rooted.
            string relativePath = includePath ? fileName : fileName.Substring(modPahtLength).Trim('/');
            if (pathPrefix != null)
            {
                return Path.Combine(pathPrefix, relativePath);
            }
            return relativePath;
        }
    }
}
