/*
 * Describes an .msi installer. MsiUtils reads the product name and version from the file as soon
 * as the object is constructed. The file is used as it is, so no creation step is needed, and
 * Create copies it into the destination under its original name.
 */
using BelneVel.Update.Core.Packages;
using BelneVel.Update.PackageUtils.Resources;
using System;
using System.IO;

namespace BelneVel.Update.PackageUtils
{
    internal class LazyMsiPackage : ILazyPackage
    {
        private readonly string msiFilePath;

        public LazyMsiPackage(string msiFilePath)
        {
            this.msiFilePath = msiFilePath ?? throw new ArgumentNullException(nameof(msiFilePath));
            var info = MsiUtils.GetPackageInfo(msiFilePath);
            PackageName = info.ProductName;
            PackageVersion = info.Version;
            PackageFileName = Path.GetFileName(msiFilePath);
            PackageFormat = "msi";
            PackageType = "msi";
        }

        /// <summary>
        /// These properties can be set, but Create takes the name from msiFilePath, not from a
        /// reassigned PackageFileName.
        /// </summary>
        public string PackageFileName { get; set; }

        public string PackageFormat { get; set; }

        public string PackageName { get; set; }

        public string PackageType { get; set; }

        public string PackageVersion { get; set; }

        public string PackagePath => msiFilePath;

        public bool CreationRequired => false;

        public string CreationSourcePath => null;

        public IPackageIcon Icon => PackageIcon.FromPath(msiFilePath, ResourceStreams.OpenMsiIconStream);

        public string Create(string destinationDirectory)
        {
            var msiFilename = Path.GetFileName(msiFilePath);
            var newFilePath = Path.Combine(destinationDirectory, msiFilename);
            File.Copy(msiFilePath, newFilePath);

            return newFilePath;
        }
    }
}
