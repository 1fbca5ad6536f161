// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.IO;

namespace TelveVo.Create3D
{
    public static partial class PathUtility
    {
        /// <summary>The user's temporary folder of the host.</summary>
        public static string UserTempPath => Path.GetTempPath();
    }
}
