using System;
using System.Collections.Generic;

namespace BelneVel.Update.PackageUtils
{
    public interface IPackageDirectory
    {
        /// <summary>
        /// Triggers when a package could not be loaded from the directory.
        /// </summary>
        event EventHandler<PackageLoadingErrorEventArgs> PackageLoadingFailed;


        /// <summary>
        /// Packages that fail to load are reported through PackageLoadingFailed.
        /// </summary>
        IEnumerable<ILazyPackage> GetPackages(string directory);
    }
}
