/*
 * Builds Package objects from lazy packages. The public method validates its inputs and decides
 * how the download info is made. It then passes the lazy package's name, type, version and opened
 * icon stream to a private helper, which replaces null strings with empty ones before constructing
 * the package.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using BelneVel.UpdateManager.Contracts;
using BelneVel.Update.PackageUtils;

namespace BelneVel.UpdateManager.BundleManagement.Model
{
    [UsedImplicitly]
    public class PackageFactory : IPackageFactory
    {
        private readonly IPackageInfoFactory packageInfoFactory;

        public PackageFactory([NotNull] IPackageInfoFactory packageInfoFactory)
        {
            this.packageInfoFactory = packageInfoFactory ??
                                      throw new ArgumentNullException(nameof(packageInfoFactory));
        }

        [NotNull]
        public IPackage CreatePackage([NotNull] ILazyPackage lazyPackage, [NotNull] string packagePath)
        {
            if (lazyPackage == null)
            {
                throw new ArgumentNullException(nameof(lazyPackage));
            }

            // Empty paths are rejected too, with the same ArgumentNullException as null ones.
            if (string.IsNullOrEmpty(packagePath))
            {
                throw new ArgumentNullException(nameof(packagePath));
            }

            var info = CreatePackageInfo(lazyPackage, packagePath);

            // The icon is passed as an opened stream, or as null when there is no icon. No
            // description is passed, so it defaults to empty.
            return CreatePackage(lazyPackage.PackageName, lazyPackage.PackageType, lazyPackage.PackageVersion,
                lazyPackage.Icon?.OpenRead(), info, lazyPackage);
        }

        [NotNull]
        [SuppressMessage("ReSharper", "StyleCop.SA1600", Justification = "Checked.")]
        private static IPackage CreatePackage([CanBeNull] string packageName, [CanBeNull] string packageType,
            [CanBeNull] string packageVersion, [CanBeNull] object icon, [NotNull] IPackageInfo packageInfo,
            [NotNull] ILazyPackage lazyPackage, [CanBeNull] string description = "")
        {
            var displayName = packageName ?? string.Empty;
            var type = packageType ?? string.Empty;
            var version = packageVersion ?? string.Empty;
            var descr = description ?? string.Empty;

            return new Package(displayName, type, version, icon, packageInfo, lazyPackage, descr);
        }

        [NotNull]
        private IPackageInfo CreatePackageInfo([NotNull] ILazyPackage lazyPackage, [NotNull] string packagePath)
        {
            // For a file that still has to be created, the info holds the target path, checksum
            // type "none", an empty checksum and size 0, since nothing exists to measure yet.
            // Otherwise the info is built from the existing file.
            if (lazyPackage.CreationRequired)
            {
                return packageInfoFactory.CreatePackageInfo(packagePath, lazyPackage.PackageFormat, "none",
                    string.Empty, 0);
            }

            return packageInfoFactory.CreatePackageInfoFromFile(lazyPackage);
        }
    }
}
