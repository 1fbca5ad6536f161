/*
 * Builds one process-wide environment object on first use from the appSettings and falls back to
 * derived paths where a setting is missing. The KRC configuration and package directories are
 * derived from the KRC directory. It also keeps a shared list of KXR directories that KxrResources
 * reads through KxrDirectories. One lock object guards both the lazy instance and that list.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;

namespace BelneVel.Common.Configuration
{
    /// <summary>
    /// The environment of the running application, read from the appSettings of its configuration file:
    /// "KRCInstallationType", "KRCDirectory", "KRCSoftwareVersion", "KRCReleaseVersion", "UserDataDirectory",
    /// "KRCVersionInfo.&lt;element&gt;". Without a setting the installation type follows from the KRC directory
    /// (present: Production, missing: NoKRCInstalled).
    /// </summary>
    public class ApplicationEnvironment : IApplicationEnvironment
    {
        private static readonly object sync = new object();
        /// <summary>
        /// Keeps registration order and is never shrunk here, so a larger count always means new
        /// directories.
        /// </summary>
        private static readonly List<string> kxrDirectories = new List<string>();
        private static ApplicationEnvironment current;

        private ApplicationEnvironment()
        {
            // The default is the root of the temp path's drive plus KRC; for example, a temp path
            // on C:\ gives C:\KRC.
            this.KRCDirectory = Setting("KRCDirectory") ?? Path.Combine(Path.GetPathRoot(Path.GetTempPath()), "KRC");
            KRCInstallationType type;
            // The setting is parsed case-insensitively; the directory check runs only here at
            // construction and is not repeated.
            this.InstallationType = Enum.TryParse(Setting("KRCInstallationType"), true, out type)
                ? type
                : (Directory.Exists(this.KRCDirectory) ? KRCInstallationType.Production : KRCInstallationType.NoKRCInstalled);
            this.KRCSoftwareVersion = Setting("KRCSoftwareVersion") ?? string.Empty;
            this.KRCReleaseVersion = Setting("KRCReleaseVersion") ?? string.Empty;
            this.ApplicationName = Process.GetCurrentProcess().ProcessName;
            // The default is keyed by the process name, so differently named executables get
            // separate directories.
            this.UserDataDirectory = Setting("UserDataDirectory")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), this.ApplicationName);
        }

        public static ApplicationEnvironment Current
        {
            get
            {
                lock (sync)
                {
                    // Created at most once under the lock; every later call returns the same
                    // instance, so settings changed afterwards are not read again.
                    return current ?? (current = new ApplicationEnvironment());
                }
            }
        }

        /// <summary>The directories registered with <see cref="RegisterKxrDirectory"/>.</summary>
        internal static IList<string> KxrDirectories
        {
            get
            {
                lock (sync)
                {
                    // Returns a copy, so callers can enumerate it after the lock is released while
                    // other threads register directories.
                    return kxrDirectories.ToArray();
                }
            }
        }

        public KRCInstallationType InstallationType { get; }

        public string KRCDirectory { get; }

        public bool IsKRCDirectoryTreeValid
        {
            // Checked against the file system on every call, not cached.
            get { return Directory.Exists(this.KrcSystemConfigDirectory) && Directory.Exists(this.KrcUserConfigDirectory); }
        }

        public string KrcSystemConfigDirectory
        {
            get { return Path.Combine(this.KRCDirectory, "Roboter", "Config", "System"); }
        }

        public string KrcUserConfigDirectory
        {
            get { return Path.Combine(this.KRCDirectory, "Roboter", "Config", "User"); }
        }

        public string TechPackageDirectory
        {
            get { return Path.Combine(this.KRCDirectory, "TP"); }
        }

        public string KRCSoftwareVersion { get; }

        public string KRCReleaseVersion { get; }

        public string ApplicationName { get; }

        /// <summary>The directory the application runs from.</summary>
        public string ApplicationDirectory
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        public string UserDataDirectory { get; }

        public string GetVersionInfo(VersionInfoElement element)
        {
            // The key is the prefix plus the enum's text, so an element X reads KRCVersionInfo.X;
            // a missing or empty setting gives an empty string.
            return Setting("KRCVersionInfo." + element) ?? string.Empty;
        }

        /// <summary>
        /// Expands the environment variables (%NAME%) of a path; null stays null.
        /// </summary>
        public string ExpandMacroPath(string path)
        {
            return path == null ? null : Environment.ExpandEnvironmentVariables(path);
        }

        /// <summary>
        /// Adds a directory whose KXR resource files are read by the framework resource accessors.
        /// </summary>
        public void RegisterKxrDirectory(string directory)
        {
            lock (sync)
            {
                // Duplicates are detected with case-sensitive string comparison, so the same path
                // spelled with different casing is added twice.
                if (!kxrDirectories.Contains(directory))
                {
                    kxrDirectories.Add(directory);
                }
            }
        }

        private static string Setting(string key)
        {
            string value = ConfigurationManager.AppSettings[key];
            // Empty values count as missing, so every caller's ?? default applies to them as well.
            return string.IsNullOrEmpty(value) ? null : value;
        }
    }
}
