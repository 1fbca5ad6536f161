using System;
using System.IO;
using System.Reflection;

namespace Syritia.Components
{
    /// <summary>
    /// The standard folders of the running application, named after the company, product and version
    /// ("major.minor") of its entry assembly.
    /// </summary>
    public static class ApplicationPaths
    {
        /// <summary>Gets the folder of the application's program files.</summary>
        public static string StartupPath => AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

        /// <summary>Gets the application data folder shared by all users.</summary>
        public static string ApplicationDataPath => InFolder(Environment.SpecialFolder.CommonApplicationData);

        /// <summary>Gets the roaming application data folder of the user.</summary>
        public static string UserAppDataPath => InFolder(Environment.SpecialFolder.ApplicationData);

        /// <summary>Gets the local application data folder of the user.</summary>
        public static string LocalUserAppDataPath => InFolder(Environment.SpecialFolder.LocalApplicationData);

        /// <summary>Gets the folder for the user's documents of this product.</summary>
        public static string UserDataPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), Product);

        /// <summary>Gets the temporary folder of this product.</summary>
        public static string TempPath => Path.Combine(Path.GetTempPath(), Product);

        private static Assembly EntryAssembly => Assembly.GetEntryAssembly() ?? typeof(ApplicationPaths).Assembly;

        private static string Product =>
            EntryAssembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? EntryAssembly.GetName().Name;

        private static string InFolder(Environment.SpecialFolder folder)
        {
            Version version = EntryAssembly.GetName().Version;
            string company = EntryAssembly.GetCustomAttribute<AssemblyCompanyAttribute>()?.Company ?? string.Empty;
            return Path.Combine(Environment.GetFolderPath(folder), company, Product, version.Major + "." + version.Minor);
        }
    }
}
