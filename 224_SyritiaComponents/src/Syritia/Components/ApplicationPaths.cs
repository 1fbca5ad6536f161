using System;
using System.IO;
using System.Reflection;

namespace Syritia.Components
{
    /// <summary>
    /// The standard folders of the running application, named after the company, product and version
    /// ("major.minor") of its entry assembly, unless the path service handed to <see cref="Initialize"/> names
    /// another folder under the property's name.
    /// </summary>
    public static class ApplicationPaths
    {
        private static ISyritiaApplicationPathService configuredPaths;

        /// <summary>Gets the folder of the application's program files.</summary>
        public static string StartupPath => AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

        /// <summary>Gets the application data folder shared by all users.</summary>
        public static string ApplicationDataPath => Configured(nameof(ApplicationDataPath)) ?? InFolder(Environment.SpecialFolder.CommonApplicationData);

        /// <summary>Gets the roaming application data folder of the user.</summary>
        public static string UserAppDataPath => Configured(nameof(UserAppDataPath)) ?? InFolder(Environment.SpecialFolder.ApplicationData);

        /// <summary>Gets the local application data folder of the user.</summary>
        public static string LocalUserAppDataPath => Configured(nameof(LocalUserAppDataPath)) ?? InFolder(Environment.SpecialFolder.LocalApplicationData);

        /// <summary>Gets the folder for the user's documents of this product.</summary>
        public static string UserDataPath => Configured(nameof(UserDataPath)) ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), Product);

        /// <summary>Gets the temporary folder of this product.</summary>
        public static string TempPath => Configured(nameof(TempPath)) ?? Path.Combine(Path.GetTempPath(), Product);

        /// <summary>Gets the path service handed to <see cref="Initialize"/>, or null.</summary>
        internal static ISyritiaApplicationPathService PathService => configuredPaths;

        private static Assembly EntryAssembly => Assembly.GetEntryAssembly() ?? typeof(ApplicationPaths).Assembly;

        private static string Product =>
            EntryAssembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? EntryAssembly.GetName().Name;

        /// <summary>
        /// Called by the application core (through reflection) with the paths configured for the installation.
        /// </summary>
        private static void Initialize(ISyritiaApplicationPathService pathService)
        {
            configuredPaths = pathService;
        }

        private static string Configured(string name) => configuredPaths?.GetPath(name, null);

        private static string InFolder(Environment.SpecialFolder folder)
        {
            Version version = EntryAssembly.GetName().Version;
            string company = EntryAssembly.GetCustomAttribute<AssemblyCompanyAttribute>()?.Company ?? string.Empty;
            return Path.Combine(Environment.GetFolderPath(folder), company, Product, version.Major + "." + version.Minor);
        }
    }
}
