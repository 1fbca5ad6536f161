// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Configuration;
using System.IO;

namespace TelveVo.Create3D
{
    public static partial class PathUtility
    {
        /// <summary>
        /// The folder an application setting names (e.g. "MyDocumentsProductFolder"), with environment
        /// variables expanded; without such a setting, the user's documents folder.
        /// </summary>
        public static string GetAppSettingPath(string key)
        {
            var value = ConfigurationManager.AppSettings[key];
            if (string.IsNullOrEmpty(value))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            }

            return Path.GetFullPath(Environment.ExpandEnvironmentVariables(value));
        }
    }
}
