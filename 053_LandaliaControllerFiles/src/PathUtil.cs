/*
 * Gets a path's directory with '/' separators, for example "A/B/c.dat" to "A/B"; null stays null.
 */
using System.IO;

namespace Landalia.ControllerFiles
{
    internal static class PathUtil
    {
        public static string GetDirectoryName(string path) => Path.GetDirectoryName(path)?.Replace(
            Path.DirectorySeparatorChar,
            Path.AltDirectorySeparatorChar);
    }
}
