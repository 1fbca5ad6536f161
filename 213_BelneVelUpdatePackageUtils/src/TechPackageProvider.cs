/*
 * Recognises tech packages, either as a .zip file that passes the container check or as a
 * directory that directly contains both setup.exe and version.ini. It returns null when these
 * conditions fail.
 */
using System;
using System.IO;
using System.Linq;

namespace BelneVel.Update.PackageUtils
{
    public class TechPackageProvider : IPackageProvider
    {
        public ILazyPackage GetPackage(string packageSource)
        {
            if (packageSource == null) throw new ArgumentNullException(nameof(packageSource));
            if (!Directory.Exists(packageSource) && File.Exists(packageSource)) return GetPackageFromFile(packageSource);
            return GetPackageFromDirectory(packageSource);
        }

        private static ILazyPackage GetPackageFromFile(string packageSource)
        {
            if (!File.Exists(packageSource)) return null;
            if (!".zip".Equals(Path.GetExtension(packageSource), StringComparison.InvariantCultureIgnoreCase)) return null;
            if (!LandaliaZipContainer.IsLandaliaZipContainer(packageSource)) return null;
            return LazyTechPackage.FromZipContainer(packageSource);
        }

        private static ILazyPackage GetPackageFromDirectory(string packageSource)
        {
            if (!Directory.Exists(packageSource)) return null;

            //find setup.exe and version.ini files
            string[] files = Directory.GetFiles(packageSource).ToArray();
            // File names are compared ignoring case, so for example SETUP.EXE also counts.
            // setup.exe is only required to exist; it is not passed on.
            if (files.FirstOrDefault(f => string.Equals(Path.GetFileName(f), "setup.exe", StringComparison.InvariantCultureIgnoreCase)) == null) return null;
            string versionFilePath = files.FirstOrDefault(f => string.Equals(Path.GetFileName(f), "version.ini", StringComparison.InvariantCultureIgnoreCase));
            if (versionFilePath == null) return null;

            // The package is built from the path of version.ini alone. For example, for a
            // directory D that contains Setup.exe and Version.ini, this is called with
            // D\Version.ini.
            return LazyTechPackage.FromVersionIni(versionFilePath);
        }
    }
}
