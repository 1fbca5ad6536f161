/*
 * Identifies a package by name, version string and package type.
 */
namespace BelneVel.Update.Core.Packages
{
    public interface IPackageIdentifier
    {
        string Name { get; }

        string Version { get; }

        string PackageType { get; }
    }
}
