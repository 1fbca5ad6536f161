// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.IO;

namespace TelveVo.Create3D
{
    public static partial class PathUtility
    {
        /// <summary>The folder the application was started from, ending with a separator.</summary>
        public static string BaseDirectory => AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>Replaces %NAME% environment variables in the path.</summary>
        public static string ExpandPathVariables(string path, bool expandEnvironmentVariables, bool expandSpecialFolders)
            => path == null || !expandEnvironmentVariables ? path : Environment.ExpandEnvironmentVariables(path);

        /// <summary>The user's temporary folder of the host.</summary>
        public static string UserTempPath => Path.GetTempPath();
    }
}
