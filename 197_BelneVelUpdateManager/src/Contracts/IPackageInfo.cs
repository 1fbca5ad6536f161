/*
 * A package's download details: location, format, checksum type and checksum, all non-null
 * strings, plus a size.
 */
using JetBrains.Annotations;

namespace BelneVel.UpdateManager.Contracts
{
    public interface IPackageInfo
    {
        [NotNull]
        string Checksum { get; }

        [NotNull]
        string ChecksumType { get; }

        [NotNull]
        string DownloadUrl { get; }

        [NotNull]
        string PackageFormat { get; }

        ulong Size { get; }
    }
}
