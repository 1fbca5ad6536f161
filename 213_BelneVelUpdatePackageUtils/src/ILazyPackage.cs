/*
 * Describes a package's file name, format, name, type, version and path, whether and from which
 * source path it must be created, its icon, and a Create method.
 */
namespace BelneVel.Update.PackageUtils
{
    public interface ILazyPackage
    {
        string PackageFileName { get; }
        
        string PackageFormat { get; }
        string PackageName { get; }
        string PackageType { get; }
        string PackageVersion { get; }
        
        string PackagePath { get; }

        bool CreationRequired { get; }
        string CreationSourcePath { get; }

        IPackageIcon Icon { get; }

        string Create(string destinationDirectory);
    }
}
