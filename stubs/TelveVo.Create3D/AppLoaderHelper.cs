// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.IO;
using System.Windows;

namespace TelveVo.Create3D
{
    /// <summary>Helpers of the host's loader: files that ship with the application.</summary>
    public static partial class AppLoaderHelper
    {
        /// <summary>
        /// The full path of a file in a folder of the application (relative to <see cref="PathUtility.BaseDirectory"/>,
        /// or rooted); the default extension is tried when the name has none. Null when there is no such file.
        /// </summary>
        public static string GetFilePath(string folder, string fileName, string defaultExtension)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return null;
            }

            string directory = Path.IsPathRooted(folder) ? folder : Path.Combine(PathUtility.BaseDirectory, folder ?? string.Empty);
            string path = Path.Combine(directory, fileName);
            if (File.Exists(path))
            {
                return path;
            }

            if (!Path.HasExtension(fileName) && !string.IsNullOrEmpty(defaultExtension))
            {
                path = Path.ChangeExtension(path, defaultExtension);
                if (File.Exists(path))
                {
                    return path;
                }
            }

            return null;
        }

        /// <summary>Ends the host application with the given exit code (nothing to end when no application runs).</summary>
        public static void ExitApp(Application application, int exitCode)
        {
            application?.Shutdown(exitCode);
        }
    }
}
