/*
 * Origin of a package file: DefaultPackageFileProvider gives FileSystem or Http, and
 * CompressedPackageFileProvider gives Compressed.
 */
namespace BelneVel.Update.ClientUtils.FileLoading.Packages
{
    public enum PackageFileSource
    {
        FileSystem,
        Http,
        Compressed
    }
}
