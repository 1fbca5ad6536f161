/*
 * Turns a package source string into an ILazyPackage through a single method.
 */
namespace BelneVel.Update.PackageUtils
{
    public interface IPackageProvider
    {
        ILazyPackage GetPackage(string packageSource);
    }
}
