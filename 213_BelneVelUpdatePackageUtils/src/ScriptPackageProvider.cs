/*
 * Recognises script packages, either as a .zip file that passes the script container check or as a
 * directory holding a RUN launcher file. It returns null for anything else and throws only for a
 * null path.
 */
using System;
using System.IO;

namespace BelneVel.Update.PackageUtils
{
    public class ScriptPackageProvider : IPackageProvider
    {
        public ILazyPackage GetPackage(string packageSource)
        {
            if (packageSource == null) throw new ArgumentNullException(nameof(packageSource));
            // Only an existing file that is not a directory takes the file branch. Every other
            // path, including a path that does not exist, goes to the directory branch, which then
            // returns null.
            if (!Directory.Exists(packageSource) && File.Exists(packageSource)) return GetPackageFromFile(packageSource);
            return GetPackageFromDirectory(packageSource);
        }

        private static ILazyPackage GetPackageFromFile(string packageSource)
        {
            if (!File.Exists(packageSource)) return null;
            if (!".zip".Equals(Path.GetExtension(packageSource), StringComparison.InvariantCultureIgnoreCase)) return null;
            // The .zip extension alone is not enough; the archive contents must also pass the
            // container check.
            if (!LandaliaZipContainer.IsScriptZipContainer(packageSource)) return null;
            return LazyScriptPackage.FromZipContainer(packageSource);
        }

        private static ILazyPackage GetPackageFromDirectory(string packageSource)
        {
            if (!Directory.Exists(packageSource)) return null;

            string[] batFileNames =
            {
                 "RUN.BAT","RUN.CMD","RUN.PS1","RUN.EXE","RUN.VBS"
            };

            // Any one launcher name is enough, and the loop stops at the first one found. The
            // package is built from the directory, not from the matched file, so which name
            // matched does not change the result.
            foreach(string file in batFileNames)
            {
                string filePath = Path.GetFullPath(Path.Combine(packageSource, file));
                if (!File.Exists(filePath)) continue;
                return LazyScriptPackage.FromDirectory(packageSource);
            }
            return null;
        }
    }
}
