/*
 * Computes checksums for repository files or streams, optionally in simple form, and validates
 * checksum strings.
 */
using System.IO;

namespace BelneVel.WorkOnline.Contracts
{
    public interface IChecksumProvider
    {
        string GetChecksum(IFile file, bool simpleChecksum);
        string GetChecksum(IFile file);
        string GetChecksum(Stream stream, bool simpleChecksum);
        bool IsValidChecksum(string checksum);
    }
}
