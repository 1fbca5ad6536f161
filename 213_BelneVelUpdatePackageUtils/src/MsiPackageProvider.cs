/*
 * Turns an existing file with an .msi extension, matched ignoring case, into a LazyMsiPackage. Any
 * other path gives null, including a null path, since File.Exists returns false for it.
 */
using System;
using System.IO;

namespace BelneVel.Update.PackageUtils
{
    public class MsiPackageProvider : IPackageProvider
    {
        public ILazyPackage GetPackage(string packageSource)
        {
            if (File.Exists(packageSource) &&
                string.Equals(Path.GetExtension(packageSource), ".msi", StringComparison.InvariantCultureIgnoreCase))
            {
                return new LazyMsiPackage(packageSource);
            }

            return null;
        }
    }
}
