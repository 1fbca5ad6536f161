/*
 * Maps a package download URL to a resolved package file.
 */
namespace BelneVel.Update.ClientUtils.FileLoading.Packages
{
    public interface IPackageFileProvider
    {
        IPackageFile GetPackageFile(string downloadUrl);
    }
}
