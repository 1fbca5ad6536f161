/*
 * Thin wrapper that forwards opening an archive and creating one from a folder to
 * System.IO.Compression.ZipFile unchanged, so callers can depend on IZipFile instead of the static
 * class.
 */
using System.IO.Compression;
using JetBrains.Annotations;

namespace BelneVel.UpdateManager.BundleManagement.Model
{
    [UsedImplicitly]
    public class ZipProxy : IZipFile
    {
        public ZipArchive Open(string zipPath, ZipArchiveMode mode)
        {
            return ZipFile.Open(zipPath, mode);
        }

        public void CreateFromDirectory(string sourceDirectoryName, string destinationArchiveFileName,
            CompressionLevel compressionLevel, bool includeBaseDirectory)
        {
            ZipFile.CreateFromDirectory(sourceDirectoryName, destinationArchiveFileName, compressionLevel,
                includeBaseDirectory);
        }
    }
}
