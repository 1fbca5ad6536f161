/*
 * A resolved package: where it comes from, the file to download, and the URL it resolved to.
 */
using BelneVel.FileServer;

namespace BelneVel.Update.ClientUtils.FileLoading.Packages
{
    public interface IPackageFile
    {
        PackageFileSource Source { get; }
        IDownloadFile File { get; }

        string ResolvedDownloadUrl { get; }
    }
}
