/*
 * Describes a kss package that is either an unpacked setup directory or a zip archive. The
 * factories parse version.ini, read from disk or from inside the zip through LandaliaZipContainer,
 * and return null unless it describes system software with a version. PackagePath is set only when
 * the source is an existing file, so a directory source reports CreationRequired and hands out its
 * path as CreationSourcePath. Create then zips the directory, or copies the archive, into the
 * destination under the derived file name.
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
    internal class LazyKssPackage : ILazyPackage
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<LazyKssPackage>();

        private readonly string setupDirOrZipFilePath;

        private LazyKssPackage(IPackageIdentifier identifier, string setupDirOrZipFilePath)
        {
            if (identifier == null)
            {
                throw new ArgumentNullException(nameof(identifier));
            }

            this.setupDirOrZipFilePath = setupDirOrZipFilePath ?? throw new ArgumentNullException(nameof(setupDirOrZipFilePath));
            PackageName = identifier.Name;
            PackageVersion = identifier.Version;
            // PackageName and PackageVersion are joined with no separator; for example, Suite and
            // 4.1 give Suite4.1.zip.
            PackageFileName = PackageName + PackageVersion + ".zip";
            PackageFormat = "zip";
            PackageType = "kss";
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
                if (!File.Exists(setupDirOrZipFilePath))
                {
                    return null;
                }

                return setupDirOrZipFilePath;
            }
        }

        /// <summary>
        /// True for a directory source, or when the archive file no longer exists, because
        /// PackagePath checks the file system on every read.
        /// </summary>
        public bool CreationRequired => string.IsNullOrEmpty(PackagePath);

        public string CreationSourcePath
        {
            get
            {
                if (CreationRequired)
                {
                    return setupDirOrZipFilePath;
                }

                return null;
            }
        }

        /// <summary>
        /// Not cached, so each read builds a new icon from the source path.
        /// </summary>
        public IPackageIcon Icon => PackageIcon.FromPath(setupDirOrZipFilePath, ResourceStreams.OpenKssIconStream);

        public string Create(string destinationDirectory)
        {
            if (Directory.Exists(setupDirOrZipFilePath))
            {
                var zipFile = Path.Combine(destinationDirectory, PackageFileName);
                // Both ZipFile.CreateFromDirectory and File.Copy throw if the destination file
                // already exists.
                ZipFile.CreateFromDirectory(setupDirOrZipFilePath, zipFile);

                return zipFile;
            }
            else
            {
                var newFilePath = Path.Combine(destinationDirectory, PackageFileName);
                File.Copy(setupDirOrZipFilePath, newFilePath);

                return newFilePath;
            }
        }

        public static ILazyPackage FromVersionIni(string versionIni)
        {
            var info = GetPackageInfo(File.ReadAllText(versionIni));
            if (info == null)
            {
                return null;
            }

            // The package source becomes the folder that holds version.ini.
            return new LazyKssPackage(info, Path.GetDirectoryName(versionIni));
        }

        public static ILazyPackage FromZipContainer(string zipFilePath)
        {
            var info = GetPackageInfo(LandaliaZipContainer.GetVersionIniContent(zipFilePath));
            if (info == null)
            {
                return null;
            }

            return new LazyKssPackage(info, zipFilePath);
        }

        internal static IPackageIdentifier GetPackageInfo(string versionIniContent)
        {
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

            // Only parse failures are logged as errors. A well-formed ini that is not system
            // software or has no version is an ordinary non-match, logged at debug level.
            var version = VersionIniParser.GetVersionInformation(iniData);

            if (version.Type != VersionType.SystemSoftware)
            {
                Logger.Debug("The property 'ProductName' is missing in the version.ini file. Seems to be no kss package");
                return null;
            }

            if (version.Version is null)
            {
                Logger.Debug("The property 'Version' is missing in the version.ini file. Seems to be no kss package.");
                return null;
            }

            return new PackageIdentifier(version.Name, version.Version.ToString(), "kss");
        }
    }
}
