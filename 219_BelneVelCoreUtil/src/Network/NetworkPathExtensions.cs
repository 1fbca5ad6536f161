using System;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;

namespace BelneVel.CoreUtil.Network
{
    /// <summary>
    /// Helpers for network paths and credentials.
    /// </summary>
    public static class NetworkPathExtensions
    {
        /// <summary>
        /// Returns the UNC form of a path on a mapped network drive (e.g. Z:\Packages becomes
        /// \\server\share\Packages); any other path, and a path whose share cannot be found, is
        /// returned unchanged.
        /// </summary>
        /// <param name="path">The path to convert.</param>
        /// <returns>The UNC path, or <paramref name="path"/>.</returns>
        public static string GetUncPath(this string path)
        {
            if (string.IsNullOrEmpty(path) || path.StartsWith(@"\\", StringComparison.Ordinal) || !Path.IsPathRooted(path))
            {
                return path;
            }

            var root = Path.GetPathRoot(path);
            try
            {
                if (root.Length < 2 || root[1] != ':' || new DriveInfo(root).DriveType != DriveType.Network)
                {
                    return path;
                }

                var drive = root.Substring(0, 2);
                var length = 1024;
                var remoteName = new StringBuilder(length);
                if (WNetGetConnection(drive, remoteName, ref length) != 0)
                {
                    return path;
                }

                return Path.Combine(remoteName.ToString().TrimEnd('\\') + "\\", path.Substring(root.Length));
            }
            catch (Exception exception) when (exception is ArgumentException || exception is IOException || exception is DllNotFoundException || exception is EntryPointNotFoundException)
            {
                return path;
            }
        }

        /// <summary>
        /// Gets the user name and password held by <paramref name="credentials"/>.
        /// </summary>
        /// <param name="credentials">The credentials.</param>
        /// <returns>The network credential, or null when <paramref name="credentials"/> holds none.</returns>
        public static NetworkCredential GetCredentials(this ICredentials credentials)
        {
            return credentials as NetworkCredential ?? credentials?.GetCredential(new Uri("file:///"), "Basic");
        }

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetGetConnection(string localName, StringBuilder remoteName, ref int length);
    }
}
