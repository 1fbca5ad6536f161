/*
 * Wraps a LazyKopPackage as an IPackage. Name, type, version and the code-generation flag are
 * copied from it once in the constructor, and the package file itself is built only when OpenRead
 * or GetOrCreatePackagePath asks for it. The DownloadUrl of the download info is used as a local
 * file path: a file already there is reused, and otherwise the lazy package writes into the temp
 * directory and the result is moved to that path.
 */
using System;
using System.Globalization;
using System.IO;
using JetBrains.Annotations;
using BelneVel.Update.PackageUtils;
using BelneVel.UpdateManager.Contracts;

namespace BelneVel.UpdateManager.BundleManagement.Model
{
    internal class KopPackage : IPackage
    {
        private readonly string description;
        private readonly LazyKopPackage lazyKopPackage;

        public KopPackage([NotNull] IPackageInfo downloadInfo, [NotNull] LazyKopPackage lazyKopPackage, object icon, string description = "")
        {
            this.description = description;
            this.lazyKopPackage = lazyKopPackage ?? throw new ArgumentNullException(nameof(lazyKopPackage));
            Name = lazyKopPackage.PackageName;
            DownloadInfo = downloadInfo;
            Type = lazyKopPackage.PackageType;
            Version = lazyKopPackage.PackageVersion;
            Icon = icon;
            ContainsCodeGeneration = lazyKopPackage.ContainsCodeGeneration;
        }

        public IPackageInfo DownloadInfo { get; }

        public object Icon { get; }

        public string Name { get; }

        public string Type { get; }

        public string Version { get; }

        /// <summary>
        /// The culture must not be null but does not affect the result; the same description comes
        /// back for every culture.
        /// </summary>
        public string GetDescription(CultureInfo culture)
        {
            if (culture == null)
            {
                throw new ArgumentNullException(nameof(culture));
            }

            return description;
        }

        public Stream OpenRead()
        {
            return new FileStream(GetOrCreatePackagePath(), FileMode.Open, FileAccess.Read);
        }

        public string GetOrCreatePackagePath()
        {
            if (System.IO.File.Exists(DownloadInfo.DownloadUrl))
            {
                return DownloadInfo.DownloadUrl;
            }

            var tempDirectory = Path.GetTempPath();
            // The created file is expected in the temp directory under the target's file name,
            // e.g. a DownloadUrl of C:\out\a.scatterPackage is looked for as a.scatterPackage in
            // the temp path; File.Move throws if Create wrote no such file.
            var scatterPackageTempPath = Path.Combine(tempDirectory, Path.GetFileName(DownloadInfo.DownloadUrl));
            if (System.IO.File.Exists(scatterPackageTempPath))
            {
                // A leftover temp file of that name is deleted first, so the move below picks up
                // the freshly created file.
                System.IO.File.Delete(scatterPackageTempPath);
            }
            this.lazyKopPackage.Create(tempDirectory);
            // The destination did not exist at the check above, which File.Move needs; moving
            // leaves no copy behind in the temp directory.
            System.IO.File.Move(scatterPackageTempPath, DownloadInfo.DownloadUrl);
            return DownloadInfo.DownloadUrl;
        }

        public bool ContainsCodeGeneration { get; }

    }
}
