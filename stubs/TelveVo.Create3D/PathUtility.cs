// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.IO;
using System.Configuration;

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

        /// <summary>Creates the directory with its parents; an existing directory is kept.</summary>
        public static void CreateDirectory(string path)
        {
            Directory.CreateDirectory(path);
        }
    }
}
