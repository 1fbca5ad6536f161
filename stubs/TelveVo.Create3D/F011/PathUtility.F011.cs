// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.IO;

namespace TelveVo.Create3D
{
    public static partial class PathUtility
    {
        /// <summary>The path of a file in the host's application settings folder (the user's application data).</summary>
        public static string GetAppSettingPath(string fileName)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TelveVo", "Settings");
            return Path.Combine(folder, fileName);
        }
    }
}
