/*
 * Abstraction over creating a zip archive from a folder and opening an archive, so zip access can
 * be swapped for another implementation.
 */
using System.IO.Compression;
using JetBrains.Annotations;

namespace BelneVel.UpdateManager.BundleManagement.Model
{
    public interface IZipFile
    {
        void CreateFromDirectory([NotNull] string sourceDirectoryName, [NotNull] string destinationArchiveFileName,
            CompressionLevel compressionLevel, bool includeBaseDirectory);

        ZipArchive Open([NotNull] string zipPath, ZipArchiveMode mode);
    }
}
