// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.IO;

namespace TelveVo.Create3D
{
    public static partial class PathUtility
    {
        /// <summary>
        /// The folder an application setting names (e.g. "OfflineEcatModelsFolder"); the host reads
        /// it from its settings, here it lies below the user's application data folder.
        /// </summary>
        public static string GetAppSettingPath(string settingName)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TelveVo", settingName);
        }
    }
}
