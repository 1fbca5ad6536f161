/*
 * Names a required package and the PackageVersionRange its version must fall in.
 */
namespace BelneVel.Update.Core.Packages
{
    public interface IPackageDependency
    {
        string PackageName { get; }

        PackageVersionRange RequiredVersion { get; }
    }
}
