/*
 * Immutable value holding a package's download location, format, checksum type, checksum and size,
 * used as IPackageInfo. The constructor throws ArgumentNullException for any null string, and the
 * size is stored as given, so zero is accepted.
 */
using System;
using JetBrains.Annotations;
using BelneVel.UpdateManager.Contracts;

namespace BelneVel.UpdateManager.BundleManagement.Model
{
    public struct LocalFileDownloadInfo : IPackageInfo
    {
        public LocalFileDownloadInfo([NotNull] string downloadUrl, [NotNull] string packageFormat,
            [NotNull] string checksumType, [NotNull] string checksum, ulong size)
        {
            // Only null is rejected here; empty strings pass these checks.
            DownloadUrl = downloadUrl ?? throw new ArgumentNullException(nameof(downloadUrl));
            PackageFormat = packageFormat ?? throw new ArgumentNullException(nameof(packageFormat));
            ChecksumType = checksumType ?? throw new ArgumentNullException(nameof(checksumType));
            Checksum = checksum ?? throw new ArgumentNullException(nameof(checksum));
            Size = size;
        }

        public string Checksum { get; }

        public string ChecksumType { get; }

        public string DownloadUrl { get; }

        public string PackageFormat { get; }

        public ulong Size { get; }
    }
}
