/*
 * Plain holder for an IPackageFile. The constructor with arguments fills all three properties; the
 * parameterless one leaves them at their defaults, to be set later.
 */
using BelneVel.FileServer;

namespace BelneVel.Update.ClientUtils.FileLoading.Packages
{
    public class PackageFile : IPackageFile
    {
        public PackageFile()
        {
        }

        public PackageFile(PackageFileSource source, string resolvedDownloadUrl, IDownloadFile file)
        {
            Source = source;
            File = file;
            ResolvedDownloadUrl = resolvedDownloadUrl;
        }

        public PackageFileSource Source { get; set; }
        public string ResolvedDownloadUrl { get; set; }
        public IDownloadFile File { get; set; }

        /// <summary>
        /// Puts source, resolved URL and file on one line.
        /// </summary>
        public override string ToString()
        {
            return $"Source: {Source}, ResolvedDownloadUrl: {ResolvedDownloadUrl}, File: {File}";
        }
    }
}
