/*
 * Converts file paths between three forms: logical paths prefixed with KRC:, absolute paths under
 * a mirror directory, and slash-separated paths. The installation and mirror directories are read
 * from the local machine registry on every access, with C:\KRC defaults. ExpandToKRCPath turns
 * input into the KRC: form and can add a module extension. ExpandToAbsoluteKRCPath swaps that
 * prefix for the mirror directory, and AbsoluteKRCPathToKRCPath maps back.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace BelneVel.KrcFileLib.Implementation
{
    public static class SystemInfo
    {
        public static readonly string[] ValidKRLModuleExtensions = { ".dat", ".src", ".sub" };

        /// <summary>
        /// Matches a %Name% token followed by a slash or backslash and captures both parts; for
        /// %InstallationDir%\Data, Meta is InstallationDir and Path is Data.
        /// </summary>
        private static readonly Regex regex =
            new Regex(@"%(?<Meta>\S+)%[\\/](?<Path>.+)", RegexOptions.Compiled);

        public static string InstallationPath
        {
            get
            {
                string path = string.Empty;
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\BelneVel GmbH\\Version"))
                {
                    if (key != null)
                    {
                        path = key.GetValue("InstallationDir", string.Empty).ToString();
                    }
                }

                // An empty path covers a missing registry key as well as a missing or empty
                // InstallationDir value.
                if (path.Length == 0)
                {
                    // KRC2 has no intallation path!
                    path = @"C:\KRC";
                }

                return path;
            }
        }

        public static string KRCMirrorPath
        {
            get
            {
                string mirrorPath = string.Empty;                
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\BelneVel GmbH\Cross3\Manager\File"))
                {
                    if (key != null)
                    {
                        mirrorPath = key.GetValue("MirrorPath", string.Empty).ToString();
                    }
                }

                // A configured value goes through GetFullPath, so %InstallationDir%\Roboter with
                // installation C:\KRC gives C:\KRC\Roboter, and then C:\KRC\Roboter\KRC once KRC
                // is appended; with no value the result is C:\KRC\ROBOTER\KRC.
                mirrorPath = mirrorPath == string.Empty ? @"C:\KRC\ROBOTER" : GetFullPath( mirrorPath);

                return Path.Combine(mirrorPath, "KRC");
            }
        }

        public static string ExpandToAbsoluteKRCPath(string pathName)
        {
            return ExpandToAbsoluteKRCPath(pathName, false);
        }

        /// <summary>
        /// Replaces the mirror prefix with KRC:, so under the default mirror
        /// C:\KRC\ROBOTER\KRC\R1\a.src becomes KRC:\R1\a.src. A path outside the mirror gives null.
        /// </summary>
        public static string AbsoluteKRCPathToKRCPath(string absoluteKrcPath)
        {
            if (!IsAbsoluteKRCPath(absoluteKrcPath))
            {
                return null;
            }

            absoluteKrcPath = "KRC:" + absoluteKrcPath.Substring(KRCMirrorPath.Length);
            return absoluteKrcPath;
        }

        public static string ExpandToAbsoluteKRCPath(string pathName, bool addExtension)
        {
            if (pathName == null)
            {
                return null;
            }

            if (pathName == string.Empty)
            {
                return string.Empty;
            }

            pathName = ExpandToKRCPath(pathName, addExtension);

            if (IsKRCPath(pathName))
            {
                // Substring(5) drops KRC: and the separator after it, so KRC:\R1\a.src becomes
                // mirror\R1\a.src, and a bare four-character KRC: maps to the mirror root.
                pathName = pathName.Length < 5 ? KRCMirrorPath : Path.Combine(KRCMirrorPath, pathName.Substring(5));
            }

            return Path.GetFullPath(pathName);
        }

        public static string ExpandToKRCPath(string pathName)
        {
            return ExpandToKRCPath(pathName, false);
        }

        public static string ExpandToKRCPath(string pathName, bool addExtension)
        {
            if (pathName == null)
            {
                return null;
            }

            if (pathName == string.Empty)
            {
                return string.Empty;
            }
           
            addExtension = addExtension && !Path.HasExtension(pathName);

            // A KRC: path needs no resolving and goes on only when an extension must be added;
            // IsPathRooted then sees the colon at index 3 and skips GetFullName.
            if (IsKRCPath(pathName) && !addExtension)
            {
                return pathName;
            }

            try
            {
                if (!IsPathRooted(pathName))
                {
                    pathName = KRCSyncFileCommands.GetFullName(pathName);
                }
            }
            catch
            {
                // If GetFullName throws, a slash path is converted by hand: /R1/Program/a becomes
                // KRC:\R1\Program\a, and any other path stays as it was.
                if (IsKSPathSyntax(pathName))
                {
                    if (pathName[0] == '/')
                    {
                        pathName = pathName.Substring(1);
                    }
                    pathName = Path.Combine("KRC:\\", pathName.Replace('/', '\\'));
                }
            }


            if (addExtension)
            {
                pathName = AddKRLExtension(pathName);
            }

            return pathName;
        }

        /// <summary>
        /// Expands a %InstallationDir% token against InstallationPath, and any other token leaves
        /// the input unchanged. Without a token the path is combined with InstallationPath, and
        /// Path.Combine returns an already rooted path as it is.
        /// </summary>
        public static string GetFullPath(string pathName)
        {
            Match meta = regex.Match(pathName);
            string fullPathName = pathName;

            if (meta.Success)
            {
                string metapath = meta.Groups["Meta"].Value;
                string relPath = meta.Groups["Path"].Value;

                if (string.Compare(metapath, "InstallationDir", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    fullPathName = Path.Combine(InstallationPath, relPath);
                }
            }
            else
            {
                //relative path
                fullPathName = Path.Combine(InstallationPath, pathName);
            }

            return fullPathName;
        }

        public static bool IsAbsoluteKRCPath(string pathName)
        {
            string mirrorPath = KRCMirrorPath;

            return string.Compare(pathName, 0, mirrorPath, 0, mirrorPath.Length, true, System.Globalization.CultureInfo.InvariantCulture) == 0;
        }

        public static bool IsKRCPath(string pathName)
        {
            // Tests the first four characters ignoring case, so KRC:\R1 and krc:x qualify, while a
            // three-character krc does not.
            return string.Compare(pathName, 0, "krc:", 0, 4, StringComparison.OrdinalIgnoreCase) == 0;
        }

        /// <summary>
        /// With allowKSPathSyntax, an unrooted name counts when GetFullName accepts it or, if that
        /// throws, when it contains a slash. Null, empty and rooted non-KRC: paths give false.
        /// </summary>
        public static bool IsKRCPath(string pathName, bool allowKSPathSyntax)
        {
            if (pathName == null)
            {
                return false;
            }

            if (pathName == string.Empty)
            {
                return false;
            }

            if (IsKRCPath(pathName))
            {
                return true;
            }

            try
            {
                if (allowKSPathSyntax && !IsPathRooted(pathName))
                {
                    KRCSyncFileCommands.GetFullName(pathName);
                    return true;
                }
            }
            catch
            {
                return allowKSPathSyntax && IsKSPathSyntax(pathName);
            }

            return false;
        }

        /// <summary>
        /// Matches the extension against ValidKRLModuleExtensions ignoring case: a.SRC is valid,
        /// while a.txt and a name without an extension are not.
        /// </summary>
        public static bool IsValidKRLModuleName(string pathName)
        {
            string extension = Path.GetExtension(pathName);
            for (int i = 0; i < ValidKRLModuleExtensions.Length; ++i)
            {
                if (string.Compare(extension, 0, ValidKRLModuleExtensions[i], 0, 4, true,
                                   System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Treats three shapes as rooted: a leading directory separator (a backslash on Windows), a
        /// drive colon at index 1 as in C:\x, and a colon at index 3 as in KRC:\x. A leading
        /// forward slash is not rooted here, so /R1/x is handed to GetFullName. Null gives false.
        /// </summary>
        internal static bool IsPathRooted(string path)
        {
            if (path != null)
            {
                var length = path.Length;
                if ((length >= 1 && path[0] == Path.DirectorySeparatorChar) || (length >= 2 && path[1] == Path.VolumeSeparatorChar) || (length >= 4 && path[3] == Path.VolumeSeparatorChar))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Asks KRCSyncModuleCommands for the source type and data flag: Src gives .src, Sub gives
        /// .sub, and any other type gives .dat if the module has data. With neither, or if the
        /// query throws, the path comes back unchanged; for KRC:\R1\a of type Src the result is
        /// KRC:\R1\a.src.
        /// </summary>
        private static string AddKRLExtension(string pathName)
        {
            try
            {
                var props = KRCSyncModuleCommands.GetProperties(pathName,
                    ModuleInfoPropertyFlags.SourceType | ModuleInfoPropertyFlags.HasData);

                switch (props.SourceType)
                {
                    case SourceTypes.Src:
                        pathName = Path.ChangeExtension(pathName, ".src");
                        break;
                    case SourceTypes.Sub:
                        pathName = Path.ChangeExtension(pathName, ".sub");
                        break;
                    default:
                        if (props.HasData)
                        {
                            pathName = Path.ChangeExtension(pathName, ".dat");
                        }
                        break;
                }
            }
            catch
            {
            }

            return pathName;
        }

        /// <summary>
        /// Rooted paths never qualify, and the last test accepts any forward slash, so r1/x and a/b
        /// both count.
        /// </summary>
        private static bool IsKSPathSyntax(string pathName)
        {
            if (IsPathRooted(pathName))
            {
                return false;
            }

            string lower = pathName.ToLower();

            if (lower.StartsWith("/r1") ||
                lower.StartsWith("r1/") ||
                lower.StartsWith("/") ||
                lower.IndexOf('/') > -1)
            {
                return true;
            }
            return false;
        }
    }
}
