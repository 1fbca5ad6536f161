/*
 * Creates a package object from a lazy package and the path where that package's file belongs.
 */
using JetBrains.Annotations;
using BelneVel.UpdateManager.Contracts;
using BelneVel.Update.PackageUtils;

namespace BelneVel.UpdateManager.BundleManagement.Model
{
    public interface IPackageFactory
    {
        [NotNull]
        IPackage CreatePackage([NotNull] ILazyPackage lazyPackage, [NotNull] string packagePath);
    }
}
