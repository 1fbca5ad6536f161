/*
 * Builds package info records for local package files. CreatePackageInfo checks its arguments and
 * wraps them. CreatePackageInfoFromFile reads the file's size and SHA1 hash and then calls
 * CreatePackageInfo. The static hash helper is also used by the bundle converter to fill in
 * missing checksums.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using JetBrains.Annotations;
using BelneVel.Update.PackageUtils;
using BelneVel.UpdateManager.Contracts;
using BelneVel.UpdateManager.BundleManagement.Model;
using BelneVel.UpdateManager.Utils;

namespace BelneVel.UpdateManager
{
    [UsedImplicitly]
    public class PackageInfoFactory : IPackageInfoFactory
    {
        private const string DefaultChecksumType = "sha1";

        /// <summary>
        /// Only null arguments are rejected. Empty strings and a size of zero are accepted.
        /// </summary>
        public IPackageInfo CreatePackageInfo(string downloadUrl, string packageFormat, string checksumType, string checksum, ulong size)
        {
            if (downloadUrl == null)
            {
                throw new ArgumentNullException(nameof(downloadUrl));
            }

            if (packageFormat == null)
            {
                throw new ArgumentNullException(nameof(packageFormat));
            }

            if (checksumType == null)
            {
                throw new ArgumentNullException(nameof(checksumType));
            }

            if (checksum == null)
            {
                throw new ArgumentNullException(nameof(checksum));
            }

            return new LocalFileDownloadInfo(downloadUrl, packageFormat, checksumType, checksum, size);
        }

        public IPackageInfo CreatePackageInfoFromFile(ILazyPackage lazyPackage)
        {
            if (lazyPackage == null)
            {
                throw new ArgumentNullException(nameof(lazyPackage));
            }

            if (string.IsNullOrEmpty(lazyPackage.PackagePath))
            {
                // An empty path is also rejected, since the file must be opened for its size and
                // hash.
                throw new ArgumentNullException(nameof(lazyPackage.PackagePath));
            }

            var fileInfo = new FileInfo(lazyPackage.PackagePath);
            // FileInfo.Length throws if the file does not exist, so a missing package fails here
            // before hashing.
            var size = Convert.ToUInt64(fileInfo.Length);
            var checkSum = CalculateCheckSumSha1(lazyPackage.PackagePath);

            return CreatePackageInfo(lazyPackage.PackagePath, lazyPackage.PackageFormat, DefaultChecksumType, checkSum, size);
        }

        [NotNull]
        [SonarSuppression("S1309", "S2070")]
        public static string CalculateCheckSumSha1([NotNull] string path)
        {
            using (var sha1 = SHA1.Create())
            {
                using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    // Gives 40 lowercase hex characters with no dashes. For example, bytes shown
                    // as "AB-0F" become "ab0f". The file is opened read-only and must exist.
                    return BitConverter.ToString(sha1.ComputeHash(stream)).Replace("-", "").ToLowerInvariant();
                }
            }
        }
    }
}
