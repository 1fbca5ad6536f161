/*
 * Immutable value that describes one package to provision: its name, version, type, download
 * location and checksum. Equality and hashing cover all six values, so two instances built from
 * the same data are equal and hash alike, and can serve as dictionary keys.
 */
using System;

namespace BelneVel.Update.Core
{
    public class ProvisioningPackage : IProvisioningPackage, IEquatable<ProvisioningPackage>
    {
        public ProvisioningPackage(string packageName, string packageVersion, string packageType,
            string downloadUrl, ChecksumType checksumType, string checksum)
        {
            PackageName = packageName;
            PackageVersion = packageVersion;
            PackageType = packageType;
            DownloadUrl = downloadUrl;
            ChecksumType = checksumType;
            Checksum = checksum;
        }

        /// <summary>
        /// Strings are compared ordinally and case-sensitively; two null strings count as equal.
        /// </summary>
        public bool Equals(ProvisioningPackage other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;
            return string.Equals(PackageName, other.PackageName) && string.Equals(PackageVersion, other.PackageVersion)
                                                                 && string.Equals(PackageType, other.PackageType)
                                                                 && string.Equals(DownloadUrl, other.DownloadUrl)
                                                                 && ChecksumType == other.ChecksumType
                                                                 && string.Equals(Checksum, other.Checksum);
        }

        public string PackageName { get; }

        public string PackageVersion { get; }

        public string PackageType { get; }

        public string DownloadUrl { get; }

        public ChecksumType ChecksumType { get; }

        public string Checksum { get; }

        /// <summary>
        /// The static object.Equals handles null on either side before calling the virtual Equals,
        /// so null == null is true and null == instance is false.
        /// </summary>
        public static bool operator ==(ProvisioningPackage left, ProvisioningPackage right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(ProvisioningPackage left, ProvisioningPackage right)
        {
            return !Equals(left, right);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires exactly the same runtime type, so an instance of a derived class never
            // equals a base instance, even with identical values.
            if (obj.GetType() != GetType()) return false;
            return Equals((ProvisioningPackage) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each step multiplies by 397 and XORs in the next field, and unchecked lets the
                // product wrap on overflow instead of throwing. Null strings add 0, matching
                // Equals treating two nulls as equal.
                var hashCode = PackageName != null ? PackageName.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ (PackageVersion != null ? PackageVersion.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (PackageType != null ? PackageType.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (DownloadUrl != null ? DownloadUrl.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (int) ChecksumType;
                hashCode = (hashCode * 397) ^ (Checksum != null ? Checksum.GetHashCode() : 0);
                return hashCode;
            }
        }

        public override string ToString()
        {
            return
                $"PackageName: {PackageName}, PackageVersion: {PackageVersion}, PackageType: {PackageType}, DownloadUrl: {DownloadUrl}, ChecksumType: {ChecksumType}, Checksum: {Checksum}";
        }
    }
}
