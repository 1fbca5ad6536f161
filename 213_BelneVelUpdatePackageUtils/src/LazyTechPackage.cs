/*
 * Describes a tech option package held as a directory or a zip archive, reported with type
 * "option" like a .kop file. The factories parse version.ini through VersionIniParser and return
 * null unless it has the Option type and carries a version. An existing file is used as it is,
 * while a directory is flagged for creation and zipped by Create under the derived name. Its icon
 * uses the kop icon resource and is cached after the first read.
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
    internal class LazyTechPackage : ILazyPackage
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<LazyKssPackage>();

        private readonly string techPackageDirectoryOrZipFile;
        private IPackageIcon icon;

        private LazyTechPackage(IPackageIdentifier identifier, string techPackageDirectoryOrZipFile)
        {
            if (identifier == null)
            {
                throw new ArgumentNullException(nameof(identifier));
            }

            this.techPackageDirectoryOrZipFile = techPackageDirectoryOrZipFile ??
                                                 throw new ArgumentNullException(nameof(techPackageDirectoryOrZipFile));
            PackageName = identifier.Name;
            PackageVersion = identifier.Version;
            // PackageName and PackageVersion are joined with no separator; for example, Tools and
            // 2.0 give Tools2.0.zip.
            PackageFileName = PackageName + PackageVersion + ".zip";
            PackageFormat = "zip";
            PackageType = "option";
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
                if (!File.Exists(techPackageDirectoryOrZipFile))
                {
                    return null;
                }

                return techPackageDirectoryOrZipFile;
            }
        }

        /// <summary>
        /// A directory source never exists as a file, so it always needs creation; an archive needs
        /// it only if the file has since gone away.
        /// </summary>
        public bool CreationRequired => string.IsNullOrEmpty(PackagePath);

        public string CreationSourcePath
        {
            get
            {
                if (CreationRequired)
                {
                    return techPackageDirectoryOrZipFile;
                }

                return null;
            }
        }

        public IPackageIcon Icon => icon ?? (icon = PackageIcon.FromPath(techPackageDirectoryOrZipFile, ResourceStreams.OpenKopIconStream));

        public string Create(string destinationDirectory)
        {
            if (Directory.Exists(techPackageDirectoryOrZipFile))
            {
                var zipFilePath = Path.Combine(destinationDirectory, PackageFileName);
                ZipFile.CreateFromDirectory(techPackageDirectoryOrZipFile, zipFilePath);

                return zipFilePath;
            }
            else
            {
                // Both branches store the result under PackageFileName, so a copied archive is
                // renamed to the name plus version; either call throws if that file already
                // exists.
                var newFilePath = Path.Combine(destinationDirectory, PackageFileName);
                File.Copy(techPackageDirectoryOrZipFile, newFilePath);

                return newFilePath;
            }
        }

        /// <summary>
        /// Returns the concrete type, unlike FromZipContainer; the package source becomes the
        /// directory that contains version.ini.
        /// </summary>
        public static LazyTechPackage FromVersionIni(string versionIni)
        {
            var info = GetPackageInfo(File.ReadAllText(versionIni));
            if (info == null)
            {
                return null;
            }

            return new LazyTechPackage(info, Path.GetDirectoryName(versionIni));
        }

        public static ILazyPackage FromZipContainer(string zipFilePath)
        {
            var info = GetPackageInfo(LandaliaZipContainer.GetVersionIniContent(zipFilePath));
            if (info == null)
            {
                return null;
            }

            return new LazyTechPackage(info, zipFilePath);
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

            // Parse failures are logged as errors and yield null. A well-formed file that is not
            // an Option or has no version is logged only at debug level.
            var version = VersionIniParser.GetVersionInformation(iniData);

            if (version.Type != VersionType.Option)
            {
                Logger.Debug("The property 'Option' or 'Name' is missing in the version.ini file. Seems to be no tech package.");
                return null;
            }

            if (version.Version is null)
            {
                Logger.Debug("The property 'Version' is missing in the version.ini file. Seems to be no tech package.");
                return null;
            }

            return new PackageIdentifier(version.Name, version.Version.ToString(), "option");
        }
    }
}
