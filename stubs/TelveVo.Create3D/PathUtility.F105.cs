// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.IO;

namespace TelveVo.Create3D
{
    public static partial class PathUtility
    {
        /// <summary>Creates the directory with its parents; an existing directory is kept.</summary>
        public static void CreateDirectory(string path)
        {
            Directory.CreateDirectory(path);
        }
    }
}
