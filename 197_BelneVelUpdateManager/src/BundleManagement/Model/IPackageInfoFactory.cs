/*
 * Creates package download information either from explicit values (URL, format, checksum type,
 * checksum, size) or from a lazy package's file.
 */
using JetBrains.Annotations;
using BelneVel.UpdateManager.Contracts;
using BelneVel.Update.PackageUtils;

namespace BelneVel.UpdateManager.BundleManagement.Model
{
    public interface IPackageInfoFactory
    {
        [NotNull]
        IPackageInfo CreatePackageInfo([NotNull] string downloadUrl, [NotNull] string packageFormat,
            [NotNull] string checksumType, [NotNull] string checksum, ulong size);

        [NotNull]
        IPackageInfo CreatePackageInfoFromFile([NotNull] ILazyPackage lazyPackage);
    }
}
