/*
 * Turns a path into a kss package, which is either a zip archive or an unpacked setup directory. A
 * path that is an existing file and not a directory takes the file route, which needs a .zip
 * extension and an archive that LandaliaZipContainer accepts as a setup container. Every other
 * path takes the directory route, which returns null unless the directory exists. A null result
 * means the source is not a kss package, while a null path throws.
 */
using System;
using System.IO;
using System.Linq;

namespace BelneVel.Update.PackageUtils
{
    public class KssPackageProvider : IPackageProvider
    {
        public ILazyPackage GetPackage(string packageSource)
        {
            if (packageSource == null)
            {
                throw new ArgumentNullException(nameof(packageSource));
            }

            if (!Directory.Exists(packageSource) && File.Exists(packageSource))
            {
                return GetPackageFromFile(packageSource);
            }

            return GetPackageFromDirectory(packageSource);
        }

        private static ILazyPackage GetPackageFromFile(string packageSource)
        {
            if (!File.Exists(packageSource))
            {
                return null;
            }

            if (!".zip".Equals(Path.GetExtension(packageSource), StringComparison.InvariantCultureIgnoreCase))
            {
                return null;
            }

            if (!LandaliaZipContainer.IsLandaliaZipContainer(packageSource))
            {
                return null;
            }

            return LazyKssPackage.FromZipContainer(packageSource);
        }

        private static ILazyPackage GetPackageFromDirectory(string packageSource)
        {
            if (!Directory.Exists(packageSource))
            {
                return null;
            }

            var files = Directory.GetFiles(packageSource).ToArray();

            // The directory must hold both setup.exe and version.ini directly, not in a subfolder,
            // matched by file name ignoring case; the package identity then comes from that
            // version.ini.
            if (files.FirstOrDefault(f => string.Equals(Path.GetFileName(f), "setup.exe", StringComparison.InvariantCultureIgnoreCase)) ==
                null)
            {
                return null;
            }

            var versionIni = files.FirstOrDefault(
                f => string.Equals(Path.GetFileName(f), "version.ini", StringComparison.InvariantCultureIgnoreCase));
            if (versionIni == null)
            {
                return null;
            }

            return LazyKssPackage.FromVersionIni(versionIni);
        }
    }
}
