/*
 * Package model backed by a lazy package, whose file lives at its download location. Opening a
 * stream and asking for the path both return that location when the file exists there. Otherwise
 * the lazy package writes the file into the system temp folder and the file is moved to the
 * download location, so later calls find it directly.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using JetBrains.Annotations;
using BelneVel.UpdateManager.Contracts;
using BelneVel.Update.PackageUtils;

namespace BelneVel.UpdateManager.BundleManagement.Model
{
    [SuppressMessage("ReSharper", "StyleCop.SA1600", Justification = "Checked.")]
    internal class Package : IPackage
    {
        private readonly string description;
        private readonly ILazyPackage lazyPackage;

        /// <summary>
        /// The icon may be null, and the description is stored as given, empty by default. Every
        /// other argument throws ArgumentNullException when null.
        /// </summary>
        public Package([NotNull] string name, [NotNull] string type, [NotNull] string version,
            [CanBeNull] object icon, [NotNull] IPackageInfo downloadInfo, [NotNull] ILazyPackage lazyPackage,
            string description = "")
        {
            this.description = description;
            this.lazyPackage = lazyPackage ?? throw new ArgumentNullException(nameof(lazyPackage));
            Name = name ?? throw new ArgumentNullException(nameof(name));
            DownloadInfo = downloadInfo ?? throw new ArgumentNullException(nameof(downloadInfo));
            Type = type ?? throw new ArgumentNullException(nameof(type));
            Version = version ?? throw new ArgumentNullException(nameof(version));
            Icon = icon;
        }

        public IPackageInfo DownloadInfo { get; }

        public object Icon { get; }

        public string Name { get; }

        public string Type { get; }

        public string Version { get; }

        /// <summary>
        /// The same description is returned for every culture; the culture is only checked for
        /// null.
        /// </summary>
        public string GetDescription(CultureInfo culture)
        {
            if (culture == null)
            {
                throw new ArgumentNullException(nameof(culture));
            }

            return description;
        }

        /// <summary>
        /// May create the file first; the caller owns the returned stream and must dispose it.
        /// </summary>
        public Stream OpenRead()
        {
            return new FileStream(GetOrCreatePackagePath(), FileMode.Open, FileAccess.Read);
        }

        public string GetOrCreatePackagePath()
        {
            if (File.Exists(DownloadInfo.DownloadUrl))
            {
                return DownloadInfo.DownloadUrl;
            }

            var tempDirectoryPath = Path.GetTempPath();
            // Relies on the lazy package writing a file named like the download location, e.g. a
            // location ending in tools.zip expects temp\tools.zip.
            var filePathInTemp = Path.Combine(tempDirectoryPath, Path.GetFileName(DownloadInfo.DownloadUrl));

            // A leftover temp copy is deleted first so it cannot be moved in place of the freshly
            // created file.
            if (File.Exists(filePathInTemp))
            {
                File.Delete(filePathInTemp);
            }

            lazyPackage.Create(tempDirectoryPath);
            File.Move(filePathInTemp, DownloadInfo.DownloadUrl);

            return DownloadInfo.DownloadUrl;
        }
    }
}
