/*
 * Turns a non-null path to an existing file with a .kop extension, compared case-insensitively,
 * into a LazyKopPackage; any other path gives null, and a null path throws.
 */
using System;
using System.IO;

namespace BelneVel.Update.PackageUtils
{
    public class KopPackageProvider : IPackageProvider
    {
        public ILazyPackage GetPackage(string packageSource)
        {
            if (packageSource == null)
            {
                throw new ArgumentNullException(nameof(packageSource));
            }

            if (File.Exists(packageSource) &&
                string.Equals(Path.GetExtension(packageSource), ".kop", StringComparison.InvariantCultureIgnoreCase))
            {
                return new LazyKopPackage(packageSource);
            }

            return null;
        }
    }
}
