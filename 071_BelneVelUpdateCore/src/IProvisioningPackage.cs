/*
 * One package to provision: name, version, type, download URL, and a Checksum whose algorithm
 * ChecksumType names.
 */
namespace BelneVel.Update.Core
{
    public interface IProvisioningPackage
    {
        string PackageName { get; }

        string PackageVersion { get; }

        string PackageType { get; }

        string DownloadUrl { get; }

        ChecksumType ChecksumType { get; }

        string Checksum { get; }
    }
}
