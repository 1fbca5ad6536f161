/*
 * Describes a script package held as a directory or a zip archive. Unlike the kss and tech
 * variants, its factories never return null. The identity defaults to the directory or archive
 * name with version "0.0", and is replaced only when version.ini gives both a [Version] Name and a
 * Version that parses. An existing file is used as it is, while a directory is marked for creation
 * and zipped by Create.
 */
using Landalia.Logging;
using BelneVel.Update.Core.Packages;
using BelneVel.Update.PackageUtils.Parsing;
using BelneVel.Update.PackageUtils.Resources;
using System;
using System.IO;
using System.IO.Compression;

namespace BelneVel.Update.PackageUtils
{
    internal class LazyScriptPackage : ILazyPackage
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<LazyScriptPackage>();

        private readonly string scriptPackageDirectoryOrZipFile;

        private LazyScriptPackage(IPackageIdentifier identifier, string scriptPackageDirectoryOrZipFile)
        {
            if (identifier == null)
            {
                throw new ArgumentNullException(nameof(identifier));
            }

            this.scriptPackageDirectoryOrZipFile = scriptPackageDirectoryOrZipFile ??
                                                   throw new ArgumentNullException(nameof(scriptPackageDirectoryOrZipFile));
            PackageName = identifier.Name;
            PackageVersion = identifier.Version;
            // PackageName and PackageVersion are joined with no separator; for example, Backup and
            // 0.0 give Backup0.0.zip.
            PackageFileName = PackageName + PackageVersion + ".zip";
            PackageFormat = "zip";
            PackageType = "script";
        }

        public string PackageFileName { get; }

        public string PackageFormat { get; }

        public string PackageName { get; }

        public string PackageType { get; }

        public string PackageVersion { get; }

        public string PackagePath
        {
            get
            {
                if (!File.Exists(scriptPackageDirectoryOrZipFile))
                {
                    return null;
                }

                return scriptPackageDirectoryOrZipFile;
            }
        }

        /// <summary>
        /// Evaluated again on each read, because PackagePath checks the file system every time.
        /// </summary>
        public bool CreationRequired => string.IsNullOrEmpty(PackagePath);

        public string CreationSourcePath
        {
            get
            {
                if (CreationRequired)
                {
                    return scriptPackageDirectoryOrZipFile;
                }

                return null;
            }
        }

        public IPackageIcon Icon => PackageIcon.FromPath(scriptPackageDirectoryOrZipFile, ResourceStreams.OpenScriptIconStream);

        public string Create(string destinationDirectory)
        {
            if (Directory.Exists(scriptPackageDirectoryOrZipFile))
            {
                var zipFilePath = Path.Combine(destinationDirectory, PackageFileName);
                ZipFile.CreateFromDirectory(scriptPackageDirectoryOrZipFile, zipFilePath);

                return zipFilePath;
            }
            else
            {
                var newFilePath = Path.Combine(destinationDirectory, PackageFileName);
                File.Copy(scriptPackageDirectoryOrZipFile, newFilePath);

                return newFilePath;
            }
        }

        public static ILazyPackage FromDirectory(string directory)
        {
            // Fallback identity: the directory's own name, so "C:\pkgs\Cleanup" gives "Cleanup",
            // with version "0.0".
            IPackageIdentifier identifier = new PackageIdentifier(new DirectoryInfo(directory).Name, "0.0", "script");
            var versionIni = Path.Combine(directory, "version.ini");
            // A missing version.ini, or one that GetPackageInfo rejects, leaves the fallback in
            // place.
            if (File.Exists(versionIni))
            {
                var info = GetPackageInfo(File.ReadAllText(versionIni));
                if (info != null)
                {
                    identifier = info;
                }
            }

            return new LazyScriptPackage(identifier, directory);
        }

        public static ILazyPackage FromZipContainer(string zipFilePath)
        {
            // The fallback name is the archive name without its extension, so "Cleanup.zip" gives
            // "Cleanup".
            IPackageIdentifier identifier = new PackageIdentifier(Path.GetFileNameWithoutExtension(zipFilePath), "0.0", "script");
            var info = GetPackageInfo(LandaliaZipContainer.GetVersionIniContent(zipFilePath));
            if (info != null)
            {
                identifier = info;
            }

            return new LazyScriptPackage(identifier, zipFilePath);
        }

        private static IPackageIdentifier GetPackageInfo(string versionIniContent)
        {
            // Handles the null that GetVersionIniContent returns when the archive has no
            // version.ini.
            if (string.IsNullOrEmpty(versionIniContent))
            {
                return null;
            }

            IniFile iniData;
            try
            {
                iniData = IniFile.FromString(versionIniContent);
            }
            catch (Exception e)
            {
                Logger.Error("Syntax errors in the version.ini.", e);
                return null;
            }

            string name;
            // Name is read directly from the [Version] section instead of through
            // VersionIniParser, so no package type is required.
            if (iniData.TryGetValue("Version", "Name", out var n))
            {
                name = n;
            }
            else
            {
                Logger.Debug("The property 'Name' is missing in the version.ini file.");
                return null;
            }

            PackageVersion version;
            if (TryGetVersion(iniData, out var v))
            {
                version = v;
            }
            else
            {
                Logger.Debug("The property 'Version' is missing in the version.ini file.");
                return null;
            }

            return new PackageIdentifier(name, version.ToString(), "script");
        }

        /// <summary>
        /// Returns false when Version is absent or fails to parse. Example: Version=2.1.3 with
        /// Build=57 keeps Major, Minor, Patch, PreReleaseLabel and HotfixLabel of the parsed value
        /// and passes 57 as the fourth constructor argument.
        /// </summary>
        private static bool TryGetVersion(IniFile iniData, out PackageVersion productVersion)
        {
            if (iniData.TryGetValue("Version", "Version", out var versionString))
            {
                // Parse may throw for a malformed version string; that case is treated as having
                // no usable version.
                try
                {
                    productVersion = BelneVel.Update.Core.Packages.PackageVersion.Parse(versionString);
                }
                catch (Exception e)
                {
                    Logger.Error("Invalid Version value in the version.ini.", e);
                    productVersion = null;
                    return false;
                }
                // A missing or non-integer Build leaves the parsed version unchanged.
                if (iniData.TryGetValue("Version", "Build", out var buildString) &&
                    int.TryParse(buildString, out var build))
                {
                    productVersion = new PackageVersion(
                        productVersion.Major,
                        productVersion.Minor,
                        productVersion.Patch,
                        build,
                        productVersion.PreReleaseLabel,
                        productVersion.HotfixLabel);
                }

                return true;
            }

            productVersion = null;
            return false;
        }
    }
}
