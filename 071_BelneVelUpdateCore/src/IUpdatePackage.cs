/*
 * Version, download URL and format of an instruction's package, plus its checksum and algorithm.
 */
namespace BelneVel.Update.Core
{
    public interface IUpdatePackage
    {
        string Version { get; }

        string DownloadUrl { get; }

        string PackageFormat { get; }

        ChecksumType ChecksumType { get; }

        string Checksum { get; }
    }
}
